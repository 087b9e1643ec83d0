/// <summary>
/// Spawns like its base, then sets extra collision and class flag bits.
/// </summary>
public class NachoPart : PigGameObj
{
	protected float maxShakeDist = 1200f;

	public NachoPart()
	{
	}

	public override void  Spawn()
	{
		base.Spawn();
		collFlags |= 8192;
		classFlags |= 65536;
	}
}
