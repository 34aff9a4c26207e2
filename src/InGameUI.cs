using UnityEngine;
using UnityEngine.UI;

public class InGameUI : MonoBehaviour {

	public GameObject ScoreText;

	private GameObject points;
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void AddPointsScored (int points, GameObject inCar)
	{


		// Each score creates a new ScoreText instance placed at the car's x and z.
		var scoreTxt = Instantiate(ScoreText);
		scoreTxt.GetComponent<ScoreText>().SetPosition(inCar.transform.position.x,inCar.transform.position.z);
		scoreTxt.GetComponent<ScoreText>().SetPoints(points);
	}
}
