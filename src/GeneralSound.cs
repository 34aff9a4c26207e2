/*
 * Mutes or unmutes all game audio by setting the mixer's exposed MasterVolume to 0 dB or -80 dB.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class GeneralSound : MonoBehaviour {

    public AudioMixer audioMixer;

    public void SetGameSound(bool isActive)
    {
        if(isActive)
        {
            audioMixer.SetFloat("MasterVolume", 0.0f);
        }
        else
        {
            audioMixer.SetFloat("MasterVolume", -80.00f);
        }
    }

}
