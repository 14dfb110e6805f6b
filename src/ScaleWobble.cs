/*
 * Pulses the scale each frame: every axis is startScale plus cos(TimeOffset + unscaledTime ×
 * speed) × pulseScale. Because unscaled time is used, the pulse keeps moving while timeScale is 0.
 */
using UnityEngine;
using System;
using WelbeVel;

public class ScaleWobble : MonoBehaviour {
	public float pulseScale;
	public Vector3 startScale = Vector3.zero;
	public float TimeOffset;
    public float speed = 1;
    
    void Update ()
	{
		Vector3 myScale = Vector3.one;
		myScale.x = startScale.x + (float)(Math.Cos(TimeOffset + Time.unscaledTime * speed) * pulseScale);
        myScale.y = startScale.y + (float)(Math.Cos(TimeOffset + Time.unscaledTime * speed) * pulseScale);
        myScale.z = startScale.z + (float)(Math.Cos(TimeOffset + Time.unscaledTime * speed) * pulseScale);

        transform.localScale = myScale;
	}
}
