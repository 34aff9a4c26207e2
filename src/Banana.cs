/*
 * A spawned pickup that destroys itself duration seconds after Start, or earlier when it hits an
 * object tagged Car, after passing power to that car's CarController.Banana.
 */
using UnityEngine;

public class Banana : MonoBehaviour 
{
    public int power = 20;
    public float duration = 15f;
    float dieDate;

	void Start () 
    {
        dieDate = Time.time + duration;
	}

    void Update()
    {
        if (Time.time > dieDate)
            Destroy(gameObject);
    }

	void OnCollisionEnter (Collision collision)
	{
        Collider other = collision.collider;
        if (other.gameObject.CompareTag("Car"))
        {
            other.gameObject.GetComponent<CarController>().Banana(power);
            Destroy(gameObject);
        }
	}
}
