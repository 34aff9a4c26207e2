/*
 * Turns its parent car into a slow zone. At start it adds a trigger sphere of the given radius.
 * Any other slowable car that is not in launch state and enters the sphere drops to a tenth of its
 * speed, and it gets its rush vector back as velocity when it leaves.
 */
using UnityEngine;

public class AiSlowTraffic : MonoBehaviour {
	private SphereCollider sphereCollider;
	private GameController gameController;
	public int radius = 25;

	void Start() {
		sphereCollider = gameObject.AddComponent<SphereCollider> ();
		PhysicMaterial physicMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;

		sphereCollider.center = new Vector3(0, 0, 0);
		sphereCollider.radius = radius;
		sphereCollider.material = physicMaterial;
		sphereCollider.isTrigger = true;

		gameController = GameObject.Find ("Controller").GetComponent<GameController> ();

		// The CarController sits on the parent; clearing these flags keeps slow and love zones
		// from acting on the owner.
		gameObject.transform.parent.GetComponent<CarController> ().SetIsTowable (false);
		gameObject.transform.parent.GetComponent<CarController> ().SetIsLovable (false);
		gameObject.transform.parent.GetComponent<CarController> ().SetIsSlowable (false);
	}

	void OnTriggerEnter(Collider other) {

		if (other.gameObject.CompareTag ("Car") && other.gameObject.GetComponent<CarController> ().GetState() != CarController.STATE_LAUNCH && other.gameObject.GetComponent<CarController> ().GetIsSlowable()) {
			// Scaling keeps the direction; e.g. a speed of 50 becomes 5.
			other.GetComponent<Rigidbody> ().velocity = other.GetComponent<Rigidbody> ().velocity * 0.1f;
		}


	}

	void OnTriggerExit(Collider other) {

		if (other.gameObject.CompareTag ("Car") && other.gameObject.GetComponent<CarController> ().GetState() != CarController.STATE_LAUNCH && other.gameObject.GetComponent<CarController> ().GetIsSlowable()) {
			other.GetComponent<Rigidbody> ().velocity = other.GetComponent<CarController> ().GetRushVector();
		}
	}

}
