/*
 * Pause screen: refreshes the objectives on opening and holds Time.timeScale at 0 every frame
 * while enabled.
 */
using UnityEngine;
using WelbeVel.Menus;

public class PouseMenu : MonoBehaviour, IMenuActive {

    public Objectives objectives;

    public void MenuActive()
    {
        objectives.SetObjectives();

    }

    void Update()
    {
        Time.timeScale = 0;
    }
}
