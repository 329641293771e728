/*
 * Keeps the game's achievement table in step with Steam and unlocks entries through the event
 * system. Awake builds the table. OnEnable registers the Steam stats callback and clears
 * initialized, so the first Update with Steam ready creates the tracker, subscribes to
 * "achievement.unlock" and requests current stats. When Steam answers, OnUserStatReceived copies
 * unlock flags and display text into the table and pulls stat values into the tracker. Game code
 * calls BroadcastUnlock, which wraps the table entry in an AchievementSubscription and broadcasts
 * it. The observer then sets the achievement on Steam, pushes tracker stats and stores them.
 */
using UnityEngine;
using Steamworks;

public class AchievementManager : SingletonMonoBehavior<AchievementManager> {
  /// <summary>
  /// Keeps a reference to the handler registered for UserStatsReceived_t results.
  /// </summary>
  protected Callback<UserStatsReceived_t> userStatReceived;

  /// <summary>
  /// Stays false until Initialize has run since the last OnEnable; Update checks it every frame.
  /// </summary>
  private bool initialized = false;
  /// <summary>
  /// Searched by GetAchievement and refreshed in OnUserStatReceived. The names and descriptions
  /// written here are replaced by Steam's display attributes once stats have been read.
  /// </summary>
  private Achievement[] achievements;
  private void CreateAchievements () {
    achievements = new Achievement[]
    {
      new Achievement(AchievementIndex.LEVEL3, "Outland Defender", "Complete Level 3", false),
      new Achievement(AchievementIndex.LEVEL6, "Saviour of Cities","Complete Level 6", false),
      new Achievement(AchievementIndex.LEVEL9, "You, The Conqueror","Complete Level 9", false),
      new Achievement(AchievementIndex.ALL_GUNS, "Multi Purpose", "Complete a level with 1 of each weapon type on your drone.", false),
      new Achievement(AchievementIndex.NO_GUNS,"Who Needs Guns?", "Complete a level using only bomb weapon systems.", false),
      new Achievement(AchievementIndex.MAX_RADAR,"I Can See Everything", "Complete a level with a drone equipped with maximum radar capability.", false),
      new Achievement(AchievementIndex.MAX_HANGAR,"Build em’ Big", "Unlock the largest hanger size.", false),
      new Achievement(AchievementIndex.S_RANK_1, "S Rank Level 1", "S Rank Level 1", false),
      new Achievement(AchievementIndex.S_RANK_2, "S Rank Level 2", "S Rank Level 2", false),
      new Achievement(AchievementIndex.S_RANK_3, "S Rank Level 3", "S Rank Level 3", false),
      new Achievement(AchievementIndex.S_RANK_4, "S Rank Level 4", "S Rank Level 4", false),
      new Achievement(AchievementIndex.S_RANK_5, "S Rank Level 5", "S Rank Level 5", false),
      new Achievement(AchievementIndex.S_RANK_6, "S Rank Level 6", "S Rank Level 6", false),
      new Achievement(AchievementIndex.S_RANK_7, "S Rank Level 7", "S Rank Level 7", false),
      new Achievement(AchievementIndex.S_RANK_8, "S Rank Level 8", "S Rank Level 8", false),
      new Achievement(AchievementIndex.S_RANK_9, "S Rank Level 9", "S Rank Level 9", false),
      new Achievement(AchievementIndex.S_RANK_ALL, "Master Blaster","S Rank All Levels", false),
      new Achievement(AchievementIndex.ALL_BLOCKS, "That’s a lot of Blocks!", "Collect All Blocks", false),
      new Achievement(AchievementIndex.KILL_MONSTER, "Friends not Food", "Kill the Loch Ness Monster", false),
      new Achievement(AchievementIndex.KILL_CAVE, "Destroyed the Loot Cave", "Destroy the Loot Cave", false),
      new Achievement(AchievementIndex.LEVEL_CREDITS, "Space is Endless", "Complete the credits level", false),
      new Achievement(AchievementIndex.SURVIVAL_5, "Survival of the Fittest","Survive for 5 Minutes in Endless Mode", false),
      new Achievement(AchievementIndex.HALF_WING, "Spikey", "Complete a level with a drone made of at least 50% wing blocks.", false),
      new Achievement(AchievementIndex.KILL_ALL, "None Shall Pass!", "Destroy all ships in a level", false),
      new Achievement(AchievementIndex.NO_CAVE, "There is no Loot Cave", "Play level 4 six times.", false),
      new Achievement(AchievementIndex.SURVIVAL_15, "Dominance by Design", "Survive for 15 Minutes in Endless Mode", false),
      new Achievement(AchievementIndex.NO_GUNS2, "No Guns", "Beat a level with no weapon systems equipped", false),
      new Achievement(AchievementIndex.SURVIVAL_30, "There can only be one","Survive for 30 Minutes in Endless Mode", false),
    };
  }

