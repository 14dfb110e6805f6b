/*
 * A store button for a money pack. Awake prints the amount. A completed purchase shows a message
 * with the dollar amount, records one IAP purchase for achievements and adds the money through
 * AddMoney, which clamps it at zero, saves it and notifies listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common;
using ZenmerexGames.IAP;
using WelbeVel.Menus;

public class IAPMoneyProductButton : vg_IAPProductButton {
    [MenuName]
    public int productPurchaseMessage;

    public int money;

    public Text moneyText;

    protected override void Awake() {
        base.Awake();
        if (moneyText != null) {
            moneyText.text = money.ToString();
        }
    }

    protected override void ProductPurchase(vg_IAPManagers.IAPProduct product) {
        MessageMenu menu = MenuManager.instance.OpenMenu(productPurchaseMessage).menu.GetComponent<MessageMenu>();
        menu.text.text = "You have received $" + money;

        Singleton<AchievementsManager>.Instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyIAP, 1,true);
        Singleton<GameData>.Instance.AddMoney(money);
    }
}
