/*
 * Manages a pool of 100 map markers, each showing a bubble with what it requires: a pearl count, a
 * gold medal or a souvenir icon. StaticLoad builds the pool once, loads every animation and marks
 * all objects deleted on every call. LaunchObj hands out the first free object, and Launch picks
 * pearl or souvenir mode; SetGoldMedal and SetSouvenir can change the requirement afterwards.
 * Update bobs the marker and sets its alpha per state. DrawExtra draws the bubble line, the
 * bubble, the pearl count and the required icon, and draws nothing once unlocked is set.
 */
using UnityEngine;

public sealed class MapGuardPearl : MapGameObj
{
	static SpriteSheet spriteSheet = null;
	static SpriteAnimShared[] spriteAnimShared = null;
	static float pearlOfsX = -12;
	static float pearlOfsY = -4;

	SpriteAnim bubbleLineAnim;
	SpriteAnim pearlAnim;
	SpriteAnim goldMedalAnim;
	SpriteAnim souvenirAnim;

	static Vec2 		bubbleOfs = new Vec2(64, -64);
	static Vec2 	bubbleLineOfs = new Vec2(10, -10);
	public static int 	ANIMS_PEARL = 0;
	public static int 	ANIMS_BUBBLE = 1;
	public static int 	ANIMS_BUBBLE_ROUND = 2;
	public static int 	ANIMS_BUBBLE_LINE = 3;
	public static int 	ANIMS_GOLD_MEDAL = 4;
	public const int 	ANIMS_SOUVENIR_WORLD_0 = 5;
	public const int 	ANIMS_SOUVENIR_WORLD_TENNIS = 6;
	public const int 	ANIMS_SOUVENIR_WORLD_2 = 7;
	public const int 	ANIMS_SOUVENIR_WORLD_3 = 8;
	public const int 	ANIMS_SOUVENIR_WORLD_SUSHI = 9;
	public const int 	ANIMS_SOUVENIR_WORLD_POOL = 10;
	public const int 	ANIMS_SOUVENIR_WORLD_6 = 11;
	public const int 	ANIMS_SOUVENIR_WORLD_KITCHEN = 12;
	public const int 	ANIMS_SOUVENIR_WORLD_FARM = 13;
	public const int 	ANIMS_SOUVENIR_WORLD_RACE = 14;
	public const int 	ANIMS_SOUVENIR_WORLD_10 = 15;
	public static int 	ANIMS_MAX = 16;

	static float confrontMoveSpeed = 0.3f;
	static float returnMoveSpeed = 0.1f;
	static float bobYMax = 5;
	static float bobTimeMod = 0.003f;

	public float playSpeed = 1f / 12f;

	float travelTime = 0;

	float bobY = 0;
	float bobTime = 0;

	public const int objMax = 100;
	static MapGuardPearl[] objList = null;

	Vec2 vel = new Vec2(0);
	Vec2 launchOfs = new Vec2(-32,-32);

	public int 		pearlsRequired = 0;
	/// <summary>
	/// Launch clears this flag, so SetGoldMedal must be called after launching.
	/// </summary>
	bool		goldMedalRequired = false;
	/// <summary>
	/// -1 means no souvenir is required; 0 and above index the souvenir animations counted from
	/// ANIMS_SOUVENIR_WORLD_0.
	/// </summary>
	int 		souvenirRequired = -1;
	public bool 		unlocked;

	float iconScaleBig = 2;
	float iconScaleSmall = 2;
	float iconScale = 2;
	float iconScaleChange = 0.01f;
	
	float iconOfsXBigExtra = 0;
	float iconOfsXBig = 0;
	float iconOfsXSmall = 0;
	public float iconOfsXActive = 0;
	static float iconOfsXChange = 0.05f;

	public MapGuardPearl() : base()
	{
		anims = new SpriteAnim[ANIMS_MAX];

		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 64;
		cellHeight = 32;

		hitWidthHalf	= 16;
		hitHeightHalf	= 16;
		
		drawOn = false;
	}

	/// <summary>
	/// Resets currentStateTime only when the state really changes.
	/// </summary>
	public override void SetState(int newState)
	{
		if (newState != currentState) {
			currentStateTime = 0;

			currentState = newState;
		}
	}
	
	/// <summary>
	/// Calls Deleted(true) on every pooled object, and does nothing before StaticLoad has created
	/// the pool.
	/// </summary>
	public static void LevelResetStatic()
	{
		if (objList != null) {
			for (int i = 0; i < objList.Length; i ++) {
				objList[i].Deleted(true);
			}
		}
	}
	
