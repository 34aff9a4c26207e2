/*
 * Turns the parent car into a moving stop zone. A trigger sphere around it slows each slowable car
 * that enters to a tenth of its speed and flags it as in danger. On exit, the car's velocity is
 * restored from its own launch or rush vector. The parent car is marked not towable, lovable,
 * slowable or glidable, and the alarm particles play from Rush until Recycle.
 */
using UnityEngine;

public class ExtraStopTraffic : MonoBehaviour, IExtra
{
	private SphereCollider sphereCollider;
	private GameController gameController;
	public ParticleSystem alarm;
	public int radius = 25;
	private CarController carController;

	void Start()
	{
		sphereCollider = gameObject.AddComponent<SphereCollider> ();
		PhysicMaterial surfaceMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;
		sphereCollider.center = new Vector3 (0.0f, 0.0f, 0.0f);
		sphereCollider.radius = radius;
		sphereCollider.material = surfaceMaterial;
		sphereCollider.isTrigger = true;
		gameController  = GameObject.Find ("Controller").GetComponent <GameController> ();
		// Clearing slowable on the host car means stop-zone triggers, including its own, skip it.
		gameObject.transform.parent.GetComponent<CarController> ().SetIsTowable (false);
		gameObject.transform.parent.GetComponent<CarController> ().SetIsLovable (false);
		gameObject.transform.parent.GetComponent<CarController> ().SetIsSlowable (false);
		gameObject.transform.parent.GetComponent<CarController> ().SetIsGlidable (false);
		carController = this.transform.parent.GetComponent<CarController> ();
	}

	public void Launch()
	{
	}

	public void Rush()
	{
		alarm.Play ();
	}

	public void Frame()
	{
		carController.Align2Velocity ();
	}

	public void Recycle()
	{
		alarm.Stop ();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Car") == true) {
			if (other.gameObject.GetComponent<CarController> ().GetIsSlowable () == true) {
				// Scales the current velocity, so (20,0,10) becomes (2,0,1); the exit handler
				// later replaces this value rather than scaling it back up.
				other.GetComponent<Rigidbody> ().velocity = other.GetComponent<Rigidbody> ().velocity * 0.1f;
				CarController carController = other.gameObject.GetComponent<CarController>();
				carController.ShowDanger(true);
				carController.History += ">stop";
				CounterController.Instance.EventHistory(carController.History);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Car") == true) {
			if (other.gameObject.GetComponent<CarController>().GetIsSlowable() == true) {

				other.gameObject.GetComponent<CarController> ().ShowDanger (false);

				// Cars still in the launch state go back to their launch vector; all others go to
				// their rush vector.
				if (other.gameObject.GetComponent<CarController> ().GetState () != CarController.STATE_LAUNCH) {
					other.GetComponent<Rigidbody> ().velocity = other.GetComponent<CarController> ().GetRushVector ();
				} else {
					other.GetComponent<Rigidbody> ().velocity = other.GetComponent<CarController> ().GetLaunchVector ();
				}
			}
		}
	}
}
