/*
 * Pulses local scale around its starting value by amp times a sine whose phase is the parent's
 * speed times elapsed time, holding still while crashed.
 */
using UnityEngine;

public class DirtyWide : MonoBehaviour {
	
	private Vector3 startScale;
	
	private CarController carController;
	private Rigidbody body;
	
	public float freq = 10;
	public Vector3 amp = new Vector3(20.0f, 0, 0);

	// Use this for initialization
	void Start () {
		startScale = transform.localScale;
		
		body = transform.parent.gameObject.GetComponent<Rigidbody>();
		carController = transform.parent.gameObject.GetComponent<CarController>();
	}
	
	// Update is called once per frame
	void Update () {
		if(carController.GetState() != CarController.STATE_CRASH) {
			// With default amp, x scale swings up to 20 either side of its start.
			transform.localScale = startScale + amp * Mathf.Sin(body.velocity.magnitude * 0.1f * freq * Time.time);
		}
	}
}
