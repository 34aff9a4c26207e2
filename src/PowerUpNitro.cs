/*
 * Nitro pickup that hops upward every two seconds while at rest. When a car's solid collider
 * touches it, it respawns above the play area, multiplies the car's velocity by five, passes that
 * boosted vector to the car's Rush, and plays its sound.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class PowerUpNitro : MonoBehaviour
{
	private float nextJumpDate;
	private AudioSource audio;

	void Start()
	{
		nextJumpDate = Time.realtimeSinceStartup + 2.0f;
		audio = GetComponent<AudioSource>();
	}
	
	void Update()
	{
		if (Time.realtimeSinceStartup > nextJumpDate)
		{
			if (GetComponent<Rigidbody>().velocity.magnitude == 0.0f)
			{
				nextJumpDate = Time.realtimeSinceStartup + 2.0f;
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity + new Vector3(0, 10, 0);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{

        if (other.gameObject.CompareTag("Car") && !other.isTrigger)
        {
            print("trig " + other.gameObject);

            gameObject.transform.position = new Vector3(UnityEngine.Random.Range(-10, 10), 30, UnityEngine.Random.Range(-10, 10));
            gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, -20, 0);
            gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);

            // The velocity is read once before scaling, so Rush receives the same five-fold vector
            // that was applied.
            Vector3 rushVect = other.gameObject.GetComponent<Rigidbody>().velocity;
            other.gameObject.GetComponent<Rigidbody>().velocity =  rushVect * 5.0f;
            other.gameObject.GetComponent<CarController>().Rush(rushVect * 5.0f);

            audio.Play();
        }
	}
}
