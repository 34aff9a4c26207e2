/*
 * Pulses a UI element's scale on each axis with its own sine wave, between 1 and 1 plus that
 * axis's scale, over that axis's duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThrobbingAnimation : MonoBehaviour {
    float elapsedTime;
    public float scaleX=1f;
    public float durationX=1f;
    public float scaleY=1f;
    public float durationY=1f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        elapsedTime += Time.deltaTime;
        // At elapsedTime equal to durationX/4 the sine is 1, giving 1 + scaleX; at 3/4 of
        // durationX it is -1, giving exactly 1.
        float scaleValueX = 1f+scaleX*(1f+Mathf.Sin((2*Mathf.PI) * elapsedTime / durationX)) / 2f;
        float scaleValueY = 1f+scaleY*(1f+Mathf.Sin((2 * Mathf.PI) * elapsedTime / durationY)) / 2f;


        gameObject.GetComponent<RectTransform>().transform.localScale = new Vector3(scaleValueX, scaleValueY, 1f);
    }
}
