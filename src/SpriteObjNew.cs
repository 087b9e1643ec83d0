using UnityEngine;

/// <summary>
/// SpriteObj that can also be made with its origin, swapped onto another collection, and drawn
/// once with everything given in the call.
/// </summary>
public sealed class SpriteObjNew : SpriteObj
{
	public SpriteObjNew(solnoroSpriteCollectionData texture) : base(texture)
	{
	}

	public SpriteObjNew(solnoroSpriteCollectionData texture, string spriteName) : base(texture, spriteName)
	{
	}

	public SpriteObjNew(solnoroSpriteCollectionData texture, Rectangle rect) : base(texture, rect)
	{
	}

	public SpriteObjNew(solnoroSpriteCollectionData texture, float originX, float originY) : base(texture)
	{
		origin.set(originX, originY);
	}

	/// <summary>
	/// Takes the same sprite from another (or a changed) collection, so its rectangle follows the
	/// collection's current texture.
	/// </summary>
	public void setTexture(solnoroSpriteCollectionData newTexture)
	{
		texture = newTexture;
		if (spriteId >= 0)
		{
			sourceRec = texture.GetSpriteRect(spriteId);
		}
	}

	/// <summary>
	/// Draws once at (x, y) with the given render mode, angle, origin, scale and colour, leaving
	/// the sprite's own values unchanged.
	/// </summary>
	public void Draw(int renderMode, float x, float y, float angle, Vec2 origin, Vec2 scale, Color color)
	{
		BatchQuad.draw(texture, x, y, sourceRec, angle, origin.x, origin.y, color, scale.x, scale.y, renderMode, spriteId, this);
	}
}
