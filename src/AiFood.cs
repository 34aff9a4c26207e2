/*
 * Gives this object a trigger sphere that spawns food when a car enters it. Each entering car gets
 * one new food object, launched straight up from above this object, and that object is given the
 * shared game controller and the entering car as its target.
 */
using UnityEngine;

public class AiFood : MonoBehaviour {
	private SphereCollider	sphereCollider;
	public int				radius = 20;
	private GameController	gameController;
	public GameObject		foodPrefab;

	void Start () {
		sphereCollider = this.gameObject.AddComponent<SphereCollider>();
		PhysicMaterial physicMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;
		sphereCollider.center = new Vector3(0, 0, 0);
		// The radius field is read only once here, so changing it after Start does not resize the
		// trigger.
		sphereCollider.radius = radius;
		sphereCollider.material = physicMaterial;
		sphereCollider.isTrigger = true;
		
		gameController = GameObject.Find("Controller").GetComponent<GameController>();
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.CompareTag ("Car")) {
			Debug.Log ("Food!");

			GameObject food = Instantiate (foodPrefab, transform.position + new Vector3(0, 10, 0), Quaternion.Euler(new Vector3(0, 0, 0)));
			// The food prefab must carry both a Rigidbody and a Food component; without them these
			// GetComponent calls return null.
			food.GetComponent<Rigidbody>().velocity = new Vector3(0, 80, 0);
			food.GetComponent<Food>().SetGameController(gameController);
			food.GetComponent<Food>().SetTarget(other.gameObject);
		}
	}
}
