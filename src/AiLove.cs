using UnityEngine;
using System.Collections.Generic;

public class AiLove : MonoBehaviour {
	private SphereCollider	sphereCollider;
	public int 				radius = 20;
	private GameController 	gameController;
	private List<GameObject> lovers;	// List to store the current lovers
	public GameObject 		prefab;		// Prefab to display hearts when things are loving
	private GameObject 		hearts;		// Current hearts attached to the object
	


	void Start () {
		// Build the lover detectors
		sphereCollider = this.gameObject.AddComponent<SphereCollider>();
		PhysicMaterial physicMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;
		sphereCollider.center = new Vector3(0, 0, 0);
		sphereCollider.radius = radius;
		sphereCollider.material = physicMaterial;
		sphereCollider.isTrigger = true;
		
		gameController = GameObject.Find("Controller").GetComponent<GameController>();

		lovers = new List<GameObject> ();

		// Between two lovers eachs heart send strenght to other: the resulting sum being null
		// So disactivate the lover state of ths object
		this.gameObject.transform.parent.GetComponent<CarController> ().SetIsLovable (false);

		// Hearts
		hearts = Instantiate (prefab, transform.position, transform.rotation);
		hearts.transform.parent = this.gameObject.transform;
	}
	
	void Update () {

		// If the car is falling, cancel the lovers
		if (this.transform.position.y < -0.1) {
			// Clears the lovers list once the car drops below y = -0.1.
			lovers.RemoveAll(go => {
				return true;
			});
		}

		// Apply a force of love to lovers
		if (this.gameObject.transform.parent.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH) {
			lovers.ForEach (go => {
				if (go.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH) {
					Vector3 velocity = go.GetComponent<Rigidbody>().velocity;
					// Each frame the lover keeps 98% of its velocity and gains 2% of its own speed
					// toward this car, so its speed barely changes while its heading bends.
					go.GetComponent<Rigidbody>().velocity = 0.98f * velocity + velocity.magnitude * 0.02f * (this.gameObject.transform.position - go.transform.position).normalized;
				}
			});
		}
	} // Update

	// A car passes near the love
	void OnTriggerEnter (Collider other) {
		if (
		    other.gameObject.CompareTag ("Car") 
		    && other.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH 
		    && other.gameObject.GetComponent<CarController>().GetIsLovable() == true) {
			Debug.Log ("Love!");

			// Prevents duplicate entries when the same car enters the trigger again.
			if (lovers.Exists(go=> { return go == other.gameObject; }) == false) {
				lovers.Add(other.gameObject);
			}
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject.CompareTag ("Car") 
		    && lovers.Exists(go => { 
			return go == other.gameObject; 
		})) {
			lovers.Remove(other.gameObject);

			// Remove the lover effect
			other.gameObject.GetComponent<Rigidbody>().velocity = other.gameObject.GetComponent<CarController>().GetRushVector();
		}
	} // OnTriggerExit
}
