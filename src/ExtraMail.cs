/*
 * Sends a car on a mail route. Launch records the launch direction and a sideways direction,
 * turned 90 degrees and pointed toward the origin on each axis. Rush spawns count spinning mails
 * spread along that sideways line. Each frame the car steers at the first remaining mail at its
 * rush speed. Hitting that mail scores 4 and removes it, so the mails are collected in order.
 */
using UnityEngine;
using System.Collections.Generic;

// We have to create many mails because we cannot use a mail itself:
// it is moving indefinitively and we cannot stop it.
// So we are cloning mails.

public class ExtraMail : MonoBehaviour, IExtra {
	private CarController carController;
	public GameObject prefab;
	public int count = 4;
	public float jitter = 5;
	private Rigidbody body;
	private List<GameObject> mails = new List<GameObject>();
	private Vector3 launchVel;
	private Vector3 rushDir;
	private float rushW;
	private float launchW;
	private GameController gameController;

	void Start() {
		carController = gameObject.GetComponent<CarController> ();
		gameController = GameObject.Find ("Controller").GetComponent<GameController>();
	}

	public void Launch() {
		// The body is assigned only here, so Launch must run before Frame.
		body = gameObject.GetComponent<Rigidbody> ();
		Vector3 pos = gameObject.transform.position;
		launchVel = body.velocity.normalized;
		rushDir = Quaternion.Euler(0, 90, 0) * body.velocity.normalized;
		rushDir.z = -Mathf.Sign(gameObject.transform.position.z) * Mathf.Abs(rushDir.z);
		rushDir.x = -Mathf.Sign(gameObject.transform.position.x) * Mathf.Abs(rushDir.x);
		// we'd better to project in order to keep the travel on the terrain
		launchW = 2 * Mathf.Abs(pos.x * launchVel.x + pos.z * launchVel.z);
		// Twice the position projected on the direction; e.g. at x -30 with rushDir (1,0,0), rushW
		// is 60, which reaches the mirror point at x 30.
		rushW = 2 * Mathf.Abs(pos.x * rushDir.x + pos.z * rushDir.z);
	}

	public void Rush() {
		Vector3 pos = gameObject.transform.position;
		for (int i = 0; i < count; i++) {
			// Each step adds rushW/(count+1) and 8 upward, so with count 4 the mails sit at fifths
			// of the width and climb 8 units each.
			pos = pos + rushDir * rushW / (count + 1)  + new Vector3(0, 8, 0);
			GameObject mail = Instantiate (prefab, pos + launchVel * Random.Range(-jitter, jitter), Quaternion.Euler (new Vector3 (0, 0, 0)));
			mail.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (Random.Range (-30, 30), Random.Range (-30, 30), Random.Range (-30, 30));
			mails.Add (mail);
		}

	}

	public void Recycle() {
		mails.RemoveAll(go => 
			{
				Object.Destroy(go);
				return true;
			}
		);
	}

	public void Frame() {
		if (mails.Count > 0) {
			body.velocity = carController.GetRushVector().magnitude * (mails[0].transform.position - transform.position).normalized;
		} else {
			body.velocity = carController.GetRushVector();
		}
		carController.Align2Velocity();
	}

	private void OnCollisionEnter(Collision collision) {
		Collider other = collision.collider;
		// Only the first mail counts, the same target that Frame steers toward.
		if (mails.Count > 0 && other.gameObject == mails[0]) {
			gameController.AddScore(4, gameObject);
			Destroy (other.gameObject);
			mails.Remove (other.gameObject);
		}	
	}
}
