/*
 * A car shop carousel. Awake builds one hidden preview rig per car in GameData.cars, each with a
 * camera drawing into the shared renderTexture, so only the active rig is seen. ShowItem switches
 * which rig is active. Using GameData's purchase list, the car's lock flag and the selected car,
 * it shows exactly one of the buy, select or selected buttons. Buying goes through a confirm
 * dialog, takes the money and records the car, then selects it, which saves GameData. Each frame
 * the drag panel's rotation turns the current car.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using WelbeVel.Common;
using WelbeVel.Menus;

public class GarageMenu : MonoBehaviour, IMenuActive
{
    public enum ButtonType { buy, select, selected };

    [Header("UI")]
    public ItemInfo itemInfo;
    public Text price;

    [Header("Buttons")]
    public CameraTouchPanel cameraTouchPanel;
    public Button nextButton;
    public Button previousButton;
    public Button buyButton;
    public Button selectButton;
    public Button selectedButton;

    [Header("Shop")]
    public Transform shopItemsSpawn;
    public ShopItemSpawn shopItemPrefab;
    public RenderTexture renderTexture;

    /// <summary>
    /// insufficientFunds and buyConfirm are menu ids passed to MenuManager.OpenMenu.
    /// </summary>
    [MenuName, Header("Menu's")]
    public int insufficientFunds;
    [MenuName]
    public int buyConfirm;

    [Header("Audio")]
    public AudioClip buySound;
    [HideInInspector]
    public List<ShopItemSpawn> shopItems;
    [HideInInspector]
    public int currentShopItemIndex;
    public float itemsSpace = 10f;

    public ShopItemSpawn currentShopItem
    {
        // Clamped so an out-of-range index reads the nearest end of the list.
        get { return shopItems[Mathf.Clamp(currentShopItemIndex, 0, shopItems.Count - 1)]; }
    }

    void Awake()
    {
        CreateShopItem(Singleton<GameData>.Instance.cars);

        if (nextButton != null)
        {
            nextButton.gameObject.SetActive(true);
            nextButton.onClick.AddListener(ShowNextItem);
        }
        if (previousButton != null)
        {
            previousButton.gameObject.SetActive(true);
            previousButton.onClick.AddListener(ShowPreviousItem);
        }
        if (buyButton != null)
        {
            // The buy button goes through the confirm dialog, not straight to BuyItem.
            buyButton.onClick.AddListener(BuyItemConfirm);
        }
        if (selectButton != null)
        {
            selectButton.onClick.AddListener(SelectItem);
        }
        if (selectedButton != null)
        {
            selectedButton.gameObject.SetActive(false);
        }
    }
    public void ShowButton(ButtonType buttonType)
    {
        if (buyButton != null)
        {
            buyButton.gameObject.SetActive(buttonType == ButtonType.buy);
        }
        if (selectButton != null)
        {
            selectButton.gameObject.SetActive(buttonType == ButtonType.select);
        }
        if (selectedButton != null)
        {
            selectedButton.gameObject.SetActive(buttonType == ButtonType.selected);
        }
    }

    /// <summary>
    /// Each rig sits at the spawn root with zero local offset and rotation, so all rigs overlap and
    /// only the active one is visible.
    /// </summary>
    public void CreateShopItem(CarPlayer[] items)
    {
        shopItems = new List<ShopItemSpawn>();
        for (int i = 0; i < items.Length; i++)
        {
            ShopItemSpawn shopItemSpawn = Instantiate(shopItemPrefab);
            shopItemSpawn.transform.parent = shopItemsSpawn;
            shopItemSpawn.transform.localPosition = Vector3.zero;
            shopItemSpawn.transform.localRotation = Quaternion.identity;
            shopItemSpawn.gameObject.SetActive(false);
            shopItemSpawn.shopCamera.targetTexture = renderTexture;

            GameObject go = Instantiate(items[i]).gameObject;
            ShopItem item = go.GetComponent<ShopItem>();

            if (item == null)
            {
                Debug.LogWarning("ShopItem Component is missing!!!!");
                // A car without ShopItem is skipped and never added, so shopItems can be shorter
                // than items.
                continue;
            }

            item.transform.parent = shopItemSpawn.spawnPoint.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;

            shopItemSpawn.shopItem = item;
            Rigidbody itemRigidbody = item.GetComponent<Rigidbody>();
            if (itemRigidbody != null)
            {
                // Made kinematic so physics does not move the preview car.
                itemRigidbody.isKinematic = true;
            }
            //mute audio in shop item
            SoundController soundController = item.GetComponent<SoundController>();
            soundController.MuteAudio(true);

            shopItems.Add(shopItemSpawn);
        }
    }

    void OnDisable()
    {
        // Hides the shown rig when the menu closes; MenuActive shows the selected car again when
        // the menu reopens.
        if (shopItems[currentShopItemIndex] != null)
        {
            shopItems[currentShopItemIndex].gameObject.SetActive(false);
        }
    }

    public void MenuActive()
    {
        ShowItem(Singleton<GameData>.Instance.currentCarNumber);
    }

    void Update()
    {
        if (currentShopItem.isActiveAndEnabled)
        {
            // GetRotation also decays the drag force, so calling it every frame slows the spin
            // down after a drag ends.
            currentShopItem.spawnPoint.localRotation = cameraTouchPanel.GetRotation();
        }

    }

    public void ShowCurrentItem()
    {
        ShowItem(currentShopItemIndex);
    }
    public void ShowNextItem()
    {
        // Wraps around: with four items, next from index 3 shows 0, and previous from 0 shows 3.
        if (currentShopItemIndex + 1 < shopItems.Count)
        {
            ShowItem(currentShopItemIndex + 1);
        }
        else
        {
            ShowItem(0);
        }
    }

    public void ShowPreviousItem()
    {
        if (currentShopItemIndex - 1 >= 0)
        {
            ShowItem(currentShopItemIndex - 1);
        }
        else
        {
            ShowItem(shopItems.Count - 1);
        }
    }

    public void ShowItem(int value)
    {
        shopItems[currentShopItemIndex].gameObject.SetActive(false);

        // The previous rig is hidden before the index changes, so only one rig draws into the
        // shared texture.
        currentShopItemIndex = Mathf.Clamp(value, 0, shopItems.Count - 1);
        shopItems[currentShopItemIndex].gameObject.SetActive(true);

        ShopItem curItem = shopItems[currentShopItemIndex].shopItem;
        if (itemInfo != null)
        {
            itemInfo.ItemChanged(curItem);
        }

        if (price != null)
        {
            price.text = "$" + UtilityFunctions.ConvertToMoney(curItem.softCost);
        }

        // A car needs buying only if it is locked and not in purchasedCars. Otherwise the selected
        // car shows selected and any other car shows select.
        if (!Singleton<GameData>.Instance.purchasedCars.Contains(value) && curItem.locked)
        {
            ShowButton(ButtonType.buy);
        }
        else
        {
            if (Singleton<GameData>.Instance.currentCarNumber == value)
            {
                ShowButton(ButtonType.selected);
            }
            else
            {
                ShowButton(ButtonType.select);
            }
        }
    }

    public void BuyItemConfirm()
    {
        BuyItemConfirm(currentShopItemIndex);
    }
    public void BuyItemConfirm(int value)
    {
        // A car that is already owned skips both the dialog and the purchase.
        if (Singleton<GameData>.Instance.purchasedCars.Contains(value)) return;

        // The balance check below allows spending down to zero: with 500 money, a car costing 500
        // can be bought.
        ShopItem curItem = shopItems[value].shopItem;

        //check for balance
        if (Singleton<GameData>.Instance.totalmoney - curItem.softCost >= 0)
        {
            //confirmation message box
            var msgBox = MenuManager.instance.OpenMenu(buyConfirm).menu.GetComponent<MessageMenu>();
            msgBox.message = "Do you want to spend $" + curItem.softCost;
            // The dialog clears its confirm handlers after any press, so a cancelled buy never runs.
            msgBox.onConformClick.AddListener(() =>
            {
                BuyItem(value);
            });
        }
        else
        {
            MenuManager.instance.OpenMenu(insufficientFunds);
        }
    }

    public void BuyCurrentItem()
    {
        BuyItem(currentShopItemIndex);
    }
    public void BuyItem(int value)
    {
        // Ownership and balance are checked again here because the dialog runs this later, and
        // BuyCurrentItem calls it directly.
        if (Singleton<GameData>.Instance.purchasedCars.Contains(value)) return;

        ShopItem curItem = shopItems[value].shopItem;

        //check for balance
        if (Singleton<GameData>.Instance.totalmoney - curItem.softCost >= 0)
        {
            // The money is taken by passing a negative amount to AddMoney.
            Singleton<GameData>.Instance.AddMoney(-curItem.softCost);
            //set item purchased
            Singleton<GameData>.Instance.purchasedCars.Add(value);
            Singleton<AchievementsManager>.Instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyACar, 1);
            Singleton<AudioManager>.Instance.PlayOneShot(buySound, 1, AudioManager.AudioType.FX);

            // SelectItem saves GameData, which also stores this purchase.
            SelectItem(value);
            ShowButton(ButtonType.selected);
        }
        else
        {
            MenuManager.instance.OpenMenu(insufficientFunds);
        }
    }

    public void SelectItem()
    {
        SelectItem(currentShopItemIndex);
    }
    //select the item
    public void SelectItem(int value)
    {
        // The choice is stored through SetCar and written out at once by Save.
        Singleton<GameData>.Instance.SetCar(value);
        Singleton<GameData>.Instance.Save();

        ShowButton(ButtonType.selected);
    }
}
