/*
 * Holds the game's numeric stats and copies them to and from Steam's user stats. The constructor
 * builds the stat array and a dictionary keyed by stat name for lookup; the setters change local
 * values only. SyncFromSteam reads each stat by its enum name and sets has_initialized, after
 * which SyncToSteam is allowed to write values back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementTracker {
  public AchievementStat[] stats;
  private Dictionary<AchievementStatIndex, AchievementStat> statIndex;
  /// <summary>
  /// Stays false until SyncFromSteam runs, so SyncToSteam cannot push local defaults before the
  /// server values are read.
  /// </summary>
  private bool has_initialized = false;
  //Note:
  //Since achievement doesn't actually give out any personal info, we don't need to encrypt

  public AchievementTracker() {
    CreateStats();
  }

  private void CreateStats () {
    this.stats = new AchievementStat[]
    {
      new AchievementStat(1, AchievementStatIndex.TEST_STAT, StatType.STAT_INT)
    };

    IndexStats();
  }

  /// <summary>
  /// Rebuilds the lookup from scratch, so call it again after replacing stats. Two stats with the
  /// same name make Dictionary.Add throw.
  /// </summary>
  public void IndexStats () {
    if (null == this.statIndex) {
      this.statIndex = new Dictionary<AchievementStatIndex, AchievementStat>();
    }

    this.statIndex.Clear();

    for(int i = 0; i < this.stats.Length; ++i) {
      AchievementStat stat = this.stats[i];
      this.statIndex.Add(stat.name, stat);
    }

    
  }

  public AchievementStat GetStat (AchievementStatIndex name) {
    AchievementStat val;
    // An unknown name gives null, which SetStatInt and SetStatFloat treat as a silent no-op.
    if (!this.statIndex.TryGetValue(name, out val)) {
      return null;
    }

    return val;
  }

  /// <summary>
  /// Only a T of exactly int goes to intValue. Any other T is converted with Convert.ToSingle into
  /// floatValue, so a double 2.5 writes 2.5f. A type that Convert cannot handle throws. The field
  /// written does not depend on the stat's declared type.
  /// </summary>
  public void SetStat<T>(AchievementStatIndex name, T val) {
    Type valType = typeof(T);
    if (valType == typeof(int)) {
      this.SetStatInt(name, Convert.ToInt32(val));
    } else {
      this.SetStatFloat(name, Convert.ToSingle(val));
    }
  }

  public void SetStatInt (AchievementStatIndex name, int val) {
    AchievementStat stat = this.GetStat(name);
    if (stat != null) {
      stat.intValue = val;
    }
  }

  public void SetStatFloat (AchievementStatIndex name, float val) {
    AchievementStat stat = this.GetStat(name);
    if (stat != null) {
      stat.floatValue = val;
    }
  }

  public void SyncToSteam () {
    if (!this.has_initialized) {return;}
    if (!SteamManager.Initialized) {return;}

    for (int i = 0; i < this.stats.Length; ++i) {
      AchievementStat stat = this.stats[i];
      switch(stat.GetStatType()) {
        case StatType.STAT_INT:
          Steamworks.SteamUserStats.SetStat(stat.GetName(), stat.intValue);
          break;
        case StatType.STAT_FLOAT:
          Steamworks.SteamUserStats.SetStat(stat.GetName(), stat.floatValue);
          break;
        // Steam computes the rate from the numerator and denominator, so the result is read back
        // into floatValue.
        case StatType.STAT_AVGRATE:
          Steamworks.SteamUserStats.UpdateAvgRateStat(stat.GetName(), stat.avg_numerator, stat.avg_denominator);
          Steamworks.SteamUserStats.GetStat(stat.GetName(), out stat.floatValue);
          break;
        default:
          break;
      }
    }
  }

  public void SyncFromSteam () {
    if (!SteamManager.Initialized) {return;}

    for (int i = 0; i < this.stats.Length; ++i) {
      AchievementStat stat = this.stats[i];
      switch (stat.GetStatType()) {
        case StatType.STAT_INT:
          bool int_success = Steamworks.SteamUserStats.GetStat(stat.GetName(), out stat.intValue);
          break;
        case StatType.STAT_FLOAT:
        // Average-rate stats are read as floats.
        case StatType.STAT_AVGRATE:
          bool float_success = Steamworks.SteamUserStats.GetStat(stat.GetName(), out stat.floatValue);
          Debug.Log(stat.floatValue);
          break;
        default:
          break;
      }
    }

    has_initialized = true;
  }
}
