/*
 * Opens the door through the animator's isOpen flag when an entering collider faces nearly the
 * garage's direction, and closes it on any exit.
 */
using UnityEngine;

public class Garage : MonoBehaviour
{
    public Animator animator;

    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Both forward vectors have unit length, so a difference under 0.2 means they are less
        // than about 11.5 degrees apart.
        if ((transform.forward - other.transform.forward).magnitude < 0.2f)
        {
            animator.SetBool("isOpen", true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        animator.SetBool("isOpen", false);
    }
}
