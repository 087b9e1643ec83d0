using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One named sprite (or a given rectangle) of a sprite collection, drawn through BatchQuad with
/// its position, fractional origin, angle in degrees, scale, colour and blend mode. The meshes it
/// draws with are kept in solnoroSprites and reused by call order each frame.
/// </summary>
public class SpriteObj : DrawObj
{
	public List<solnoroMesh> solnoroSprites = new List<solnoroMesh>();
	public int spriteIndex;

	protected solnoroSpriteCollectionData texture;
	protected int spriteId;

	public SpriteObj(string resource, string spriteName) : this(GLTexture.GetSpriteCollection(resource), spriteName)
	{
	}

	public SpriteObj(solnoroSpriteCollectionData texture, string spriteName)
	{
		this.texture = texture;
		spriteId = texture.GetSpriteIdByName(spriteName);
		sourceRec = texture.GetSpriteRect(spriteId);
	}

	/// <summary>
	/// The collection's first sprite.
	/// </summary>
	public SpriteObj(solnoroSpriteCollectionData texture)
	{
		this.texture = texture;
		spriteId = 0;
		sourceRec = texture.GetSpriteRect(0);
	}

	public SpriteObj(solnoroSpriteCollectionData texture, Rectangle rect)
	{
		this.texture = texture;
		spriteId = -1;
		sourceRec = new Rectangle(rect);
	}

	public float getSpriteWidth()
	{
		return sourceRec.width;
	}

	public float getSpriteHeight()
	{
		return sourceRec.height;
	}

	public override float getWidth()
	{
		return sourceRec.width * scale.x;
	}

	public override float getHeight()
	{
		return sourceRec.height * scale.y;
	}

	public override void Draw()
	{
		drawAt(pos.x, pos.y);
	}

	/// <summary>
	/// Draws once in the given colour, leaving the sprite's own colour as it was.
	/// </summary>
	public void Draw(Color drawColor)
	{
		BatchQuad.draw(texture, pos.x, pos.y, sourceRec, angle, origin.x, origin.y, drawColor, scale.x, scale.y, blendMode, spriteId, this);
	}

	public override void drawAt(float x, float y)
	{
		BatchQuad.draw(texture, x, y, sourceRec, angle, origin.x, origin.y, color, scale.x, scale.y, blendMode, spriteId, this);
	}

	/// <summary>
	/// Draws once in additive mode at the given alpha, leaving the sprite's own colour as it was.
	/// </summary>
	public void DrawAdditive(float alpha)
	{
		BatchQuad.draw(texture, pos.x, pos.y, sourceRec, angle, origin.x, origin.y, new Color(color.r, color.g, color.b, alpha), scale.x, scale.y, Quad.RENDER_MODE_ADD, spriteId, this);
	}

	/// <summary>
	/// Draws the sprite's shape in black at its current alpha.
	/// </summary>
	public void DrawShadow()
	{
		BatchQuad.draw(texture, pos.x, pos.y, sourceRec, angle, origin.x, origin.y, new Color(0f, 0f, 0f, color.a), scale.x, scale.y, blendMode, spriteId, this);
	}
}
