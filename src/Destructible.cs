/*
 * Base class for knockable props. Awake turns on gravity and then puts the rigidbody to sleep, so
 * the prop stays still until something touches it. A collision with a Car_Coll collider plays the
 * prop's clip and sets destroyed. The trigger handlers are empty hooks for subclasses.
 */
using UnityEngine;

public class Destructible : MonoBehaviour
{
    [HideInInspector]
    public bool inRange;
    [HideInInspector]
    public Rigidbody myRigidbody;

    AudioSource audio;

    [HideInInspector]
    public bool destroyed;

    public virtual void Start() { }

    public virtual void Awake()
    {
        if (GetComponent<Rigidbody>())
        {
            myRigidbody = GetComponent<Rigidbody>();
        }
        myRigidbody.useGravity = true;
        myRigidbody.Sleep();

        audio = GetComponent<AudioSource>();
    }
 
    
    public virtual void OnCollisionEnter(Collision coll)//collison with car
    {
        if (coll.gameObject.tag == "Car_Coll")
        {
            audio.PlayOneShot(audio.clip);
        }
        if (coll.gameObject.tag == "Car_Coll" && !destroyed)
        {
            destroyed = true;
        }
    }

    public virtual void OnTriggerEnter(Collider coll) //trigger with car
    {
    }
    public virtual void OnTriggerStay(Collider coll) {}

    public virtual void OnTriggerExit(Collider coll){}
  
}
