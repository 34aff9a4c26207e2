/*
 * Shows one named panel under root and hides the others.
 */
using UnityEngine;

public class PanelActivate : MonoBehaviour {

	public Transform root;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Only direct children tagged "Panel" are hidden. Other children keep their state. If no child
	/// has the given name, all panels stay hidden.
	/// </summary>
	public void ActivatePanel(string name)
	{
		int count = root.childCount;
		for(int i=0; i<count; i++)
		{
			GameObject go = root.GetChild(i).gameObject;
			if(go.tag == "Panel"){
				go.SetActive(false);
			}
		}

		if(root.Find(name) != null){
			root.Find(name).gameObject.SetActive(true);
		}
	}
}
