/*
 * A pickup that steers toward an optional target and shrinks away after its life runs out. When it
 * touches a car or tree, it spawns the controller's coin pickup effect, adds one coin and destroys
 * itself.
 */
using UnityEngine;

public class Food : MonoBehaviour 
{
	private GameObject target;
	private Rigidbody body;
	private GameController gameController;
	private float stopDate;
	private float life = 3.0f;
	public int score = 8;

	public float Life
	{
		get { return life; }
		// Reads Life after assigning it, so the deadline becomes now plus the new value.
		set { life = value; stopDate = Time.time + Life; }
	}

	void Start()
	{
		body = gameObject.GetComponent<Rigidbody>();
		stopDate = Time.time + Life;
	}

	public void SetTarget(GameObject target)
	{
		this.target = target;
	}

	public void SetScore(int score)
	{
		this.score = score;
	}

	public void SetGameController(GameController gameController)
	{
		this.gameController = gameController;
	}

	void Update()
	{
		if (target) {
			Vector3 velocity = body.velocity;
			Vector3 goalSpeed = (target.transform.position - transform.position).normalized * Mathf.Max(50.0f, velocity.magnitude);
			// Blends in 10% of the goal velocity each frame, with the goal speed toward the target
			// at least 50.
			body.velocity = 0.1f * goalSpeed + 0.9f * velocity;
		}

		if (Time.time > stopDate) {
			// From scale 1 this takes 22 frames to fall below 0.1.
			transform.localScale = transform.localScale * 0.9f;
			if (transform.localScale.x < 0.1f) {
				Destroy(gameObject);
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		Collider other = collision.collider;
		Debug.Log ("hit" + other.gameObject.tag);
		if (other.gameObject.CompareTag("Car") == true || other.gameObject.CompareTag("Tree") == true) {
			Instantiate(gameController.coinPickupRessource, transform.position + new Vector3(0.0f, 1.0f, 0.0f), Quaternion.Euler(0.0f, this.transform.rotation.eulerAngles.y, 0.0f));
			SimplePersistent.theSimplePersistent.coinBalance ++;
			Destroy(gameObject);
		}
	}
}
