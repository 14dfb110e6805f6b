/*
 * A store button for a coin pack. Awake shows the pack size. A completed purchase opens a message
 * menu that names the amount, counts one IAP purchase toward achievements and adds the coins to
 * GameData, whose setter clamps and saves them.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common;
using ZenmerexGames.IAP;
using WelbeVel.Menus;

public class IAPCoinsProductButton : vg_IAPProductButton {
    [MenuName]
    public int productPurchaseMessage;

    public int coins;

    public Text coinsText;

    protected override void Awake() {
        base.Awake();
        if (coinsText != null) {
            coinsText.text = coins.ToString();
        }
    }

    protected override void ProductPurchase(vg_IAPManagers.IAPProduct product) {
        MessageMenu menu = MenuManager.instance.OpenMenu(productPurchaseMessage).menu.GetComponent<MessageMenu>();
        menu.text.text = "You have received " + coins + " rewind";

        Singleton<AchievementsManager>.Instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyIAP,1,true);
        Singleton<GameData>.Instance.totalCoins += coins;
    }
}
