using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each car is driven by a state machine: a car starts in STATE_LAUNCH, Rush moves it to STATE_OK,
/// and the behaviour scripts act only while it is in STATE_OK.
/// </summary>
public class CarController : MonoBehaviour, IObjectHistory {
	private bool isInGame = true;

	// State
	public static int STATE_OK = 0;
	public static int STATE_CRASH = 1;
	public static int STATE_JUMP = 2;
	public static int STATE_LAUNCH = 3;
	public static int STATE_BANANA = 4;
	public static int STATE_ABDUCTED = 5;
	/// <summary>
	/// A new car starts in LAUNCH, so love and food triggers ignore it until Rush is called.
	/// </summary>
	private int state = CarController.STATE_LAUNCH;

	// Caracteristics
	private bool isTowable = true;
	private bool isLovable = true;
	private bool isSlowable = true;
	private bool isGlidable = true;

	// Towing mecanics
	private Vector3 rushVector;
	private Vector3 launchVector;
	private MeshRenderer rend;
	public float speed = 0.0f;
	public float targetVelocity = 0f;
	private BoxCollider colliderBody;
	private BoxCollider colliderTrigger;
	private GameObject tow;
	private GameObject abducter;
	public bool IsTowed {get; set;}
	public bool IsStoppable {get; set;}
	public bool IsBoss {get; set;}

	private IExtra iExtra = null;
	private Rigidbody body;

	public GameObject Exhaust {get; set;}
	private float bananaStopDate;
	private GameObject danger;
	private GameObject jumpPuff;

	private GameController gameController;

    public string History { get; set; }

    // Use this for initialization
    void Start () {
		GameObject gameControllerObject = GameObject.FindWithTag ("Controller");
		gameController = gameControllerObject.GetComponent<GameController> ();

		// Get the renderer of the children (a car mesh will be a child by convention)
		if (transform.Find ("Car") != null) {
			rend = transform.Find ("Car").gameObject.GetComponent<MeshRenderer>();
		} else {
			rend = gameObject.GetComponent<MeshRenderer>();
		}
		
		// Get an iExtra if we have one
		iExtra = gameObject.GetComponent<IExtra>();
		body = gameObject.GetComponent<Rigidbody> ();

		// Check if we got an iExtra in the child
		if (iExtra == null) {
			iExtra = this.transform.GetComponentInChildren<IExtra>();
		}
	} // Start

	public void Build (GameObject exhaustRessource, GameObject headlightSpriteRessource, GameObject dangerPrefab) {
		// Get the renderer of the children (a car mesh will be a child by convention)
		MeshRenderer meshRenderer;
		if (transform.Find ("Car") != null) {
			meshRenderer = transform.Find ("Car").gameObject.GetComponent<MeshRenderer>();
		} else {
			meshRenderer = gameObject.GetComponent<MeshRenderer>();
		}

		// Add a rigid to have gravity
		Rigidbody b = gameObject.AddComponent<Rigidbody> ();
		// Mass is the volume of the mesh bounds times 20, so a 2 x 1.5 x 4 car weighs 240.
		b.mass = meshRenderer.bounds.size.x * meshRenderer.bounds.size.y * meshRenderer.bounds.size.z * 20f;
		b.drag = 0;
		b.useGravity = true;
		b.angularDrag = 0;

		// Add a collider
		PhysicMaterial physicMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;

		Exhaust = Instantiate (exhaustRessource);
		Exhaust.transform.SetParent(gameObject.transform, false);

		GameObject headlightSprite = Instantiate (headlightSpriteRessource);
		headlightSprite.transform.SetParent (gameObject.transform, true);

		// Jump
		jumpPuff = Resources.Load ("Trails/Puff", typeof(GameObject)) as GameObject;

		// Cars are placed on layer 11 by number, so any layer-based collision rules depend on this
		// index.
		gameObject.layer = 11;

		// DANGER!
		danger = Instantiate (dangerPrefab);
		danger.transform.SetParent (gameObject.transform, true);
		danger.transform.localPosition = new Vector3 (0, 0, 0);
		danger.SetActive (false);

		// The body collider is half as wide and half as long as the mesh, and its centre is lifted
		// by half the height so it sits on the ground. Crash detection in OnCollisionEnter
		// compares contacts against this collider.
		colliderBody = gameObject.AddComponent<BoxCollider>();
		colliderBody.center = new Vector3(0, meshRenderer.bounds.size.y/2f, 0);
		Vector3 s = meshRenderer.bounds.size;
		s.x *= 0.5f;
		s.z *= 0.5f;
		colliderBody.size = s;
		colliderBody.material = physicMaterial;
		colliderBody.isTrigger = false;
	} // Build


	// Correct angle
	private float cleanAngleDeg(float angle) {
		float temp = angle % 360;
		if (temp < 0) {
			temp += 360;
		}
		return temp;
	}