  /// <summary>
  /// Null until the first Initialize; the static accessors log an error and return null before
  /// then.
  /// </summary>
  public AchievementTracker tracker {get; private set;}

  protected override void Awake () {
    base.Awake();
    CreateAchievements();
  }

  protected override void OnEnable () {
    base.OnEnable();

    // Without Steam no callback is registered and initialized is left as it is.
    if (!SteamManager.Initialized) {return;}
    userStatReceived = Callback<UserStatsReceived_t>.Create(OnUserStatReceived);

    // Cleared on every enable so Update re-runs Initialize, which re-subscribes the observer that
    // OnDisable removed.
    initialized = false;
    if (achievements == null)
    {
      CreateAchievements();
    }
  }

  void OnDisable () {
    UnsetObservers();
  }

  void Update () {
    if (!SteamManager.Initialized) {return;}

    // Runs once per enable, on the first frame where Steam is ready.
    if (!initialized) {
      Initialize();
    }
  }

  /// <summary>
  /// Returns the live tracker, or logs and returns null while Initialize has not yet created it.
  /// </summary>
  public static AchievementTracker Tracker () {
    if (instance.tracker == null) {
      Debug.LogError("[AchievementManager] Tracker has not been initialized", instance);
      return null;
    }

    return instance.tracker;
  }

  public static AchievementStat GetStat (AchievementStatIndex index) {
    if (Tracker() == null) {return null;}
    return Tracker().GetStat(index);
  }

  public static void SetStat<T>(AchievementStatIndex index, T val, bool save=false) {
    if (Tracker() == null) {return;}
    Tracker().SetStat<T>(index, val);
    // With save true the value is also pushed to Steam and stored through StoreStats; otherwise
    // only the local AchievementStat changes.
    if (save) {
      instance.StoreStats();
    }
  }

  /// <summary>
  /// Returns silently when no manager exists or the ID is not in the table. Otherwise every
  /// subscriber to "achievement.unlock" receives the entry, including this manager's observer.
  /// </summary>
  public static void BroadcastUnlock (AchievementIndex achievementID) {
    AchievementSubscription achievementSubscription = CreateSubscription(achievementID);

    if (achievementSubscription == null) {return;}

    EventManager.Broadcast("achievement.unlock", achievementSubscription);
  }

  public static AchievementSubscription CreateSubscription (AchievementIndex achievementID) {
    if (!HasInstance()) {
      return null;
    }

    Achievement achievement = instance.GetAchievement(achievementID);
    if (achievement == null) {
      return null;
    }

    return new AchievementSubscription(achievement);
  }

  /// <summary>
  /// Linear scan that returns the first entry with a matching ID, or null when none matches.
  /// </summary>
  public Achievement GetAchievement (AchievementIndex achievementID) {
    for(int i = 0; i < achievements.Length; ++i) {
      Achievement ach = achievements[i];
      if (ach.achievementID == achievementID) {
        return ach;
      }
    }

    return null;
  }

