/*
 * A cloud that drifts on the ground plane at a constant speed inside the area set by
 * GameController's playW and playH. After every interval plus up to jitter seconds it may turn a
 * quarter, and past an edge its velocity is pointed back inward. Its arrival and its removal are
 * reported to CounterController.
 */
using UnityEngine;

public class Fog : MonoBehaviour
{
    Rigidbody body;
    GameController gameController;
    public float interval = 2.0f;
    public float jitter = 1.0f;
    public float speed = 10.0f;

    float switchDate;

    void Start()
    {
        body = gameObject.GetComponent<Rigidbody>();
        gameController = GameObject.Find("Controller").GetComponent<GameController>();
        body.velocity = new Vector3(speed, 0, 0);
        // Setting the switch time to now lets the first move() call already try a turn.
        switchDate = Time.time;
        CounterController.Instance.Event("cloud:in");
        transform.position = new Vector3(Random.Range(-gameController.playW,gameController.playW), 0, Random.Range(-gameController.playH,gameController.playH));
    }

    void OnDestroy()
    {
        CounterController.Instance.Event("cloud:out");
    }

    void move()
    {
        if (Time.time > switchDate)
        {
            // The integer Random.Range excludes its upper bound, so the factor is -1 or 0: the
            // cloud either turns -90 degrees about y or keeps its heading.
            body.velocity = Quaternion.Euler(0, 90 * Random.Range(-1, 1), 0) * body.velocity;
            switchDate = Time.time + interval + Random.Range(0, jitter);
        }
        if (transform.position.x > gameController.playW)
            body.velocity = new Vector3(-Mathf.Abs(body.velocity.x), 0, body.velocity.z);
        if (transform.position.x < -gameController.playW)
            body.velocity = new Vector3(Mathf.Abs(body.velocity.x), 0, body.velocity.z);
        // The z edges also negate x, so a cloud bouncing off the top or bottom reverses its
        // sideways drift as well.
        if (transform.position.z > gameController.playH)
            body.velocity = new Vector3(-body.velocity.x, 0, -Mathf.Abs(body.velocity.z));
        if (transform.position.z < -gameController.playH)
            body.velocity = new Vector3(-body.velocity.x, 0, Mathf.Abs(body.velocity.z));
    }

    void Update()
    {
        move();
    }    
}
