/// <summary>
/// Provides the basic functionality of an Progress
/// This is included in case a different implementation is needed for future achievements than are needed for the AchievementAbstract.
/// </summary>
public interface ProgressInterface<T>
{
	/// <summary>
	/// The Achievement name.
	/// </summary>
	/// <returns></returns>
	string GetAction();
	/// <summary>
	/// State on the achievement.
	/// </summary>
	/// <returns></returns>
	ProgressState GetState();
	/// <summary>
	/// Force a new state on the achivement.
	/// </summary>
	void SetState(ProgressState state);
	/// <summary>
	/// The resource the achievement is related to.
	/// </summary>
	/// <returns></returns>
	T GetResource();
}
