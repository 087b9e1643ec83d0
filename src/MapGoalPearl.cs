/*
 * Manages a fixed pool of map pearl icons. StaticLoad builds 400 objects once and marks them
 * deleted, and LaunchObj hands out the first deleted one at the spawn point plus a (-32,-32)
 * offset. Each frame Update advances a bob, a randomly timed shine, and per-state icon offset,
 * scale and alpha. DrawExtra then draws a frame and, once pearlWon is set, the pearl and its shine
 * inside it. The sprite sheet and the pool are static, so StaticLoad must run before LaunchObj.
 */
using UnityEngine;
using System.IO;
using System.Xml;

public sealed class MapGoalPearl : MapGameObj
{
	static SpriteSheet spriteSheet = null;
	static SpriteAnimShared[] spriteAnimShared = null;
	static float pearlOfsX = -34;
	static float pearlOfsY = 0;

	SpriteAnim pearlShineAnim, pearlFrameAnim;
	/// <summary>
	/// Fires first after 3000 step units; after that, Update rearms it with a random delay each
	/// time it fires.
	/// </summary>
	DelayTimer shineTimer = new DelayTimer(3000);

	SpriteAnim pearlAnim;

	public static int 	ANIMS_PEARL = 70;
	public static int 	ANIMS_PEARL_FRAME = 71;
	public static int 	ANIMS_PEARL_SHINE = 72;

	public static int 	ANIMS_MAX = 73;

	static float confrontMoveSpeed = 0.3f;
	static float returnMoveSpeed = 0.1f;
	static float bobYMax = 5;
	static float bobTimeMod = 0.003f;

	public float playSpeed = 1f / 24f;

	public bool pearlWon = false;

	float travelTime = 0;

	float bobY = 0;
	float bobTime = 0;
	
	static float mapShadowYOfs = 10;
	
	Vec2 vel = new Vec2(0);
	Vec2 launchOfs = new Vec2(-32,-32);

	float iconScaleBig = 2;
	float iconScaleSmall = 2;
	float iconScale = 2;
	float iconScaleChange = 0.01f;
	
	float iconOfsXBigExtra = 64;

	float iconOfsXBig = 25;
	float iconOfsXSmall = 10;
	public float iconOfsXActive = 10;
	static float iconOfsXChange = 0.05f;

	int goalType;

	public MapGoalPearl() : base()
	{
		anims = new SpriteAnim[ANIMS_MAX];

		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 32;
		cellHeight = 32;

		hitWidthHalf	= 16;
		hitHeightHalf	= 16;
		
		drawOn = false;
	}

	/// <summary>
	/// Resets currentStateTime only on an actual change, so setting the same state again keeps the
	/// elapsed time.
	/// </summary>
	public override void SetState(int newState)
	{
		if (newState != currentState) {
			currentStateTime = 0;

			currentState = newState;
		}
	}
	
	public const int objMax = 400;
	static MapGoalPearl[] objList = null;
	
	/// <summary>
	/// Runs its setup only once: a second call finds both statics already set and leaves the pool,
	/// including live pearls, untouched.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}

