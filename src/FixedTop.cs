/*
 * Each frame, pins this object to its parent's position plus offset.
 */
using UnityEngine;

public class FixedTop : MonoBehaviour
{
	public Vector3 position;

	void Start()
	{
	}
	
	void Update()
	{
		this.transform.position = this.transform.parent.position + position;
	}
}
