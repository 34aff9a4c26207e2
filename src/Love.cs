/*
 * A love zone that pulls cars toward its center. After delay it starts the hearts and grows its
 * sphere trigger to radius 4 over load seconds. Cars that enter when not in STATE_LAUNCH and that
 * report lovable are held in lovers, and each frame their velocity is bent toward the center while
 * keeping its speed. Reset, OnDestroy and the first car to leave all release held cars at their
 * rush vector; Reset also moves the parent to a random spot high above the ground.
 */
using UnityEngine;
using System.Collections.Generic;

public class Love : MonoBehaviour {
    public GameObject prefab;
    public ParticleSystem hearts;
    public int radius = 20;
    public Vector3 rot = new Vector3(-90,0,0);
    public float power = 0.02f;

    SphereCollider sphereCollider;
    List<GameObject> lovers;

    float stopDate;
    float startDate;
    float load = 0.5f;
    float delay = 0.5f;

    void Start()
    {
        sphereCollider = gameObject.GetComponent<SphereCollider>();
        lovers = new List<GameObject>();
        Reset();
    }

    public void Reset()
    {
        // A RemoveAll predicate that always returns true empties the list and restores each car's
        // rush velocity as it goes.
        lovers.RemoveAll((GameObject go) => 
        {
            go.GetComponent<Rigidbody>().velocity = go.GetComponent<CarController>().GetRushVector();
            return true;
        });
        hearts.startSpeed = 0;
        sphereCollider.radius = 0;
        stopDate = Time.time + load + delay;
        startDate = Time.time + delay;
        hearts.Stop();
        transform.parent.position = new Vector3(Random.Range(-21, 21), 40, Random.Range(-45, 45));
    }

    public void Update()
    {
        lovers.ForEach(go => 
        {
            if (go.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH)
            {
                Vector3 v = go.GetComponent<Rigidbody>().velocity;
                // Blends (1 - power) of the current velocity with power of an equal-speed vector
                // toward the center, then rescales the result to the old speed. With power 0.02,
                // each frame turns the heading only slightly toward the center.
                go.GetComponent<Rigidbody>().velocity = ((1 - power) * v + v.magnitude * power * (gameObject.transform.position - go.transform.position).normalized).normalized * v.magnitude;
            }
        });

        if (Time.time > startDate)
        {
            if (!hearts.isPlaying)
                hearts.Play();
            if (Time.time < stopDate)
            {
                // Example: with load 0.5, a quarter second after startDate the intensity is 0.5,
                // which gives a trigger radius of 2.
                float intensity = Mathf.Min(1, (Time.time - startDate) / load);
                hearts.startSpeed = intensity;
                sphereCollider.radius = 4f * intensity;
            }
        }
    }

    public void OnDestroy()
    {
        lovers.RemoveAll((GameObject go) =>
        {
            go.GetComponent<Rigidbody>().velocity = go.GetComponent<CarController>().GetRushVector();
            return true;
        });
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Car")
            && other.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH
            && other.gameObject.GetComponent<CarController>().GetIsLovable()
            && !lovers.Exists(go => go == other.gameObject)
        )
        {
            lovers.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Car") && lovers.Exists(go => go == other.gameObject))
        {
            lovers.Remove(other.gameObject);
            other.gameObject.GetComponent<Rigidbody>().velocity = other.gameObject.GetComponent<CarController>().GetRushVector();
            
            // The first car to leave ends the love zone and frees any cars still held, until the
            // switch brings it back.
            OnDestroy();
            gameObject.SetActive(false);
        }
    }
}
