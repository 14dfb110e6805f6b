/*
 * Rotates a UI arrow each frame toward a world object, relative to the camera's heading. It takes
 * the negated ground-plane angle from the camera to the target and adds the camera's yaw, so a
 * target straight ahead gives 0.
 */
using UnityEngine;

public class SpotFinder : MonoBehaviour {
    public Transform worldObject;
    public RectTransform UI_Element;
    Transform cam;
    

    public RectTransform canvasRect;

    void Start () {
        cam = Camera.main.transform;
    }
    
    void Update () {
        if (!worldObject) return;

        float rotZ = -Mathf.Atan2(worldObject.position.x - cam.position.x, worldObject.position.z - cam.position.z) * Mathf.Rad2Deg;
        rotZ += cam.eulerAngles.y;
        UI_Element.eulerAngles = new Vector3(0, 0, rotZ);
	}
}
