/*
 * Makes a car weave. Each turn rotates the rush vector by plus or minus amplitude degrees about
 * the vertical axis, flips the sign, and schedules the next turn interval seconds later. Rush
 * starts weaving and the particles.
 */
using UnityEngine;

// typical behavior for a complexe traffic pattern:
// crossing a road, zigzagging, too drunk

public class ExtraDrunk : MonoBehaviour, IExtra {
	private CarController carController;
	private Rigidbody body;
	public float amplitude = 30f;
	public float interval = 0.5f;
	public float jitter = 0.2f;
	private float nextDate;
	private int toggle = 1;
	public ParticleSystem drunk;

	void Start() {
		carController = gameObject.GetComponent<CarController> ();
		body = gameObject.GetComponent<Rigidbody> ();
	}

	private void turn() {
		body.velocity = Quaternion.Euler (0, toggle * amplitude, 0) * carController.GetRushVector ();
		// With amplitude 30, successive turns give 30, -30, 30 degrees.
		toggle = -toggle;
		nextDate = Time.time + interval;
	}

	public void Launch() {
		drunk.Stop ();
	}

	public void Rush() {
		turn ();
		drunk.Play ();
	}

	public void Frame() {
		if (Time.time > nextDate) {
			turn ();
		}
		carController.Align2Velocity ();
	}

	public void Recycle() {
		drunk.Stop ();
	}
}
