/*
 * Spawns a randomly rotated prefab copy here whenever accumulated frame time exceeds Interval.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class CubeSpawner : MonoBehaviour
{
	public Transform CubePrefab;
	
	public float Interval = 0.5f;
	
	void Start ()
	{
		// Without a prefab, no spawning coroutine is started.
		if (CubePrefab == null)
		{
			return;
		}
		
		StartCoroutine(SpawnCube());
	}
	
	IEnumerator SpawnCube ()
	{
		float timer = 0;
		
		while (true)
		{
			timer += Time.deltaTime;
			if (timer > Interval)
			{
				timer = 0;
				
				Instantiate(CubePrefab, transform.position, Random.rotationUniform);
			}
			
			yield return null;
		}
	}
}
