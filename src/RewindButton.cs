/*
 * On tap, if at least one coin is held, closes all menus, spends one coin and switches the game
 * into the rewind state. With no coins the tap does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using WelbeVel;
using WelbeVel.Menus;
using WelbeVel.Common;

public class RewindButton : MonoBehaviour, IPointerClickHandler {

	public void OnPointerClick(PointerEventData eventData)
	{
        if (Singleton<GameData>.Instance.totalCoins - 1 >= 0)
        {
            MenuManager.instance.CloseAllMenus();
            Singleton<GameData>.Instance.totalCoins -= 1;
            GameManager.instance.state.SetState(GameManager.GameState.GameRewind, false);
        }
		
	}
}
