/*
 * Pushes cars with a growing trigger zone placed at random. Cars that enter while not launching
 * are tracked, and each frame their velocity is set to their rush vector plus -30 on x. When a
 * tracked car leaves, it gets its plain rush vector back and the zone destroys itself, and
 * OnDestroy releases the rest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Wind : MonoBehaviour {
    private List<GameObject> targets = new List<GameObject>();
    private AudioSource audio;

    public void Start() {
        // Integer Random.Range excludes its maximum, so x lands in 0 to 39 and z in -47 to 46.
        this.transform.position = new Vector3(UnityEngine.Random.Range(0, 40), 2, UnityEngine.Random.Range(-47, 47));
        this.transform.localScale = new Vector3(1f, 1f, 0.05f);
        this.audio = GetComponent<AudioSource>();
    }

    public void Update () {
        targets.ForEach(go => {
            if (go.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH) {
                // Rush 時のマフラー音を聞こえなくするため再度代入
                go.GetComponent<Rigidbody>().velocity = go.GetComponent<CarController>().GetRushVector() + new Vector3(-30f, 0f, 0f);
            }
        });

        // The zone widens by 0.001 per frame until z reaches 1, about 950 frames from the 0.05
        // start.
        if (this.transform.localScale.z < 1) {
            this.transform.localScale += new Vector3(0f, 0f, 0.001f);
        }

        return;
    }

    void OnDestroy() {
        // The always-true predicate empties the list while restoring each car.
        this.targets.RemoveAll(go => {
            go.GetComponent<Rigidbody>().velocity = go.GetComponent<CarController>().GetRushVector();
            return true;
        });
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("Car") && other.GetComponent<CarController>().GetState() != CarController.STATE_LAUNCH) {
            this.audio.Play();
            if (!this.targets.Exists(go => go == other.gameObject)) {
                this.targets.Add(other.gameObject);
            }
        }

        return;
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.CompareTag("Car") && this.targets.Exists(go => go == other.gameObject)) {
            this.targets.Remove(other.gameObject);
            other.gameObject.GetComponent<Rigidbody>().velocity = other.gameObject.GetComponent<CarController>().GetRushVector();
            Destroy(this.gameObject);
        }

        return;
    }
}
