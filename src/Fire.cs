/*
 * A burning patch that stops its particles and disables its sphere collider 10 seconds after
 * Start, and is destroyed at 13. die() moves those times to 1 and 4 seconds from the call, and the
 * IsDying guard lets it take effect only once.
 */
using UnityEngine;

public class Fire : MonoBehaviour {
    ParticleSystem particle;
    public bool IsDying { get; set; }
    public bool IsDry { get; set; }

    float dieDate = 0;
    float dryDate = 0;

	void Start () {
        dieDate = Time.time + 13;
        dryDate = Time.time + 10;
        particle = gameObject.GetComponent<ParticleSystem>();
        IsDying = false;
        IsDry = false;
	}
	
	void Update () {
        if (Time.time > dieDate)
            Destroy(gameObject);
        if (Time.time > dryDate)
        {
            particle.Stop();
            gameObject.GetComponent<SphereCollider>().enabled = false;
            IsDry = true;
        }
	}

    public void die()
    {
        if (!IsDying)
        {
            particle.Stop();
            IsDying = true;
            dieDate = Time.time + 4;
            dryDate = Time.time + 1;
            gameObject.GetComponent<SphereCollider>().enabled = false;
        }
    }
}
