/*
 * A timed gravity well that, while active, drags players and suckable balls toward it along a
 * curved, swirling path. Instances come from two fixed pools of 11, one for play and one for the
 * editor; the static objList points at whichever pool the last LoadContent-time or launch call
 * selected. Update runs the cycle: first wait, then expand, pull and collapse, then wait off and
 * repeat. UpdatePulling pushes force through ApplySwirlForce during the three active states, and
 * Draw renders rings sized by the same ramp. The four editor-set timings are saved, loaded, copied
 * and edited in a fixed order.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Timing fields are entered in seconds and multiplied to milliseconds once, when Update leaves
/// STATE_INIT outside the editor.
/// </summary>
public sealed class GravityWell : WallBlock
{
	public const float GravityForce = 100f;

	public const int STATE_INIT = 0;

	public const int STATE_FIRST_WAIT = 1;

	public const int STATE_WAIT_OFF = 2;

	public const int STATE_EXPANDING = 3;

	public const int STATE_COLLAPSING = 4;

	public const int STATE_PULLING = 5;

	protected static int ANIMS_IDLE = 0;

	protected static int ANIMS_MAX = 1;

	/// <summary>
	/// This vector is static scratch space reused by every ApplySwirlForce call, so its contents do
	/// not survive between calls.
	/// </summary>
	private static Vec2 calcVec = new Vec2();

	private static SpriteAnimationSet spriteAnimSet;

	public static int Range = 100;

	private static float adjustMod = 0.0002f;

	private static float maxForce = 0.012f;

	private static float ballMassMod = 0.35f;

	private static float ballSpikeMassMod = 0.25f;

	private static float maxForceDist = 600f;

	private static float playerPullMod = 1.3f;

	/// <summary>
	/// A rotation in degrees applied to the pull direction, which turns a straight attraction into
	/// a swirl.
	/// </summary>
	private static float offsetAngleGravWell = -20f;

	public const int objMax = 11;

	/// <summary>
	/// This field points at either objListGame or objListEditor, and whichever method ran last
	/// chose it.
	/// </summary>
	private static GravityWell[] objList;

	private static GravityWell[] objListGame;

	private static GravityWell[] objListEditor;

	protected Vec2 vel = new Vec2(0f);

	/// <summary>
	/// These constants name the info-box slots 8–11 that InfoBoxUpdateExtra and
	/// InfoBoxEditValueExtra read, and they are the function numbers that the edit switch handles.
	/// </summary>
	public const int EDITOR_ON_TIME = 8;

	public const int EDITOR_FIRST_OFFSET_TIME = 9;

	public const int EDITOR_STARTS_ON = 10;

	public const int EDITOR_OFF_TIME = 11;

	private float firstOffsetTime;

	/// <summary>
	/// Allows at most one spark-effect burst every 300 units of scaled step.
	/// </summary>
	private DelayTimer fxTimer = new DelayTimer(300f);

	private DelayTimer blackHoleChange = new DelayTimer(20000f);

	/// <summary>
	/// The expand and collapse phases are fixed at 7000 ms each and are not editable.
	/// </summary>
	private float expandTime = 7000f;

	private float collapseTime = 7000f;

	private float spinSpeed = 0.004f;

	private float onTime = 20f;

	private float offTime = 10f;

	private bool startsOn = true;

	public float playSpeed = 1f;

	public PigGameObj lastSpitterObj;

	/// <summary>
	/// The order of these names must match the order used by SaveEditorData, LoadLevelData and
	/// InfoBoxPopulateExtra.
	/// </summary>
	private static string[] editorNames = new string[4] { "On Seconds", "First Offset Seconds", "Starts After First Offset", "Off Seconds" };

	public GravityWell()
	{
		cellWidth = 64;
		cellHeight = 64;
		hitWidthHalf = 24f;
		hitHeightHalf = 24f;
		collFlags = 0;
		editorSinglePlacement = true;
	}

	public override void SetState(int newState)
	{
		// Every state change clears lastSpitterObj and restarts the idle anim.
		lastSpitterObj = null;
		currentState = newState;
		currentStateTime = 0f;
		PlayAnim(ANIMS_IDLE, 1f);
		switch (currentState)
		{
		case STATE_EXPANDING:
			// The start and stop sounds play only when the well is on screen, at a volume based on
			// distance from the camera.
			if (this.OnScreen())
			{
				float expandSoundVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				PlaySound(MidGame.GRAVITYWELL_START_SOUND, expandSoundVolume);
			}
			break;
		case STATE_COLLAPSING:
			if (this.OnScreen())
			{
				float collapseSoundVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				PlaySound(MidGame.GRAVITYWELL_STOP_SOUND, collapseSoundVolume);
			}
			break;
		}
	}

	public static void StaticLoad()
	{
		// Both pools are built once, and each instance has LoadContent run on it. Every later call
		// only marks all 22 objects deleted, which frees every slot for a new level.
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/playeranims.png", ANIMS_MAX, 64, 64);
			spriteAnimSet.InitAnimData(ANIMS_IDLE, loop: true, 16, 16, 64, 64, new Point(7, 3), 1);
		}
		if (objListGame == null)
		{
			objListGame = new GravityWell[11];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new GravityWell();
				objListGame[i].LoadContent();
			}
			objListEditor = new GravityWell[11];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new GravityWell();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		scale.set(2f);
		origin.set(0.5f);
	}

	public static GravityWell LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			// A slot is used only if it is free and the current level accepts it through
			// GetNewFloorTopGameplayObj; the method returns null when no slot qualifies.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		return null;
	}

	public static GravityWell LaunchObj(StringReader scanner, bool verbose)
	{
		// Level loading always fills the game pool, whatever the editor state. LoadLevelData reads
		// pos and the timings, and Launch is then given that loaded position.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		Spawn();
		pos.set(newPos);
		angle = 0f;
		// Seven sprites are created: sprite 0 is set up differently from sprites 1–6, matching
		// Draw's base sprite plus six rings.
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_IDLE, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(7);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, isUI: false, origin, 1, pos, angle, scale, color);
		currentAnimation.SetupSprite(2, isUI: false, origin, 1, pos, angle, scale, color);
		currentAnimation.SetupSprite(3, isUI: false, origin, 1, pos, angle, scale, color);
		currentAnimation.SetupSprite(4, isUI: false, origin, 1, pos, angle, scale, color);
		currentAnimation.SetupSprite(5, isUI: false, origin, 1, pos, angle, scale, color);
		currentAnimation.SetupSprite(6, isUI: false, origin, 1, pos, angle, scale, color);
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		// Collision is switched off, so the well acts only through UpdatePulling and never blocks
		// movement.
		CollOn(newCollOn: false);
		vel.set(0f);
		SetState(STATE_INIT);
	}

	public static bool ApplySwirlForce(Vec2 sourcePos, Vec2 targetPos, Vec2 addVector, float forceMultiplier, float maxDist, float offsetAngle)
	{
		// The direction runs from the target toward the source and is rotated by offsetAngle. The
		// force grows with the inverse square of distance as a fraction of maxDist, then is capped
		// at maxForce. For example, with a multiplier of 1 at 300 of 600, the fraction is 0.5,
		// giving 1 / 0.25 × 0.0002 = 0.0008.
		calcVec.set(sourcePos);
		calcVec.subtract(targetPos);
		MathHelp.RotateVector(calcVec, MathHelp.toRadians(offsetAngle));
		float dist = calcVec.length();
		if (dist < maxDist)
		{
			float distFraction = calcVec.length() / maxDist;
			// A zero distance would divide by zero on the next lines, so it is raised to a tiny
			// fraction. The force then hits the maxForce cap.
			if (distFraction == 0f)
			{
				distFraction = 0.0001f;
			}
			calcVec.normalize();
			float force = forceMultiplier;
			force /= distFraction * distFraction;
			force *= adjustMod;
			if (force > maxForce)
			{
				force = maxForce;
			}
			calcVec.multiply(force);
			// The force is added to the caller's vector in place; the return value reports only
			// whether the target was in range.
			addVector.add(calcVec);
			return true;
		}
		return false;
	}

	private void UpdatePulling(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		Player[] playerList = MidGame.staticMidGame.playerList;
		fxTimer.update(step);
		float strength = 1f;
		float expandPeakStrength = 0.05f;
		// Expansion ramps the strength from 0 up to 0.05, so halfway through, at 3500 ms, it is
		// 0.025. Collapse ramps it from 0.05 back to 0, and pulling keeps the initial value of 1.
		if (currentState == STATE_COLLAPSING)
		{
			strength = expandPeakStrength * (1f - currentStateTime / collapseTime);
		}
		else if (currentState == STATE_EXPANDING)
		{
			strength = expandPeakStrength * (currentStateTime / expandTime);
		}
		for (int i = 0; i < playerList.Length; i++)
		{
			Player player = playerList[i];
			// Players that are jumping, have collision off, are deleted or are null feel no pull.
			if (player == null || !player.CollOn() || player.isJumping() || player.Deleted())
			{
				continue;
			}
			PigGameObj.scrapVec1.set(0f);
			if (ApplySwirlForce(pos, player.pos, PigGameObj.scrapVec1, step * strength, maxForceDist, offsetAngleGravWell))
			{
				// Players get 1.3 times the swirl force, delivered through AddExternalVelocity
				// rather than by writing to their velocity.
				PigGameObj.scrapVec1.multiply(playerPullMod);
				player.AddExternalVelocity(PigGameObj.scrapVec1);
				// The timer is reset only after both loops, so on a ready frame every player in
				// range gets a spark that flies toward the well.
				if (fxTimer.isReady())
				{
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(player.pos);
					FxInfoPack.staticPack.endPos.set(pos);
					FxInfoPack.staticPack.newIdleAnimIndex = FxGravityWellPlayer.ANIMS_SPARK_IDLE;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.launchAngleRange = 360f;
					FxInfoPack.staticPack.startScale = 4f;
					FxInfoPack.staticPack.endScale = 1f;
					FxInfoPack.staticPack.lifetime = 2000f;
					FxInfoPack.staticPack.newOwner = player;
					FxGravityWellPlayer.Launch();
				}
			}
		}
		LevelObj levelObj = MidGame.CurrentLevel();
		BallObj ballObj = null;
		for (int j = 0; j < levelObj.ballListCurr; j++)
		{
			ballObj = levelObj.ballList[j];
			if (ballObj == null || !ballObj.CollOn() || !ballObj.suckableBall || ballObj.isJumping() || ballObj.Deleted())
			{
				continue;
			}
			// Balls are scaled by their suction magnitude, and ApplySwirlForce writes straight
			// into ballObj.vel. A ball with a magnitude of zero or less is skipped.
			float ballForceMod = ballMassMod * ballObj.suctionBallMag;
			if (ballForceMod > 0f)
			{
				ApplySwirlForce(pos, ballObj.pos, ballObj.vel, ballForceMod * step * strength, maxForceDist, offsetAngleGravWell);
			}
		}
		if (fxTimer.isReady())
		{
			fxTimer.reset();
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float dt = frameTime.GetStep() * lm;
		// This branch runs once per launch, turning the seconds into milliseconds and moving on to
		// the first wait. In the editor the well stays in STATE_INIT, so the values stay in
		// seconds there.
		if (currentState == STATE_INIT && !PigGameBase.editorActive)
		{
			onTime *= 1000f;
			offTime *= 1000f;
			firstOffsetTime *= 1000f;
			SetState(STATE_FIRST_WAIT);
		}
		if (!PigGameBase.editorActive && !MidGame.staticMidGame.frameTime.Paused())
		{
			angle += dt * spinSpeed;
		}
		if (!PigGameBase.staticGame.LevelGameplayRunning())
		{
			return;
		}
		currentStateTime += dt;
		switch (currentState)
		{
		case STATE_FIRST_WAIT:
			// A first offset of zero skips the wait and enters the starting phase on the first
			// gameplay frame.
			if (firstOffsetTime == 0f)
			{
				if (startsOn)
				{
					SetState(STATE_EXPANDING);
				}
				else
				{
					SetState(STATE_WAIT_OFF);
				}
			}
			else if (currentStateTime > firstOffsetTime)
			{
				SetState((!startsOn) ? STATE_WAIT_OFF : STATE_EXPANDING);
			}
			break;
		case STATE_WAIT_OFF:
			if (currentStateTime > offTime)
			{
				SetState(STATE_EXPANDING);
			}
			break;
		// The cycle runs expanding (7000 ms), then pulling (until onTime, 20000 ms by default),
		// then collapsing (7000 ms), then waiting off (offTime, 10000 ms by default), and back to
		// expanding.
		case STATE_EXPANDING:
			UpdatePulling(frameTime);
			if (currentStateTime > expandTime)
			{
				SetState(STATE_PULLING);
			}
			break;
		case STATE_PULLING:
			UpdatePulling(frameTime);
			if (currentStateTime > onTime)
			{
				SetState(STATE_COLLAPSING);
			}
			break;
		case STATE_COLLAPSING:
			UpdatePulling(frameTime);
			if (currentStateTime > collapseTime)
			{
				SetState(STATE_WAIT_OFF);
			}
			break;
		}
	}

	public override void Draw()
	{
		// Nothing is drawn in STATE_INIT, STATE_FIRST_WAIT or STATE_WAIT_OFF.
		if (currentState <= 2)
		{
			return;
		}
		float ringRotation = angle;
		ringRotation %= 360f;
		// Unlike UpdatePulling, Draw ramps the strength between 0 and 1, which gives the visual
		// size and fade.
		float strength = 1f;
		if (currentState == STATE_COLLAPSING)
		{
			strength = 1f - currentStateTime / collapseTime;
		}
		else if (currentState == STATE_EXPANDING)
		{
			strength = currentStateTime / expandTime;
		}
		int ringCount = 6;
		float fullShade = 1f;
		float ringShade = fullShade;
		// At full strength, the base sprite is drawn at scale √1 × 6 = 6 with alpha 0.6.
		scale.set(Mathf.Sqrt(strength) * (float)ringCount);
		currentAnimation.Draw(0, pos, ringRotation, origin, scale, fullShade, fullShade, fullShade, strength * 0.6f);
		for (int i = 0; i < ringCount; i++)
		{
			// At full strength the ring scales fall from 6.6 to 1.1 in steps of 1.1. The shade
			// drops from 1 through 0.7, 0.45, 0.25 and 0.1 to 0, and the alpha rises from 0.4
			// through 0.7 and 0.95 to a capped 1.
			scale.set(Mathf.Sqrt(strength) * 1.1f * (float)(ringCount - i));
			float ringAlpha = fullShade - ringShade + 0.4f;
			if (ringAlpha > 1f)
			{
				ringAlpha = 1f;
			}
			ringAlpha = strength * ringAlpha;
			float shade = ringShade;
			currentAnimation.Draw(i + 1, pos, ringRotation, origin, scale, shade, shade, shade, ringAlpha);
			// Each ring's rotation multiplies the one before it, by up to 4 at full strength, so
			// the inner rings spin faster.
			ringRotation *= 1f + 3f * strength;
			ringShade -= (float)(ringCount - i) * 0.05f;
			if (ringShade < 0f)
			{
				ringShade = 0f;
			}
		}
	}

	public override void EditorDraw()
	{
		currentAnimation.Draw(0, pos, 0f, origin, scale, 1f, 1f, 1f, Alpha());
		// The circle marks maxForceDist, the 600-unit radius beyond which ApplySwirlForce does
		// nothing.
		PigGameBase.debugDraw.DrawCircle(pos, maxForceDist, 1f, 0f, 1f);
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		// The four values are written after the base data, in the same order that LoadLevelData
		// reads them.
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, onTime);
		nameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, firstOffsetTime);
		nameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, startsOn);
		nameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, offTime);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		LoadVerbose(scanner, verbose);
		onTime = LoadFloat(scanner);
		LoadVerbose(scanner, verbose);
		firstOffsetTime = LoadFloat(scanner);
		LoadVerbose(scanner, verbose);
		startsOn = LoadBoolean(scanner);
		LoadVerbose(scanner, verbose);
		offTime = LoadFloat(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Slots 8–11 are hard-coded here, so InfoBoxPopulateExtra must place these four buttons at
		// those positions.
		UpdateEditorBox((EditorButtonInput)infoButtons[8], onTime);
		UpdateEditorBox((EditorButtonInput)infoButtons[9], firstOffsetTime);
		UpdateEditorBox((EditorButtonInput)infoButtons[10], startsOn);
		UpdateEditorBox((EditorButtonInput)infoButtons[11], offTime);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			onTime = inputButton.GetFloat();
			break;
		case 11:
			offTime = inputButton.GetFloat();
			break;
		case 9:
			firstOffsetTime = inputButton.GetFloat();
			break;
		case 10:
			startsOn = inputButton.GetBoolean();
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		// Only the four editable timings are copied on top of the base data; the runtime state is
		// not copied.
		base.Copy(src);
		GravityWell gravityWell = (GravityWell)src;
		onTime = gravityWell.onTime;
		offTime = gravityWell.offTime;
		firstOffsetTime = gravityWell.firstOffsetTime;
		startsOn = gravityWell.startsOn;
	}
}
