/*
 * Adds a love zone on a child of a car. A trigger sphere collects lovable cars that are not in
 * launch state. Each frame their velocity is bent toward this object while their speed is kept.
 * Cars that leave are dropped and get their rush vector back. Recycle empties the list and hides
 * the hearts shown on Rush.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtraLove : MonoBehaviour, IExtra {
	public int radius = 20;
	private SphereCollider sphereCollider;
	private GameController gameController;
	private List<GameObject> lovers;
	private CarController carController;
	public GameObject prefab;
	private GameObject hearts;
	public Vector3 rot = new Vector3(-90, 0, 0);
	public float power = 0.02f;

	void Start() {
		sphereCollider = gameObject.AddComponent<SphereCollider> ();
		PhysicMaterial physicMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;
		sphereCollider.center = new Vector3(0, 0, 0);
		sphereCollider.radius = radius;
		sphereCollider.material = physicMaterial;
		sphereCollider.isTrigger = true;
		gameController = GameObject.Find ("Controller").GetComponent<GameController>();
		lovers = new List<GameObject> ();
		// The owner is marked not lovable, so its own sphere and other love zones never pull it.
		gameObject.transform.parent.GetComponent<CarController> ().SetIsLovable(false);
		carController = gameObject.transform.parent.gameObject.GetComponent<CarController> ();
		hearts = Instantiate (prefab, transform.position, Quaternion.Euler (rot));
		hearts.transform.parent = gameObject.transform;
		hearts.SetActive (false);
	}

	public void Launch() {
	}

	public void Rush() {
		hearts.SetActive (true);
	}

	public void Frame() {
		lovers.ForEach(delegate (GameObject go) {// original velocity of lover
			if (go.GetComponent<CarController> ().GetState() != CarController.STATE_LAUNCH) {
				Vector3 v = go.GetComponent<Rigidbody> ().velocity;
				// Blends the current direction with the direction to this object by power, then
				// renormalises and rescales to the old speed; with power 0.02 each frame turns the
				// car slightly toward the zone without speeding it up.
				go.GetComponent<Rigidbody> ().velocity = ((1 - power) * v + v.magnitude * power * (gameObject.transform.position - go.transform.position).normalized).normalized * v.magnitude;
			}
		});
		carController.Align2Velocity ();
	}

	public void Recycle() {
		// Returns true for each element, so the list is emptied; the released cars keep whatever
		// velocity they have.
		lovers.RemoveAll(go => 
			{
				return true;
			}
		);
		hearts.SetActive (false);
	}

	private void Update() {
	}

	// and that's not really the most optimiste choice
	private void OnTriggerEnter(Collider other) {
		// The Exists check keeps a car from being listed twice if it re-enters.
		if (other.gameObject.CompareTag ("Car") && other.GetComponent<CarController> ().GetState() != CarController.STATE_LAUNCH && other.gameObject.GetComponent<CarController>().GetIsLovable() && !lovers.Exists(go => go == other.gameObject)) {
			lovers.Add (other.gameObject);
		
		}
	}

	private void OnTriggerExit(Collider other) {
		if (other.gameObject.CompareTag ("Car") && lovers.Exists(go => go == other.gameObject)) {
			lovers.Remove (other.gameObject);
			// Only listed cars get their rush vector back; other cars leaving are untouched.
			other.gameObject.GetComponent<Rigidbody> ().velocity = other.gameObject.GetComponent<CarController>().GetRushVector();
		}
	}
}
