/*
 * Bouncing, spinning score pickup. Every interval seconds it hops up if it is at rest, and it
 * turns at 90 degrees per second of real time. When a car's solid collider touches it, it awards
 * the controller's cup score, plays its sound and drops back in from 30 units up at a random spot.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class ItemPoints : MonoBehaviour
{
	private AudioSource audio;
	private float nextJumpDate;
	public float interval = 2.0f;
	private GameController gameController;

	void Start()
	{
		nextJumpDate = Time.realtimeSinceStartup + interval;

		GameObject go = GameObject.FindWithTag ("Controller");
		gameController = go.GetComponent<GameController> ();

		audio = GetComponent<AudioSource> ();
	}
	
	void Update()
	{
		if (Time.realtimeSinceStartup > nextJumpDate) {
			if (GetComponent<Rigidbody> ().velocity.magnitude == 0.0f) {
				nextJumpDate = Time.realtimeSinceStartup + interval;
				GetComponent<Rigidbody> ().velocity = GetComponent<Rigidbody> ().velocity + new Vector3 (0, 7, 0);
			}
		}
		gameObject.transform.eulerAngles = new Vector3 (0, Time.realtimeSinceStartup * 90, 0);
	}

	void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.CompareTag("Car") && !other.isTrigger)
        {
            gameController.AddScore(gameController.GetCupScore(), gameObject);
            transform.position = new Vector3(UnityEngine.Random.Range(-10, 10), 30, UnityEngine.Random.Range(-10, 10));
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, -20, 0);
            gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
            audio.Play();
        }
	}
}
