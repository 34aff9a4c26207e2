/*
 * Sends an analytics event named "UiClick" plus the object name through Flurry and prints the
 * returned status.
 */
using UnityEngine;

public class FlurryUiLog : MonoBehaviour {
	
	public void LogClick ()
	{
		var status = Analytics.Flurry.Instance.LogEvent ("UiClick" + gameObject.name);
		print ("Flurry UiClick" + gameObject.name + " => " + status);
		
	}
}
