using UnityEngine;

public class LevelBasic : Level
{
	// Use this for initialization
	void Start () {
		base.Start ();
	}

	// Update is called once per frame
	void Update () {
		base.Update ();
	}

	/// <summary>
	/// 'new' hides the base method, so calls through a Level reference skip this log line.
	/// </summary>
	new public void Activate(int level)
	{
		Debug.Log ("in Basic");
		base.Activate (level);
	}

	new public void Deactivate()
	{
		base.Deactivate ();
	}
}
