using UnityEngine;

namespace WelbeVel.Menus
{
    /// <summary>
    /// Marks an int field that holds the index of a menu in MenuManager.menus.
    /// </summary>
    public class MenuNameAttribute : PropertyAttribute
    {
    }
}
