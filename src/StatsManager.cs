using UnityEngine;

/// <summary>
/// The player's lifetime stats, kept per stat event. Init reads them back, StoreStats writes them.
/// </summary>
public abstract class StatsManager : MonoBehaviour
{
	public abstract void Init();

	public abstract void StoreStats();

	public abstract float GetStat(EventName stat);

	public abstract void SetStat(EventName stat, float value);
}
