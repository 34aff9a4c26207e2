/*
 * Drives one sound toggle button, with isFx and isMusic choosing which persisted flag it reflects.
 * Each check method sets the matching mixer volume to 0 or -80 dB and shows the on or off image.
 * Start and OnEnable reapply the saved state. ToggleMusic and FxMusic flip a flag, store it and
 * reapply it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour {

    public GameObject imageSoundOn;
    public GameObject imageSoundOff;
    public AudioMixer audioMixer;

    /// <summary>
    /// If both flags are set, the images end up showing the music state, since checkMusic runs
    /// last.
    /// </summary>
    public bool isFx, isMusic;

	public void Start () {
        if (isFx) checkFx();
        if (isMusic) checkMusic();
	}

    public void OnEnable()
    {
        if (isFx) checkFx();
        if (isMusic) checkMusic();
    }

    void checkMusic()
    {
        if (SimplePersistent.theSimplePersistent.musicOn)
        {
            audioMixer.SetFloat("MusicVolume", 0.0f);
            imageSoundOn.SetActive(true);
            imageSoundOff.SetActive(false);
        }
        else
        {
            audioMixer.SetFloat("MusicVolume", -80.00f);
            imageSoundOn.SetActive(false);
            imageSoundOff.SetActive(true);
        }
    }

    void checkFx()
    {
        if (SimplePersistent.theSimplePersistent.fxOn)
        {
            audioMixer.SetFloat("FxVolume", 0.0f);
            imageSoundOn.SetActive(true);
            imageSoundOff.SetActive(false);
        }
        else
        {
            audioMixer.SetFloat("FxVolume", -80.00f);
            imageSoundOn.SetActive(false);
            imageSoundOff.SetActive(true);
        }
    }

    public void ToggleMusic()
    {
        SimplePersistent.theSimplePersistent.musicOn = !SimplePersistent.theSimplePersistent.musicOn;
        SimplePersistent.theSimplePersistent.Store();

        checkMusic();
    }
    /// <summary>
    /// Despite its name, this toggles the effects flag, not the music flag.
    /// </summary>
    public void FxMusic()
    {
        SimplePersistent.theSimplePersistent.fxOn = !SimplePersistent.theSimplePersistent.fxOn;
        SimplePersistent.theSimplePersistent.Store();

        checkFx();
    }
}
