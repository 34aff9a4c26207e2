/*
 * A bouncing coin pickup whose face value of 1, 5 or 10 is shown by activating one of three coin
 * objects. A touch from a car's solid collider adds the value to the tallies, the persistent
 * balance and a counter event, then respawns the coin. UpdateValue then picks the next value so
 * the total catches up with Level times the pickup count. Reset zeroes both tallies.
 */
using UnityEngine;
using System;

public class ItemDollar : MonoBehaviour
{
    public float interval = 1.0f;
    public GameObject coin1;
    public GameObject coin5;
    public GameObject coin10;

	private float nextJumpDate;
	private AudioSource audio;
	private GameController gameController;
    private int value = 1;
    private int collectedValue;
    private int collectedCount;

    public int Value
    {
        get
        {
            return value;
        }
        // Hides the model for the old value and shows the one for the new value; any value other
        // than 5 or 10 maps to coin1. An equal value returns early, so nothing is toggled.
        set
        {
            if (this.value == value)
            {
                return;
            }
            switch (this.value)
            {
                case 5:
                    coin5.SetActive(false);
                    break;
                case 10:
                    coin10.SetActive(false);
                    break;
                default:
                    coin1.SetActive(false);
                    break;
            }
            switch (value)
            {
                case 5:
                    coin5.SetActive(true);
                    break;
                case 10:
                    coin10.SetActive(true);
                    break;
                default:
                    coin1.SetActive(true);
                    break;
            }
            this.value = value;
        }
    }

    public int Level { get; set; }
    public int CollectedValue { get { return collectedValue; } }

    public void Reset()
    {
        collectedValue = 0;
        collectedCount = 0;
    }

    /// <summary>
    /// Picks the largest coin that does not exceed the shortfall. For example, with Level 3 after 4
    /// pickups worth 4 in total, the target is 12 and 8 is missing, so the next coin is 5.
    /// </summary>
    private void UpdateValue()
    {
        int target = Level * collectedCount;
        var missing = target - collectedValue;
        if (missing >= 10)
        {
            Value = 10;
        }
        else if (missing >= 5)
        {
            Value = 5;
        }
        else
        {
            Value = 1;
        }
    }

	// Use this for initialization
	void Start ()
	{
		nextJumpDate = Time.realtimeSinceStartup + interval;
		audio = GetComponent<AudioSource>();
		gameController = GameObject.FindWithTag("Controller").GetComponent<GameController>();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Jumps only after interval has passed and only while the body is fully at rest; the timer
		// restarts only on an actual jump.
		if (Time.realtimeSinceStartup > nextJumpDate)
		{
			if (GetComponent<Rigidbody>().velocity.magnitude == 0.0f)
			{
				nextJumpDate = Time.realtimeSinceStartup + interval;
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity + new Vector3(0, 10, 0);
			}
		}
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Car") && !other.isTrigger)
        {
            // Value is read here and again below before UpdateValue changes it, so every tally
            // uses the coin the car actually touched.
            collectedValue += Value;
            collectedCount++;
            Instantiate(gameController.coinPickupRessource, transform.position + new Vector3(0, 1, 0), Quaternion.Euler(-90.0f, transform.rotation.eulerAngles.y, 0));
            // Integer Random.Range excludes its maximum, so the respawn spot is -10..9 on X and Z,
            // 30 units up.
            gameObject.transform.position = new Vector3(UnityEngine.Random.Range(-10, 10), 30, UnityEngine.Random.Range(-10, 10));
            gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, -20, 0);
            gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
            CounterController.Instance.Event("coins", Value);
            SimplePersistent.theSimplePersistent.coinBalance += Value;
            UpdateValue();
            gameController.UpdateCoinsText();
        }
    }
}