		if (objList == null) {
			objList = new MapGoalPearl[objMax];
			
			for (int i = 0; i < objList.Length; i ++) {
				objList[i] = new MapGoalPearl();
				objList[i].LoadContent();
			}
			
			for (int i = 0; i < objList.Length; i ++) {
				objList[i].SetDeleted();
			}
		}
	}
		
	/// <summary>
	/// The new animation is cut from cells of the current cellWidth by cellHeight, and its shared
	/// data is stored back under the same index.
	/// </summary>
	void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0,  rowEnd, columnEnd, startFrame, frames, animTimePerFrame);

		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	float angleOfs = 0;

	public override void LoadContent()
	{
		int rowEnd = 16;
		int columnEnd = 16;

		InitAnim(ANIMS_PEARL, true, rowEnd, columnEnd, new Point(1, 2), 1);
		pearlAnim = anims[ANIMS_PEARL];

		InitAnim(ANIMS_PEARL_FRAME, true, rowEnd, columnEnd, new Point(0, 14), 1);
		pearlFrameAnim = anims[ANIMS_PEARL_FRAME];
		
		// The shine is a four-cell clip that does not loop, so it stops after each play until
		// Update starts it again.
		InitAnim(ANIMS_PEARL_SHINE, false, rowEnd, columnEnd, new Point(7, 14), 4);
		pearlShineAnim = anims[ANIMS_PEARL_SHINE];
		
		PlayAnim(ANIMS_PEARL, playSpeed);
		
		pos.x = 800;
		pos.y = 800;
		scale.set(1);
		origin.set(0.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(Vec2 spawnPos)
	{
		Spawn();
		
		pos.set(spawnPos);
		pos.add(launchOfs);
		
		pearlWon = false;
	
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
	
	/// <summary>
	/// Linear scan for the first free slot; returns null when all 400 are in use, so callers must
	/// check the result.
	/// </summary>
	public static MapGoalPearl LaunchObj(Vec2 spawnPos)
	{
		for (int i = 0; i < objList.Length; i ++) {
			if (objList[i].Deleted()) {
				objList[i].Launch(spawnPos);
				
				return objList[i];
			}
		}
		
		return null;
	}
	
	public void UpdateBob(float timestep)
	{
		bobTime += timestep;
		
		// bobY swings between -5 and 5; at 0.003 radians per step unit, one full cycle takes about
		// 2094 step units (2π / 0.003).
		bobY = bobYMax * Mathf.Sin(bobTimeMod * bobTime);
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep() * lm;
		float lerpAmount = 0.2f;
		
		pearlShineAnim.Update(frameTime);

		shineTimer.update(step);

		if (shineTimer.isReady()) {
			// NextDouble is in [0, 1), so the next shine comes 1500 to just under 5500 step units
			// later.
			float delay = ((float)CalnoLioBase.Rand.NextDouble()) * 4000 + 1500;
			shineTimer.Delay(delay);
			
			shineTimer.reset();

			pearlShineAnim.PlayAnim(1.5f);
		}

		switch (currentState) {
		case STATE_HIDDEN: {
			UpdateBob(step);

			iconOfsXActive = iconOfsXSmall;
			iconScale = iconScaleSmall;
			color.a = 0;
		} break;
		case STATE_APPEARING: {
			UpdateBob(step);

			// From the hidden offset of 10, the icon slides out at 0.05 per step unit and stops at
			// 25, which it reaches after 300 step units.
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

		// Both scale targets are 2, so the drawn scale stays at 2 whichever branch ran.
		scale.set(iconScale);
	}
	
	/// <summary>
	/// Makes the pearl fully opaque white, so DrawExtra no longer skips it for zero alpha.
	/// </summary>
	public void SetReady()
	{
		SetState(STATE_GLOW);
		
		color = new Color(1, 1, 1, 1);
	}

	public void DrawExtra()
	{
		DrawExtra(color);
	}

	public void DrawExtra(Color drawColor)
	{
		if (drawColor.a <= 0) {
			return;
		}

		if (currentAnim != null) {
			currentAnim.Update(MidGame.staticMidGame.frameTime);
		}

		currentAnim.ClampFrameNum();
		
		DrawPearl(drawColor);
	}


	public void DrawPearl(Color drawColor)
	{
		// The draw position is pos raised by bobY plus 10 for the map shadow. For example, pos.y
		// 800 with bobY 5 draws at y 785.
		scrapDrawVec1.set(pos);
		scrapDrawVec2.set(scale);

		scrapDrawVec1.y -= bobY;
		
		scrapDrawVec1.y -= mapShadowYOfs;

		pearlFrameAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, drawColor.r, drawColor.g, drawColor.b, drawColor.a);

		// The frame is always drawn. The pearl and the shine appear only when pearlWon is set, and
		// the shine only while its clip is running.
		if (pearlWon) {
			pearlAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, drawColor.r, drawColor.g, drawColor.b, drawColor.a);
		
			if (pearlShineAnim.AnimDone() == false) {
				pearlShineAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, drawColor.r, drawColor.g, drawColor.b, drawColor.a);
			}
		}
	}

	/// <summary>
	/// pearlWon follows the base fields, so LoadGameData must read it back in the same order.
	/// </summary>
	public override void SaveGameData(StreamWriter file)
	{
		base.SaveGameData(file);

		GameObj.WriteBoolean(file, pearlWon);
	}

	public override void LoadGameData(BinaryReader file)
	{
		base.LoadGameData(file);

		pearlWon = GameObj.ReadBoolean(file);
	}

    /// <summary>
    /// bool.ToString gives True or False, which bool.Parse reads back. Only IOException is caught
    /// and logged; other exceptions propagate.
    /// </summary>
    public override void SaveGameData(XmlWriter writer)
    {
    	base.SaveGameData(writer);
    	
    	try {
    		writer.WriteStartElement("pearlIcon");
    		writer.WriteAttributeString("pearlWon", pearlWon.ToString());
    		writer.WriteAttributeString("currentState", currentState.ToString());
    		writer.WriteEndElement();
    	}
    	catch (IOException e)
    	{
    		Debug.LogException(e);
    	}
    }

    /// <summary>
    /// Expects pearlIcon inside an obj child. If either element is absent, the indexer returns null
    /// and the attribute read throws.
    /// </summary>
    public override void LoadGameData(XmlNode gameData)
    {
      	base.LoadGameData(gameData);
    	
    	XmlNode readObjs = gameData["obj"];
    	
    	XmlNode readStates = readObjs["pearlIcon"];
    	
    	pearlWon = bool.Parse(readStates.Attributes["pearlWon"].Value);
    	int newState = int.Parse(readStates.Attributes["currentState"].Value);
		SetState(newState);
    }
}
