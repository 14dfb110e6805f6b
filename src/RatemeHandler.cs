using WelbeVel.Common;
using WelbeVel.Menus;

namespace ZenmerexGames.Rateme
{
    /// <summary>
    /// Asks the player to rate the game, until it has been rated.
    /// </summary>
    public class RatemeHandler : Singleton<RatemeHandler>
    {
        public void SecureShowNow()
        {
            if (MenuManager.instance == null || Singleton<GameData>.Instance.gameGotRated)
            {
                return;
            }
            MenuManager.instance.MessageBox("Do you like to rate this game?", MessageType.RateMe, () =>
            {
                Singleton<GameData>.Instance.gameGotRated = true;
                Singleton<GameData>.Instance.Save();
            }, null);
        }
    }
}
