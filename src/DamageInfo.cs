/// <summary>
/// Describes one hit: who dealt it, who caused it, how much damage, at what point and in which
/// direction, and which damage kinds it carries as bit flags. The flags are powers of two that can
/// be ORed together and tested with HasDamage. The aliases reuse the same bits, so FLAG_CRUSH,
/// DAMAGE_TYPE_NORMAL and TYPE_SPIT all equal 4 and can't be told apart. staticDamage is one shared
/// instance that callers Clear and fill before each hit, as CueBall.BallHit does.
/// </summary>
public sealed class DamageInfo
{
	public const int DAMAGE_TYPE_SPIKES = 1;
	public const int DAMAGE_TYPE_PLAYER_BOOST = 2;
	public const int DAMAGE_TYPE_PILLBUG = 4;
	public const int DAMAGE_TYPE_FIRE = 8;
	public const int DAMAGE_TYPE_ELECTRIC = 16;
	public const int DAMAGE_TYPE_EXPLOSION = 32;
	public const int DAMAGE_TYPE_BUMP = 64;
	public const int DAMAGE_TYPE_CUTTER = 128;
	public const int DAMAGE_TYPE_CHARGING_BULL = 256;
	public const int DAMAGE_TYPE_ABOVE = 512;
	public const int DAMAGE_TYPE_BARF = 1024;
	public const int DAMAGE_TYPE_KNIFE = 2048;
	//the same flags under the names the bugs use
	public const int FLAG_CRUSH = DAMAGE_TYPE_PILLBUG;
	public const int FLAG_DO_FLATTEN = DAMAGE_TYPE_ABOVE;
	public const int FLAG_FORCE = DAMAGE_TYPE_BUMP;
	public const int DAMAGE_EXPLOSION = DAMAGE_TYPE_EXPLOSION;
	public const int damageTypeFire = DAMAGE_TYPE_FIRE;
	public const int damageTypeDash = DAMAGE_TYPE_PLAYER_BOOST;
	public const int DAMAGE_TYPE_SPIKE_HIT = DAMAGE_TYPE_SPIKES;
	//hits by a bug on a player or ball, and by a boosting player on a bug
	public const int DAMAGE_TYPE_NORMAL = DAMAGE_TYPE_PILLBUG;
	public const int damageTypeImpact = DAMAGE_TYPE_PILLBUG;
	public const int damageTypeDizzy = DAMAGE_TYPE_ELECTRIC;
	public const int TYPE_SPIT = DAMAGE_TYPE_PILLBUG;
	public const int TYPE_BOOSTER = DAMAGE_TYPE_PLAYER_BOOST;
	public const int TYPE_GENERAL = DAMAGE_TYPE_PLAYER_BOOST;
	public const int TYPE_SUFFOCATE = DAMAGE_TYPE_BUMP;
	public static class DAMAGE_TYPE
	{
		public const int PLAYER_BOUNCE = DAMAGE_TYPE_PILLBUG;
		public const int PLAYER_COMBAT = DAMAGE_TYPE_PLAYER_BOOST;
	}
	public PigGameObj damager;
	public PigGameObj instigator;
	public int damageAmount;
	public int damageType;
	public Vec2 attackPos = new Vec2(0f);
	public Vec2 attackDir = new Vec2(0f);
	/// <summary>
	/// Every caller writes into this same object, so its contents only hold until the next caller
	/// fills it.
	/// </summary>
	public static DamageInfo staticDamage = new DamageInfo();

	public DamageInfo()
	{
	}

	public bool HasDamage(int damageTypeCheck)
	{
		// True if any requested bit is set: a type of 64 checked against 64 | 8 gives true.
		return (this.damageType & damageTypeCheck) != 0;
	}

	public void Clear()
	{
		this.damager = null;
		this.instigator = null;
		this.damageAmount = 0;
		this.damageType = 0;
		this.attackPos.set(0f);
		this.attackDir.set(0f);
	}

	public void Set(PigGameObj newDamager, PigGameObj newInstigator)
	{
		this.damager = newDamager;
		this.instigator = newInstigator;
		this.damageAmount = 1;
		this.damageType = 0;
		// newDamager must not be null; the type starts at 0 and the amount at 1, so callers set
		// flags afterwards.
		this.attackPos.set(newDamager.pos);
		this.attackDir.set(0f);
	}
}
