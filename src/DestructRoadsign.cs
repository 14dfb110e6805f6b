/*
 * A roadsign that switches off its light child on any collision and marks itself destroyed when an
 * object tagged Car hits it. Once destroyed, it removes its GameObject when no camera renders it
 * any more.
 */
using UnityEngine;

public class DestructRoadsign : Destructible {
    public GameObject light;

    public override void Start() {
        base.Start();
        // When no light is assigned, the first child's first child is used, but only if both
        // exist.
        if (light == null && transform.childCount > 0 && transform.GetChild(0).childCount > 0) {
            light = transform.GetChild(0).GetChild(0).gameObject;
        }
    }

    public override void Awake() {
        base.Awake();
    }

    public override void OnCollisionEnter(Collision coll) {
        base.OnCollisionEnter(coll);
        if (coll.gameObject.tag == "Car") // collison with car
        {
            destroyed = true;
        }
        if (light != null) {
            light.SetActive(false);
        }
    }

    public override void OnTriggerEnter(Collider coll) // trigger with car
    {
        base.OnTriggerEnter(coll);
    }

    public override void OnTriggerStay(Collider coll) {
        base.OnTriggerStay(coll);
    }

    public override void OnTriggerExit(Collider coll) {
        base.OnTriggerExit(coll);
    }

    void OnBecameInvisible() {
        if (destroyed) {
            Destroy(gameObject);
        }
    }
}
