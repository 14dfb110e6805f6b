using System;
using UnityEngine;

/// <summary>
/// The player's car: its controller, body and trailer, the damage that hits do, and a camera mount for
/// each camera mode.
/// </summary>
public class CarPlayer : MonoBehaviour
{
    public enum CamPos { Back, Top, Inside }

    public AxisCarController axisCarController;
    public Rigidbody carRigidbody;
    public SoundController soundController;
    public GameObject trailer;
    public bool disableDamage;
    public float maxHealth = 100f;
    /// <summary>
    /// Health lost for each unit of impact speed.
    /// </summary>
    public float damagePerSpeed = 5f;
    public Transform[] camMounts;
    public CamPos camPos;
    public Action<float> healthChanged;

    private float health;

    void Awake()
    {
        health = maxHealth;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (disableDamage)
        {
            return;
        }
        health -= collision.relativeVelocity.magnitude * damagePerSpeed;
        if (healthChanged != null)
        {
            healthChanged(health);
        }
        if (health <= 0)
        {
            GameManager.instance.GameOver(GameManager.GameOverType.TooMuchDamage);
        }
    }

    /// <summary>
    /// Stops the car, lets go of throttle and brake and restores full health.
    /// </summary>
    public void ResetCar()
    {
        carRigidbody.velocity = Vector3.zero;
        axisCarController.inputThrottle = 0f;
        axisCarController.inputBrake = 0f;
        health = maxHealth;
        if (healthChanged != null)
        {
            healthChanged(health);
        }
    }

    public void SetCamera()
    {
        Transform cam = Camera.main.transform;
        cam.SetParent(camMounts[(int)camPos], false);
        cam.localPosition = Vector3.zero;
        cam.localRotation = Quaternion.identity;
    }

    public void SwitchCamera(CamPos pos)
    {
        camPos = pos;
        SetCamera();
    }
}
