/*
 * Shows one camera-mode button at a time. After the camera switches to a mode, the button for the
 * next mode in cameraModes is shown, so tapping steps through the modes in array order and wraps
 * around.
 */
using UnityEngine;
using WelbeVel.Common;

public class CamControllerUI : MonoBehaviour
{
    public CameraButton[] cameraModes;


    private int camIndex;
    private int currentCam;

    public void SwitchCamera(CarPlayer.CamPos camType)
    {
        for (int i = 0; i < cameraModes.Length; i++)
        {
            cameraModes[i].gameObject.SetActive(false);
            if (cameraModes[i].camType == camType)
            {
                camIndex = i;
            }
        }
        // If no entry matches, camIndex keeps its value from the previous call. Example: with
        // three modes and a match at index 2, index 0 is shown.
        if (camIndex + 1 < cameraModes.Length)
        {
            camIndex++;
        }
        else
        {
            camIndex = 0;
        }
        cameraModes[camIndex].gameObject.SetActive(true);
    }

}
