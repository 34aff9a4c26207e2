/*
 * Fires cannonballs from a car. Rush sets the first shot to now. Each frame past the shot date
 * spawns a ball 16 units ahead at height 2, flying at velocity within 30 degrees either side of
 * the heading. It then moves the date on by shootRate.
 */
using UnityEngine;

public class ExtraShoot : MonoBehaviour, IExtra {
	private float shootDate;
	public float shootRate = 0.5f;// shoot only every 0.5 second
	public GameObject prefab;
	private Rigidbody body;
	public float velocity = 80;
	private CarController carController;

	void Start() {
		body = gameObject.GetComponent<Rigidbody> ();
		carController = gameObject.GetComponent<CarController> ();
	}

	public void Launch() {
	}

	public void Rush() {
		shootDate = Time.time;
	}

	public void Frame() {
		if (Time.time > shootDate) {
			GameObject cannonBall = Instantiate (prefab, new Vector3(transform.position.x + body.velocity.normalized.x * 16, 2f,  transform.position.z + body.velocity.normalized.z * 16), transform.rotation);
			cannonBall.GetComponent<Rigidbody> ().velocity = Quaternion.Euler (0, Random.Range(-30, 30), 0) * body.velocity.normalized * velocity;
			shootDate = shootDate + shootRate;
		}
		carController.Align2Velocity ();
	}

	public void Recycle() {
	}

}
