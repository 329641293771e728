using UnityEngine;

/// <summary>
/// Save manager.
/// </summary>
public class SaveManager : SingletonMonoBehavior<SaveManager> {

    public SaveLoadController saveLoadController;
    public PlayerController playerController;
    public InventoryController inventoryController;

    protected override void Awake()
    {
        base.Awake();

        // Get player
        if (null == playerController)
            playerController = GetComponent<PlayerController>();

        // Save load controller
        if (null == saveLoadController)
            saveLoadController = GetComponent<SaveLoadController>();

        // Inventory controller
        if (null == inventoryController)
            inventoryController = GetComponent<InventoryController>();

        if (null == playerController || null == saveLoadController)
            throw new System.Exception("Missing player and save load controller");

        // The player and inventory follow each new game and loaded save
        saveLoadController.onNewGameEnd.AddListener(playerController.OnNewGameEnd);
        saveLoadController.onLoadEnd.AddListener(playerController.OnGameLoadEnd);
        if (null != inventoryController)
        {
            saveLoadController.onNewGameEnd.AddListener(inventoryController.OnNewLoaded);
            saveLoadController.onLoadEnd.AddListener(inventoryController.OnGameLoaded);
        }
    }

    /// <summary>
    /// Player controller
    /// </summary>
    /// <returns>The controller.</returns>
    public static PlayerController PlayerController()
    {
        return instance.playerController;
    }

    /// <summary>
    /// Save controller
    /// </summary>
    /// <returns>The load controller.</returns>
    public static SaveLoadController SaveController()
    {
        return instance.saveLoadController;
    }

    /// <summary>
    /// Inventory controller
    /// </summary>
    /// <returns>The controller.</returns>
    public static InventoryController InventoryController()
    {
        return instance.inventoryController;
    }
}
