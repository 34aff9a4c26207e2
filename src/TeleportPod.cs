/*
 * One of a pair of pods. Each pod places itself at random and points and stretches its ray toward
 * dst. After delay it grows its trigger and particle radius to 5 over load seconds. A car entering
 * after startDate is moved to dst only when both pods accept it. Each pod then records the time
 * and refuses that car for 2 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeleportPod : MonoBehaviour 
{
    public GameObject dst;
    public ParticleSystem ray;
    TeleportPod dstTeleportPod;
    ParticleSystem.ShapeModule particlesShape;
    SphereCollider sphereCollider;

    float radius = 5;
    float stopDate;
    float startDate;
    float load = 2;
    float delay = 5;
    AudioSource audio;

    Dictionary<GameObject, float> travellers = new Dictionary<GameObject, float>();

	void Start () 
    {
        transform.position = new Vector3 (Random.Range (-20, 20), 0, Random.Range (-45, 45));
        Vector3 v = dst.transform.position - transform.position;
        Debug.Log (">>>>" + v + " " + Mathf.Rad2Deg * Mathf.Atan2 (v.z, v.x));
        ray.transform.position = transform.position;
        // Atan2(z, x) measures from +x toward +z, while a y rotation measures from +z toward +x,
        // hence 90 minus the angle. A dst lying straight along +x gives 90, which turns the ray's
        // forward onto +x.
        ray.transform.rotation = Quaternion.Euler (0, 90 - Mathf.Rad2Deg * Mathf.Atan2 (v.z, v.x), 0);
        // Stretches the ray along its local z in proportion to the distance: one unit of scale for
        // every 24 units of distance.
        ray.transform.localScale = new Vector3 (1, 1, v.magnitude / 24);
        dstTeleportPod = dst.GetComponent<TeleportPod>();
        sphereCollider = gameObject.GetComponent<SphereCollider>();		
        sphereCollider.radius = 0;
        stopDate = Time.time + load + delay;
        startDate = Time.time + delay;
        particlesShape = gameObject.GetComponent<ParticleSystem>().shape;
        particlesShape.radius = 1;
        audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Time.time > startDate && Time.time < stopDate)
        {
            sphereCollider.radius = radius * (Time.time - startDate) / load;
            particlesShape.radius = radius * (Time.time - startDate) / load;
        }
	}

    public bool AcceptCar(GameObject car)
    {
        float lastDate;
        // A car seen within the last 2 seconds is refused. Otherwise its entry is replaced with
        // the current time, so accepting a car also starts its cooldown. The Remove comes first
        // because Add throws on a key that is already present.
        if (travellers.TryGetValue(car, out lastDate) && Time.time < lastDate + 2)
        {
            return false;
        }
        travellers.Remove(car);
        travellers.Add(car, Time.time);
        return true;
    }

    void OnTriggerEnter(Collider other)
    {
        // The destination pod's AcceptCar also marks the car, so arriving inside dst's trigger
        // does not send it straight back. If this pod accepts but dst refuses, the car still stays
        // marked here.
        if (other.gameObject.tag == "Car" && Time.time > startDate && AcceptCar(other.gameObject) && dstTeleportPod.AcceptCar(other.gameObject))
        {
            other.gameObject.transform.position = dst.transform.position;
            ray.Stop();
            ray.Play();
            audio.Play();
            // Once one car has teleported, the pair takes no other and the parent object is
            // destroyed when the ray and the sound have played.
            sphereCollider.enabled = false;
            dstTeleportPod.sphereCollider.enabled = false;
            Destroy(transform.parent.gameObject, Mathf.Max(ray.duration, audio.clip.length));
        }
    }
}
