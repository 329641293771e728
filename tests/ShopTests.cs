/*
 * Drives the shop's buy and sell screens through their item stubs, quantity popup and tab
 * headings, and checks credits, inventory, the save file on disk and the ALL_BLOCKS achievement.
 * Each test starts with OpenShopMenu, which registers the ShopScreens scenes, begins a game past
 * the tutorial, unlocks items, sets credits and waits until both screens have built their popups.
 * A test then clicks Buy or Sell on the menu, clicks a stub to open its QuantityController, types
 * digits into its input fields and confirms with Submit. Results are read from Player, the
 * InventoryController and Saved(), which deserializes the current save file.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The quantity popup's dialog shows this text when a purchase costs more than the player
    /// holds; the refusal test waits for exactly this string.
    /// </summary>
    const string InsufficientFunds = "Sorry, you don't have enough credits for that.";

    /// <summary>
    /// Hull(3) is the "Armored Block" the tests buy and sell; the assertions price it at 120, so
    /// buying two from 1000 leaves 760.
    /// </summary>
    static ItemDataAbstract Hull(int id) { return (ItemDataAbstract)ItemFactory.Instance.FindDictionary<HullDictionary>().Find(id); }

    /// <summary>
    /// A game past the tutorial with every item unlocked (but the one locked), the credits and items given, in the shop
    /// menu once both screens have rendered and hooked their quantity popups.
    /// </summary>
    static ShopMenuController OpenShopMenu(int credits, int armoredBlocks = 0, ItemDataInterface locked = null)
    {
        // Registration has to come before NewGame and Load so that the shop menu, buy and sell
        // scenes exist when they are loaded.
        ShopScreens.Register();
        NewGame();
        // Items are compared to locked by reference; with locked null, every item of every
        // dictionary is unlocked.
        foreach (ItemDictionaryAbstract d in ItemFactory.Instance.dictionaries)
            for (int i = 0; i < d.ItemCount(); i++) if (d.Find(i) != locked) SaveManager.PlayerController().UnlockItem(d.Find(i));
        // One merged stack of Hull(3) is added with the given quantity.
        if (armoredBlocks > 0) SaveManager.InventoryController().AddMerge(ItemFactory.Instance.Create(Hull(3)), armoredBlocks);
        // Credits are set after NewGame so they replace whatever the new save started with.
        Player.credits = credits;
        Load(SceneIndex.UI_SHOP_MENU);
        // Both screens must be loaded and both ItemUIRenderers must have a popup, one each;
        // without that wait ClickItem would find no QuantityController.
        Assert.True(Engine.RunUntil(() => IsLoaded(SceneIndex.UI_SHOP) && IsLoaded(SceneIndex.UI_INVENTORY)
            && Object.FindObjectsOfType<ItemUIRenderer>().Count(r => r.GetPopup() != null) == 2));
        Engine.Frame();
        return Object.FindObjectOfType<ShopMenuController>();
    }

    static void Click(ShopMenuController menu, string button)
    {
        // Single throws unless exactly one button under the menu has that name, and invoking
        // onClick directly bypasses the EventSystem.
        menu.GetComponentsInChildren<Button>().Single(b => b.name == button).onClick.Invoke();
    }

    /// <summary>The item UI that a buy (ShopController) or sell (SellController) screen built on its canvas.</summary>
    static ItemUIRenderer Screen<T>() where T : Component
    {
        // The ItemUIRenderer is not on the controller's own object, so the search climbs to the
        // controller's Canvas and looks down from there.
        return Object.FindObjectOfType<T>().GetComponentInParent<Canvas>().GetComponentInChildren<ItemUIRenderer>();
    }

    static ItemStubController Stub(ItemUIRenderer screen, string title)
    {
        // Returns null when no stub has the title, which the tests use to check that an item has
        // dropped out; it throws if two stubs share a title.
        return screen.GetComponentsInChildren<ItemStubController>().SingleOrDefault(s => s.item.GetTitle() == title);
    }

    /// <summary>Clicks the item's stub and lets the quantity popup start.</summary>
    static QuantityController ClickItem(ItemUIRenderer screen, string title)
    {
        Stub(screen, title).OnPointerClick(new PointerEventData(EventSystem.current));
        Engine.Frame();
        QuantityController quantity = screen.GetQuantityController();
        Assert.True(quantity.gameObject.activeSelf);
        return quantity;
    }

    static void Submit()
    {
        // Return is held for exactly one frame and then released, so the popup sees one press.
        Input.SetKey(KeyCode.Return, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Return, false);
    }

    /// <summary>
    /// The header shows credits with group separators ("n0"), so 1000 is compared against the
    /// formatted string, not the number.
    /// </summary>
    static string Credits(ItemUIRenderer screen) { return screen.GetComponentInChildren<PlayerCredits>().creditText.text; }

    [Fact]
    public void BuyingTwoTakesTheirPriceAddsThemAndSaves()
    {
        ShopMenuController menu = OpenShopMenu(credits: 1000);
        ItemUIRenderer shop = Screen<ShopController>();
        // Before Buy is clicked the buy screen is hidden by its CanvasGroup alpha of 0.
        Assert.Equal(0f, shop.canvasGroup.alpha);

        Click(menu, "Buy");
        Assert.Equal(1f, shop.canvasGroup.alpha);
        Assert.Equal(0f, Screen<SellController>().canvasGroup.alpha);
        Assert.Equal(1000.ToString("n0"), Credits(shop));
        QuantityController quantity = ClickItem(shop, "Armored Block");
        Assert.Equal("Owned: 0", quantity.quantityText.text);
        // Only the units digit is typed, giving 2; the total is then 2 × 120 = 240.
        quantity.rightNumberInput.GetComponent<InputField>().text = "2";
        Assert.Equal("240", quantity.totalText.text);
        Submit();

        Assert.Equal(1000 - 2 * 120, Player.credits);
        Assert.Equal(2, SaveManager.InventoryController().LocateStack(Hull(3)).GetQuantity());
        Assert.Equal("760", Credits(shop));
        Assert.Equal("2", Stub(shop, "Armored Block").quantityGameobject.GetComponent<Text>().text);
        // The save file is read only after the popup has closed.
        Assert.True(Engine.RunUntil(() => !quantity.gameObject.activeSelf));
        Assert.Equal(760, Saved().credits);
        Assert.Equal(2, Saved().inventory.LocateStack(Hull(3)).GetQuantity());
        NoExceptions();
    }

    [Fact]
    public void TwoKindsBoughtFromATabTheSellScreenKeepsHiddenEachShowThere()
    {
        ShopMenuController menu = OpenShopMenu(credits: 100000);
        ItemUIRenderer shop = Screen<ShopController>();
        Click(menu, "Buy");
        // Index 4 is the "Equipment" tab, by the tab order asserted in the hover test.
        shop.GetComponentsInChildren<TabHeadingHandler>()[4].button.onClick.Invoke();
        foreach (string title in new[] { "Plasma Cannon", "Rocket Launcher" })
        {
            QuantityController quantity = ClickItem(shop, title);
            Submit();
            Assert.True(Engine.RunUntil(() => !quantity.gameObject.activeSelf));
        }

        Click(menu, "Sell");
        ItemUIRenderer sell = Screen<SellController>();
        sell.GetComponentsInChildren<TabHeadingHandler>()[4].button.onClick.Invoke();
        // The sell screen's Equipment tab holds exactly the two bought items, in this order.
        Assert.Equal(new[] { "Plasma Cannon", "Rocket Launcher" }, sell.GetComponentsInChildren<ItemStubController>().Select(s => s.item.GetTitle()));
        NoExceptions();
    }

    [Fact]
    public void WithTooFewCreditsThePurchaseIsRefusedAndInsufficientFundsShown()
    {
        ShopMenuController menu = OpenShopMenu(credits: 100);
        Click(menu, "Buy");
        QuantityController quantity = ClickItem(Screen<ShopController>(), "Armored Block");

        // Submitted with no digit typed; 100 credits do not cover one item at 120.
        Submit();

        Assert.Equal(100, Player.credits);
        // LocateStack returns null when the inventory has no stack of the item.
        Assert.Null(SaveManager.InventoryController().LocateStack(Hull(3)));
        Text text = quantity.GetComponent<DialogController>().dialogText;
        // The message appears only after some frames, hence the wait, and the popup stays open
        // afterwards.
        Assert.True(Engine.RunUntil(() => text.text == InsufficientFunds));
        Assert.True(quantity.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void SellingOneGivesItsPriceBackRemovesItAndSaves()
    {
        ShopMenuController menu = OpenShopMenu(credits: 0, armoredBlocks: 2);
        ItemUIRenderer sell = Screen<SellController>();

        Click(menu, "Sell");
        Assert.Equal(1f, sell.canvasGroup.alpha);
        QuantityController quantity = ClickItem(sell, "Armored Block");
        Assert.Equal("Owned: 2", quantity.quantityText.text);
        // Typing 5 with only 2 owned is held to the owned count.
        quantity.rightNumberInput.GetComponent<InputField>().text = "5";
        Assert.Equal("2", quantity.GetRightValue());
        quantity.rightNumberInput.GetComponent<InputField>().text = "1";
        Submit();

        // Selling gives back the full price of 120 for one.
        Assert.Equal(120, Player.credits);
        Assert.Equal(1, SaveManager.InventoryController().LocateStack(Hull(3)).GetQuantity());
        Assert.Equal("120", Credits(sell));
        Assert.Equal("1", Stub(sell, "Armored Block").quantityGameobject.GetComponent<Text>().text);
        Assert.True(Engine.RunUntil(() => !quantity.gameObject.activeSelf));
        Assert.Equal(120, Saved().credits);
        Assert.Equal(1, Saved().inventory.LocateStack(Hull(3)).GetQuantity());

        // Submitting with no digit sells the last block, after which both its stack and its stub
        // are gone.
        ClickItem(sell, "Armored Block");
        Submit();
        Assert.Null(SaveManager.InventoryController().LocateStack(Hull(3)));
        Assert.Null(Stub(sell, "Armored Block"));
        NoExceptions();
    }

    [Fact]
    public void ASinglePurchaseItemOwnedDropsOutOfTheShopAndOneNotOwnedSellsOneAtATime()
    {
        ItemDataAbstract[] single = { Hull(3), Hull(2) };
        // purchase_multiple is changed on the shared item data, so the finally block restores it
        // for other tests.
        foreach (ItemDataAbstract item in single) item.purchase_multiple = false;
        try
        {
            ShopMenuController menu = OpenShopMenu(credits: 1000, armoredBlocks: 1);
            ItemUIRenderer shop = Screen<ShopController>();
            Click(menu, "Buy");

            // An owned single-purchase item has no stub in the shop, while an unowned hull still
            // has one.
            Assert.Null(Stub(shop, "Armored Block"));
            Assert.NotNull(Stub(shop, "Hull Block"));
            QuantityController quantity = ClickItem(shop, "Hull Corner");
            quantity.rightNumberInput.GetComponent<InputField>().text = "3";
            // Although 3 is typed, the quantity for this single-purchase item stays 1.
            Assert.Equal(1, quantity.GetUserQuantity());
        }
        finally
        {
            foreach (ItemDataAbstract item in single) item.purchase_multiple = true;
        }
        NoExceptions();
    }

    [Fact]
    public void HoveringAnItemFillsTheDetailPanelAndTabsSwitch()
    {
        ShopMenuController menu = OpenShopMenu(credits: 0);
        ItemUIRenderer shop = Screen<ShopController>();
        Click(menu, "Buy");

        Stub(shop, "Armored Block").OnPointerEnter(new PointerEventData(EventSystem.current));
        Engine.Frame();
        // Two frames pass before the detail panel is read after the hover.
        Engine.Frame();
        ItemDetailController detail = shop.GetComponentInChildren<ItemDetailController>();
        Assert.Equal("Armored Block", detail.title.text);
        Assert.Equal(Hull(3).description, detail.description.text);
        Assert.Contains("Weight=4", detail.GetComponentsInChildren<AttributeKeyValue>().Select(a => a.keyComponent.text + "=" + a.valueComponent.text));

        TabHeadingHandler[] tabs = shop.GetComponentsInChildren<TabHeadingHandler>();
        // The buy screen has five tabs, with the first active by default.
        Assert.Equal(new[] { "Hull", "Wing", "System", "Decoration", "Equipment" }, tabs.Select(t => t.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { true, false, false, false, false }, tabs.Select(t => t.IsActive()));
        tabs[4].button.onClick.Invoke();
        Assert.Equal(new[] { false, false, false, false, true }, tabs.Select(t => t.IsActive()));
        // With everything unlocked, the Equipment tab shows 19 stubs.
        Assert.Equal(19, shop.GetComponentsInChildren<ItemStubController>().Length);
        // Switching a tab on the buy screen leaves the sell screen's first tab active, so each
        // screen keeps its own tabs.
        Assert.True(Screen<SellController>().GetComponentsInChildren<TabHeadingHandler>()[0].IsActive());
        NoExceptions();
    }

    [Fact]
    public void AllBlocksWaitsForTheLastLockedBlockUnderAnyTag()
    {
        ItemDataInterface system = ItemFactory.Instance.FindDictionary<SystemDictionary>().Find(0);
        OpenShopMenu(credits: 0, locked: system);
        // The condition is never true, so this just runs ten frames.
        Engine.RunUntil(() => false, 10);
        Assert.False(AchievementManager.instance.GetAchievement(AchievementIndex.ALL_BLOCKS).unlock);

        SaveManager.PlayerController().UnlockItem(system);
        // Reloading the shop menu after the unlock lets the achievement be checked again.
        Load(SceneIndex.UI_SHOP_MENU);
        Assert.True(Engine.RunUntil(() => AchievementManager.instance.GetAchievement(AchievementIndex.ALL_BLOCKS).unlock));
        NoExceptions();
    }
}
