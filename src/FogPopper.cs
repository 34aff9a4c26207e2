/*
 * A trigger for a car: when a car enters, it destroys the assigned fog object, adds ">cloud" to
 * the car's history and reports it, and spawns a puff 2 units above this trigger.
 */
using UnityEngine;

public class FogPopper : MonoBehaviour
{
    public GameObject fog;
    public GameObject puff;
    
    void OnTriggerEnter (Collider other)
    {
        if (other.gameObject.CompareTag("Car"))
        {
            Destroy(fog);
            CarController carController = other.gameObject.GetComponent<CarController>();
            carController.History += ">cloud";
            CounterController.Instance.EventHistory(carController.History);
            
            GameObject puffClone = Instantiate(puff);
            puffClone.transform.position = transform.position + new Vector3(0f, 2f, 0f);
        }
    }
}
