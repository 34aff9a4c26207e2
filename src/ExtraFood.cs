/*
 * Gives a car a feeding zone through a trigger sphere on a child of the car. When a car enters, it
 * spawns food above itself, throws it upward with a random spin, and hands it the game controller
 * and the entering car as its target. The car's mesh is then widened and eases back over the
 * following frames.
 */
using UnityEngine;

public class ExtraFood : MonoBehaviour, IExtra {
	public int radius = 20;
	private SphereCollider sphereCollider;
	private GameController gameController;
	public GameObject prefab;
	private CarController carController;
	private Transform carMeshTransform;// to "squash" the car when eating some food
	private float size = 1;// the "mouth" aperture

	void Start() {
		sphereCollider = gameObject.AddComponent<SphereCollider> ();
		PhysicMaterial physicMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;
		sphereCollider.center = new Vector3(0, 0, 0);
		sphereCollider.radius = radius;
		sphereCollider.material = physicMaterial;
		sphereCollider.isTrigger = true;
		gameController = GameObject.Find ("Controller").GetComponent<GameController>();
		carController = gameObject.transform.parent.gameObject.GetComponent<CarController> ();
		// Null when the parent has no child named Car; Frame and Recycle both check for this.
		carMeshTransform = gameObject.transform.parent.Find ("Car");

	}

	// We don't want the food to follow the user
	// Create a new object
	// ... which will fall down to the car position
	// and then eat the car
	private void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag("Car")) {
			GameObject food = Instantiate (prefab, transform.position + new Vector3(0, 10, 0), Quaternion.Euler (new Vector3 (0, 0, 0)));
			food.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 80, 0);
			food.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, Random.Range(-10, 10), 0);
			food.GetComponent<Food> ().SetGameController (gameController);
			food.GetComponent<Food> ().SetTarget (other.gameObject);
			// Opens the mouth: the mesh is scaled to 2 on x and shrinks back in Frame.
			size = 2;
		}
	}

	public void Launch() {
	}

	public void Rush() {
	}

	public void Frame() {
		carController.Align2Velocity ();
		if (size != 1f) {
			// Shrinks 0.02 per frame, so from 2 it returns to 1 after 50 frames; Max stops exactly
			// at 1, which ends the check above.
			size = Mathf.Max (1f, size - 0.02f);
			if (carMeshTransform != null) {
				carMeshTransform.localScale = new Vector3 (size, 1, 1);
			}
		}
	}

	public void Recycle() {
		// Restores the full size even if a squash was still easing back.
		if (carMeshTransform != null) {
			carMeshTransform.localScale = new Vector3 (1, 1, 1);
		}
	}


}
