/// <summary>
/// Unlocked achievements. Init reads them back; Unlock records one for good.
/// </summary>
public abstract class AchievementsManager
{
	public abstract void Init();

	public abstract bool IsUnlocked(AchievementName achievement);

	public abstract void Unlock(AchievementName achievement);
}
