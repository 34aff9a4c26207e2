using UnityEngine;

public class LevelFog : Level
{	
	// Use this for initialization
	void Start ()	{
		base.Start ();
	}

	// Update is called once per frame
	void Update () {
		base.Update ();
	}

	/// <summary>
	/// 'new' hides the base method; calls through a Level reference go straight to the base.
	/// </summary>
	new public void Activate(int level)
	{
		base.Activate (level);
	}

	new public void Deactivate()
	{
		base.Deactivate ();
	}
}
