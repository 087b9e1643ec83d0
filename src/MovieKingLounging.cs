/*
 * Shows a cutscene figure built from a body animation and a separate head animation drawn at an
 * offset from the body. Update advances the head animation and a sine bob. Draw renders a shadow
 * pass and the body at pos, then the head moved by the scaled offset and lifted by the bob, so
 * only the head bobs.
 */
using UnityEngine;

public sealed class MovieKingLounging : AnimSpriteObj
{
	//ANIMS
	public const int ANIMS_IDLE_BODY = 0;
	public const int ANIMS_IDLE_HEAD = 1;
	public const int ANIMS_MAX = 2;
	
//STATES
	public const int STATES_WAIT = 0;
	public const int STATES_TALK = 1;
	

	
	static SpriteSheet spriteSheet = null;
	static SpriteAnimShared[] spriteAnimShared = null;
	
	/// <summary>
	/// Kept apart from the state animation so the head keeps playing whatever state is set.
	/// </summary>
	SpriteAnim headAnim;
	
	static Vec2 headOfs = new Vec2(-38, -47);//body ofs
	public float playSpeed = 1f/24f;
	static float bobTimeMod = 0.005f;
	
	
	Vec2 drawPos = new Vec2(0);
	
	float bobY = 3f;
	float bobYMod = 3f;
	
	static float defaultScale = 2.5f;

	
	float bobTime;
	
	public MovieKingLounging()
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
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
	}
	
	public override void SetState(int newState)
	{
		base.SetState(newState);
		
		switch(currentState)
		{
		case STATES_WAIT:
			PlayAnim(ANIMS_IDLE_BODY, playSpeed);
			break;
		}
	}
	
	public override void LoadContent()
	{
		int animIndex;
		
		int cellSize = 32;
		
		animIndex = ANIMS_IDLE_BODY;
		cellWidth = 5*32;
		cellHeight = 3*32;
		// The body is a 5x3-cell frame and the head a 2x2-cell frame on the 32-pixel grid.
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(0 * cellSize, 29 * cellSize), 1, animTimePerFrame);

		animIndex = ANIMS_IDLE_HEAD;
		cellWidth = 2*32;
		cellHeight = 2*32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(0 * cellSize, 27 * cellSize), 1, animTimePerFrame);
		headAnim = anims[animIndex];
		headAnim.PlayAnim(playSpeed);
		
		
		
		pos.x = 800;
		pos.y = 800;
		
		scale.set(defaultScale);
		origin.set(0.5f, 0.5f);
		
		hitWidthHalf = 150;
		hitHeightHalf = 150;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(Vec2 spawnPos, int newTalkingIndex, float aimDir)
	{
		Spawn();
		pos.set(spawnPos);
		SetState(STATES_WAIT);
		// A random bob phase in [0, 2000) keeps several copies from moving together.
		bobTime = (float)CalnoLioBase.Rand.NextDouble() * 2000f;
		
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		if(aimDir < 0)
		{
			scale.x = -defaultScale;
		}
		else
		{
			scale.x = defaultScale;
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		
		headAnim.Update(frameTime);
		
		bobTime += step;
		// bobY stays in [-1, 1]; with bobYMod 3 and scale.y 2.5, the head moves up to 7.5 units
		// each way.
		bobY = Mathf.Sin(bobTimeMod * bobTime);
		
	}

	public override void Draw()
	{
		if(currentAnim != null)
			currentAnim.Update(MidGame.staticMidGame.frameTime);
		
		currentAnim.ClampFrameNum();
		
		scrapDrawVec1.set(pos);
		scrapDrawVec2.set(scale);
		// The shadow pass draws the body with zero colour at shadow alpha, and the body is then
		// drawn again in colour at the same spot.
		currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, 0,0,0, PigGameObj.shadowAlpha * Alpha(), 0);
		
		drawPos.set(scrapDrawVec1);
		
		currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
		
		scrapDrawVec1.set(pos);
		// At scale (2.5, 2.5), the offset (-38, -47) becomes (-95, -117.5) from the body position.
		scrapDrawVec2.set(headOfs);//Head Ofs
		// The head offset scales per axis, so a negative X scale mirrors it with the body.
		scrapDrawVec2.x *= scale.x;
		scrapDrawVec2.y *= scale.y;
		scrapDrawVec1.add(scrapDrawVec2);
		scrapDrawVec1.y -= bobY * bobYMod * scale.y;
		scrapDrawVec2.set(scale);
		headAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
	}
	
	public override void DrawShadow()
	{
		
	}
}
