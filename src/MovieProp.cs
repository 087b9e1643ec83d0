/*
 * Shows a cutscene prop that displays one chosen animation and is moved and turned along a
 * straight path. A scene picks the image with SetCape, SetTiara or SetGlasses and calls
 * SetTargetPosMovie once to fix the start and end. It then feeds SetTargetPosLerp values from 0 to
 * 1, which set position and angle together. Update only advances the state timer, and Draw renders
 * the current animation once.
 */
using UnityEngine;

public sealed class MovieProp : AnimSpriteObj
{
	//ANIMS
	public static int ANIMS_PRINCESS_CAPE;//0
	public static int ANIMS_PRINCESS_TIARA = 1;
	public static int ANIMS_GLASSES = 2;
	public static int ANIMS_MAX = 3;
	
	static SpriteSheet spriteSheet;
	static SpriteAnimShared[] spriteAnimShared;
	
	//STATES
	public static int STATES_SPIN_RIGHT;
	public static int STATES_SPIN_LEFT = 1;
	public static int STATES_DROP_DOWN = 2;
	public static int STATES_WAIT = 4;
	
	float startAngle;
	float endAngle;
	
	public float playSpeed = 1f/24f;

	
	static float defaultScale = 3f;
	
	float spinSpeed = 0.01f;
	
	Vec2 startPos = new Vec2();
	Vec2 targetMoviePos = new Vec2();
	
	public MovieProp()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 3*32;
		cellHeight = 4*32;
		hitWidthHalf = 150;
		hitHeightHalf = 150;
		
		worldType = MidGame.ENTITY_IN_FRONT_OF_BLACK_SAND_SCREEN;
	}
	
	public static void StaticLoad()
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/menuart.png");
		}
	}
	
	public void SetTargetPosMovie(Vec2 newpos, float newEndAngle)
	{
		startPos.set(pos);
		targetMoviePos.set(newpos);
		
		// The turn starts from 0 whatever the current angle is: toward 90, a lerp of 0.25 gives an
		// angle of 22.5.
		startAngle = 0;
		endAngle = newEndAngle;
	}
	
	public void SetTargetPosLerp(float lerpVal)
	{
		pos.set(MathHelp.Lerp(startPos.x, targetMoviePos.x, lerpVal), MathHelp.Lerp(startPos.y, targetMoviePos.y, lerpVal));
		angle = MathHelp.Lerp(startAngle, endAngle, lerpVal);
	}
	
	public void SetCape()
	{
		PlayAnim(ANIMS_PRINCESS_CAPE, 1);
	}
	
	public void SetTiara()
	{
		PlayAnim(ANIMS_PRINCESS_TIARA, 1);
	}
	
	public void SetGlasses()
	{
		PlayAnim(ANIMS_GLASSES, 1);
	}
	
	public override void SetState(int newState)
	{
		base.SetState(newState);
	}
	
	public override void LoadContent()
	{
		int animIndex;
		
		int cellSize = 32;
		
		animIndex = ANIMS_PRINCESS_CAPE;
		cellWidth = 64;
		cellHeight = 32;
		// The cape frame is two cells wide and one tall, while the tiara and glasses each take a
		// single 32-pixel cell.
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(3 * cellSize, 38 * cellSize), 1, animTimePerFrame);

		animIndex = ANIMS_PRINCESS_TIARA;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(2 * cellSize, 40 * cellSize), 1, animTimePerFrame);
		
		animIndex = ANIMS_GLASSES;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(2 * cellSize, 39 * cellSize), 1, animTimePerFrame);
		
		pos.x = 800;
		pos.y = 800;
		
		scale.set(defaultScale);
		origin.set(0.5f, 0.5f);
		
		hitWidthHalf = 150;
		hitHeightHalf = 150;
		hitWidthHalf *= scale.x;
		// Scaled by the default scale of 3, this gives half-sizes of 450.
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(Vec2 spawnPos)
	{
		Spawn();
		pos.set(spawnPos);
		
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		
	}

	public override void Draw()
	{
		if(currentAnim != null)
			currentAnim.Update(MidGame.staticMidGame.frameTime);
		
		currentAnim.ClampFrameNum();
		
		scrapDrawVec1.set(pos);
		scrapDrawVec2.set(scale);
		// The prop is drawn once in colour, with no separate shadow pass.
		currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
	}
	
	public override void DrawShadow()
	{
		
	}
}
