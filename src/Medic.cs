/*
 * On start, sets the animator's Death_b flag and adds a downward velocity of 70 to the parent's
 * rigidbody.
 */
using UnityEngine;

public class Medic : MonoBehaviour
{
    Animator animator;
    
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        animator.SetBool("Death_b", true);

        transform.parent.gameObject.GetComponent<Rigidbody>().velocity += new Vector3(0, -70.0f, 0);
    }

    void Update()
    {

    }
}
