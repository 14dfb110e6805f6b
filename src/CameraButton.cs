/*
 * On click, switches the current car to this button's camera mode. It then has every
 * CamControllerUI on the HUD hide this button and show the button for the next mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraButton : MonoBehaviour, IPointerClickHandler
{

    [Header("Camera type")]
    public CarPlayer.CamPos camType;


    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.SwitchCamera(camType);
        }

        for (int i = 0; i < GameHud.instance.camController.Length; i++)
        {
            GameHud.instance.camController[i].SwitchCamera(camType);
        }
    }
}
