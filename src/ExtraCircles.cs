using UnityEngine;

/// <summary>
/// Extra that, after delay seconds from the rush, spins the car's velocity one full turn over
/// duration seconds at reduced speed.
/// </summary>
public class ExtraCircles : MonoBehaviour, IExtra {
	private CarController carController;
	private float rushDate;
	public float delay = 2;// circle will begin after these N seconds
	public float duration = 2;// and this long
	public float slowdown = 0.5f;
	private Rigidbody body;

	public ParticleSystem flashes;

	void Start() {
		carController = gameObject.GetComponent<CarController> ();
		body = gameObject.GetComponent<Rigidbody> ();
	}


	public void Launch() {
		flashes.Stop ();
	}

	public void Rush() {//  this method illustrates why we need the rushDate to implement this extra impact in time
		rushDate = Time.time;
	}

	public void Recycle() {// we need to stop the flashes otherwise they will look "sticked" to the object
		flashes.Stop ();
	}

	public void Frame() {
		if (Time.time > (rushDate + delay) && Time.time < (rushDate + delay + duration)) {
			flashes.Play ();
			// With delay 2 and duration 2, at 3 s after rush t is 0.5 and velocity points 180
			// degrees from the rush vector.
			float t = ((Time.time - rushDate - delay) / duration); // 0 ... 1
			body.velocity = Quaternion.Euler (0, 360 * t, 0) * (slowdown * carController.GetRushVector ());
		} else {
			flashes.Stop ();
			body.velocity = carController.GetRushVector ();
		}
		carController.Align2Velocity ();
	}
}
