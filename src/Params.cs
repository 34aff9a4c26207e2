/*
 * Lets the player step three static speed settings on GameController from a panel. Start finds the
 * panel, its open button and three labels by name and fills the labels; the other methods use
 * those references, so they need Start to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Params : MonoBehaviour {

	private Canvas ParamsCanvas;
	private Button ParamsButton;

	private Text Param1;
	private Text Param2;
	private Text Param3;

	// Use this for initialization
	void Start () {
		// Find only returns active objects, so these must be active when Start runs.
		ParamsButton = GameObject.Find ("ParamsButton").GetComponent<Button>();
		ParamsCanvas = GameObject.Find ("Params").GetComponent<Canvas>();

		Param1 = GameObject.Find ("Param1Value").GetComponent<Text>();
		Param1.text = GameController.velocityStart.ToString();

		Param2 = GameObject.Find ("Param2Value").GetComponent<Text>();
		// One decimal hides float drift from repeated 0.1 steps: three steps from zero show 0.3.
		Param2.text = GameController.velocityAcceleration.ToString("F1");

		Param3 = GameObject.Find ("Param3Value").GetComponent<Text>();
		Param3.text = GameController.velocityMax.ToString();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Show() {
		ParamsCanvas.enabled = true;
		// Only the Button component is disabled, so it stays visible but ignores clicks while the
		// panel is open.
		ParamsButton.enabled = false;
	}
	public void Hide() {
		ParamsCanvas.enabled = false;
		ParamsButton.enabled = true;
	}

	public void DecParam1() {
		--GameController.velocityStart;
		Param1.text = GameController.velocityStart.ToString();
	}
	public void IncParam1() {
		++GameController.velocityStart;
		Param1.text = GameController.velocityStart.ToString();
	}
	public void DecParam2() {
		GameController.velocityAcceleration -= 0.1f;
		Param2.text = GameController.velocityAcceleration.ToString("F1");
	}
	public void IncParam2() {
		GameController.velocityAcceleration += 0.1f;
		Param2.text = GameController.velocityAcceleration.ToString("F1");
	}
	public void DecParam3() {
		--GameController.velocityMax;
		Param3.text = GameController.velocityMax.ToString();
	}
	public void IncParam3() {
		++GameController.velocityMax;
		Param3.text = GameController.velocityMax.ToString();
	}


}
