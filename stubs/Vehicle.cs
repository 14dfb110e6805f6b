// Stand-in for the vehicle physics package: the car controller's inputs and gears, and its engine sound.
// Gears as on the game's shifter: 0 park, 1 reverse, 2 neutral, 3 drive.
using System;
using UnityEngine;

public class AxisCarController : MonoBehaviour
{
    public float inputThrottle;
    public float inputBrake;
    public bool disableInput;
    public Action<int> GearChanged;
    [SerializeField] int gear = 3;
    const float Acceleration = 4, Braking = 8;

    public int inputGear
    {
        get => gear;
        set
        {
            if (gear == value) return;
            gear = value;
            GearChanged?.Invoke(value);
        }
    }

    /// <summary>Throttle pushes the car's body along its forward axis in drive, backwards in reverse;
    /// brake slows it.</summary>
    void FixedUpdate()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        if (disableInput || body == null || body.isKinematic) return;
        float push = gear == 3 ? 1 : gear == 1 ? -1 : 0;
        body.velocity += transform.forward * (push * inputThrottle * Acceleration * Time.deltaTime);
        float speed = body.velocity.magnitude;
        if (speed > 0 && inputBrake > 0)
            body.velocity = body.velocity * (Math.Max(0, speed - inputBrake * Braking * Time.deltaTime) / speed);
    }
}

public class SoundController : MonoBehaviour
{
    public void MuteAudio(bool mute)
    {
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
            source.mute = mute;
    }
}
