/*
 * Shows a smoothed frame rate as text, blending 5% of the current rate into the running average
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class fps : MonoBehaviour
{
    UnityEngine.UI.Text fpsText;
    float fpsAverage=60;

    // Use this for initialization
    void Start()
    {
        fpsText = GetComponent<UnityEngine.UI.Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.deltaTime > 0)
        {
            // Multiplying by timeScale undoes its scaling of deltaTime; while paused deltaTime is
            // 0, so the readout holds its last value.
            float fps = Time.timeScale / Time.deltaTime;
            fpsAverage = (fpsAverage * 0.95F) + (fps * 0.05F);
            fpsText.text = Mathf.RoundToInt(fpsAverage) + "fps";
        }
    }
}
