/*
 * A two-sided ground tile that changes material by flipping. Switch paints and shows the hidden
 * side and starts a rotation. Update turns the tile 180 degrees on X over a jittered duration,
 * then hides the old top side and swaps which side is up.
 */
using UnityEngine;

public class LevelTile : MonoBehaviour
{
	private enum status
	{
		IDLE,
		ROTATE
	}

	private enum side
	{
		SIDE1,
		SIDE2
	}

	public float 	duration = 0.3f;
	public float 	jitter = 0.3f;
	private float	actualDuration;
	private Material material;
    GameObject side1, side2;
	private status 	state;
    GameObject sideUp;
    GameObject sideDown;
	private float 	stopDate;
	private float 	startDate;

    public Material Material
    {
        get { return material; }
        // Needs Awake to have found both sides first; it paints both sides at once.
        set { 
            material = value;
            side1.GetComponent<Renderer>().material = material;
            side2.GetComponent<Renderer>().material = material;
        }
    }

    void Awake()
    {
        side1 = transform.Find ("Side1").gameObject;
        side2 = transform.Find ("Side2").gameObject;
        sideUp = side1;
        sideDown = side2;
    }

	void Update () {
		switch (state) {
		case status.ROTATE:
                // The start angles alternate between 90 and 270, so each flip begins where the
                // last one ended, since 270 plus 180 wraps to 90.
                int rotAngle = 90;
                if(sideUp == side2)
                {
                    rotAngle = 270;
                }
			if (Time.time < stopDate) {
				transform.rotation = Quaternion.Euler (rotAngle + (Time.time - startDate) * 180.0f / actualDuration, 0, 0);
			} else {
				state = status.IDLE;
                    transform.rotation = Quaternion.Euler(rotAngle + 180.0f, 0, 0);
                    sideUp.SetActive(false);
                    GameObject temp = sideUp;
                    sideUp = sideDown;
                    sideDown = temp;
			}
			break;
		case status.IDLE:
			break;
		}
	}

    public void Switch(Material material)
	{
        sideDown.SetActive(true);
            sideDown.GetComponent<MeshRenderer>().material = material;
		// With the defaults the duration lands between 0 and 0.6 seconds; near 0 the next Update
		// simply snaps to the end angle.
		actualDuration = duration + Random.Range (-jitter, jitter);
		state = status.ROTATE;
		startDate = Time.time;
		stopDate = Time.time + actualDuration;
			gameObject.SetActive (true);
	}
}
