/*
 * Puts a car to sleep until another car passes. After Rush, a trigger sphere on a child of the car
 * waits about dateIn seconds, then stops the car, lifts it and flips it onto its back, shows sleep
 * and bell effects and hides the exhaust. A car entering the sphere while it sleeps flips it back
 * and restores its rush velocity. The step field holds the phase: 0 waiting, 1 asleep, 2 awake.
 */
using UnityEngine;

public class ExtraSleep: MonoBehaviour, IExtra {
	// same steps as ExtraStop
	// detect if there is a collision during the step 2
	// if a player passes over the object
	// then continue the step function
	// that's all
	private SphereCollider sphereCollider;
	public GameObject prefab;
	public GameObject prefabBells;
	public float dateIn = 2;
	public int radius = 20;
	public float jitter = 1;
	private float startDate;
	private float stopDate;
	private int step;
	private CarController carController;
	private Rigidbody body;
	private GameObject sleep;
	private GameObject bells;

	void Start() {
		// The controller and body are on the parent; this object carries only the zone and the
		// effects.
		carController = gameObject.transform.parent.gameObject.GetComponent<CarController> ();
		body = gameObject.transform.parent.gameObject.GetComponent<Rigidbody> ();
		sphereCollider = gameObject.AddComponent<SphereCollider> ();
		PhysicMaterial physicMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;
		sphereCollider.center = new Vector3(0, 0, 0);
		sphereCollider.radius = radius;
		sphereCollider.material = physicMaterial;
		sphereCollider.isTrigger = true;
		sleep = Instantiate (prefab, transform.position, Quaternion.Euler (-90, 0, 0) * transform.rotation);
		sleep.transform.SetParent (gameObject.transform, true);
		sleep.SetActive (false);
		bells = Instantiate (prefabBells, transform.position, Quaternion.Euler (-90, 0, 0) * transform.rotation);
		bells.transform.SetParent (gameObject.transform, true);
		bells.SetActive (false);

	}


	public void Launch() {
	}

	public void Rush() {
		// e.g. at Time.time 10 with the defaults, the sleep starts somewhere between 11 and 13.
		startDate = Time.time + dateIn + UnityEngine.Random.Range(-jitter, jitter);
		step = 0;
	}

	public void Frame() {
		switch (step) {
			case 0:
				if (Time.time > startDate) {
					step = 1;
					body.velocity = new Vector3 (0, 0, 0);
					// Lifted 4 units and rotated 180 on z, so the car lies upside down.
					transform.parent.position += new Vector3 (0, 4, 0);
					transform.parent.Rotate (0, 0, 180);
					sleep.transform.position = transform.position;
					sleep.transform.rotation = Quaternion.Euler (-90, 180, 0);
					sleep.SetActive (true);
					bells.transform.position = transform.position;
					bells.transform.rotation = Quaternion.Euler (-90, 180, 0);
					bells.SetActive (true);
					carController.Exhaust.SetActive (false);
				} else
					carController.Align2Velocity ();
				break;
			case 1:
				// While asleep nothing moves or aligns until a car triggers the zone.
				break;
			case 2:
				carController.Align2Velocity ();
				break;
		}
	}

	public void Recycle() {
		sleep.SetActive (false);
		bells.SetActive (false);
		carController.Exhaust.SetActive (true);
	}

	private void OnTriggerEnter(Collider other) {
		// Checking the step ignores cars that pass before the sleep or after the wake.
		if (step == 1 && other.gameObject.CompareTag ("Car")) {
			// Lifted 3 units and turned another 180 on z, back upright.
			transform.parent.position += new Vector3 (0, 3, 0);
			transform.parent.Rotate (0, 0, 180);
			body.velocity = carController.GetRushVector ();
			step = 2;
			sleep.SetActive (false);
			bells.SetActive (false);
			carController.Exhaust.SetActive (true);
		}
	}
}
