/*
 * A speaker placed at random. After delay seconds it grows its sphere trigger toward radius 12
 * over load seconds and scales the lifetime of its Stop child's particles in step. The first car
 * that enters when not in STATE_LAUNCH is sent back against its rush vector. The speaker then
 * disables its trigger and destroys itself once its sound ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Speaker : MonoBehaviour
{
    float radius = 12f;
    SphereCollider sphereCollider;
    float load = 10;
    float delay = 2;
    float stopDate;
    float startDate;
    GameController gameController;
    ParticleSystem particles;
    AudioSource audio;
    List<GameObject> targets = new List<GameObject>();
    
    void Start ()
    {
        sphereCollider = gameObject.GetComponent<SphereCollider>();
        transform.position = new Vector3(Random.Range(-21, 21), 0, Random.Range(-45, 45));
        stopDate = Time.time + load + delay;
        startDate = Time.time + delay;
        particles = transform.Find("Stop").gameObject.GetComponent<ParticleSystem>();
        sphereCollider.radius = 0;
        particles.startLifetime = 0;
        audio = GetComponent<AudioSource>();
    }
	
	void Update () 
    {
        if (Time.time > startDate && Time.time < stopDate)
        {
            // Example: at 5 seconds after startDate the radius is 12 * 5 / 10 = 6 and the particle
            // lifetime is 0.5. Growth stops just short of the full values once stopDate passes.
            sphereCollider.radius = radius * (Time.time - startDate) / load;
            particles.startLifetime = (Time.time - startDate) / load;
        }
	}

    void OnDestroy()
    {
        targets.RemoveAll((GameObject go) =>
        {
            go.GetComponent<Rigidbody>().velocity = go.GetComponent<CarController>().GetRushVector();
            return true;
        });
    }
    
    void OnTriggerEnter (Collider other)
    {
        if (other.gameObject.CompareTag("Car") && other.gameObject.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH)
        {
            // Sends the car back against its rush direction, then the speaker is used up and goes
            // once its sound has played.
            other.GetComponent<Rigidbody>().velocity = - other.GetComponent<CarController>().GetRushVector();
            audio.Play();
            sphereCollider.enabled = false;
            Destroy(gameObject, audio.clip.length);
        }
    }
}
