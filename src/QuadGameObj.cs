using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is the same as SpriteGameObj but only uses one quad instead of two.
/// </summary>
public class QuadGameObj : SpriteGameObj
{
	public int spriteIndex;
	protected SpriteSheet spriteSheet;

    public List<solnoroMesh> solnoroSprites = new List<solnoroMesh>();

	public QuadGameObj( string resourceId )
	{
        this.resourceId = resourceId;
    }
	
	/// <summary>
	/// Static, so every QuadGameObj claims a unique sprite slot on whatever sheet it adds to.
	/// </summary>
	static int currentDictIndex = 0; // incrments allow us to add new sprites as we load
    public int frameWidth, frameHeight;
	/// <summary>
	/// Registers one source rectangle and remembers its slot in dictStartIndex for drawing.
	/// </summary>
	public void SelectDrawArea( int startFrameX, int startFrameY, int frameWidth, int frameHeight )
	{
		dictStartIndex = currentDictIndex;
		spriteSheet.AddSourceSprite(currentDictIndex, new Rectangle(startFrameX, startFrameY, frameWidth, frameHeight));
		currentDictIndex++;
	}
	protected int dictStartIndex;
    
    string resourceId = string.Empty;
    int startFrameX = -1;
    int startFrameY = -1;

    public QuadGameObj(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight)
    {
        this.resourceId = resourceId;
        this.startFrameX = startFrameX;
        this.startFrameY = startFrameY;
        this.frameWidth = frameWidth;
        this.frameHeight = frameHeight;
    }

	
	public override void LoadContent()
    {
		// The sheet is only created once per instance, so calling this again adds no more regions.
		if(spriteSheet == null)
        {
            spriteSheet = new SpriteSheet(resourceId);
            // With -1 meaning no region was given, the whole texture is used.
            if(startFrameX == -1)
            {
                startFrameX = 0;
                startFrameY = 0;
                frameWidth = spriteSheet.textureWidth;
                frameHeight = spriteSheet.textureHeight;
            }
            
			SelectDrawArea(startFrameX, startFrameY, frameWidth, frameHeight );
        }
    }
	
	public override void DrawShadow()
	{
		if(drawOn)
		{
			// No scaling needed because we do it manually here rather than using the preloaded sprite index
			BatchQuad.draw(spriteSheet.texture, pos.x + shadowOfs.x, pos.y + shadowOfs.y, spriteSheet.spriteDefinitions[dictStartIndex], angle, origin.x, origin.y, new Color(0,0,0,shadowAlpha * Alpha()), scale.x, scale.y, 0, dictStartIndex, this);
		}
	}
	
	public override void Draw()
	{
		if(drawOn)
		{
			// No scaling needed because we do it manually here rather than using the preloaded sprite index
			BatchQuad.draw(spriteSheet.texture, pos.x, pos.y, spriteSheet.spriteDefinitions[dictStartIndex], angle, origin.x, origin.y, color, scale.x, scale.y, 0, dictStartIndex, this);
		}
	}
}
