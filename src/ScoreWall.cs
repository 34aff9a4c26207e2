/*
 * A goal wall. A Car-tagged collider that is not a trigger and enters it scores one point for that
 * car through GameController and decrements CarsLeft. It also flashes the child sprite fully
 * opaque, and the sprite then fades back out.
 */
using UnityEngine;

public class ScoreWall : MonoBehaviour
{
    GameController gameController;
    SpriteRenderer sprite;

    void Start()
    {
        GameObject gameControllerObject = GameObject.FindWithTag("Controller");
        gameController = gameControllerObject.GetComponent<GameController>();
        sprite = GetComponentInChildren<SpriteRenderer>();
        sprite.color = new Color(1, 1, 1, 0);
    }
	
	void Update ()
    {
	    // back to transparency
        float a = sprite.color.a;
        if (a > 0)
            sprite.color = new Color(1, 1, 1, a - 0.03f);
	}

    void OnTriggerEnter (Collider other) 
    {
        if (other.gameObject.CompareTag ("Car") && !other.isTrigger) 
        {
            sprite.color = new Color(1, 1, 1, 1);
            gameController.AddScore(1, other.gameObject);
            gameController.CarsLeft --;
        }
    }
}