	/// <summary>
	/// Returns stop shifted by 360 when needed so that it lies within 180 degrees of start. For
	/// example, start 350 and stop 10 returns 370, so the interpolation turns 20 degrees instead of
	/// 340.
	/// </summary>
	private float closestAngleDeg(float startIn, float stopIn) {

		float stop = cleanAngleDeg (stopIn);
		float start = cleanAngleDeg (startIn);

		if ((Mathf.Abs (start - stop) > 180)) {
			if (start < stop) {
				return stop - 360;
			} else {
				return stop + 360;
			}
		} else {
			return stop;
		}
	}

	public void Align2Velocity() {
		Vector3 v = GetComponent<Rigidbody>().velocity;
		Vector3 angles = GetComponent<Transform>().eulerAngles;

		// Atan2(-z, x) gives the heading in the XZ plane, and subtracting 90 turns it into a yaw
		// around Y. A zero velocity gives Atan2(0, 0) = 0, which yields a yaw of 270.
		float newAngle = (Mathf.Rad2Deg * Mathf.Atan2 (-v.z, v.x) - 90) % 360;

		angles.y = cleanAngleDeg (angles.y);
		newAngle = cleanAngleDeg (newAngle);

		if (angles.y != newAngle) {
		float step = 0.1f;
		// Each frame the car moves 10% of the remaining shortest-arc turn toward the target yaw,
		// so how fast it turns depends on the frame rate.
		angles.y = angles.y + (closestAngleDeg (angles.y, newAngle) - angles.y) * step;

		 // Snap to the end
		 if (Mathf.Abs(angles.y - newAngle) < 1) {
				angles.y = newAngle;
		}

		 GetComponent<Transform>().eulerAngles = angles;
		}
	}

	// Update is called once per frame
	void Update () {
		// Draw anyway
		rend.enabled = true;

		// Check if we are towed
		if (!IsTowed) {

			// Check state for updates
			if (state == STATE_OK) {
				// Update the velocity if we have an iExtra
				if (iExtra != null) {
					iExtra.Frame();
				} else {
					Align2Velocity();
				}
			} else if (state == STATE_JUMP) {
				// If a car is jumping and 
				// - if the car is back on the ground 
				// - if the car is moving down 
				// -> switch back to a normal state
				if (GetComponent<Transform>().position.y <= 1f) {
					if (GetComponent<Rigidbody>().velocity.y <= 0) {
						// Keep the yaw only
						GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
						Vector3 angles = GetComponent<Transform>().eulerAngles;
						GetComponent<Transform>().eulerAngles = new Vector3(0, angles.y, 0);  

						Instantiate(jumpPuff, this.transform.position, Quaternion.Euler(-90, 0, 0));

						// Revert to normal
						state = STATE_OK;
					}
				}
			} else if (state == STATE_BANANA) {
				// Restore the car
				if (Time.time > bananaStopDate) {
					// After a skid, the car's velocity is reset to its rush vector rather than
					// kept, so the skid leaves no lasting change of direction.
					body.velocity = GetRushVector();
					body.angularVelocity = new Vector3(0f, 0f, 0f);
					state = STATE_OK;
					danger.SetActive(false);
				}
			} else if (state == STATE_ABDUCTED) {
				// An abducted car is pulled toward the abducter at a constant 20 units per second.
				// The abducter must stay alive while the car is in this state.
				body.velocity = 20f * (abducter.transform.position - transform.position).normalized;
			}
			
		} else {
			// Stick to the front of the tow
			setTowPosition();
		}

		// If the car is falling too much, destroy it
		if (GetComponent<Transform>().position.y < -1f) {
			gameController.RecycleCar(gameObject);
			state = STATE_LAUNCH;
		}

	} // Update


	// ABDUCT
	public void Abduct(GameObject abducter) {
		if (state == STATE_OK) {
			this.abducter = abducter;
			state = STATE_ABDUCTED;
			// The spin is purely cosmetic; Random.Range with int arguments gives whole numbers
			// from 0 to 999.
			body.angularVelocity = new Vector3(Random.Range(0, 1000), Random.Range(0, 1000), Random.Range(0, 1000));
		}
		
	}

	// BANANA
	public void Banana(int power = 20) {
		if (state == STATE_OK) {
			// The skid turns the heading by a random angle between -power and power-1 degrees and
			// reuses STATE_BANANA, which lasts one second.
			body.velocity = Quaternion.Euler(0f, Random.Range(-power, power), 0f) * body.velocity;
			body.angularVelocity = new Vector3(0f, 1000f, 0f);
			state = STATE_BANANA;
			bananaStopDate = Time.time + 1f;
		}
	}

	// ICE
	public void Ice(int angle = 10, float duration = 0.5f) {
		if (state == STATE_OK) {
			body.velocity = Quaternion.Euler(0f, angle, 0f) * body.velocity;
			body.angularVelocity = new Vector3(0f, 1000f, 0f);
			state = STATE_BANANA;
			// Ice shares the banana recovery path; duration sets when Update restores the rush
			// vector.
			bananaStopDate = Time.time + duration;
			danger.SetActive(true);
		}
	}

