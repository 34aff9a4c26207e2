/*
 * On launch, hides the car's exhaust; each frame it only aligns the car to its velocity.
 */
using UnityEngine;

public class ExtraPollute : MonoBehaviour, IExtra {
	private CarController carController;

	void Start() {
	}

	public void Launch() {
		// The controller is cached here, so Frame needs Launch first.
		carController = gameObject.GetComponent<CarController> ();
		gameObject.GetComponent<CarController> ().Exhaust.SetActive(false);	
	}

	public void Rush() {
	}

	public void Frame() {
		carController.Align2Velocity ();
	}

	public void Recycle() {
	}
}
