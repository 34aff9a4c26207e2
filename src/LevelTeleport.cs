using UnityEngine;

public class LevelTeleport : Level
{
	// Use this for initialization
	void Start () {
		base.Start ();
	}

	// Update is called once per frame
	void Update () {
		base.Update ();
	}

	new public void Activate(int level)
	{
		base.Activate (level);
	}

	new public void Deactivate()
	{
		base.Deactivate ();
	}
}
