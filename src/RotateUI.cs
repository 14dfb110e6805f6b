/*
 * Press feedback: on pointer down the target tweens to the Offset Euler angles, and on release
 * back to the rotation recorded in Awake. Offset is an absolute rotation, not one added to the
 * start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class RotateUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public Transform target;
    public Vector3 Offset = new Vector3(25, 0, 0);
    public float duration = 0.3f;

    private Vector3 resetRotation;

    void Awake()
    {
        if(target == null)
        {
            target = transform;
        }

        resetRotation =  target.eulerAngles;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        target.DORotate(Offset, duration);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        target.DORotate(resetRotation, duration);
    }
}
