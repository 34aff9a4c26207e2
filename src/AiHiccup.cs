using UnityEngine;

public class AiHiccup : MonoBehaviour, IExtra {
	private float nextHiccupDate;
	private Rigidbody body;
	private CarController carController;
	public ParticleSystem hiccup;
	private Vector3 velocityBeforeHiccup;
	private int previousState;
	private bool isHiccup = false;

	public float interval = 0.5f;
	public float power = 20f;

	// Use this for initialization
	void Start () {
		// Start is also reset from Launch, so reused cars begin a fresh interval.
		nextHiccupDate = Time.time + interval;

		// Physics
		body = GetComponent<Rigidbody>();

		// Car state
		carController = GetComponent<CarController>();
		previousState = carController.GetState ();
	}

	public void Launch () {
		isHiccup = false;
		nextHiccupDate = Time.time + interval;
	}

	public void Recycle () {
	}

	public void Rush () {
	}

	// Update the velocity each frame
	public void Frame () {
		// Fall down if it was a hiccup
		if (isHiccup) {
			// A hiccup ends once the car is back at or below y = 0.5.
			if (this.gameObject.transform.position.y <= 0.5) {
				isHiccup = false;
			}
		}

		// Display and move a hiccup every interval from the last one
		if (Time.time > nextHiccupDate) {
			if (this.gameObject.transform.position.y <= 0.5) {
				hiccup.Play();

				// The car is teleported up by power and then pushed down at five times power,
				// which makes a quick hop.
				body.velocity = new Vector3(0, -power * 5, 0);

				this.gameObject.transform.position += new Vector3(0, power, 0);

				nextHiccupDate = Time.time + interval;

				isHiccup = true;
			}
		}

		// Cancel the hiccup happening
		if (!isHiccup) {
			// Outside a hiccup the velocity is forced to the rush vector every frame, overriding
			// any other steering.
			body.velocity = carController.GetRushVector();
			carController.Align2Velocity();
		}
		
	} // Frame
}
