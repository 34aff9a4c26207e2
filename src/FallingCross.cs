/*
 * An object that drops from height 600 at a random point in zone, while the aim object marks the
 * spot on the ground beneath it. On landing it snaps to the ground, stops, plays its sound and
 * leaves a puff, then stays put until Vaporize leaves another puff and destroys it;
 * FallingCrossSparks makes that call. Each stage sends an event string to CounterController.
 */
using UnityEngine;

public class FallingCross : MonoBehaviour {
    public GameObject puff;
    public GameObject aim;
    
    float resetDate;
    AudioSource audio;
    /// <summary>
    /// The rect's x range is used for world x and its y range for world z.
    /// </summary>
    public Rect zone;

    Rigidbody body;
    float life = 7f;

    void Start()
    {
        body = gameObject.GetComponent<Rigidbody>();
        Reset();
        audio = GetComponent<AudioSource>();
    }

    void Reset()
    {
        body.isKinematic = false;
        transform.position = new Vector3(Random.Range(zone.min.x, zone.max.x), 600, Random.Range(zone.min.y, zone.max.y));
        body.velocity = new Vector3(0, -60, 0);
        aim.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        aim.SetActive(true);
        CounterController.Instance.Event("meteor:in");
    }

	void Update ()
    {
        if (transform.position.y > 0)
            aim.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
	}

    public void Vaporize()
    {
        GameObject.Instantiate(puff, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.Euler(-90, 0, 0));
        CounterController.Instance.Event("meteor:out");
        Destroy(gameObject);
    }

	void OnCollisionEnter (Collision collision)
    {
        // Flattening y to 0 before switching to kinematic leaves the object resting on the ground
        // plane, since physics stops moving it after this.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        aim.SetActive(false);
        GameObject.Instantiate(puff, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.Euler(-90, 0, 0));
        body.isKinematic = true;
        body.velocity = new Vector3(0, 0, 0);
        audio.Play();
        CounterController.Instance.Event("meteor:exe");
    }
}
