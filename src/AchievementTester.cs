/*
 * Debug helper. Its public methods raise or lower TEST_STAT by one and store stats to Steam, then
 * set a flag. On the next Update with Steam ready, a message is logged when the value is even.
 */
using UnityEngine;
using Steamworks;


public class AchievementTester : MonoBehaviour {
  private bool triggerTestFlag = false;
  void Update () {
    if (!triggerTestFlag) {return;}
    if (!SteamManager.Initialized) {return;}

    AchievementStat testStat = AchievementManager.GetStat(AchievementStatIndex.TEST_STAT);

    if (testStat.intValue % 2 == 0) {
      Debug.Log("Unlock some achivement here");
    }
    
    // Cleared so the check runs once per change.
    triggerTestFlag = false;
  }

  public void UnlockCreateShip1 () {
  }

  public void IncreseTestStat () {
    AchievementStat testStat = AchievementManager.GetStat(AchievementStatIndex.TEST_STAT);
    testStat.intValue += 1;
    AchievementManager.instance.StoreStats();

    triggerTestFlag = true;
  }

  public void DecreaseTestStat () {
    AchievementStat testStat = AchievementManager.GetStat(AchievementStatIndex.TEST_STAT);
    testStat.intValue -= 1;
    AchievementManager.instance.StoreStats();
    triggerTestFlag = true;
  }
}
