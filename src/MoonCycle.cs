using UnityEngine;

public class MoonCycle : MonoBehaviour
{
    private Light lightRef;
	public float		lightMax = 0.25f;

    // Start is called before the first frame update
    void Start()
    {
        lightRef = GetComponent<Light> ();
    }

    // Update is called once per frame
    void Update()
    {
        // Full moon light for the first half of the day value.
        float time = GameController.DayTime;
        if (time < 0.5f)
        {
            lightRef.intensity = lightMax;
        }
        else
        {
            // After 0.5 light is max of 3-4t and 4t-3, capped at 1: 0.5 gives 1, 0.75 gives 0, 1.0
            // gives 1.
            lightRef.intensity = lightMax * Mathf.Min(1.0f, Mathf.Max(0, 3.0f - 4.0f * time,  4.0f * time - 3.0f));
        }
    }
}
