using UnityEngine;

public class ExtraFire : MonoBehaviour, IExtra {
	
	private CarController carController;
	private Rigidbody body;
	private GameController gameController;
	public GameObject prefab;
	private SphereCollider sphereCollider;
	public int radius = 10;
	private ParticleSystem water;
	private Vector3 firePos;
	private Fire fire;

	void Start() {
		carController = gameObject.GetComponent<CarController> ();
		// Start falls back to the parent's controller when this object has none.
		if(carController == null ) // for Truck, extra is on the head part
			carController = gameObject.transform.parent.gameObject.GetComponent<CarController> ();

		body = gameObject.GetComponent<Rigidbody> ();
		gameController = GameObject.Find ("Controller").GetComponent<GameController>();

		sphereCollider = gameObject.AddComponent<SphereCollider> ();
		PhysicMaterial physicMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;
		sphereCollider.center = new Vector3(0, 0, 0);
		sphereCollider.radius = radius;
		sphereCollider.material = physicMaterial;
		sphereCollider.isTrigger = true;
		water = gameObject.GetComponent<ParticleSystem> ();
		water.Play ();
	}

	public void Launch() {
		// The fire is placed randomly within 20 units of the origin on every launch, independent
		// of where the car is.
		Vector3 targetPos = new Vector3(Random.Range(-20, 20), 0, Random.Range(-20, 20));
		Instantiate(prefab, targetPos, Quaternion.Euler(0, 0, 0));	
		water = gameObject.GetComponent<ParticleSystem> ();
		water.Play ();
	}

	public void Rush() {
	}

	public void Recycle() {
	}

	public void Frame() {
		// Only one fire is tracked; a new live fire replaces it even if the previous one is still
		// burning.
		if (fire) {
			if (fire.IsDry) {
				fire = null;
				// Once the fire is dry the nozzle turns back to face behind the parent car.
				transform.eulerAngles = new Vector3 (30f, transform.parent.transform.eulerAngles.y + 180, 0);

			} else {
				Vector3 dif = firePos - transform.position;
				// Atan2 of x over z gives the yaw in Unity's convention, where 0 degrees looks
				// along +z.
				float angle = Mathf.Rad2Deg * Mathf.Atan2 (dif.x, dif.z);
				transform.eulerAngles = new Vector3 (30f, angle, 0);
			}
		}
		carController.Align2Velocity ();
	}

	// Since there is not need to move
	// Only rotate to the fire
	// The colliders can be static
	// Trigger events are still valid
	public void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag ("Fire")) {
			Fire entered = other.gameObject.GetComponent<Fire> ();
			// A dying fire scores nothing and is not tracked, so the same fire cannot be scored twice.
			if (entered) { if (!entered.IsDying) {
				fire = entered;
				firePos = other.gameObject.transform.position;

				gameController.AddScore (10, other.gameObject);
				fire.die ();
				}
			}

		}
	}

}
