/*
 * Pooled decorative sprite animations with solid collision. StaticLoad builds 50 objects once and
 * marks them all deleted. LaunchObj reuses the first deleted slot and reports a failure when none
 * is free.
 */
using UnityEngine;

public sealed class JunkAnimsObj : AnimSpriteObj
{
	public const int ANIMS_PILLBUG_STANDING = 0;
	public const int ANIMS_PILLBUG_DRUNK_PARTY = 1;
	public const int ANIMS_PILLBUG_SUNNING = 2;
	public const int ANIMS_PILLBUG_HANGING_SICK = 3;
	public const int ANIMS_PILLBUG_SUNNING_DRINK = 4;
	public const int ANIMS_PILLBUG_DRUNK_PARTY_SIDE = 5;
	private const int ANIMS_MAX = 6;
	
	private static float defaultScale = 2f;
	
	private static SpriteSheet spriteSheet;
	
	private static SpriteAnimShared[] spriteAnimShared;
	public float playSpeed = 1f;
	
	public JunkAnimsObj() : base()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		// The shared animation array is allocated only once and is reused by all instances.
		if (spriteAnimShared == null)
		{
			spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		}
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 0;
		breakable = false;
		cancelsBoostOnTouch = true;
		// collFlags 1 and cancelsBoostOnTouch make the object a solid, unbreakable blocker, and it
		// is heard within 800 units.
		collFlags = 1;
		soundMaxDist = 800f;
		soundFullVolume = 50f;
		soundFullVolumeMod = 1f;
	}
	
	public void Launch(Vec2 spawnPos)
	{
		Spawn();
		// Every launch plays animation 1 at scale 2; the other animations are never chosen here.
		PlayAnim(1, playSpeed);
		pos.set(spawnPos);
		angle = 0f;
		scale.set(defaultScale);
	}
	
	public const int objMax = 50;
	private static JunkAnimsObj[] objList;
	
	public static JunkAnimsObj LaunchObj(Vec2 spawnPos)
	{
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				objList[i].Launch(spawnPos);
				return objList[i];
			}
		}
		CouldntGetNewObj();
		return null;
	}
	
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objList == null)
		{
			objList = new JunkAnimsObj[objMax];
			for (int i = 0; i < objList.Length; i++)
			{
				objList[i] = new JunkAnimsObj();
				objList[i].LoadContent();
			}
		}
		for (int j = 0; j < objList.Length; j++)
		{
			objList[j].SetDeleted();
		}
	}
	
	public override void LoadContent()
	{
		cellWidth = 32;
		cellHeight = 32;
		int frameMarg;
		// Start points are given as cell coordinates times 32 pixels. For example, animation 0
		// starts at (512, 352) and runs for 2 frames.
		frameMarg = 32;
		int animIndex;
		animIndex = 0;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameMarg * 16, frameMarg * 11), 2, animTimePerFrame);
		animIndex = 1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameMarg * 22, frameMarg * 26), 4, animTimePerFrame);
		// Animations 2 and 4 use 48-pixel-wide cells. Animation 2 is shifted left 16 pixels to
		// (752, 768), and the width goes back to 32 for the rest.
		cellWidth = 48;
		animIndex = 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameMarg * 24 - 16, frameMarg * 24), 1, animTimePerFrame);
		animIndex = 4;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameMarg * 25, frameMarg * 24), 1, animTimePerFrame);
		cellWidth = 32;
		animIndex = 3;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameMarg * 25, frameMarg * 25), 6, animTimePerFrame);
		animIndex = 5;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameMarg * 26, frameMarg * 26), 4, animTimePerFrame);
		pos.x = 600f;
		pos.y = 600f;
		Scale(defaultScale);
		origin.set(0.5f);
	}
	
	public override void Draw()
	{
		// The current animation is drawn directly, with the object's position, angle, origin,
		// scale and colour.
		this.currentAnim.Draw(pos, angle, origin, scale, color, 0);
	}
}
