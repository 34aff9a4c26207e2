using UnityEngine;

public class ExtraJump : MonoBehaviour, IExtra {
	private Rigidbody body;
	public float distance = 10;
	public float power = 40;// added vertical speed to jump aboth the obstacle
	public GameObject prefab;
	private GameObject puff;
	private ParticleSystem particles;
	private CarController carController;

	void Start() {
		body = GetComponent<Rigidbody> ();
		// The puff is not parented, so it stays where the jump happened.
		puff = Instantiate (prefab, transform.position, transform.rotation);
		particles = puff.GetComponent<ParticleSystem>();
		particles.Stop ();
		carController = gameObject.GetComponent<CarController> ();

	}

	public void Launch() {
	}

	public void Rush() {
	}

	public void Recycle() {
	}

	public void Frame() {
		Vector3 fwd = body.velocity.normalized;
		// ray cast start 2m ahead of the check recangle
		UnityEngine.Debug.DrawLine (transform.position + fwd * 2f, transform.position + fwd * distance, Color.blue);
		RaycastHit hit;
		// Ray starts 2 units ahead so it does not hit this car's own collider.
		if(Physics.Raycast(transform.position + fwd * 2f, fwd, out hit, distance)) {
			if(hit.transform.gameObject.tag == "Car") {// we found a car
				UnityEngine.Debug.DrawLine (transform.position + fwd , transform.position + fwd * hit.distance, Color.red);
				// Only hops when near the ground, so a car that sees another mid-air gets no more
				// speed and no other puff.
				if (gameObject.transform.position.y <= 0.5) {
					body.velocity = body.velocity + new Vector3(0, power, 0);
					print("hop");
					GetComponent<CarController> ().jump();
					puff.transform.position = transform.position;// add a "puff" halo at the jump
					puff.transform.rotation = Quaternion.Euler (-90, 0, 0);
					particles.Play();
				}
			}
		}
		carController.Align2Velocity();
	}
}
