/*
 * A yes/no panel for the level list that works like Confirm but blocks and unblocks a
 * ScrollableListLevels. GetFeedback stores the callback and message. Yes calls the callback
 * without checking for null, so it relies on GetFeedback having set one. No checks first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmLevel : MonoBehaviour {

	public delegate void UserFeedbackDelegate(bool choice);
	UserFeedbackDelegate callback;
	
	public GameObject list;
	public Text displayText;

	// Use this for initialization
	void Start () {
	}

    public void Yes()
    {
        callback(true);
        gameObject.SetActive(false);
        list.GetComponent<ScrollableListLevels>().SelectableActivate();
    }

    public void No()
    {
        if (callback != null)
        {
            callback(false);
        }
        gameObject.SetActive(false);
        list.GetComponent<ScrollableListLevels>().SelectableActivate();
    }

    public void GetFeedback(UserFeedbackDelegate callback, string displayText)
	{
		list.GetComponent<ScrollableListLevels>().SelectableDeactivate();
		gameObject.SetActive(true);
		this.callback = callback;
		this.displayText.text = displayText;
	}
}
