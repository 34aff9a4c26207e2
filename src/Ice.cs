/*
 * An ice patch placed at random. It waits delay seconds, then grows its scale and particle radius
 * over load seconds, and it is destroyed after dieDelay seconds. A car that its CarController
 * reports as slowable is skidded by angle, and the patch then disables its collider and goes once
 * its sound ends. A car that is not slowable breaks the patch at once.
 */
using UnityEngine;

public class Ice : MonoBehaviour {
    public GameObject particles;
    public int angle = 10;
    public float duration = 0.5f;
    public GameObject death;

    /// <summary>
    /// Static, so every Ice instance shares it: successive skids alternate between +angle and
    /// -angle, whichever patch causes them.
    /// </summary>
    static int sign = 1;

    ParticleSystem.ShapeModule particlesShape;
    float radius = 10f;
    float load = 10;
    float delay = 5;
    float stopDate;
    float startDate;
    float dieDelay = 100;
    float dieDate;
    AudioSource audio;

    void Start()
    {
        stopDate = Time.time + load + delay;
        startDate = Time.time + delay;
        dieDate = Time.time + dieDelay;
        transform.localScale = new Vector3(1, 0.5f, 1);
        particlesShape = particles.GetComponent<ParticleSystem>().shape;
        particlesShape.radius = 1;
        transform.position = new Vector3(Random.Range(-15, 15), 0, Random.Range(-32, 32));
        audio = GetComponent<AudioSource>();
        CounterController.Instance.Event("ice:in");
    }

	void Update ()
    {
        if (Time.time > startDate && Time.time < stopDate)
        {
            // Example: with radius 10 and load 10, the scale is 7 at 7 seconds after startDate.
            // Mathf.Max keeps it at least 1 early on, which matches the starting scale.
            float scale = Mathf.Max(1, radius * (Time.time - startDate) / load );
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
        CounterController.Instance.Event("ice:out");
    }

    void OnTriggerEnter (Collider other)
    {
        if (other.gameObject.CompareTag("Car") && other.gameObject.GetComponent<CarController>().GetIsSlowable())
        {
            other.gameObject.GetComponent<CarController>().Ice(angle * sign, duration);
            sign *= -1;
            audio.Play();
            Instantiate(death, gameObject.transform.position, Quaternion.Euler(-90, 0, 0));
            CarController carController = other.gameObject.GetComponent<CarController>();
            carController.ShowDanger(true);
            carController.History += ">ice";
            CounterController.Instance.EventHistory(carController.History);
            // The patch skids no other car and goes once its sound has played.
            GetComponent<Collider>().enabled = false;
            Destroy(gameObject, audio.clip.length);
        }
        else
        if (other.gameObject.CompareTag("Car"))
        {
            Instantiate(death, gameObject.transform.position, Quaternion.Euler(-90, 0, 0));
            Destroy(gameObject);
        }
    }
}
