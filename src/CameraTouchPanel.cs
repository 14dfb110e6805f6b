using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns drag gestures into a yaw rotation that keeps spinning after release and slows down over
/// time.
/// </summary>
public class CameraTouchPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    private Vector2 origin;
    private bool isDragging;
    private Quaternion rotation;
    public float drag = 50f;
    public float multiplier = 10f;

    private Vector2 force = new Vector2();

    void Awake()
    {
        rotation = Quaternion.identity;
    }

    public void OnDrag(PointerEventData eventData)
    {
        force += eventData.delta * Time.deltaTime * multiplier;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }
    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public Quaternion GetRotation()
    {
        // Shrinks force by drag times frame time each call, at most all of it; with drag 50 at
        // 60 fps about 83% is lost per frame.
        force = force - (force * Mathf.Clamp(drag * Time.deltaTime, 0, 1));
        rotation = Quaternion.Euler(0, -force.x + rotation.eulerAngles.y, 0);
        return rotation;
    }
}
