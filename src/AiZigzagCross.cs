using UnityEngine;

// typical behavior for a complexe traffic pattern:
// crossing a road, zigzagging, too drunk

public class AiZigzagCross : MonoBehaviour {
	private Rigidbody body;
	private GameController controller;
	private CarController carController;

	void Start() {
		body = GetComponent<Rigidbody> ();
		controller = GameObject.Find ("Controller").GetComponent<GameController>();
		carController = gameObject.GetComponent<CarController> ();
	}

	void Update() {
		// Global clock, so every zigzag car swings in step; e.g. at Time.time 8.7, cycleTime is 2.7
		// and the car turns -90 degrees.
		float cycleTime = Time.time % 6;
		if (carController.GetState () == CarController.STATE_OK) {

			// Each half-second side step is undone by the opposite one, so the path stays centred
			// on the rush line.
			if (cycleTime < 2) {// this pattern repeats every 6 sec
				body.velocity = carController.GetRushVector ();
			} else if (cycleTime < 2.5) {
				body.velocity = (Quaternion.Euler (0, 90, 0) * carController.GetRushVector ());
			} else if (cycleTime < 3) {
				body.velocity = (Quaternion.Euler (0, -90, 0) * carController.GetRushVector ());
			} else if (cycleTime < 5) {
				body.velocity = carController.GetRushVector();
			} else if (cycleTime < 5.5) {
				body.velocity = (Quaternion.Euler (0, -90, 0) * carController.GetRushVector ());
			} else if (cycleTime < 6) {
				body.velocity = (Quaternion.Euler (0, 90, 0) * carController.GetRushVector ());
			}
		}
	}
}
