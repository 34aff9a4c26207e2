/*
 * Fills a wall of bricks at start: nine rows from height 0 to 40 in steps of 5, each with eleven
 * bricks from x = -20 to 20 in steps of 4, which makes 99 bricks.
 */
using UnityEngine;

public class BreakoutController : MonoBehaviour
{    
    public GameObject brick;

    // Use this for initialization
    void Start ()
    {
        for (int y = 0; y<=40; y += 5)
            for (int x=-20; x <= 20; x += 4)
            {
                Instantiate(brick,new Vector3(x,y,0),Quaternion.Euler(0f, 0f, 0f));
            }
	}
	
    // Update is called once per frame
    void Update ()
    {
		
	}
}
