using UnityEngine;
using System.Collections;

public class Sparks : MonoBehaviour
{
	public GameObject sparks;

	ParticleSystem sparksParticles;
	Transform otherCar;
	Coroutine stopSparks;

	void Start ()
	{
		sparksParticles = sparks.GetComponent<ParticleSystem>();
    }

	void Update ()
    {
		if (otherCar != null)
		{
			// Moves the parent away from the other car by 1.5% of their gap each frame, so the
			// cars push apart while touching.
			transform.parent.position += (transform.parent.position - otherCar.transform.position) * 0.015f;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (!other.gameObject.CompareTag ("Car"))
			return;
		// A new contact keeps the sparks that the last one's end would stop.
		if (stopSparks != null)
			StopCoroutine (stopSparks);
		otherCar = other.transform;
			
		// Places the sparks halfway between this car and the other one.
		sparks.transform.position = (transform.parent.position + other.transform.position) * 0.5f;
		sparksParticles.Play ();
        CarController carController = other.GetComponent<CarController> ();
        if (carController != null)
        {
            carController.History += ">spark";
            CounterController.Instance.EventHistory (carController.History);
        }
	}

	void OnTriggerExit (Collider other)
	{
		// A car leaving clears the tracked car, so the wait loop below usually falls straight
		// through.
		if (!other.gameObject.CompareTag ("Car"))
			return;
		otherCar = null;
		stopSparks = StartCoroutine (StopSparks ());
	}

	IEnumerator StopSparks ()
	{
		while (otherCar != null)
			yield return new WaitForSeconds (0.2f);
		// Keeps the sparks running a further 0.2 s after contact ends.
		yield return new WaitForSeconds (0.2f);
		sparksParticles.Stop ();
	}
}
