/*
 * A trigger on the fallen cross. A car with a CarController that enters it gets the cross noted in
 * its history, and sparks play halfway between the cross's parent and the car. Once that has
 * happened, any trigger exit waits briefly, then stops the sparks and vaporizes the cross.
 */
using UnityEngine;
using System.Collections;

public class FallingCrossSparks : MonoBehaviour
{
	public GameObject sparks;
    public FallingCross fallingCross;

	ParticleSystem sparksParticles;
	Transform otherCar;
	Coroutine stopSparks;

    bool doKill;

	void Start ()
	{
		sparksParticles = sparks.GetComponent<ParticleSystem>();
    }

	void OnTriggerEnter (Collider other)
	{
		if (!other.gameObject.CompareTag ("Car"))
			return;
		otherCar = other.transform;

		CarController carController = other.GetComponent<CarController> ();
		if (carController != null)
		{
            carController.History += ">meteor";
            CounterController.Instance.EventHistory(carController.History);
		    sparks.transform.position = (transform.parent.position + other.transform.position) * 0.5f;
		    sparksParticles.Play ();
            doKill = true;
		}
        
    }

	void OnTriggerExit (Collider other)
	{
        if (doKill)
        {
            otherCar = null;
            stopSparks = StartCoroutine(StopSparks());
        }
	}

	IEnumerator StopSparks ()
	{
		while (otherCar != null)
			yield return new WaitForSeconds (0.2f);
		// otherCar is cleared just before the coroutine starts, so the loop usually exits at once
		// and the cross goes about 0.4 seconds after the exit.
		yield return new WaitForSeconds (0.4f);
        sparksParticles.Stop ();
        fallingCross.Vaporize();
	}
}
