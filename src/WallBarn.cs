/// <summary>
/// Static barn wall tile: each LaunchObj creates a fresh instance, registers it with the level, and
/// drops it if the level refuses it. Launch chooses the tile look from a shape index and picks a
/// separate underwater animation by grouping shapes. It also stamps a frame from a counter shared
/// by all barns, which wraps at the animation's frame count. In the editor, CycleAnim steps through
/// the defined shape slots, skipping gaps.
/// </summary>
public sealed class WallBarn : WallBlock
{ 
	static SpriteAnimationSet spriteAnimSet = null;

	static int nextAnimFrame = 0;

	int shapeType = 0;

	public float playSpeed = 1.0f / 24.0f;

    public WallBarn()
	{
		useStaticRendering = true;
		animEditorCycleMax = animUpMax;
		cellWidth = cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		worldType = 8;
		classType = 120;
		collFlags = 7;
	}

	public static void StaticLoad()
    {
		if(spriteAnimSet == null)
		{
			// Shapes 0 to 5 and 9 to 13 sit in consecutive cells of row 7, from column 40, with 4
			// placed before 3. Underwater slots 20 to 23 sit on row 8 at columns 40, 46, 48 and
			// 50. Slots 6 to 8 stay undefined.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int baseX = 64;
			int baseY = 64;
			int offsetX = 40;
			int offsetY = 7;
			int wallFrameW = 32;
			int wallFrameH = 32;

			spriteAnimSet.InitAnimData(0, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(1, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(2, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(4, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(3, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(5, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(9, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(10, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(11, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(12, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;
			spriteAnimSet.InitAnimData(13, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX++;

			offsetX = 40;
            offsetY = 8;
			spriteAnimSet.InitAnimData(20, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX+=6;
			spriteAnimSet.InitAnimData(21, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX+=2;
			spriteAnimSet.InitAnimData(22, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1); offsetX+=2;
			spriteAnimSet.InitAnimData(23, true, baseX, baseY, wallFrameW, wallFrameH, new Point(offsetX, offsetY), 1);
     
		}
	}

	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;

		scale.set(2.0f);
		origin.set(0.5f);

		// A 32 by 32 box scaled by 2 gives half extents of 32.
		hitWidthHalf = 32.0f / 2.0f;
		hitHeightHalf = 32.0f / 2.0f;

        hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
    }

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();

		shapeType = newShapeType;

		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);

        pos.set(spawnPos);
        angle = newAngle;

        // Advances the counter shared across all barns and wraps it to 0 at the frame count.
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
		if(nextAnimFrame >= currentAnimation.NumFrames())
        {
			nextAnimFrame = 0;
		}

        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

		//underwater
		switch(shapeType)
		{
			// Shapes 2, 3 and 9 use slot 21; shapes 1, 4 and 11 use slot 22; shapes 5, 10 and 13
			// use slot 23. Every other shape, including 0 and 12, falls back to slot 20.
			case 2:
			case 3:
			case 9:
				currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
			break;
			case 1:
			case 4:
			case 11:
				currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
			break;
			case 5:
			case 10:
			case 13:
				currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
			break;
			default:
				currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
			break;
		}
        SetupAnimUnder();

		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

	public static WallBarn LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
        // Not pooled; a refused instance is simply discarded and null is returned.
        WallBarn newObj = new WallBarn();
        newObj.LoadContent();

		if(MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
            // Level data supplies the position, the angle and loadAnimIndex, which becomes the
            // shape.
            newObj.LoadLevelData(scanner, verbose);

            newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);
			return newObj;
		}
        return null;
	}

	public static WallBarn LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
        WallBarn newObj = new WallBarn();
        newObj.LoadContent();

		if(MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
            newObj.Launch(spawnPos, newAngle, newShapeType);
			return newObj;
		}
        return null;
	}

	public override int CycleAnim(int dir)
	{
		int index = currentAnimation.AnimIndex();

		int tries = 0;
        // Steps by dir through slots 0 to 13, wrapping at both ends, for at most 14 tries, and
        // skips null slots. For example, from 5 with dir +1 it passes 6, 7 and 8 and lands on 9.
        for(bool goodIndex = false; !goodIndex && tries < 14; tries++)
		{
			index += dir;
            if(index >= 14)
				index = 0;
			else if(index < 0)
				index = 13;

            if(spriteAnimSet.animations[index] != null)
            {
				goodIndex = true;
				PlayAnim(index, currentAnimation.GetPlaySpeed());
			}
		}

		// Returns the last index tried, even if no defined slot was found.
		return index;
	}


	public override void DrawUnder()
	{
		DoDrawUnder();
	}
}
