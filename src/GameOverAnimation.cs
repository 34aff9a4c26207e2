/*
 * Slides a panel in by raising its RectTransform pivot from -4 by 0.05 each frame until it reaches
 * at least 0.4, which takes about 88 frames. state starts at 0, which is HIDDEN.
 */
using UnityEngine;

public class GameOverAnimation : MonoBehaviour {

	private enum STATE { HIDDEN, SHOWING, SHOWN }

	private int state;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(state == (int)STATE.SHOWING)
		{
			Vector2 pivot = gameObject.GetComponent<RectTransform>().pivot;
			if(pivot.y < 0.4f)
			{
				gameObject.GetComponent<RectTransform>().pivot = new Vector3(0.5f, pivot.y+0.05f, 0.0f);
			}
			else
			{
				state = (int)STATE.SHOWN;
			}
		}
	}

	public void Show()
	{
		// A Show during the slide or after it does nothing, so the animation never restarts until
		// Hide has run.
		if(state == (int)STATE.HIDDEN)
		{
			state = (int)STATE.SHOWING;
			gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, -4.0f);
			gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		state = (int)STATE.HIDDEN;
		gameObject.SetActive(false);
	}
}
