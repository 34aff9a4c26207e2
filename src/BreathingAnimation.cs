/*
 * Pulses the object's scale in a triangle wave counted in frames.
 */
using UnityEngine;

public class BreathingAnimation : MonoBehaviour {
    int frameCount = 0;

    public float scale = 1;
    public float cycle = 1;

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        frameCount++;
        float periodInFrames = 60 * cycle;
        // The offset rises from 0 to 0.5 and back over 60 × cycle frames, so with cycle 1, frame
        // 30 gives scale + 0.5.
        float v = scale + Mathf.Min(frameCount % periodInFrames, periodInFrames - frameCount % periodInFrames) / periodInFrames;
        gameObject.GetComponent<RectTransform>().transform.localScale = new Vector3(v,v,v);
    }
}
