/*
 * Passes any Car-tagged object that enters its trigger to that car's CarController.Abduct,
 * together with the ufo.
 */
using UnityEngine;

public class Abducter : MonoBehaviour {
    public GameObject ufo;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Car")
        {
            other.GetComponent<CarController>().Abduct(ufo);
        }
    }
}
