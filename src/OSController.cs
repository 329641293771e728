/*
 * Derives the game's save and content folder paths from Application.dataPath on the singleton
 * instance and exposes them through static getters. Those getters read the instance, so they
 * depend on Awake having run. At startup, CreateDirectory builds the ship save folder together
 * with its parent Save folder, and does nothing if they already exist.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class OSController : SingletonMonoBehavior<OSController> {
    public string _PlayerSavePath;
    public string _ShipSavePath;
    public string _RootContentPath;
    public string _ShipContentPath;
    public string _DefaultShipsPath;
    public string _AIContentPath;

    private void Awake() {
        base.Awake();
        Debug.Log("[OS Controller] Stand Alone OSX");
        // With dataPath /Game/Data, saves go to /Game/Data/Save and ship saves to
        // /Game/Data/Save/Ships. AI patterns are read from /Game/Data/Content/Patterns and default
        // ships from /Game/Data/Content/Ships/Player.
        instance._PlayerSavePath = Application.dataPath + "/Save";
        instance._RootContentPath = Application.dataPath + "/Content";

        instance._AIContentPath = instance._RootContentPath + "/Patterns";
        instance._ShipContentPath = instance._RootContentPath + "/Ships";
        instance._DefaultShipsPath = instance._ShipContentPath + "/Player";
        instance._ShipSavePath = instance._PlayerSavePath + "/Ships";

        // The save folders must exist before the game writes there
        System.IO.Directory.CreateDirectory(instance._ShipSavePath);
    }

    public static string PlayerSavePath() {
        return instance._PlayerSavePath;
    }

    public static string RootContentPath() {
        return instance._RootContentPath;
    }

    public static string ShipSavePath() {
        return instance._ShipSavePath;
    }

    public static string ShipContentPath() {
        return instance._ShipContentPath;
    }

    public static string DefaultShipsPath() {
        return instance._DefaultShipsPath;
    }

    public static string AIContentPath() {
        return instance._AIContentPath;
    }
}
