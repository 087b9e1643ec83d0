/*
 * Runs a pool of small icons shown on the level map. The current state drives each icon's look,
 * and its state numbers follow the MapGameObj constants. Callers pick an icon with LaunchObj,
 * whose goal type is the animation index played, and move it between states with SetState. Update
 * turns the state into a bob height, a scale and an x offset, eased by a fixed fraction per call,
 * and DrawExtra draws the shadow and the icon only while alpha is above zero. The state is written
 * to and read back from XML with the save data.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public sealed class MapGoalIcons : MapGameObj
{
	public MapGoalIcons()
	{
		this.anims = new SpriteAnim[MapGoalIcons.ANIMS_MAX];
		MapGoalIcons.spriteAnimShared = new SpriteAnimShared[MapGoalIcons.ANIMS_MAX];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.drawOn = false;
	}

	public override void SetState(int newState)
	{
		// Only a real change resets currentStateTime, so repeating the current state does not
		// restart it.
		if (newState != this.currentState)
		{
			this.currentStateTime = 0f;
			this.currentState = newState;
		}
	}

	public static void StaticLoad()
	{
		if (MapGoalIcons.spriteSheet == null)
		{
			MapGoalIcons.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (MapGoalIcons.levelSheet == null)
		{
			MapGoalIcons.levelSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (MapGoalIcons.objList == null)
		{
			// Unlike the clam pool, every icon is marked deleted on each call, not only on the
			// first build.
			MapGoalIcons.objList = new MapGoalIcons[350];
			for (int i = 0; i < MapGoalIcons.objList.Length; i++)
			{
				MapGoalIcons.objList[i] = new MapGoalIcons();
				MapGoalIcons.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < MapGoalIcons.objList.Length; j++)
		{
			MapGoalIcons.objList[j].SetDeleted();
		}
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(MapGoalIcons.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, MapGoalIcons.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		MapGoalIcons.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	private void InitLevelAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Same as InitAnim but reads from levelSheet.
		this.anims[newAnimIndex] = new SpriteAnim(MapGoalIcons.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, MapGoalIcons.levelSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		MapGoalIcons.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override void LoadContent()
	{
		// Indexes 0–16, 24 and 25 come from the player sheet, and 26 comes from the level sheet
		// read with 64 columns. Some indexes share a frame, e.g. 0 and 16, and 13 and 14.
		int rowEnd = 16;
		int columnEnd = 16;
		this.InitAnim(0, true, rowEnd, columnEnd, new Point(0, 6), 1);
		this.InitAnim(16, true, rowEnd, columnEnd, new Point(0, 6), 1);
		this.InitAnim(1, true, rowEnd, columnEnd, new Point(2, 6), 1);
		this.InitAnim(2, true, rowEnd, columnEnd, new Point(1, 6), 1);
		this.InitAnim(3, true, rowEnd, columnEnd, new Point(4, 6), 1);
		this.InitAnim(4, true, rowEnd, columnEnd, new Point(3, 6), 1);
		this.InitAnim(5, true, rowEnd, columnEnd, new Point(8, 6), 1);
		this.InitAnim(6, true, rowEnd, columnEnd, new Point(9, 6), 1);
		this.InitAnim(7, true, rowEnd, columnEnd, new Point(10, 6), 1);
		this.InitAnim(8, true, rowEnd, columnEnd, new Point(9, 12), 1);
		this.InitAnim(9, true, rowEnd, columnEnd, new Point(2, 12), 1);
		this.InitAnim(10, true, rowEnd, columnEnd, new Point(3, 12), 1);
		this.InitAnim(11, true, rowEnd, columnEnd, new Point(4, 11), 1);
		this.InitAnim(12, true, rowEnd, columnEnd, new Point(14, 8), 1);
		this.InitAnim(13, true, rowEnd, columnEnd, new Point(15, 8), 1);
		this.InitAnim(14, true, rowEnd, columnEnd, new Point(15, 8), 1);
		this.InitAnim(15, true, rowEnd, columnEnd, new Point(14, 9), 1);
		this.InitAnim(24, true, rowEnd, columnEnd, new Point(1, 2), 1);
		this.InitAnim(25, true, rowEnd, columnEnd, new Point(23, 9), 1);
		this.InitLevelAnim(26, true, rowEnd, 64, new Point(37, 0), 1);
		this.PlayAnim(0, this.playSpeed);
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(1f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngleOfs, int newGoalType)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		// The drawn position is moved by launchOfs (−32, −32), but the collision rect is built
		// from the unshifted spawnPos.
		this.pos.add(this.launchOfs);
		this.goalType = newGoalType;
		this.PlayAnim(this.goalType, this.playSpeed);
		this.angleOfs = newAngleOfs;
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	public static MapGoalIcons LaunchObj(Vec2 spawnPos, float newAngleOfs, int newGoalType)
	{
		for (int i = 0; i < MapGoalIcons.objList.Length; i++)
		{
			// Returns the first deleted icon the current level accepts, or null.
			if (MapGoalIcons.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(MapGoalIcons.objList[i]) >= 0)
			{
				MapGoalIcons.objList[i].Launch(spawnPos, newAngleOfs, newGoalType);
				return MapGoalIcons.objList[i];
			}
		}
		return null;
	}

	private void UpdateBob(float timestep)
	{
		this.bobTime += timestep;
		this.bobY = MapGoalIcons.bobYMax * Mathf.Sin(MapGoalIcons.bobTimeMod * this.bobTime);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * this.lm;
		// Each call moves eased values 20% of the remaining distance, independent of step. For
		// example, scale goes from 1 toward 2 as 1.2, 1.36, 1.488.
		float t = 0.2f;
		switch (this.currentState)
		{
		case 0:
			this.UpdateBob(step);
			this.iconOfsXActive = this.iconOfsXSmall;
			this.iconScale = this.iconScaleSmall;
			// Only states 0 and 1 write alpha: 0 hides and 1 shows. Other states keep whatever
			// alpha they inherit.
			this.color.a = 0f;
			break;
		case 1:
			this.UpdateBob(step);
			// Grows at 0.05 per unit of step, capped at 25, so going from 10 to 25 takes 300
			// units.
			this.iconOfsXActive += step * MapGoalIcons.iconOfsXChange;
			if (this.iconOfsXActive > this.iconOfsXBig)
			{
				this.iconOfsXActive = this.iconOfsXBig;
			}
			this.color.a = 1f;
			break;
		case 2:
		case 6:
			this.UpdateBob(step);
			this.iconOfsXActive = MathHelp.Lerp(this.iconOfsXActive, this.iconOfsXBig, t);
			this.iconScale = MathHelp.Lerp(this.iconScale, this.iconScaleSmall, t);
			break;
		case 3:
		case 5:
			// States 3 and 5 hold the bob at its peak of 5 and ease toward the extra-wide 64
			// offset and double scale. State 4 has no case and keeps the last values.
			this.bobY = MapGoalIcons.bobYMax;
			this.iconOfsXActive = MathHelp.Lerp(this.iconOfsXActive, this.iconOfsXBigExtra, t);
			this.iconScale = MathHelp.Lerp(this.iconScale, this.iconScaleBig, t);
			break;
		}
		this.scale.set(this.iconScale);
	}

	public void DrawExtra()
	{
		if (this.color.a > 0f)
		{
			if (this.currentAnim != null)
			{
				this.currentAnim.Update(MidGame.staticMidGame.frameTime);
			}
			this.currentAnim.ClampFrameNum();
			// Shadow alpha is scaled by the icon alpha. The icon itself is drawn raised by bobY
			// plus 10.
			this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, 0f, 0f, 0f, this.color.a * PigGameObj.shadowAlpha, 0);
			PigGameObj.scrapDrawVec1.set(this.pos);
			PigGameObj.scrapDrawVec1.y -= this.bobY;
			PigGameObj.scrapDrawVec1.y -= MapGoalIcons.mapShadowYOfs;
			this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
		}
	}

	public override void SaveGameData(XmlWriter writer)
	{
		base.SaveGameData(writer);
		try
		{
			writer.WriteAttributeString("currentState", this.currentState.ToString());
		}
		catch (IOException ex)
		{
			// A write failure is logged and not rethrown, so saving continues without this
			// attribute.
			Debug.LogException(ex);
		}
	}

	public override void LoadGameData(XmlNode gameData)
	{
		base.LoadGameData(gameData);
		// Reads the attribute written by SaveGameData; a missing or non-numeric value throws here.
		int newState = int.Parse(gameData.Attributes["currentState"].Value);
		this.SetState(newState);
	}

	/// <summary>
	/// Static and not const, unlike MapClam's animation count.
	/// </summary>
	public static int ANIMS_MAX = 73;

	public float playSpeed = 0.041666668f;

	private Vec2 vel = new Vec2(0f);

	private float travelTime;

	private Vec2 launchOfs = new Vec2(-32f, -32f);

	private float iconScaleBig = 2f;

	private float iconScaleSmall = 1f;

	public bool pearlWon;

	private float iconScale = 1f;

	private float iconScaleChange = 0.01f;

	private float iconOfsXBigExtra = 64f;

	private float iconOfsXBig = 25f;

	private float iconOfsXSmall = 10f;

	/// <summary>
	/// Current x offset, eased between iconOfsXSmall, iconOfsXBig and iconOfsXBigExtra.
	/// </summary>
	public float iconOfsXActive = 10f;

	private static float iconOfsXChange = 0.05f;

	private static float confrontMoveSpeed = 0.3f;

	private static float returnMoveSpeed = 0.1f;

	private float bobY;

	private static float bobYMax = 5f;

	private static float bobTimeMod = 0.003f;

	private float bobTime;

	private static float mapShadowYOfs = 10f;

	private static SpriteSheet spriteSheet;

	private static SpriteSheet levelSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	/// <summary>
	/// Matches the 350 used in StaticLoad.
	/// </summary>
	public const int objMax = 350;

	private static MapGoalIcons[] objList;

	public float angleOfs;

	/// <summary>
	/// Doubles as the animation index played on launch.
	/// </summary>
	private int goalType;
}
