/*
 * On tap, opens the leaderboard menu, sets its difficulty, then loads the board for level. The
 * order matters because LoadScores reads difficulty to pick the board ID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using WelbeVel.Menus;

public class LeaderboardButton : MonoBehaviour, IPointerClickHandler {

	[MenuName]
	public int leaderBoardMenu;

	public int level;
	public LevelManager.Difficulty difficuly;

	public void OnPointerClick(PointerEventData eventData)
	{
		LeaderboardMenu leaderBoard = MenuManager.instance.OpenMenu (leaderBoardMenu).menu.GetComponent<LeaderboardMenu> ();
        leaderBoard.difficulty = difficuly;
		leaderBoard.LoadScores (level);
	}
}
