using UnityEngine;

/**
 * Accelerate while no car is in front
 * Activate a wind trail
 */
public class AiAccelerate : MonoBehaviour {
	private Rigidbody body;
	public GameObject boost;

	private GameController controller;
	private CarController carController;

	public float distance = 10f;
	public float accelerate = 0.1f;

	private void Start () {
		// Get our rigidbody
		body = GetComponent<Rigidbody>();
		
		// Get the game controller
		controller = GameObject.Find("Controller").GetComponent<GameController>();

		// Get the car controller
		carController = this.gameObject.GetComponent<CarController>();
	}
	
	void Update () {

		// Do nothing if we are not in a normal state
		if (carController.GetState () != CarController.STATE_OK) {
			return;
		}

		// Tweak the velocity's normal, keep the elevation
		Vector3 dir = body.velocity.normalized;

		// Cast a long box in front of the car
		RaycastHit hitInfoSweep;
		bool sweepSuccess = true;
		// The box starts 1 unit ahead of the car so it does not hit the car's own collider.
		if (Physics.BoxCast (transform.position + dir * 1f, new Vector3(1,1,1), dir, out hitInfoSweep, Quaternion.LookRotation(dir), distance)) {
			// Only another car blocks the boost. Any other hit leaves sweepSuccess true.
			if (hitInfoSweep.transform.gameObject.tag == "Car") {
				// A car is in sight: no boost
				Debug.DrawLine (transform.position + dir * 1f, transform.position + dir * hitInfoSweep.distance, Color.red);
				sweepSuccess = false;
				boost.SetActive(false);
			} 
		}
		
		if (sweepSuccess) {
			// increase the speed by a fixed amount
			body.velocity += body.velocity.normalized * accelerate;
			boost.SetActive(true);
		}
	} // Update
}
