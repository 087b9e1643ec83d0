/// <summary>
/// Sprite object base for effects, adding a velocity vector that starts at zero.
/// </summary>
public class FxObj : SpriteGameObj
{
	public Vec2 vel = new Vec2( 0f );

	public FxObj()
	{
	}
}
