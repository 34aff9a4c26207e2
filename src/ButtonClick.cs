/*
 * Plays the AudioSource on the same object when playClip is called.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {

	private AudioSource audio;

	void Start () {
		audio = GetComponent<AudioSource>();
	}
	
	public void playClip () {
		audio.Play();
	}
}
