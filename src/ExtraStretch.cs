/*
 * Stretches the car along its local z axis while it drives normally, pushes the rear, back tires
 * and exhaust back to match, and resizes the box collider to span front to rear. Launch must run
 * before Frame or Recycle, because it looks up the child transforms and collider that those
 * methods use. Recycle returns the car to the state Launch set.
 */
using UnityEngine;

public class ExtraStretch : MonoBehaviour, IExtra {
	private CarController carController;
	private GameObject exhaust;
	public ParticleSystem front;
	public ParticleSystem back;

	private Transform centerTransform;
	private Transform backTransform;
	private Transform frontTransform;
	private Transform backTiresTransform;

	private float rootY;
	private Vector3 exhaustPosition;

	private int speed = 5;

	private BoxCollider boxCollider;


	private void Start() {
		carController = gameObject.GetComponent<CarController>();
	}

	public void Frame() {
		// Growth adds 5 scale units per call starting from 100, so it stops after 180 calls at
		// 1000; by then the rear pieces have moved 180 × 0.05 = 9 units.
		if (carController.GetState() == CarController.STATE_OK && centerTransform.localScale.z < 1000) {
			Debug.LogWarning("centerTransform" + centerTransform);

			centerTransform.localScale += new Vector3(0, 0, speed);

			backTransform.localPosition += new Vector3(0, 0, (speed * 0.01f));
			backTiresTransform.localPosition += new Vector3(0, 0, (speed * 0.01f));
			exhaust.transform.localPosition += new Vector3(0, 0, (speed * 0.01f));
		} else {
			// Boost particles started by Rush stop on any frame when the car is not growing.
			front.Stop();
			back.Stop();
		}

		carController.Align2Velocity();

		// The collider spans rear to front: with back z at 9 and front z at 0, center z is 4.5 and
		// size z is 19.
		boxCollider.center = new Vector3(boxCollider.center.x, boxCollider.center.y, (backTransform.localPosition.z - frontTransform.localPosition.z) / 2);
		boxCollider.size = new Vector3(boxCollider.size.x, boxCollider.size.y, (backTransform.localPosition.z - frontTransform.localPosition.z) + 10);
	}

	public void Launch() {
		front.Stop();
		back.Stop();

		exhaust = transform.Find("ExhaustPixel(Clone)").gameObject;
		exhaust.transform.localScale = new Vector3(1, 1, 1);
		centerTransform = transform.Find("Car");
		backTransform = transform.Find("CarBack");
		frontTransform = transform.Find("CarFront");
		backTiresTransform = transform.Find("BackTires");

		boxCollider = gameObject.GetComponent<BoxCollider>();

		centerTransform.localScale = new Vector3(100, 100, 100);

		boxCollider.center = new Vector3(boxCollider.center.x, boxCollider.center.y, (backTransform.localPosition.z - frontTransform.localPosition.z) / 2);
		boxCollider.size = new Vector3(boxCollider.size.x, boxCollider.size.y, (backTransform.localPosition.z - frontTransform.localPosition.z) + 10);

		// Recorded so that Recycle can restore the rear's height and the exhaust's spot.
		rootY = backTiresTransform.localPosition.y;
		exhaustPosition = exhaust.transform.localPosition;
	}

	public void Recycle() {
		front.Stop();
		back.Stop();

		centerTransform.localScale = new Vector3(100, 100, 100);
		backTransform.localPosition = new Vector3(0, rootY, 0);
		backTiresTransform.localPosition = new Vector3(0, rootY, 0);
		exhaust.transform.localPosition = exhaustPosition;
	}

	public void Rush() {
		front.Play();
		back.Play();
	}
}
