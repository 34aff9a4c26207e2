/*
 * Destroys the brick when anything tagged Car collides with it.
 */
using UnityEngine;

public class Brick : MonoBehaviour
{


    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {		
	}
    /// <summary>
    /// Fires only for non-trigger physical contacts, and logs the tag of every object that
    /// collides.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        Collider other = collision.collider;
        Debug.Log(other.gameObject.tag);
        if (other.gameObject.tag == "Car")
        {
            Destroy(gameObject);
        }

    }
}
