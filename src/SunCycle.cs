/*
 * For DayTime below 0.48, moves the sun along a 30-unit circle in the XY plane, aimed at (0,0,50);
 * otherwise it parks the sun far below, facing the origin.
 */
using UnityEngine;

public class SunCycle : MonoBehaviour
{
	private float 		giOffset = 0.1f;

	void Update ()
	{
	    float time = GameController.DayTime;
		if (time < 0.48f) {
			transform.position = (new Vector3 (Mathf.Cos (time * 2 * Mathf.PI), Mathf.Sin (time * 2 * Mathf.PI), 0) * 30);
			transform.LookAt (new Vector3 (0, 0, 50));
		} else {
			transform.position = (new Vector3 (0, -100, 0) * 30);
			transform.LookAt (new Vector3 (0, 0, 0));
		}
	}
}
