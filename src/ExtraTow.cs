/*
 * Lets the parent car tow one other car. A trigger sphere catches a nearby car, and when both cars
 * are in the OK state and the other is towable and not already towed, it calls Tow on that car and
 * shows source, ray and destination particles with a sound. Frame then aims the ray at the
 * destination marker and shrinks that marker until the effects hide. isTowing is cleared only by
 * Recycle, which also restores the marker's parent and radius, so one instance tows at most once
 * between recycles.
 */
using UnityEngine;

public class ExtraTow : MonoBehaviour, IExtra
{
	private SphereCollider sphereCollider;
	private CarController carController;
	private bool isTowing = false;
	private GameController gameController;
	public GameObject src;
	public GameObject dst;
	public GameObject ray;
	public int radius = 20;
	private ParticleSystem.ShapeModule rayShape;
	private ParticleSystem.ShapeModule dstShape;
	private ParticleSystem.ShapeModule srcShape;

	private ParticleSystem rayParticle;
	private ParticleSystem dstParticle;
	private ParticleSystem srcParticle;

	private AudioSource audio;

	void Start()
	{
		sphereCollider = gameObject.AddComponent<SphereCollider> ();
		PhysicMaterial surfaceMaterial = Resources.Load ("PhysicsMaterials/GroundPhysics", typeof(PhysicMaterial)) as PhysicMaterial;
		sphereCollider.center = new Vector3 (0.0f, 0.0f, 0.0f);
		sphereCollider.radius = radius;
		sphereCollider.material = surfaceMaterial;
		sphereCollider.isTrigger = true;
		carController = gameObject.transform.parent.GetComponent<CarController>();
		// Keeps other tow zones from grabbing the host car.
		carController.SetIsTowable (false);
		gameController  = GameObject.Find ("Controller").GetComponent <GameController> ();
		rayShape = ray.GetComponent<ParticleSystem> ().shape;
		srcShape = src.GetComponent<ParticleSystem>().shape;
		dstShape = dst.GetComponent<ParticleSystem>().shape;
		rayParticle = ray.GetComponent<ParticleSystem>();
		srcParticle = src.GetComponent<ParticleSystem>();
		dstParticle = dst.GetComponent<ParticleSystem>();
		audio =  this.GetComponent<AudioSource>();
	}

	public void Launch()
	{
	}

	public void Rush()
	{
	}

	public void Frame()
	{
		carController.Align2Velocity();
		// Starting from the 4.0 radius set in Recycle and dropping 0.1 per frame, the effects hide
		// after about 30 frames.
		if (isTowing  == true && dstShape.radius > 1.0f) {
			Vector3 p =  dst.transform.position - ray.transform.position;
			// Converts the x/z direction to a Y angle in degrees; 90 minus it measures from the z
			// axis.
			float rotation = 90.0f - Mathf.Atan2(p.z, p.x) * Mathf.Rad2Deg;
			rayShape.length = p.magnitude;
			dstShape.radius = Mathf.Max(0.0f, dstShape.radius - 0.1f);
			// For p = (0,0,1) the angle is 0 and the ray faces +z; for p = (1,0,0) it is 90.
			ray.transform.rotation = Quaternion.Euler(new Vector3(0.0f, rotation, 0.0f));
		} else {
			src.SetActive(false);
			dst.SetActive(false);
			ray.SetActive(false);
		}
	}

	public void Recycle()
	{
		dst.transform.SetParent(gameObject.transform);

		src.SetActive(false);
		dst.SetActive(false);
		ray.SetActive(false);

		dstShape.radius =  4.0f;
		isTowing = false;
	}

	void OnTriggerEnter(Collider other)
	{
		
		if (isTowing == false &&  other.gameObject.CompareTag("Car") == true) {
			if (carController.GetState () == CarController.STATE_OK) {
				if (other.GetComponent<CarController>().GetIsTowable() == true) {
					if (other.GetComponent<CarController>().GetState () == CarController.STATE_OK) {
						if (other.GetComponent<CarController> ().IsTowed == false) {
							// Detached so the marker stays where it is placed instead of moving
							// with the host car.
							dst.transform.parent = null;
							dst.transform.position = other.transform.position;
							other.GetComponent<CarController>().Tow(gameObject.transform.parent.gameObject);
							isTowing = true;
							src.SetActive(true);
							dst.SetActive(true);
							ray.SetActive(true);
							audio.Play();
						}
					}
				}
			}
		}
	}
}
