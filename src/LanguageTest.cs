using UnityEngine;
using UnityEngine.UI;

public class LanguageTest : MonoBehaviour {

    public Text text;

	// Use this for initialization
	void Start () {
        // Shows the device's system language name.
        text.text = Application.systemLanguage.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
