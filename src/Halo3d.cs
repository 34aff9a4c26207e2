/*
 * Animates its renderer's material every frame: it scrolls the texture offset, swings the texture
 * scale with sine and cosine of time, and cycles the color from red to green and back.
 */
using UnityEngine;

public class Halo3d : MonoBehaviour
{
	private Renderer rend;
	private Color colorStart = Color.red;
	private Color colorEnd = Color.green;
	private float duration = 1.0f;

	void Start()
	{
		rend = gameObject.GetComponent<Renderer>();
	}

	void Update()
	{
		rend.material.mainTextureOffset += new Vector2(0.001f, 0.002f);
		rend.material.mainTextureScale = new Vector2 (Mathf.Sin(Time.time), Mathf.Cos(Time.time));

	// PingPong over a duration of 1 runs from 0 to 1 and back, so at time 1.5 lerp is 0.5.
	float lerp = Mathf.PingPong(Time.time, duration) / duration;
	rend.material.color = Color.Lerp(colorStart, colorEnd, lerp);
}
}