  /// <summary>
  /// Checks only Steam's readiness; verbose controls whether a failure is logged.
  /// </summary>
  public bool IsOk (bool verbose = true) {
    if (SteamManager.Initialized) {return true;}

    if (verbose) {
      Debug.LogError("[ACHIEVEMENT] SteamManager has not been initialized", this);
    }

    return false;
  }

  /// <summary>
  /// Sets the local flag first, so later broadcasts of the same entry are ignored by the observer.
  /// The Steam name comes from GetID, which is the AchievementIndex member name, so it must match
  /// the achievement's API name on Steam.
  /// </summary>
  public void UnlockAchievement (Achievement achievement, bool save=true, bool syncStats=true) {
    if (!IsOk()) {return;}

    achievement.unlock = true;
    SteamUserStats.SetAchievement(achievement.GetID());

    // Skipped while the tracker is null. Inside the tracker it also does nothing until stats have
    // been read from Steam once.
    if (syncStats && tracker != null) {
      tracker.SyncToSteam();
    }

    if (save) {
      SteamController.StoreUserStats();
    }
  }

  /// <summary>
  /// Pushes every tracker stat to Steam, then stores them when save is true; does nothing without
  /// Steam or a tracker.
  /// </summary>
  public void StoreStats (bool save = true) {
    if (!IsOk() || tracker == null) {return;}

    tracker.SyncToSteam();

    if (save) {
      SteamController.StoreUserStats();
    }
  }

  /// <summary>
  /// The tracker must exist before stats are requested, because the reply handler calls
  /// tracker.SyncFromSteam.
  /// </summary>
  void Initialize () {
    if (tracker == null) {
      tracker = new AchievementTracker();
    }

    SetupObservers();
    RequestStats();

    initialized = true;
  }

  void SetupObservers () {
    EventManager.Subscribe("achievement.unlock", this, AchievementUnlockObserver);
  }

  void UnsetObservers () {
    if(!EventManager.HasInstance()) return;
    // Removes every subscription this component registered; skipped when the EventManager no
    // longer exists.
    EventManager.Unsubscribe(this);
  }

  void AchievementUnlockObserver (SubscriptionAbstract sub) {
    // This is an exact type check, so subscriptions of any other type, including subclasses, are
    // ignored.
    if (sub.GetType() != typeof(AchievementSubscription)) {return;}

    AchievementSubscription sub_cast = (AchievementSubscription) sub;

    Achievement ach = sub_cast.GetAchievement();
    // Already-unlocked entries are skipped, including those Steam reported as unlocked.
    if (ach.unlock == true) {return;}

    UnlockAchievement(ach);
  }

  bool RequestStats () {
    bool success = SteamUserStats.RequestCurrentStats();
    if (!success) {
      Debug.LogError("[AchievementManager] Failed to request user stats", this);
    }

    return success;
  }

  /// <summary>
  /// Ignores results for another game ID and failed results. On success it reads each entry's
  /// unlock state straight into its unlock field. When that read succeeds, it replaces the name and
  /// description with Steam's display attributes.
  /// </summary>
  void OnUserStatReceived (UserStatsReceived_t callBack) {
    if (!SteamManager.Initialized) {return;}

    if ((ulong)SteamController.GetAppID() != callBack.m_nGameID) {
      return;
    }

    if (callBack.m_eResult != EResult.k_EResultOK) {
      Debug.LogError("[AchievementMaanger] Failed to recieve user stats", this);
      return;
    }

    Debug.Log("[AchievementManager] Reading achievements");
    for (int i = 0; i < achievements.Length; ++i) {
      Achievement achievement = achievements[i];
      string id = achievement.GetID();
      bool success = SteamUserStats.GetAchievement(id, out achievement.unlock);
      if (!success) {
        Debug.Log("[AchievementManager] Failed to get achivement information", this);
      } else {
        achievement.name = SteamUserStats.GetAchievementDisplayAttribute(id, "name");
        achievement.description = SteamUserStats.GetAchievementDisplayAttribute(id, "desc");
      }
    }

    // Loads the stat values and, from then on, lets the tracker's SyncToSteam write.
    tracker.SyncFromSteam();
  }
}
