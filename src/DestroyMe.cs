using UnityEngine;

public class DestroyMe : MonoBehaviour {
	public int frames = 100;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The object is destroyed after frames+1 updates. The count depends on the frame rate, not
		// on time.
		if (frames-- == 0) {
			GameObject.Destroy (gameObject);
		}
	}
}
