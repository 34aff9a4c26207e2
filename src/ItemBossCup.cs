using UnityEngine;

/// <summary>
/// The cup shown after a boss window: the first car to reach it scores its Value in points, and it
/// hides until the next window.
/// </summary>
public class ItemBossCup : MonoBehaviour
{
	private GameController gameController;

	public int Value { get; set; }

	void Start()
	{
		gameController = GameObject.FindWithTag("Controller").GetComponent<GameController>();
	}

	void OnTriggerEnter(Collider other)
	{
		// Trigger colliders on the car are ignored so one pickup is not counted twice.
		if (other.gameObject.CompareTag("Car") && !other.isTrigger)
		{
			gameController.AddScore(Value, gameObject);
			gameObject.SetActive(false);
		}
	}
}
