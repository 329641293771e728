using UnityEngine;


//Little data abstraction for passing an achievement through the event system

public class AchievementSubscription : SubscriptionAbstract {
  private Achievement achievement;
  public AchievementSubscription (Achievement achievement) {
    this.achievement = achievement;
  }

  public Achievement GetAchievement () {
    return this.achievement;
  }


  public override T GetData<T> () {
    return (T)((object) this.achievement);
  }

  public override void SetData<T> (T data) {
    this.achievement = (Achievement) ((object) data);
  }
}
