/*
 * One entry of MenuManager.menus: the object shown and hidden by index.
 */
using UnityEngine;

namespace WelbeVel.Menus
{
    [System.Serializable]
    public class Menu
    {
        public GameObject menu;
    }
}
