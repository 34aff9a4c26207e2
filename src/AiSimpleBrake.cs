using UnityEngine;

/**
 * Brake with sparks when a car is in front
 * Use the AI rush vector to get back to speed
 */
public class AiSimpleBrake : MonoBehaviour {
	private Rigidbody body;
	private bool isDecelerating = false;

	private GameController controller;
	private CarController carController;

	public GameObject prefab;
	GameObject sparks;
	
	public float distance = 10f;
	public float decelerate = 0.1f;
	public float accelerate = 0.1f;

	private void Start () {
		// Get our rigidbody
		body = GetComponent<Rigidbody>();
		
		// Get the game controller
		controller = GameObject.Find("Controller").GetComponent<GameController>();

		// Get the car controller
		carController = this.gameObject.GetComponent<CarController>();

		sparks = Instantiate(prefab, this.transform.position, this.transform.rotation);
		sparks.transform.parent = this.gameObject.transform;
		sparks.SetActive (false);
	}
	
	void Update () {
		if (carController.GetState () != CarController.STATE_OK) {
			return;
		}

		// Tweak the velocity's normal, keep the elevation
		Vector3 dir = body.velocity.normalized;
		// The box is cast flat so a car hopping or nose-up from braking still detects cars ahead.
		dir.y = 0;

		Debug.DrawLine (transform.position + dir * 1f, transform.position + dir * distance, Color.blue);
		// Cast a box in front of the car
		RaycastHit hitInfoSweep;
		if (Physics.BoxCast (transform.position + dir * 1f, new Vector3(2,2,2), dir, out hitInfoSweep, Quaternion.LookRotation(dir), distance)
		    && hitInfoSweep.transform.gameObject.tag == "Car") {
			// If the spark is not activated begin the deceleration
			if (!isDecelerating) {
				// Entering braking lifts the car and pitches it by 30 degrees. The X rotation is
				// frozen so the pitch holds while the sparks show.
				transform.position = transform.position + new Vector3(0, 2, 0);
				GetComponent<Transform>().eulerAngles = new Vector3(30, transform.rotation.eulerAngles.y, 0);
				body.constraints = RigidbodyConstraints.FreezeRotationX;

				isDecelerating = true;
				sparks.SetActive(true);
			}

			// decrease the speed progressively
			if (body.velocity.magnitude > decelerate) {
				body.velocity -= body.velocity.normalized * decelerate;
			}
		} else {
			// The car accelerates back toward the rush speed. Sparks and constraints are cleared
			// only on the first frame it is still below that speed.
			if (body.velocity.magnitude < carController.GetRushVector().magnitude) {
				// increase the speed progressively
				body.velocity += carController.GetRushVector().normalized * accelerate;

				// Stop the spark
				if (isDecelerating) {
					body.constraints = RigidbodyConstraints.None;

					isDecelerating = false;
					sparks.SetActive(false);
				}
			}
		}
	} // Update
}
