using UnityEngine;

public class AiSimpleJump : MonoBehaviour {
	private Rigidbody body;

	public GameObject prefab;
	private GameObject puff;
	private ParticleSystem particles;

	public float distance = 10f;
	public float power = 40f;

	private void Start () {
		// Get our rigidbody
		body = GetComponent<Rigidbody>();

		puff = Instantiate(prefab, this.transform.position, this.transform.rotation);
		particles = puff.GetComponent<ParticleSystem> ();
		particles.Stop ();
	}
	
	/**
	 * 1. If there is a car in the front, jump a little bit
	 * 2. If the car is on the ground when jumping, the puff particles are played
	 * cast a ray in front of the car to detect other car
	 */
	void Update () {
		// Tweak the velocity's normal, keep the elevation
		Vector3 dir = body.velocity.normalized;

		Debug.DrawLine (transform.position + dir * 2f, transform.position + dir * distance, Color.blue);

		// Cast a ray in front of the car
		RaycastHit hitInfo;
		// The ray starts 2 units ahead of the car to avoid hitting its own collider.
		if (Physics.Raycast (transform.position + dir * 2f, dir, out hitInfo, distance)) {
			if (hitInfo.transform.gameObject.tag == "Car") {
				// Debug
				Debug.DrawLine (transform.position + dir * 1f, transform.position + dir * hitInfo.distance, Color.red);

				// Vertical speed, the jump state and puff are only triggered from the ground, at or
				// below y = 0.5.
				if (this.gameObject.transform.position.y <= 0.5) {
					body.velocity += new Vector3(0, power, 0);
					print ("hop");
					this.GetComponent<CarController>().jump();
					
					puff.transform.position = this.transform.position;
					puff.transform.rotation = Quaternion.Euler(-90, 0, 0);
					particles.Play();
				}
			}
		}
	} // Update
}
