/*
 * Passes any Car-tagged object that enters its trigger to RecycleCar on the GameController of the
 * object named Controller.
 */
using UnityEngine;

public class Saucer : MonoBehaviour {
    GameController gameController;
	// Use this for initialization
	void Start () {
        // Requires a scene object named exactly Controller that carries a GameController.
        gameController = GameObject.Find("Controller").GetComponent<GameController>();
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Car")
        {

            gameController.RecycleCar(other.gameObject);
        }
    }
}
