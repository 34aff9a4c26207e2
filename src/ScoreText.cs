/*
 * Floats a score pop-up straight up from a fixed X and Z until it is high enough to be destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour
{

    Text text;
    float x,z;

    // Use this for initialization
    void Start()
    {

    }

    public void SetPosition(float inX, float inZ)
    {
        x = inX;
        z = inZ;
    }
    public void SetPoints(int points)
    {
    }

    // Update is called once per frame
    void Update()
    {
        float height=gameObject.transform.position.y;
        // Rises one unit per frame rather than per second, so a pop-up starting at height 0 is
        // destroyed after about 61 frames.
        gameObject.transform.position = new Vector3(x,height+1, z);

        if (gameObject.GetComponent<Transform>().position.y>60)
        {
            Destroy(gameObject);
        }
    }
}
