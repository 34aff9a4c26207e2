using UnityEngine;

public class AiSimpleDeviate : MonoBehaviour {
	private Rigidbody body;

	private GameController controller;
	private CarController carController;

	public float distance = 10f;
	public float deviate = 0.1f;

	private void Start () {
		// Get our rigidbody
		body = GetComponent<Rigidbody>();
		
		// Get the game controller
		controller = GameObject.Find("Controller").GetComponent<GameController>();

		// Get the car controller
		carController = this.gameObject.GetComponent<CarController>();
	}
	
	/// <summary>
	/// This script runs in every car state, unlike brake and accelerate, which check for STATE_OK.
	/// </summary>
	void Update () {
		// Tweak the velocity's normal, keep the elevation
		Vector3 dir = body.velocity.normalized;

		Debug.DrawLine (transform.position + dir * 2f, transform.position + dir * distance, Color.blue);

		// Cast a ray in front of the car
		RaycastHit hitInfo;
		if (Physics.Raycast (transform.position + dir * 2f, dir, out hitInfo, distance)) {
			if (hitInfo.transform.gameObject.tag == "Car") {
				// Debug
				Debug.DrawLine (transform.position + dir * 1f, transform.position + dir * hitInfo.distance, Color.red);

				Vector3 otherVelocity = hitInfo.transform.gameObject.GetComponent<Rigidbody>().velocity;

				Vector3 turnStarboard = body.velocity;
				Vector3 turnLarboard = body.velocity;

				// Starboard turns by +deviate degrees and larboard by -deviate degrees, both from the
				// velocity before turning. Larboard is tested against the other car's velocity.
				turnStarboard = Quaternion.Euler(0, deviate, 0) * body.velocity;

				turnLarboard = Quaternion.Euler(0, -deviate, 0) * body.velocity;

				Vector3 mostSimilarToOtherOne = turnLarboard;
				// The turn is chosen by the sign of its dot product with the blocking car's
				// velocity.
				if (Vector3.Dot(mostSimilarToOtherOne, otherVelocity) < 0) {
					body.velocity = mostSimilarToOtherOne;
				} else {
					body.velocity = turnStarboard;
				}
			}
		}
	} // Update
}
