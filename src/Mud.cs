/*
 * A mud patch placed at random. It grows over load seconds after delay and is destroyed after
 * dieDelay seconds. A slowable car that is not in STATE_LAUNCH loses 70 percent of its velocity on
 * entry, has its danger shown and its history extended, and is tracked in targets. When a tracked
 * car leaves, its danger is hidden, its rush velocity is restored and the patch is destroyed.
 * OnDestroy restores the rush velocity of any cars still tracked and reports the removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mud : MonoBehaviour {
    public GameObject particles;
    public int power = 60;
    public GameObject death;

    float radius = 10f;
    float load = 10;
    float delay = 5;
    float stopDate;
    float startDate;
    float dieDelay = 100;
    float dieDate;
    ParticleSystem.ShapeModule particlesShape;
    AudioSource audio;

    /// <summary>
    /// Cars currently slowed by this patch; the Exists check on entry keeps each car in the list
    /// only once.
    /// </summary>
    List<GameObject> targets = new List<GameObject>();
    
    void Start()
    {
        stopDate = Time.time + load + delay;
        startDate = Time.time + delay;
        dieDate = Time.time + dieDelay;
        transform.localScale = new Vector3(1, 0.5f, 1);
        particlesShape = particles.GetComponent<ParticleSystem>().shape;
        particlesShape.radius = 1;
        transform.position = new Vector3(Random.Range(-21, 21), 0, Random.Range(-46, 46));
        audio = GetComponent<AudioSource>();
        CounterController.Instance.Event("mud:in");
    }

	void Update ()
    {
        if (Time.time > startDate && Time.time < stopDate)
        {
            // Example: with radius 10 and load 10, at 2.5 seconds after startDate the scale is 2.5
            // and the particle radius is 1.25.
            float scale = Mathf.Max(1, radius * (Time.time - startDate) / load);
            particlesShape.radius = scale / 2;
            transform.localScale = new Vector3(scale, 0.5f, scale);
        }

        if (Time.time > dieDate)
        {
            Instantiate(death, gameObject.transform.position, Quaternion.Euler(-90, 0, 0));
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        targets.RemoveAll((GameObject go) =>
        {
            go.GetComponent<Rigidbody>().velocity = go.GetComponent<CarController>().GetRushVector();
            return true;
        });        
        CounterController.Instance.Event("mud:out");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Car") && other.gameObject.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH
            && other.gameObject.GetComponent<CarController>().GetIsSlowable())
        {
            // Scales the velocity by 0.3 once, on entry: a car moving at 20 drops to 6.
            other.GetComponent<Rigidbody>().velocity = other.GetComponent<Rigidbody>().velocity * 0.3f;
            audio.Play();
            CarController carController = other.gameObject.GetComponent<CarController>();
            carController.ShowDanger(true);
            carController.History += ">mud";
            CounterController.Instance.EventHistory(carController.History);
            if (!targets.Exists(go => go == other.gameObject))
                targets.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // This repeats the entry conditions and adds membership, so a car whose state or slowable
        // flag changed while inside fails here and stays in targets until OnDestroy releases it.
        if (other.gameObject.CompareTag("Car") && other.gameObject.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH
            && other.gameObject.GetComponent<CarController>().GetIsSlowable()
            && targets.Exists(go => go == other.gameObject))
        {
            targets.Remove(other.gameObject);
            other.gameObject.GetComponent<CarController>().ShowDanger(false);
            other.gameObject.GetComponent<Rigidbody>().velocity = other.gameObject.GetComponent<CarController>().GetRushVector();
            Instantiate(death, gameObject.transform.position, Quaternion.Euler(-90, 0, 0));
            Destroy(gameObject);
        }                 
    }
}
