/*
 * Base level behaviour. Activate sets the sun and headlights, resets ground, panel and props to
 * their start positions, and enters APPEARING, where Update moves them step by step until all
 * reach their targets and the state becomes IDLE. Deactivate destroys threats and enters
 * DISAPPEARING, which sinks the ground and props until the object disables itself. Threats are
 * spawned per level in remix mode and per score step in story mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : MonoBehaviour {

	private enum State
	{
		APPEARING,
		DISAPPEARING,
		IDLE
	}

	protected GameObject	props;

	private GameObject 		sun;
	private GameController	gameController;
	private State 			state;

	public GameObject 		threat;

	private List<GameObject>	threats = new List<GameObject>();
	public float 				threatRatio = 1.0f;

	public GameObject 		groundPanel;
	public GameObject 		ground;

	public Material 		asphalt;
	public Material 		building;
	public Material 		crossingVertical;
	public Material 		crossingHorizontal;

	public float 			sunIntensity = 2.1f;

	public int				threatScorePeriod = 10;
	protected int			nextThreatScore;

	// Use this for initialization
	protected void Start () {
		if (gameController == null) {
			gameController = GameObject.Find ("Controller").GetComponent<GameController> ();
		}
	}

	protected void Awake()
	{
		props = transform.Find ("Props").gameObject;
	}

	protected void Update () {
		switch (state) 
		{
		case State.APPEARING:
			// The panel steps 1 unit per frame from z 100 down to exactly 7; the props rise 0.2
			// per frame, capped at 0.
			if (groundPanel.transform.position.z > 7.0f) {
				groundPanel.transform.position -= new Vector3 (0, 0, 1.0f);
			}
			props.transform.position = new Vector3 (	props.transform.position.x, 
														Mathf.Min(0, props.transform.position.y + 0.2f),
														props.transform.position.z);
			// The ground first rises 0.04 per frame from -2; once it is above 0 it tilts from 359
			// degrees by 0.1 per frame, wrapping to near 0 after about ten frames.
			if (ground.transform.position.y <= 0.0f) {
				ground.transform.position += new Vector3 (0, 0.04f, 0);
			} else if (Mathf.Abs(ground.transform.rotation.eulerAngles.x) >= 0.1f) {
				ground.transform.rotation = Quaternion.Euler (ground.transform.rotation.eulerAngles.x + 0.1f, 0, 0);
			}

			// IDLE is reached only when all four conditions hold together, and the rotation is
			// then snapped to exactly zero.
			if (props.transform.position.y >= 0.0f) {
				if (groundPanel.transform.position.z >= 7.0f) {
					if (ground.transform.position.y >= 0.0f) {
						if (Mathf.Abs(ground.transform.rotation.eulerAngles.x) <= 0.1f) {
							state = State.IDLE;
							ground.transform.rotation = Quaternion.Euler (0, 0, 0);
						}
					}
				}
			}
			break;
		case State.DISAPPEARING:
			ground.transform.position -= new Vector3 (0, 0.04f, 0);
			props.transform.position = new Vector3 (	props.transform.position.x, 
														Mathf.Min(0, props.transform.position.y - 0.2f),
														props.transform.position.z);
			// Props sinking 0.2 per frame from 0 take 200 frames to reach -40.
			if (props.transform.position.y <= -40.0f) {
				state = State.IDLE;
				gameObject.SetActive (false);
			}
			break;
		}
	}

	public void Activate(int level)
	{
		props = transform.Find ("Props").gameObject;
		ground = transform.Find ("Ground").gameObject;
		if (sun == null) {
			sun = GameObject.Find ("Sun");
		}
		if (gameController == null) {
			gameController = GameObject.Find ("Controller").GetComponent<GameController> ();
		}
		if (sunIntensity < 0.5f) {
			gameController.HeadlightSetActive (true);
		} else {
			gameController.HeadlightSetActive (false);
		}
		sun.GetComponent<Light> ().intensity = sunIntensity;
		ground.SetActive (true);
		ground.transform.rotation = Quaternion.Euler (359, 0, 0);
		ground.transform.position = new Vector3 (0, -2, 0);
		gameObject.SetActive (true);
		groundPanel.transform.position = new Vector3 (0, 0.05f, 100);
		props.transform.position = new Vector3 (props.transform.position.x, -20.0f, props.transform.position.z);
		state = State.APPEARING;

		if (gameController.gameMode == GameController.mode.REMIX) {
			if (threat != null) {
				// The count is level times threatRatio, at least 1; level 3 with a ratio of 1.5
				// gives 4.5, so i runs from 0 to 4 and five threats are made.
				for (int i = 0; i < Mathf.Max(1, level * threatRatio); ++i) {
					threats.Add (Instantiate (threat));
				}
			}
		}
	}

	public void Deactivate()
	{
		// The predicate always returns true, so each threat is destroyed and the list is emptied
		// in one pass.
		threats.RemoveAll (delegate(GameObject go) {
			Destroy (go);
			return true;
		});
		state = State.DISAPPEARING;
	}

	public void ScoreUpdate(int score)
	{
		// In story mode at most one threat is added per call, when the score passes the next
		// threshold, which then moves up by threatScorePeriod.
		if (gameController.gameMode == GameController.mode.STORY) {
			if (threat != null) {
				if (score > nextThreatScore) {
					threats.Add (Instantiate (threat));
					nextThreatScore += threatScorePeriod;
				}
			}
		}
	}

	public void Restart(bool clear)
	{
		if (clear) {
			threats.RemoveAll (delegate(GameObject go) {
				Destroy (go);
				return true;
			});
			nextThreatScore = 0;
		}
	}
}
