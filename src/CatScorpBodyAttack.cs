/*
 * Flashing overlay that shadows a body segment and draws over it only while the head reports an
 * active tail attack. Instances come from pools of 24 for game and editor, loaded from
 * CatScorpBody.StaticLoad. Each update copies the owner's position and angle, wobbles the scale,
 * flips a flicker flag on a short random timer, and emits spark chunks while the attack is on.
 * ownerBodyPart and headSegment have to be assigned before updates or draws, because headSegment
 * is read without a null check.
 */
using System.IO;
using UnityEngine;

public sealed class CatScorpBodyAttack : CatScorpBody {
	public CatScorpBody ownerBodyPart;

	private DelayTimer showTimer = new DelayTimer(55f);

	private DelayTimer shockFxTimer = new DelayTimer(100f);

	private bool allowFrame;

	public const int objMax = 24;

	private static CatScorpBodyAttack[] objList;

	private static CatScorpBodyAttack[] objListGame;

	private static CatScorpBodyAttack[] objListEditor;

	public CatScorpBodyAttack() {
	}

	/// <summary>
	/// Builds both pools on the first call and marks every instance deleted on each call.
	/// </summary>
	public static void StaticLoad() {
		int i;
		if (objListGame == null) {
			objListGame = new CatScorpBodyAttack[24];
			for (i = 0; i < objListGame.Length; i++) {
				objListGame[i] = new CatScorpBodyAttack();
				objListGame[i].LoadContent();
			}
			objListEditor = new CatScorpBodyAttack[24];
			for (i = 0; i < objListEditor.Length; i++) {
				objListEditor[i] = new CatScorpBodyAttack();
				objListEditor[i].LoadContent();
			}
		}
		objList = objListGame;
		for (i = 0; i < objList.Length; i++) {
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for (i = 0; i < objList.Length; i++) {
			objList[i].SetDeleted();
		}
	}

	/// <summary>
	/// Takes the first deleted instance the level accepts from the current mode's pool, or returns
	/// null.
	/// </summary>
	public static CatScorpBodyAttack LaunchObj(Vec2 newSpawnPos) {
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0) {
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		return null;
	}

	public static CatScorpBodyAttack LaunchObj(StringReader scanner, bool verbose) {
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0) {
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	public override void Launch(Vec2 newPos) {
		base.Launch(newPos);
	}

	public override void UpdateSegment(float timestep) {
		// With no owner assigned, the overlay stays wherever it was launched.
		if (ownerBodyPart != null) {
			pos.set(ownerBodyPart.pos);
			angle = ownerBodyPart.angle;
			PigGameObj.scrapVec1.set(ownerBodyPart.scale);
			// The scale adds (1+s, 1-s) to the owner's scale, where s = sin(state time). With
			// owner scale (2,2) and s = 0.5, the result is (3.5, 2.5).
			float animScale = 1f * Mathf.Sin(currentStateTime);
			PigGameObj.scrapVec2.set(1f + animScale, 1f - animScale);
			PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
			scale.set(PigGameObj.scrapVec1);
			showTimer.update(timestep);
			if (showTimer.isReady()) {
				// Flips visibility each time the timer fires, so DrawPart shows the overlay on
				// alternate intervals.
				allowFrame = !allowFrame;
				showTimer.resetRand(0.4f);
			}
			if (headSegment.GetTailAttack()) {
				shockFxTimer.update(timestep);
				// Sparks come every 100 time units while the attack lasts. Each burst launches two
				// chunks 16 units from pos in random directions.
				if (shockFxTimer.isReady()) {
					float setAngle;
					shockFxTimer.reset();
					FxInfoPack.staticPack.Clear();
					setAngle = (float)CalnoLioBase.Rand.NextDouble() * 360f;
					PigGameObj.scrapVec1.set(16f, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(setAngle));
					FxInfoPack.staticPack.startPos.set(pos);
					FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
					FxInfoPack.staticPack.velLaunchAngle = setAngle;
					FxInfoPack.staticPack.decelSpeed = 0.001f;
					FxInfoPack.staticPack.speedAdd = 0.02f;
					FxInfoPack.staticPack.speedMin = 0.3f;
					FxInfoPack.staticPack.launchAngleIsVel = true;
					FxInfoPack.staticPack.newIdleAnimIndex = 17;
					FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
					FxInfoPack.staticPack.spinSpeedMin = 0.01f;
					FxInfoPack.staticPack.playSpeed = 2f;
					FxInfoPack.staticPack.lifetime = 500f;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.startScale = 2f;
					FxInfoPack.staticPack.endScale = 2f;
					FxChunksGeneralBig.LaunchGroupSpread(1);
					// The second chunk reuses the first chunk's settings, since the pack is not
					// cleared in between, and changes only position, direction and a dark grey
					// tint.
					float col = 0.2f;
					setAngle = (float)CalnoLioBase.Rand.NextDouble() * 360f;
					PigGameObj.scrapVec1.set(16f, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(setAngle));
					FxInfoPack.staticPack.startPos.set(pos);
					FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
					FxInfoPack.staticPack.velLaunchAngle = setAngle;
					FxInfoPack.staticPack.newRed = col;
					FxInfoPack.staticPack.newGreen = col;
					FxInfoPack.staticPack.newBlue = col;
					FxChunksGeneralBig.LaunchGroupSpread(1);
				}
			}
		}
	}

	/// <summary>
	/// Left empty so the overlay casts no shadow of its own.
	/// </summary>
	public override void DrawPartShadow() {
	}

	public override void DrawPart() {
		if (headSegment.GetTailAttack() && allowFrame) {
			base.DrawPart();
		}
	}
}
