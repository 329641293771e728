/*
 * The shop's screens as their scenes would hold them: the shop menu (UI_SHOP_MENU) with the block
 * library, the buy screen (UI_SHOP) and the sell screen (UI_INVENTORY), each ItemUIMap with its item
 * UI, tab, grid, stub, quantity popup, detail and credit header prefabs; and a game begun past the
 * tutorial for the tests of items, the shop and cheats.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public abstract class GameTest : WorldTest
{
    /// <summary>Starts the game and a new game, then leaves the tutorial as a player who has done it.</summary>
    protected static void NewGame()
    {
        StartGame();
        SaveManager.SaveController().NewGame("Ace");
        TutorialController.StopState();
    }

    /// <summary>Loads a scene as the game's buttons do and runs frames until it is the active one.</summary>
    protected static void Load(SceneIndex index)
    {
        MasterController.LoadSceneSingle(index);
        Assert.True(Engine.RunUntil(() => Active(index) && IsLoaded(index)));
    }

    /// <summary>The player as the current save file on disk holds it.</summary>
    protected static Player Saved()
    {
        using (FileStream stream = SaveManager.SaveController().current.meta.GetFileInfo().OpenRead())
            return ((SaveFile)new BinaryFormatter().Deserialize(stream)).player;
    }

    protected static Player Player { get { return SaveManager.PlayerController().player; } }
}

public static class ShopScreens
{
    /// <summary>Registers the shop menu and the buy and sell screens it loads.</summary>
    public static void Register()
    {
        Screens.Scene(SceneIndex.UI_SHOP_MENU, canvas =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            blockLib blocks = new GameObject("BlockLib").AddComponent<blockLib>();
            blocks.HullBlocks = new Static_Block[ItemFactory.Instance.FindDictionary<HullDictionary>().ItemCount()];
            blocks.SystemBlocks = new system_block[ItemFactory.Instance.FindDictionary<SystemDictionary>().ItemCount()];
            blocks.WeaponBlocks = new weapon_block[ItemFactory.Instance.FindDictionary<EquipmentDictionary>().ItemCount()];
            ShopMenuController menu = canvas.AddComponent<ShopMenuController>();
            MasterScene.Child<Button>(canvas, "Buy").onClick.AddListener(menu.Buy);
            MasterScene.Child<Button>(canvas, "Sell").onClick.AddListener(menu.Sell);
            MasterScene.Child<Button>(canvas, "Back").onClick.AddListener(menu.Back);
        });
        Screens.Scene(SceneIndex.UI_SHOP, canvas => MasterScene.Child<ShopController>(canvas, "Shop").uiMap = Map(TabGroup.SHOP));
        Screens.Scene(SceneIndex.UI_INVENTORY, canvas => MasterScene.Child<SellController>(canvas, "Sell").uiMap = Map(TabGroup.INVENTORY));
    }

    static GameObject Node(GameObject parent, string name)
    {
        return MasterScene.Child<RectTransform>(parent, name).gameObject;
    }

    /// <summary>An ItemUIMap with every prefab its ItemUIRenderer instantiates.</summary>
    public static ItemUIMap Map(TabGroup group)
    {
        GameObject stub = Engine.Prefab("ItemStub", go =>
        {
            go.AddComponent<Button>();
            go.AddComponent<ItemStubController>();
            MasterScene.Child<Text>(go, "item:title");
            MasterScene.Child<Image>(go, "item:icon");
            MasterScene.Child<Text>(go, "item:cost");
            MasterScene.Child<Text>(go, "item:quantity");
        });
        return new ItemUIMap
        {
            tabGroup = group,
            itemStubPrefab = stub,
            itemUIPrefab = Engine.Prefab("ItemUI", go =>
            {
                go.AddComponent<CanvasGroup>();
                ItemUIRenderer renderer = go.AddComponent<ItemUIRenderer>();
                renderer.tabWrapper = Node(go, "Tabs");
                renderer.itemDetailWrapper = Node(go, "Detail");
                renderer.itemDetailPlaceholder = Node(renderer.itemDetailWrapper, "Placeholder");
                renderer.headerWrapper = Node(go, "Header");
            }),
            tabPanelPrefab = Engine.Prefab("TabPanel", go =>
            {
                GameObject heading = Node(go, "TabHeading");
                MasterScene.Child<Text>(heading, "Label");
                heading.AddComponent<Button>();
                heading.AddComponent<TabHeadingHandler>().tabContent = Node(go, "TabContent");
            }),
            itemGridPrefab = Engine.Prefab("ItemGrid", go =>
            {
                go.AddComponent<ItemGridController>();
                GridLayoutGroup layout = MasterScene.Child<GridLayoutGroup>(go, "ItemPanel");
                layout.constraintCount = 4;
                layout.cellSize = new Vector2(150, 50);
            }),
            quantityPopupPrefab = Engine.Prefab("QuantityPopup", go =>
            {
                DialogController dialog = go.AddComponent<DialogController>();
                dialog.avatar = MasterScene.Child<Image>(go, "character:avatar");
                dialog.characterName = MasterScene.Child<Text>(go, "character:name");
                dialog.dialogText = MasterScene.Child<Text>(go, "dialog:text");
                dialog.nextBtn = MasterScene.Child<Button>(go, "Next");
                dialog.confirmBtn = MasterScene.Child<Button>(go, "Confirm");
                dialog.closeBtn = MasterScene.Child<Button>(go, "Close");
                dialog.overlayPrefab = MasterScene.OverlayPrefab();
                dialog.dialogRunner = MasterScene.Child<DialogRunner>(go, "Dialog");
                dialog.dialogRunner.jsonData = Resources.Load<TextAsset>("Dialog/ShopQuantity");
                QuantityController quantity = go.AddComponent<QuantityController>();
                Node(Node(go, "Body"), "Item");
                quantity.itemStubPrefab = stub;
                quantity.leftNumberInput = Digit(go, "Tens");
                quantity.rightNumberInput = Digit(go, "Units");
                quantity.quantityText = MasterScene.Child<Text>(go, "Owned");
                quantity.totalText = MasterScene.Child<Text>(go, "Total");
            }),
            itemDetailPrefab = Engine.Prefab("ItemDetail", go =>
            {
                ItemDetailController detail = go.AddComponent<ItemDetailController>();
                MasterScene.Child<Text>(go, "item:title");
                MasterScene.Child<Text>(go, "item:description");
                MasterScene.Child<Image>(go, "item:icon");
                Node(go, "item:attributes");
                detail.keyValuePrefab = Engine.Prefab("Attribute", row =>
                {
                    row.AddComponent<AttributeKeyValue>();
                    MasterScene.Child<Text>(row, "Key");
                    MasterScene.Child<Text>(row, "Value");
                });
            }),
            headerPrefab = Engine.Prefab("Credits", go => go.AddComponent<PlayerCredits>().creditText = MasterScene.Child<Text>(go, "Amount")),
        };
    }

    /// <summary>One digit of the quantity: an input field of one character with its incrementer.</summary>
    static GameObject Digit(GameObject parent, string name)
    {
        InputField field = MasterScene.Child<InputField>(parent, name);
        field.characterLimit = 1;
        field.gameObject.AddComponent<InputIncrementer>();
        return field.gameObject;
    }
}
