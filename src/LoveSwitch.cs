/*
 * Car contact lifts the object to height 40 and shows and resets the linked trigger; Update then
 * lowers it each frame down to 2.
 */
using UnityEngine;

public class LoveSwitch : MonoBehaviour
{

    public Love trigger;
    AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Car"))
        {
            transform.position = new Vector3(transform.position.x, 40, transform.position.z);
            trigger.gameObject.SetActive(true);
            trigger.Reset();
            audio.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Drops 0.3 per frame with a floor of 2, so from 40 it settles after 127 frames.
        transform.position = new Vector3(transform.position.x, Mathf.Max(2.0f, transform.position.y - 0.3f), transform.position.z);
    }
}
