/*
 * Stops a car for a while. Rush picks a start about dateIn seconds ahead and an end about dateOut
 * seconds ahead, each with its own jitter. Frame then drives until the start, stands still until
 * the end, and drives on at the rush vector.
 */
using UnityEngine;

public class ExtraStop : MonoBehaviour, IExtra {
	public float dateIn = 2;
	public float dateOut = 6;
	public float jitter = 1;
	private float startDate;
	private float stopDate;
	private int step;
	private CarController carController;
	private Rigidbody body;

	void Start() {
		carController = gameObject.GetComponent<CarController> ();
		body = gameObject.GetComponent<Rigidbody> ();
	}

	public void Launch() {
	}

	public void Rush() {
		startDate = Time.time + dateIn + UnityEngine.Random.Range(-jitter, jitter);
		// With the defaults the halt lasts between 2 and 6 seconds.
		stopDate = Time.time + dateOut + UnityEngine.Random.Range(-jitter, jitter);
		step = 0;

	}

	public void Frame() {
		switch (step) {
			case 0:
				if (Time.time > startDate) {
					step = 1;
					body.velocity = new Vector3 (0, 0, 0);
				}
				else
					carController.Align2Velocity();
				break;
			case 1:
				if (Time.time > stopDate) {
					step = 2;
					body.velocity = carController.GetRushVector();
				}
				break;
			case 2:
				carController.Align2Velocity();
				break;
		}
	}

	public void Recycle() {
	}
}
