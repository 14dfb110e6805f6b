/*
 * Adds game reactions to the purchase manager. A failed purchase shows the error text in a message
 * menu. A successful one sets noAds, turns off loading-screen ads, asks the player to rate the
 * game and saves GameData, so the noAds flag persists.
 */
using ZenmerexGames.IAP;
using WelbeVel.Common;
using WelbeVel.Menus;

public class IAPManagers : vg_IAPManagers {

    [MenuName]
    public int failPurchaseMenu;

    protected override void FailPurchaseProduct(string errorMessage, IAPProduct product) {
        base.FailPurchaseProduct(errorMessage, product);
        MessageMenu menu = MenuManager.instance.OpenMenu(failPurchaseMenu, false, true).menu.GetComponent<MessageMenu>();
        menu.text.text = errorMessage;
    }

    protected override void ProductPurchase(IAPProduct product) {
        base.ProductPurchase(product);
        WelbeVel.Common.Singleton<GameData>.Instance.noAds = true;
        Singleton<LoadingScreen>.Instance.EnableAd = false;
        MenuManager.instance.MessageBox("Do you like to rate this game", MessageType.RateMe, null, null);
        Singleton<GameData>.Instance.Save();
     
    }

}
