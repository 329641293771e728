using UnityEngine;

/***
*Usage
*To unlock an achievement, create a subscription that references this object
______________________________________________________________________________
*using this:
AchievementSubscription achievementSubscription = new AchievementSubscription(Achievement_object);
*broadcast the event:
EventManager.Broadcast("achievement.unlock", achievementSubscription);
*______________________________________________________________________________
*/

public class Achievement{
  public string name = "";
  public string description = "";
  public bool unlock = false;
  public int icon;

  //For players to access:
  public Achievement(AchievementIndex achievementID, string name, string description="", bool unlock=false){
    this.achievementID = achievementID;
    this.name = name;
    this.description = description;
    this.unlock = unlock;
  }

  public AchievementIndex achievementID {get; private set;}

  public string GetID()
  {
    return this.achievementID.ToString();
  }
}
