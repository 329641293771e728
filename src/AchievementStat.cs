using UnityEngine;
using Steamworks;


//Achievement stat is basically just a glorified wrapper class for stats

public class AchievementStat {
  public StatType type = StatType.STAT_INT;
  //Do not change them at runtime
  public int ID = 0;
  public int intValue = 0;
  public float floatValue = 0f;


  public AchievementStatIndex name;

  //For avgrate it's helpful to know current avg per second
  public float avg_numerator = 0.0f;
  public float avg_denominator = 0.0f;

  public AchievementStat (int ID, AchievementStatIndex name, StatType type) {
    this.ID = ID;
    this.type = type;
    this.name = name;
  }

  public int GetID() {
    return this.ID;
  }

  public string GetName() {
    return this.name.ToString();
  }

  public StatType GetStatType() {
    return this.type;
  }
}
