/*
 * Handles a click or hotkey by forwarding one of four menu actions to MenuManager, chosen by
 * buttonType. OpenMenu passes menuIndex with closeParentMenu and saveMenuToHistory, CloseMenu uses
 * only menuIndex, and the other two actions ignore all of these fields.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.Menus;

public class MenuButton : MonoBehaviour, IPointerClickHandler {
    
    public enum ButtonType
    {
        OpenMenu = 0,
        CloseMenu,
        CloseAllMenus,
        CloseCurrentMenu,
    }
    public int menuIndex;
    public ButtonType buttonType;
    public KeyCode hotkey;
    public bool closeParentMenu = true;
    public bool saveMenuToHistory = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (MenuManager.instance == null)
        {
            return;
        }

        switch (buttonType)
        {
            case ButtonType.OpenMenu:
                MenuManager.instance.OpenMenu(menuIndex, closeParentMenu, saveMenuToHistory);
                break;
            case ButtonType.CloseMenu:
                MenuManager.instance.CloseMenu(menuIndex);
                break;
            case ButtonType.CloseAllMenus:
                MenuManager.instance.CloseAllMenus();
                break;
            case ButtonType.CloseCurrentMenu:
                MenuManager.instance.CloseCurrentMenu();
                break;
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(hotkey))
        {
            // Pressing hotkey runs the same action as a click. The event data is null, and
            // OnPointerClick never reads it.
            OnPointerClick(null);
        }
    }
}
