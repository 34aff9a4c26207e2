/*
 * Jitters the camera around its starting position when Shake is called, then lowers the strength
 * to zero in ten steps over duration and stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float power = 2f;
    public float duration = 0.2f;

    Vector3 initialPosition;

    float currentPower;
    bool doShake = false;
    void Start()
    {
        // The position is taken once, in Start, so every shake centres on where the camera began.
        initialPosition = transform.position;
    }

    void Update()
    {
        if(doShake)
        transform.position = initialPosition+currentPower * new Vector3(Random.Range(-1f,1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
    }

    IEnumerator StopShake(float delay)
    {
        int steps = 10;
        for (int i = 0; i < steps; i++)
        {
            yield return new WaitForSeconds(delay / steps);
            // With power 2 and duration 0.2, the strength goes 2, 1.8 and so on down to 0.2, at
            // 0.02-second intervals, before shaking stops.
            currentPower = power * (steps - i) / steps;
        }

        doShake = false;
        transform.position = initialPosition;
    }

    public void Shake()
    { 
        doShake=true;
        currentPower=power;
        StartCoroutine(StopShake(duration));
    }

}
