/*
 * A yes/no panel. GetFeedback blocks selection on the linked ScrollableList, shows the message and
 * stores one callback. Yes or No passes the choice to that callback if one is set, hides the panel
 * and unblocks the list. A new GetFeedback call replaces any earlier callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Confirm : MonoBehaviour {

	public delegate void UserFeedbackDelegate(bool choice);
	UserFeedbackDelegate callback;
	
	public GameObject list;
	public Text displayText;

	// Use this for initialization
	void Start () {
	}
	
	public void Yes()
	{
		if(callback!=null)
		{
			callback(true);
		}
		gameObject.SetActive(false);
		list.GetComponent<ScrollableList>().SelectableActivate();
	}
	
	public void No()
	{
		if(callback!=null)
		{
			callback(false);
		}
		gameObject.SetActive(false);
		list.GetComponent<ScrollableList>().SelectableActivate();
	}

    public void GetFeedback(UserFeedbackDelegate callback, string displayText)
	{
		list.GetComponent<ScrollableList>().SelectableDeactivate();
		gameObject.SetActive(true);
		this.callback = callback;
		this.displayText.text = displayText;
	}
}
