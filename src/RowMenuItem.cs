/*
 * Base for list rows, holding the row's background Image.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;

public class RowMenuItem : MonoBehaviour
{
    public Image backGround;
}
