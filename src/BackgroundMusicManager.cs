/*
 * Keeps a single persistent object named "Music" across scene loads. The first instance claims
 * that name and survives loads, and later ones destroy themselves.
 */
using UnityEngine;

public class BackgroundMusicManager : MonoBehaviour
{

    public GameObject musicPlayer;

    void Awake()
    {
        musicPlayer = GameObject.Find("Music");

        if (musicPlayer == null)
        {
            musicPlayer = this.gameObject;
            musicPlayer.name = "Music";
            DontDestroyOnLoad(musicPlayer);
        }
        else
        {
            if (this.gameObject.name != "Music")
            {
                Destroy(this.gameObject);
            }
        }

    }

}
