/*
 * Each frame, keeps a flat shadow lying on the ground under its parent. It tilts 90 degrees on X,
 * stays pinned at height 0.2 while the parent is at or above -1, and otherwise matches the
 * parent's position exactly.
 */
using UnityEngine;

public class GroundShadow : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.Euler (90, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        if (transform.parent.position.y >= -1.0f)
        {
            transform.position = new Vector3(transform.parent.position.x, 0.2f, transform.parent.position.z);
        }
        else
        {
            transform.position = new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z);
        }
    }
}
