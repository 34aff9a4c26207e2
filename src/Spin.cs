/*
 * Spins the object about its local up axis at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
    public float speed = 100f;

    void Update ()
    {
        transform.Rotate (Vector3.up, speed * Time.deltaTime);
    }
}
