/*
 * Holds the current car's throttle input at full while the button is pressed and sets it back to
 * zero on release. It does nothing if GameManager or its current car is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GasButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.axisCarController.inputThrottle = 1f;
        }

    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.axisCarController.inputThrottle = 0f;
        }
    }
}
