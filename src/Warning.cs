/*
 * Warning particles for launching cars. When a car in the launch state enters while the game is
 * running, it plays particles, appends a warn mark to the car's history and logs it. If the first
 * level's best score is below 6, it also shows the tutorial prompt. Update stops the particles
 * once that car leaves launch, and any car exiting stops them and hides the prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour
{
	ParticleSystem particleSys;
	CarController warningCarController;
	Tutorial tutorial;
	private GameController gameController;

	void Start()
	{
		particleSys = gameObject.GetComponent<ParticleSystem>();
		particleSys.Stop();

		GameObject go = GameObject.Find("Controller");
		if (go != null) {
			tutorial = go.GetComponent<Tutorial> ();
			gameController = go.GetComponent<GameController> ();
		}
	}

	void Update()
	{
		if (warningCarController != null) {
			if (warningCarController.GetState () != CarController.STATE_LAUNCH) {
				particleSys.Stop ();
				warningCarController = null;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other && other.gameObject.tag == "Car" && other.gameObject.GetComponent<CarController>() != null) {
			if (other.gameObject.GetComponent<CarController> ().GetState () == CarController.STATE_LAUNCH && !gameController.IsGameOver) {
				warningCarController = other.gameObject.GetComponent<CarController> ();
				particleSys.Play ();
				warningCarController.History += ">warn";
				CounterController.Instance.EventHistory (warningCarController.History);

				if (SimplePersistent.theSimplePersistent.levels [0].bestScore < 6) {
					tutorial.hand.SetActive (true);
					tutorial.tutoText.GetComponent<Text> ().text = "! ! ! ! !";
					tutorial.tutoText.SetActive (true);
				}
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Car") {
			particleSys.Stop ();
			if (tutorial.hand.activeSelf) {
				tutorial.hand.SetActive (false);
				tutorial.tutoText.SetActive (false);
			}
		}
	}
}