	// TOW
	private void setTowPosition () {
		gameObject.GetComponent<Rigidbody>().velocity = new Vector3 (0f, 0.0f, 0f);
		// This assumes a child named "Car" exists. The car is held behind the tow by half of its
		// larger footprint plus 6, measured against the tow's direction of travel.
		Vector3 rendSize = transform.Find("Car").gameObject.GetComponent<MeshRenderer>().bounds.size;
		float r = Mathf.Max(rendSize.x, rendSize.z);
		// If the tow's velocity is zero, normalized returns zero and the car sits exactly on the
		// tow.
		transform.position = tow.transform.position - (r*0.5f + 6.0f) * tow.GetComponent<Rigidbody>().velocity.normalized;
		transform.eulerAngles = tow.transform.eulerAngles;
	}
	public void Tow(GameObject tow) {
		if (!IsTowed) {
			IsTowed = true;
			this.tow = tow;
			setTowPosition ();
		}
	}

	// RECYCLE
	public void Recycle() {
		gameObject.GetComponent<AudioSource>().Stop();
		ShowDanger (false);

		if (iExtra != null) {
			iExtra.Recycle();
		}

		// Recycling means getting back from what you were doing
		if (IsTowed) {
			IsTowed = false;
			transform.parent = null;
		}
		// Recycling returns the car to LAUNCH so triggers and behaviours ignore it until it is
		// rushed again.
		state = STATE_LAUNCH;
	}

	// LAUNCH
	public void Launch (Vector3 launchVector) {
        // History
        History = "cartype";

        // Sound
        gameObject.GetComponent<AudioSource>().Play ();
		gameObject.GetComponent<AudioSource>().volume = 0.7f;

		// Check if we got an iExtra in the child
		if (iExtra == null) {
			iExtra = gameObject.GetComponent<IExtra>();
			if (iExtra == null) {
				iExtra = this.transform.GetComponentInChildren<IExtra>();
			}
		}

		this.launchVector = launchVector;
		if (iExtra != null) {
			iExtra.Launch();
		}
		state = STATE_LAUNCH;
	} // Launch

	// RUSH
	public void Rush (Vector3 rushVector) {
		// Only Rush moves a car into STATE_OK, and the stored rushVector becomes the speed that
		// brake, hiccup, love and banana restore.
		state = STATE_OK;
		this.rushVector = rushVector;
		if (iExtra != null) {
			iExtra.Rush();
		}
	} // Rush


	// Car is still in game, not in in wait queue
	public void setIsInGame (bool value) {
		isInGame = value;
	}

	// Get the state
	public bool getIsInGame () {
		return isInGame;
	}

	// Towable
	public bool GetIsTowable () {
		return isTowable;
	}

	public void SetIsTowable (bool isTowable) {
		this.isTowable = isTowable;
	}

	// Lovable
	public bool GetIsLovable () {
		return isLovable;
	}
	public void SetIsLovable (bool isLovable) {
		this.isLovable = isLovable;
	}

	// Slowable
	public bool GetIsSlowable () {
		return isSlowable;
	}
	public void SetIsSlowable (bool isSlowable) {
		this.isSlowable = isSlowable;
	}

	// Glidable
	public bool GetIsGlidable () {
		return isGlidable;
	}
	public void SetIsGlidable (bool isGlidable) {
		this.isGlidable = isGlidable;
	}


	public void jump () {
		state = STATE_JUMP;
	}

	public int GetState () {
		return state;
	}

	public Vector3 GetRushVector () {
		return rushVector;
	}

	public Vector3 GetLaunchVector () {
		return launchVector;
	}


	public void ShowDanger (bool isDanger) {
		danger.SetActive (isDanger);
	}

    // History
    public string GetHistory()
    {
        return History;
    }

    void OnCollisionEnter(Collision collision) {
	 Collider other = collision.collider; 
		if (
		    other.gameObject.CompareTag ("Car") || 
		    other.gameObject.CompareTag ("Tree") || 
		    other.gameObject.CompareTag ("Fire")
		   ) {

			bool isImpactPoint = false;
			// A crash counts only when the solid body collider is hit. Contacts on other colliders
			// on the car, such as trigger spheres, are ignored.
			foreach (ContactPoint contact in collision.contacts) {
				if (colliderBody.GetInstanceID() == contact.thisCollider.GetInstanceID()) {
					isImpactPoint = true;
				}
			}

			if (isImpactPoint == true) {

				state = STATE_CRASH;

				// The first body impact with a car, a tree or fire ends the game.
				gameController.GameOver (gameObject.transform.position);

				// Project the car in the air
				GetComponent<Rigidbody> ().velocity = GetComponent<Rigidbody> ().velocity + new Vector3 (0, 3f + 10f * Random.value, 0);
				GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0.5f + 2f * Random.value, 0.5f + 2f * Random.value, 0.5f + 2f * Random.value);

				// Turn off the light
				GameObject headlight = transform.Find ("HeadlightOne(Clone)").gameObject;
				if (headlight) {
					headlight.SetActive (false);
				}

				// Blast
				Instantiate (gameController.collisionRessource, transform.position, Quaternion.Euler (0, 0, 0));
			} // Impact detected
		}
	} // OnCollisionEnter
}
