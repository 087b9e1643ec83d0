/// <summary>
/// Plain holder for a sprite source rectangle, origin and sprite collection.
/// </summary>
public sealed class DrawData
{
	public DrawData()
	{
		
	}

	public Rectangle drawSource;
	public Vec2 Origin;
	
	public solnoroSpriteCollectionData imageId;
}
