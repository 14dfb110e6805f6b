/*
 * End-of-level menu button that goes to the main menu, replays or starts the next mission,
 * triggered by a click or by its hotkey. Music stops before any action, and nothing happens when
 * no MenuManager exists. Main menu and replay close the menus and load a scene whose name comes
 * from GameData. Next level hands over to LevelManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.Common;
using WelbeVel.Menus;

public class GameMenuButtons : MonoBehaviour, IPointerClickHandler
{
    public enum ButtonType { MainMenu, Replay, NextLevel }
    public ButtonType buttonType;
    public KeyCode hotkey;

    public void OnPointerClick(ButtonType buttonType)
    {
        if (MenuManager.instance == null)
        {
            return;
        }
        Singleton<AudioManager>.Instance.StopMusic();

        switch (buttonType)
        {
            case ButtonType.MainMenu:
                MenuManager.instance.CloseAllMenus();
                Singleton<LoadingScreen>.Instance.Load(Singleton<GameData>.Instance.mainMenuSceneName);
                break;
            case ButtonType.Replay:
                MenuManager.instance.CloseAllMenus();
                Singleton<LoadingScreen>.Instance.Load(Singleton<GameData>.Instance.gameSceneName);
                break;
            case ButtonType.NextLevel:
                Singleton<LevelManager>.Instance.StartNextMission();
                break;
            default:
                break;
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        OnPointerClick(buttonType);
    }

    public void Update()
    {
        if (Input.GetKeyDown(hotkey))
        {
            // null cannot convert to the ButtonType enum, so this calls the PointerEventData
            // overload, which then uses the configured buttonType.
            OnPointerClick(null);
        }
    }
}