	public static void StaticLoad()
	{
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}

		if (objList == null) {
			objList = new MapGuardPearl[objMax];
			
			for (int i = 0; i < objList.Length; i ++) {
				objList[i] = new MapGuardPearl();
				objList[i].LoadContent();
			}
		}

		// This loop sits outside the creation check, so any later call to StaticLoad also marks
		// every marker already launched as deleted.
		for (int i = 0; i < objList.Length; i ++) {
			objList[i].SetDeleted();
		}
	}
		
	void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0,  rowEnd, columnEnd, startFrame, frames, animTimePerFrame);

		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Each SpriteAnim takes cellWidth and cellHeight when it is built, so the sizes are switched
	/// before each group: 32x32 pearl, 16x32 medal, 64x32 bubble, 64x64 round bubble, 32x32 line,
	/// then 48x48 souvenirs. The object keeps 48 by 48 after loading.
	/// </summary>
	public override void LoadContent()
	{
		int rowEnd = 16;
		int columnEnd = 16;
		
		cellWidth = 32;
		
		InitAnim(ANIMS_PEARL, true, rowEnd, columnEnd, new Point(1, 2), 1);
		pearlAnim = anims[ANIMS_PEARL];

		cellWidth = 16;
		cellHeight = 32;

		int animIndex = ANIMS_GOLD_MEDAL;
		// This constructor takes a start point written as cell counts times cell sizes, here
		// (32*16, 3*32) = (512, 96).
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(32 * 16, 3 * 32), 1, animTimePerFrame);
		anims[animIndex].PlayAnim(playSpeed);

		goldMedalAnim = anims[ANIMS_GOLD_MEDAL];

		rowEnd = 8;
		
		cellWidth = 64;

		InitAnim(ANIMS_BUBBLE, true, rowEnd, columnEnd, new Point(6, 3), 2);
		
		cellWidth = 64;
		cellHeight = 64;

		animIndex = ANIMS_BUBBLE_ROUND;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(0, 13 * 64), 2, animTimePerFrame);
		anims[animIndex].PlayAnim(playSpeed);

		cellWidth = 32;
		cellHeight = 32;
		
		animIndex = ANIMS_BUBBLE_LINE;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(4 * 32, 27 * 32), 4, animTimePerFrame);
		
		bubbleLineAnim = PlayAnimExternal(ANIMS_BUBBLE_LINE, playSpeed);

		animIndex = ANIMS_SOUVENIR_WORLD_0;
		cellWidth = 48;
		cellHeight = 48;
		int animFind = 0;

		animIndex = ANIMS_SOUVENIR_WORLD_TENNIS;
		// Named souvenirs lie side by side in the row at y 28*32 = 896, each 48 further right:
		// tennis at x 0, then sushi 48, pool 96, kitchen 144, farm 192 and race 240.
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animFind*cellWidth, 28*32), 1, animTimePerFrame);
		anims[animIndex].PlayAnim(playSpeed);
		animFind ++;
		
		animIndex = ANIMS_SOUVENIR_WORLD_SUSHI;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animFind*cellWidth, 28*32), 1, animTimePerFrame);
		anims[animIndex].PlayAnim(playSpeed);
		animFind ++;

		animIndex = ANIMS_SOUVENIR_WORLD_POOL;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animFind*cellWidth, 28*32), 1, animTimePerFrame);
		anims[animIndex].PlayAnim(playSpeed);
		animFind ++;
		
		animIndex = ANIMS_SOUVENIR_WORLD_KITCHEN;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animFind*cellWidth, 28*32), 1, animTimePerFrame);
		anims[animIndex].PlayAnim(playSpeed);
		animFind ++;

		animIndex = ANIMS_SOUVENIR_WORLD_FARM;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animFind*cellWidth, 28*32), 1, animTimePerFrame);
		anims[animIndex].PlayAnim(playSpeed);
		animFind ++;

		animIndex = ANIMS_SOUVENIR_WORLD_RACE;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animFind*cellWidth, 28*32), 1, animTimePerFrame);
		anims[animIndex].PlayAnim(playSpeed);
		animFind ++;
		
		// Fills the souvenir slots still empty (indices 5, 7, 8, 11 and 15) with the cell at x 0,
		// the same image as tennis. This way SetSouvenir never reads a null animation for an index
		// in range.
		for (int i = ANIMS_SOUVENIR_WORLD_0; i < ANIMS_MAX; i ++) {
			animIndex = i;

			if (anims[animIndex] == null) {
				anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(0, 28*32), 1, animTimePerFrame);
				anims[animIndex].PlayAnim(playSpeed);
			}
		}

		souvenirAnim = anims[ANIMS_SOUVENIR_WORLD_TENNIS];
		
		PlayAnim(ANIMS_PEARL, playSpeed);
		
		pos.x = 800;
		pos.y = 800;
		scale.set(2);
		origin.set(0.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		
		// With scale 2, the hit half-extents become 32 by 32.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	/// <summary>
	/// When souvNotPearls is true, newPearlsRequired is used as the souvenir index and the pearl
	/// count is zeroed; otherwise the souvenir is cleared to -1. The plain bubble plays first, and
	/// SetSouvenir swaps in the round one for a souvenir.
	/// </summary>
	public void Launch(Vec2 spawnPos, int newPearlsRequired, bool souvNotPearls)
	{
		Spawn();
		
		pos.set(spawnPos);
		pos.add(launchOfs);
		
		unlocked = false;
		goldMedalRequired = false;
		PlayAnim(ANIMS_BUBBLE, playSpeed);
		if (souvNotPearls) {
			SetSouvenir(newPearlsRequired);
			pearlsRequired = 0;
		} else {
			souvenirRequired = -1;
			pearlsRequired = newPearlsRequired;
		}
	
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
	
	/// <summary>
	/// Returns null when all 100 slots are in use.
	/// </summary>
	public static MapGuardPearl LaunchObj(Vec2 spawnPos, int newPearlsRequired, bool souvNotPearls)
	{
		for (int i = 0; i < objList.Length; i ++) {
			if (objList[i].Deleted()) {
				objList[i].Launch(spawnPos, newPearlsRequired, souvNotPearls);
				
				return objList[i];
			}
		}
		
		return null;
	}
	
	void UpdateBob(float timestep)
	{
		bobTime += timestep;
		
		bobY = bobYMax * Mathf.Sin(bobTimeMod * bobTime);
	}

	/// <summary>
	/// pearlsRequired holds the count tied to the medal. DrawExtra then shows the medal icon and no
	/// number.
	/// </summary>
	public void SetGoldMedal(int pearlCount)
	{
		pearlsRequired = pearlCount;
		goldMedalRequired = true;
	}

	/// <summary>
	/// For 0 or more, the index is 5 + setToThis; for example, 4 gives 9, the sushi souvenir, and
	/// the bubble becomes round. Values above 10 run past the 16 slots of anims. With -1 or less,
	/// only the requirement changes, and the current bubble and souvenir animation stay as they
	/// were.
	/// </summary>
	public void SetSouvenir(int setToThis)
	{
		souvenirRequired = setToThis;
		if (setToThis > -1) {
			int animIndex = ANIMS_SOUVENIR_WORLD_0 + souvenirRequired;
			
			souvenirAnim = anims[animIndex];
			
			PlayAnim(ANIMS_BUBBLE_ROUND, playSpeed);
		}
	}


	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep() * lm;
		float lerpAmount = 0.2f;

		// Every offset field is 0 and both scales are 2, so iconOfsXActive stays 0 and the scale
		// stays 2 in all states. The branches effectively drive only the bob and the alpha.
		switch (currentState) {
		case STATE_HIDDEN: {
			UpdateBob(step);

			iconOfsXActive = iconOfsXSmall;
			iconScale = iconScaleSmall;
			
			color.a = 0;
		} break;
		case STATE_APPEARING: {
			UpdateBob(step);
			iconOfsXActive += step * iconOfsXChange;
			
			if (iconOfsXActive > iconOfsXBig) {
				iconOfsXActive = iconOfsXBig;
			}


			color.a = 1;
		} break;
		case STATE_RETURN:
		case STATE_DISAPPEAR: {
			UpdateBob(step);

			iconOfsXActive = MathHelp.Lerp(iconOfsXActive, iconOfsXBig, lerpAmount);
			iconScale = MathHelp.Lerp(iconScale, iconScaleSmall, lerpAmount);
		} break;
		case STATE_LIT:
		case STATE_GLOW: {
			bobY = bobYMax;
			
			iconOfsXActive = MathHelp.Lerp(iconOfsXActive, iconOfsXBigExtra, lerpAmount);
			iconScale = MathHelp.Lerp(iconScale, iconScaleBig, lerpAmount);
		} break;
		}

		scale.set(iconScale);
	}

	public void DrawExtra()
	{
		// Nothing is drawn for a hidden marker, for one with neither a pearl nor a souvenir
		// requirement, or for one already unlocked.
		if (color.a <= 0) {
			return;
		}
		if (pearlsRequired <= 0 &&
				souvenirRequired <= -1) {
			return;
		}
		if (unlocked) {
			return;
		}

		if (currentAnim != null) {
			bubbleLineAnim.Update(MidGame.staticMidGame.frameTime);
			
			currentAnim.Update(MidGame.staticMidGame.frameTime);
		}

		currentAnim.ClampFrameNum();

		// Alpha follows the scale: at the usual scale of 2 it is 1, so a shrinking marker also
		// fades.
		float drawAlpha = scale.x * 0.5f;

		// Both the line and the bubble follow the bob. The line is offset from pos by (10, -10)
		// and the bubble by (64, -64).
		scrapDrawVec1.set(pos);
		scrapDrawVec1.y -= bobY;
		scrapDrawVec1.add(bubbleLineOfs);
		
		bubbleLineAnim.Draw(scrapDrawVec1, angle, origin, scale, Red(), Green(), Blue(), drawAlpha);

		scrapDrawVec1.set(pos);
		scrapDrawVec1.y -= bobY;
		scrapDrawVec1.add(bubbleOfs);
		
		currentAnim.Draw(scrapDrawVec1, angle, origin, scale, Red(), Green(), Blue(), drawAlpha);

		PigGameBase.fontDrawer.color = new Color(1, 1, 1, drawAlpha);
		
		PigGameBase.fontDrawer.scale.set(scale.x * 0.5f);
		// Cleared first, so the string stays empty unless a plain pearl count is appended;
		// souvenir and gold medal markers draw no number.
		PigGameBase.fontDrawer.Clear();
		
		if (souvenirRequired == -1 && pearlsRequired > 0) {
			if (goldMedalRequired == false) {
				PigGameBase.fontDrawer.Append(pearlsRequired);
			}
		} else if (souvenirRequired > -1) {
		}

		// The text is placed relative to the bubble: at scale 2 it shifts by 16 in x and -40 in y.
		scrapDrawVec1.x += 8 * scale.x;
		scrapDrawVec1.y -= 20 * scale.x;

		PigGameBase.fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y, 1, 1, 1, 2, 0);
		

		// Both icon methods rebuild scrapDrawVec1 from pos, so the text offset above does not
		// carry into the icon.
		if (souvenirRequired > -1) {
			DrawSouvenir();
		} else {
			DrawPearl();
		}
	}

	private void DrawSouvenir()
	{
		if (unlocked) {
			return;
		}

		float drawAlpha = 1;

		// drawAlpha is fixed at 1 here, so the icon scale equals the marker scale.
		scrapVec1.set(scale.x * drawAlpha, scale.y * drawAlpha);
		
		scrapDrawVec1.set(pos);
		scrapDrawVec1.y -= bobY;
		scrapDrawVec1.add(bubbleOfs);
		
		float alpha = scale.x * 0.5f;
		float cVal = 1;
		
		// Only a vertical offset is applied. With zoom 1 and scale 2, pearlOfsY of -4 moves the
		// souvenir by -8.
		scrapDrawVec1.y += PigGameBase.camera2D.zoom * pearlOfsY * scale.x;
		souvenirAnim.Draw(scrapDrawVec1, angle, origin, scrapVec1, cVal, cVal, cVal, alpha);
	}
	


	private void DrawPearl()
	{
		// A gold medal is drawn even with a zero count, but a plain pearl icon needs a positive
		// count.
		if (pearlsRequired <= 0 && !goldMedalRequired) {
			return;
		}
		if (unlocked) {
			return;
		}
		
		scrapDrawVec1.set(pos);
		scrapDrawVec1.y -= bobY;
		scrapDrawVec1.add(bubbleOfs);
		
		float alpha = scale.x * 0.5f;
		float cVal = 1;
		
		// Offsets grow with camera zoom and marker scale. At zoom 1 and scale 2, the icon shifts
		// by (-24, -8) from the bubble.
		scrapDrawVec1.x += PigGameBase.camera2D.zoom * pearlOfsX * scale.x;
		scrapDrawVec1.y += PigGameBase.camera2D.zoom * pearlOfsY * scale.x;

		if (goldMedalRequired) {
			goldMedalAnim.Draw(scrapDrawVec1, angle, origin, scale, cVal, cVal, cVal, alpha);
		} else {
			pearlAnim.Draw(scrapDrawVec1, angle, origin, scale, cVal, cVal, cVal, alpha);
		}
	}
}
