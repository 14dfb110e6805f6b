/*
 * Holds the current car's brake input at full while the button is pressed and sets it to zero on
 * release. It does nothing if GameManager or its current car is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using WelbeVel.Common;

public class BreakButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.axisCarController.inputBrake = 1f;
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.axisCarController.inputBrake = 0f;
        }
    }
}
