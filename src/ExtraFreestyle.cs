using UnityEngine;

public class ExtraFreestyle : MonoBehaviour, IExtra {
	private Rigidbody body;
	private CarController carController;
	private float nextDate;
	public GameObject prefab;
	private GameObject sparks;
	private int trick;

	void Start() {
		body = gameObject.GetComponent<Rigidbody> ();
		carController = gameObject.GetComponent<CarController> ();
		// Sparks are parented to the car so they follow each trick.
		sparks = Instantiate(prefab, transform.position, transform.rotation);
		sparks.transform.parent = gameObject.transform;
		sparks.SetActive (false);
	}

	public void Update() {
	}

	public void Frame() {
		if (Time.time > nextDate) {
			NewTrick ();
			nextDate = Time.time + 1;
		}
		carController.Align2Velocity ();
	}

	private void NewTrick() {
		int next;
		do {
			// Range with int bounds excludes 4, so tricks 0 to 3 are drawn; the loop never repeats
			// the previous trick.
			next = UnityEngine.Random.Range (0, 4);
		} while(next == trick);
		trick = next;
		sparks.SetActive (true);
		// Constraints are cleared first so each trick starts from unfrozen rotation.
		body.constraints = RigidbodyConstraints.None;
		// don't forget to inc y to avoid touching the ground
		transform.position = transform.position + new Vector3 (0, 4, 0);
		switch (trick) {
			case 0:// rotation on z
				GetComponent<Transform> ().eulerAngles = new Vector3 (0f, transform.rotation.eulerAngles.y, 45f);
				body.constraints = RigidbodyConstraints.FreezeRotationZ;
				break;
			case 1:// rotation on x
				GetComponent<Transform> ().eulerAngles = new Vector3 (45f, transform.rotation.eulerAngles.y, 0f);
				body.constraints = RigidbodyConstraints.FreezeRotationX;
				break;
			case 2:// rotation on -x
				GetComponent<Transform> ().eulerAngles = new Vector3 (-45f, transform.rotation.eulerAngles.y, 0f);
				body.constraints = RigidbodyConstraints.FreezeRotationX;
				break;
			case 3:// rotation on -z
				GetComponent<Transform> ().eulerAngles = new Vector3 (0f, transform.rotation.eulerAngles.y, -45f);
				body.constraints = RigidbodyConstraints.FreezeRotationZ;
				break;
		}
	}

	public void Launch() {
	}

	public void Recycle() {
		sparks.SetActive(false);
	}

	public void Rush() {// to start the next trick
		NewTrick();
		// First trick comes half a second after rush, then one every second from Frame.
		nextDate = Time.time + 0.5f;
	}
}
