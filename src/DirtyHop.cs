/*
 * Animates a child's local rotation, position and scale with sine waves whose phase is the parent
 * rigidbody's speed times elapsed time, so faster movement means faster wobble. All three stop
 * updating while the car is crashed.
 */
using UnityEngine;

public class DirtyHop : MonoBehaviour {
	
	private Vector3 startRotation;
	private Vector3 startPos;
	private Vector3 startScale;

	private Rigidbody body;
	private CarController carController;
	
	public float freq = 10;
	public float rotAmp = 20.0f;
	public Vector3 posAmp = new Vector3(0, 10, 0);
	public Vector3 sclAmp = new Vector3(0, 10, 0);

	void Start () {
		startRotation = transform.localRotation.eulerAngles;
		startPos = transform.localPosition;
		startScale = transform.localScale;

		// Expects the parent to carry both a Rigidbody and a CarController.
		body = transform.parent.gameObject.GetComponent<Rigidbody>();
		carController = transform.parent.gameObject.GetComponent<CarController>();
	}
	
	void Update () {
		if(carController.GetState() != CarController.STATE_CRASH) {
			transform.localRotation = Quaternion.Euler(startRotation + new Vector3(rotAmp * Mathf.Sin(body.velocity.magnitude * 0.1f * freq * Time.time), 0, 0));
			// Squaring the sine keeps this offset between zero and posAmp, unlike the signed
			// rotation and scale terms.
			transform.localPosition = startPos + posAmp * Mathf.Pow(Mathf.Sin(body.velocity.magnitude * 0.05f * freq * Time.time) , 2);
			transform.localScale = startScale + sclAmp * Mathf.Sin(body.velocity.magnitude * 0.1f * freq * Time.time);
		}
	}
}
