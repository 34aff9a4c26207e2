/*
 * Counts frame time until four seconds have passed, then saves one screenshot to the persistent
 * data folder; the done flag stops any repeat capture.
 */
using UnityEngine;

public class PrintSplash : MonoBehaviour {
	
	bool done;
	float timer;
	float timeLimit = 4.0f;

	// Use this for initialization
	void Start () {
		Debug.Log (Application.persistentDataPath);
	}
	
	// Update is called once per frame
	void Update () {
		if(!done)
		{
			timer += Time.deltaTime;
			if( timer >= timeLimit)
			{
				Debug.Log ("Taking screenshot!");
				Application.CaptureScreenshot( Application.persistentDataPath + "/BackgroundSplashFull.png");
				done = true;
			}
		}
	}
}
