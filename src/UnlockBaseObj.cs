/// <summary>
/// Unlock data shared by unlockable objects; the virtual queries report false until a subclass
/// overrides them.
/// </summary>
public class UnlockBaseObj : PigGameObj  // base class
{
    public const int UNLOCK_TYPE_DOOR = 0;  // How to unlock a door
    public const int UNLOCK_TYPE_MOVER = 1;  // How to unlock a detached door
    public const int UNLOCK_TYPE_GOLD_CLAM = 2;  // For unlocking the gold clam
    public const int UNLOCK_TYPE_ALL_GOLD = 3;  // "Unlock all gold"
    
    public int pearlsBallsNeeded = 1; // How many pearls to unlock this object
    
    /// <summary>
    /// -1 appears to mean no requirement, the same as bossIconNeeded.
    /// </summary>
    public int worldPearlsNeeded = -1;
	public int bossIconNeeded = -1; // Based on which boss icon needed
	
	/// <summary>
	/// When set, UnlockMoverDoor opens without playing its sound.
	/// </summary>
	public static bool fakeUnlockBeforeLevel = false;
	
	virtual public bool UnlocksGoldClam() { return false; }  // None by default
	virtual public bool UnlocksByAllGold() { return false; }  // None by default
	
	virtual public bool FinishedUnlock() { return false; }
	
}   // end class
