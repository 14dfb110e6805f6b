/*
 * Builds scene 1: a MenuManager, the active Main menu and the menus it opens, all of them built
 * hidden. Buttons refer to a menu only by its index in manager.menus, so the order of the array in
 * Create must stay in step with the constants at the top. Grid and Level build the mission choice
 * for each difficulty, while GarageMenu, LeaderboardMenu and ShopMenu build the other screens.
 * Fill supplies placeholders for the references not set by hand.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;

/// <summary>
/// Scene 1: the main menu, the mission grids, garage, leaderboard and shop, and the message menus.
/// </summary>
static class MainMenuScene
{
    /// <summary>
    /// Other builders store these numbers to name a menu, such as NoMoney for the garage and
    /// PurchaseFailed for IAPManagers.
    /// </summary>
    public const int Main = 0, Easy = 1, Hard = 2, Garage = 3, Leaderboard = 4, Shop = 5, YesNo = 6, Rate = 7,
        NoMoney = 8, BuyConfirm = 9, NoConnection = 10, PurchaseFailed = 11, PurchaseDone = 12;

    public static void Create()
    {
        MenuManager manager = Build.Add<MenuManager>("MenuManager");
        manager.gameObject.AddComponent<RateMe>();

        // Main is the only menu built active. Main/Easy reaches its button, while a bare Easy
        // reaches the grid, which is a root of its own.
        GameObject main = Build.Node("Main");
        Build.MenuButtonNode("Easy", main.transform, MenuButton.ButtonType.OpenMenu, Easy);
        Build.MenuButtonNode("Hard", main.transform, MenuButton.ButtonType.OpenMenu, Hard);
        ScaleWobble wobble = Build.MenuButtonNode("Garage", main.transform, MenuButton.ButtonType.OpenMenu, Garage).gameObject.AddComponent<ScaleWobble>();
        wobble.startScale = Vector3.one;
        wobble.pulseScale = 0.05f;
        Build.MenuButtonNode("Shop", main.transform, MenuButton.ButtonType.OpenMenu, Shop).gameObject.AddComponent<RotateUI>();

        // The position in the array is the menu index. NoMoney is the only message built with
        // text, and it has just an OK button.
        manager.menus = new[]
        {
            main, Grid("Easy", LevelManager.Difficulty.easy), Grid("Hard", LevelManager.Difficulty.hard), GarageMenu(), LeaderboardMenu(), ShopMenu(),
            Build.MessageNode("YesNo", MessageType.YESNO, "", true),
            Build.MessageNode("Rate", MessageType.RateMe, "", true),
            Build.MessageNode("NoMoney", MessageType.YESNO, "Not enough money for this car", false),
            Build.MessageNode("BuyConfirm", MessageType.YESNO, "", true),
            Build.MessageNode("NoConnection", MessageType.YESNO, "", false),
            Build.MessageNode("PurchaseFailed", MessageType.YESNO, "", false),
            Build.MessageNode("PurchaseDone", MessageType.YESNO, "", false)
        }.Select(m => new Menu { menu = m }).ToArray();
    }

    static void Back(Component menu) => Build.MenuButtonNode("Back", menu, MenuButton.ButtonType.CloseCurrentMenu);

    static GameObject Grid(string name, LevelManager.Difficulty difficulty)
    {
        // Hidden at start and built without a parent, so it is a root named after the difficulty.
        MissionSelectMenu grid = Build.Add<MissionSelectMenu>(name, null, false);
        grid.difficulty = difficulty;
        grid.scrollRect = Build.Add<ScrollRect>("Scroll", grid);
        Transform coinTarget = Build.Node("CoinTarget", grid).transform;
        // Both levels share the single CoinTarget in the grid.
        grid.levels = new[] { 0, 1 }.Select(level => Level(grid, level, coinTarget)).ToArray();
        Back(grid);
        return grid.gameObject;
    }

    static MissionSelectMenu.Level Level(MissionSelectMenu grid, int index, Transform coinTarget)
    {
        Transform node = Build.Node("Level" + (index + 1), grid).transform;
        LeaderboardButton board = Build.ButtonNode("Leaderboard", node).gameObject.AddComponent<LeaderboardButton>();
        // Opens menu 4, the leaderboard, for this grid's difficulty.
        board.leaderBoardMenu = Leaderboard;
        board.difficuly = grid.difficulty;
        // Mission1 to Mission4 make Easy/Level1/Mission2 the second mission of the first easy
        // level. Five coins per level start hidden and point at the shared target.
        return new MissionSelectMenu.Level
        {
            levelButton = Enumerable.Range(1, 4).Select(m => MissionButton("Mission" + m, node)).ToArray(),
            leaderBoardButton = board,
            locked = new[] { Build.Label("Locked", node, "Locked").gameObject },
            unLocked = new[] { Build.Add<Image>("Unlocked", node).gameObject },
            coins = Enumerable.Range(1, 5).Select(c => Coin("Coin" + c, node, coinTarget)).ToArray(),
            star = Build.Add<Image>("LevelStar", node),
            totalstars = Build.Label("StarsNeeded", node, "")
        };
    }

    static LevelButton MissionButton(string name, Transform level)
    {
        LevelButton button = Build.Add<LevelButton>(name, level);
        // The Button is added on the same object instead of through ButtonNode, so there is no
        // Label child; the number goes in the child Number.
        button.button = button.gameObject.AddComponent<Button>();
        button.text = Build.Label("Number", button, "");
        button.stars = Build.Many<Image>(button, "Star1", "Star2", "Star3");
        return button;
    }

    static GameObject Coin(string name, Transform level, Transform target)
    {
        FreeCoinButton coin = Build.Add<FreeCoinButton>(name, level, false);
        coin.gameObject.AddComponent<Image>();
        coin.target = target.gameObject;
        return coin.gameObject;
    }

    static GameObject GarageMenu()
    {
        GarageMenu garage = Build.Add<GarageMenu>("Garage", null, false);
        // The car stand is a root of its own, passed through Player.Prefab and kept as the
        // garage's item prefab.
        ShopItemSpawn stand = Build.Add<ShopItemSpawn>("CarStand");
        stand.shopCamera = Build.Add<Camera>("Camera", stand);
        stand.spawnPoint = Build.Node("SpawnPoint", stand).transform;
        garage.shopItemPrefab = Player.Prefab(stand);
        // itemInfo gets a Fill of its own, because Fill of the garage only sets fields that are
        // still empty, not the fields of what they hold.
        garage.itemInfo = Build.Fill(Build.Add<ItemInfo>("Info", garage));
        garage.price = Build.Label("Price", garage, "");
        garage.cameraTouchPanel = Build.Add<CameraTouchPanel>("TouchPanel", garage);
        garage.nextButton = Build.ButtonNode("Next", garage);
        garage.previousButton = Build.ButtonNode("Previous", garage);
        garage.buyButton = Build.ButtonNode("Buy", garage);
        garage.selectButton = Build.ButtonNode("Select", garage);
        garage.selectedButton = Build.ButtonNode("Selected", garage);
        garage.shopItemsSpawn = Build.Node("Showroom", garage).transform;
        garage.insufficientFunds = NoMoney;
        garage.buyConfirm = BuyConfirm;
        // Runs after every explicit assignment, so only the references still empty get
        // placeholders.
        Build.Fill(garage);
        Back(garage);
        return garage.gameObject;
    }

    static GameObject LeaderboardMenu()
    {
        LeaderboardMenu board = Build.Add<LeaderboardMenu>("Leaderboard", null, false);
        board.leaderboardRow = Player.Prefab(Build.Fill(Build.Add<LeaderboardRow>("Row")));
        board.scrollRect = Build.Add<ScrollRect>("Rows", board);
        board.scrollRect.content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        board.scrollRect.content.SetParent(board.scrollRect.transform, false);
        board.rowBackGroundColors = new[] { Color.white, new Color(0.9f, 0.9f, 0.9f) };
        board.normalColor = Color.white;
        board.selecedColor = Color.yellow;
        board.failToConnectMenu = NoConnection;
        Build.Fill(board);
        Back(board);
        return board.gameObject;
    }

    static GameObject ShopMenu()
    {
        // A plain node with no menu component; the root object itself is the menu entry.
        Transform shop = Build.Node("Shop", null, false).transform;
        IAPCoinsProductButton coins = Build.Add<IAPCoinsProductButton>("Coins", shop);
        coins.productId = "coins_pack";
        // The coins pack gives 5 coins and the money pack 5000. Both open message 12 after a
        // purchase.
        coins.coins = 5;
        coins.productPurchaseMessage = PurchaseDone;
        coins.coinsText = Build.Label("Amount", coins, "");
        coins.gameObject.AddComponent<BouncyButtons>().buttontype = BouncyButtons.ButtonType.rewindCoins;
        IAPMoneyProductButton money = Build.Add<IAPMoneyProductButton>("Money", shop);
        money.productId = "money_pack";
        money.money = 5000;
        money.productPurchaseMessage = PurchaseDone;
        money.moneyText = Build.Label("Amount", money, "");
        money.gameObject.AddComponent<BouncyButtons>().buttontype = BouncyButtons.ButtonType.money;
        Build.ButtonNode("FreeCoin", shop, "Watch an ad for a coin").gameObject.AddComponent<GetFreeCointButton>();
        Back(shop);
        return shop.gameObject;
    }
}
