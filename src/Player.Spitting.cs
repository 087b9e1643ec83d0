/*
 * Drives the player's spitting and barfing. SpitBallIntentional is the input entry point: it
 * picks, in priority order, a held ball, then fire, barf or gas burps, then a spit from the ball
 * count, and otherwise a gag. SpitBall does the work: it probes for a wall ahead, sets
 * barfTargetPos, releases the held ball or launches tennis, spike or bomb balls, and spawns barf
 * effects. Most methods share the static scratch vectors scrapVec1, scrapVec2, lineStartPos and
 * lineEndPos and the single FxInfoPack.staticPack, so each effect is set up and launched before
 * the next one is configured. MakeBarfDecal is handed to FxDecalMaker as a callback.
 */
using UnityEngine;

public partial class Player : AnimSpriteObj
{
	public void MakeSmallBarfDecal()
	{
		// Clearing first matters because staticPack keeps whatever the previous effect left in it.
		FxInfoPack.staticPack.Clear();
		// Offset of twice the head's half width along the head's facing, so the decal appears in
		// front of the mouth rather than at the head centre.
		PigGameObj.scrapVec1.set(2f * pigHead.hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(pigHead.angle));
		FxInfoPack.staticPack.startPos.set(pigHead.pos);
		FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.spawnRangeX = 5f;
		FxInfoPack.staticPack.spawnRangeY = 5f;
		// Next(360) gives a whole number of degrees from 0 to 359, used for both the drift
		// direction and the sprite rotation.
		float randAngle = CalnoLioBase.Rand.Next(360);
		FxInfoPack.staticPack.velLaunchAngle = randAngle;
		FxInfoPack.staticPack.launchAngle = randAngle;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = true;
		float shadeMin = 0.65f;
		float shadeRange = 0.35f;
		// Grey level falls in [0.65, 1.0); for example, NextDouble 0.5 gives 0.65 + 0.175 = 0.825
		// for all three channels.
		float shade = shadeMin + (float)CalnoLioBase.Rand.NextDouble() * shadeRange;
		FxInfoPack.staticPack.newRed = shade;
		FxInfoPack.staticPack.newGreen = shade;
		FxInfoPack.staticPack.newBlue = shade;
		FxInfoPack.staticPack.newAlpha = 0.6f;
		// Scale falls in [0.5, 1.5); with 1.0 the decal grows from 0.6 to 1.0 and gets Y scale
		// arguments 0.4 and 1.0.
		float decalScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
		FxInfoPack.staticPack.startScale = decalScale * 0.6f;
		FxInfoPack.staticPack.endScale = decalScale;
		FxInfoPack.staticPack.SetScaleY(0.4f * decalScale, decalScale);
		FxInfoPack.staticPack.fxType = 3;
		FxInfoPack.staticPack.lifetime = 10000f;
		// 150 / 10000 = 0.015.
		FxInfoPack.staticPack.lifetimeScaleMod = 150f / FxInfoPack.staticPack.lifetime;
		FxInfoPack.staticPack.renderMode = 0;
		FxDecalsGeneral.LaunchNew();
	}

	/// <summary>
	/// Blast radius is 3 plus extraDist, so SpitBallIntentional's extraDist of 2 gives 5. Confetti
	/// mode uses blast type 4 and its own decal and returns early, so the barf decal is made only
	/// on the normal path and only when the barf option is above the least setting.
	/// </summary>
	private void BarfOnThings(Vec2 newPos, int extraDist)
	{
		if (confettiBarf)
		{
			Explosion.LaunchObj(this, newPos, 3f + (float)extraDist, 4, false);
			MakeSmallConfettiDecal(extraDist);
			return;
		}
		Explosion.LaunchObj(this, newPos, 3f + (float)extraDist, 3, false);
		if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
		{
			MakeSmallBarfDecal();
		}
	}

	private void GhostPosTest(WallGhostBlock testGhost)
	{
		// The test is a 32-unit square around the player, not a circle: both axis distances must
		// be within 32.
		PigGameObj.scrapVec1.set(Mathf.Abs(testGhost.pos.x - pos.x), Mathf.Abs(testGhost.pos.y - pos.y));
		if (PigGameObj.scrapVec1.x <= 32f && PigGameObj.scrapVec1.y <= 32f)
		{
			// A ghost this close is put on cooldown and the player's sub-state is cleared.
			testGhost.SetState(WallGhostBlock.STATE_COOLDOWN);
			SetSubState(STATE_NONE);
		}
	}

	private bool BarfBurp()
	{
		// The auto-burp timer restarts even when nothing is left to burp.
		autoBurpTimer.reset(gasShortTime);
		// With nothing stored, the counter is clamped at zero and the flag cleared, and false
		// tells the caller no burp happened.
		if (barfSize <= 0)
		{
			barfSize = 0;
			isBarfy = false;
			return false;
		}
		// Spending the last unit still burps: barfSize 1 becomes 0 and clears isBarfy, but the
		// sound, bubbles and effects still play and the method returns true.
		barfSize--;
		if (barfSize <= 0)
		{
			barfSize = 0;
			isBarfy = false;
		}
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
			LaunchBurpBubbles(2);
		}
		BarfEffects();
		return true;
	}

	private bool GasBurp()
	{
		// Gas burps only when no ball is held, or when the held ball is gummy; otherwise nothing
		// changes and false is returned.
		if (ballCapturedObj == null || isGummy)
		{
			autoBurpTimer.reset(gasShortTime);
			if (gasSize <= 0)
			{
				gasSize = 0;
				isGassy = false;
				return false;
			}
			gasSize--;
			if (gasSize <= 0)
			{
				gasSize = 0;
				isGassy = false;
			}
			// A gummy held ball spends a gas unit and is spat out in scrapVec2's direction instead
			// of the pig burping, and the method reports false.
			if (ballCapturedObj != null && isGummy)
			{
				PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
				ballCapturedObj.SpitBall(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, this, false);
				return false;
			}
			else
			{
				pigHead.DoBurping();
				if (MidGame.staticMidGame.LevelGameplayRunning())
				{
					PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
					LaunchBurpBubbles(2);
				}
			}
			return true;
		}
		return false;
	}

	private bool FireBurp()
	{
		// Same flow as GasBurp, but it spends fireSize and restarts fireBurpTimer with no argument
		// instead of the auto-burp timer.
		if (ballCapturedObj == null || isGummy)
		{
			fireBurpTimer.reset();
			if (fireSize <= 0)
			{
				fireSize = 0;
				isFirey = false;
				return false;
			}
			fireSize--;
			if (fireSize <= 0)
			{
				fireSize = 0;
				isFirey = false;
			}
			if (ballCapturedObj != null && isGummy)
			{
				PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
				ballCapturedObj.SpitBall(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, this, false);
				return false;
			}
			else
			{
				pigHead.DoBurping();
				if (MidGame.staticMidGame.LevelGameplayRunning())
				{
					PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
					LaunchBurpBubbles(2);
				}
			}
			return true;
		}
		return false;
	}

	private void SpitShakeHelper(float shakeMag)
	{
		// For shakeMag 1 the shake call gets 170 and 4.
		PigGameBase.camera2D.CameraShake(shakeMag * 120f + 50f, 2f * shakeMag + 2f);
		// Recoil of -(20 + shakeMag) along the player's own angle (not the head's), so shakeMag 1
		// pushes the camera 21 units backwards from the facing.
		float magnitude = 0f - (20f + shakeMag);
		PigGameObj.scrapVec2.set(magnitude, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angle));
		// Camera recoil is applied only outside multiplayer, while the shake above always happens.
		if (!MidGame.MultiplayerActive())
		{
			PigGameBase.camera2D.CameraRecoil(PigGameObj.scrapVec2);
		}
	}

	public bool SpitBallIntentional()
	{
		bool result = true;
		if (MidGame.GetCurrentGameMode().CanSpit())
		{
			// Marks this spit as intentional; SpitBall reads realBarfing to decide whether extra
			// chunk types are added to the barf effects.
			realBarfing = false;
			// A held ball takes priority over any stored fire, barf or gas, and those are checked
			// in that order.
			if (ballCapturedObj != null)
			{
				if (SpitBall(0f, true, false))
				{
					SpitShakeHelper(1f);
					PigGameObj.PlaySoundBarf(MidGame.SPIT_BALL_SOUND);
				}
			}
			else if (isFirey)
			{
				FireBurp();
			}
			else if (isBarfy)
			{
				BarfBurp();
			}
			else if (isGassy)
			{
				GasBurp();
			}
			else
			{
				// If balls exist but SpitBall refuses (head not ready, or ghosting), control falls
				// through to the gag sound below and the method returns false.
				if (BallsToBarf())
				{
					if (SpitBall(0f, bigBall: false, spitForced: false))
					{
						BarfOnThings(barfTargetPos, 2);
						SpitShakeHelper(1f);
						PigGameObj.PlaySoundBarf(MidGame.SPIT_BALL_SOUND);
						// Spitting while already in STATE_BARF either ends barfing when the count
						// reaches zero or restarts the state timer to keep it going; from any
						// other state it enters STATE_BARFING.
						if (currentState == STATE_BARF)
						{
							if (ballCount <= 0)
							{
								SetState(STATE_IDLE);
								pigHead.Reset();
							}
							else
							{
								currentStateTime = 0f;
								pigHead.ResetHeadTargetSize();
							}
						}
						else
						{
							SetState(STATE_BARFING);
						}
						return result;
					}
				}
				else
				{
					// With no balls, spike balls and a single barf bomb can still be launched from
					// the mouth; the bomb is given SetAsBarfBomb(0).
					if (barfsSpikeballs)
					{
						// This local hides the player's angle field; it holds the head's angle.
						float angle = pigHead.angle;
						PigGameObj.scrapVec1.set(pigHead.scale.x * pigHead.hitWidthHalf, 0f);
						MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
						PigGameObj.scrapVec1.add(pos);
						PigGameObj.scrapVec2.set(1f, 0f);
						MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angle));
						SpikeBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, angle, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 8, this);
					}
					if (barfBombs > 0)
					{
						float bombAngle = pigHead.angle;
						PigGameObj.scrapVec1.set(pigHead.scale.x * pigHead.hitWidthHalf, 0f);
						MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(bombAngle));
						PigGameObj.scrapVec1.add(pos);
						PigGameObj.scrapVec2.set(1f, 0f);
						MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(bombAngle));
						BombBall bombBall = BombBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0f, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 12, this);
						if (bombBall != null)
						{
							bombBall.SetAsBarfBomb(0);
						}
					}
				}
				int soundId = MidGame.PIG_BOW_GAG_READY_SOUND2;
				long soundHandle = PigGameObj.PlaySoundBarf(soundId, 1f);
				// A zero handle means no sound instance was returned, so the pitch is only set on
				// a real handle.
				if (soundHandle != 0L)
				{
					// Pitch varies between 0.9 and 1.05 so repeated gags do not sound identical.
					float pitch = 0.9f + 0.15f * (float)CalnoLioBase.Rand.NextDouble();
					MidGame.soundManager.setSoundPitch(soundId, soundHandle, pitch);
				}
				BarfEffects();
				result = false;
			}
		}
		return result;
	}

	public bool BallsToBarf()
	{
		// A held ball counts as something to barf even when ballCount is zero.
		return ballCount > 0 || ballCapturedObj != null;
	}

	public void BallOnWrongTarget(PigGameObj checkObj)
	{
		MidGame.GetCurrentGameMode().BallOnWrongTarget(this, checkObj);
	}

	private void CheckSpitForward()
	{
		// Assumes the way is clear and only turns it off on a wall hit; faceInWall is only ever
		// set here, not cleared.
		canBarfForward = true;
		float angle = pigHead.angle;
		// The probe starts at the head's edge along its facing (scrapVec1 offset, scrapVec2 unit
		// direction).
		PigGameObj.scrapVec1.set(pigHead.hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.scrapVec2.set(1f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angle));
		PigGameObj.lineStartPos.set(PigGameObj.scrapVec1);
		PigGameObj.lineStartPos.add(pigHead.pos);
		// The probe reaches the body half width plus spitBallTestDist beyond the mouth.
		float testDist = hitWidthHalf + spitBallTestDist;
		PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x + testDist * PigGameObj.scrapVec2.x, PigGameObj.lineStartPos.y + testDist * PigGameObj.scrapVec2.y);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0f);
		// 262144 is 512 squared; the same static limit is set before the wall probe in SpitBall.
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;
		if (MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, PLAYER_GHOST_SOLID_COLL | 4, 8, -1, -1, -1) != null)
		{
			canBarfForward = false;
			faceInWall = true;
		}
	}

	public void MakeBarfDecal(FxDecalMaker makerObj)
	{
		// Barf decals are skipped entirely in multiplayer, and FinishedNewDecal is then not called
		// on the maker either.
		if (MidGame.MultiplayerActive())
		{
			return;
		}
		FxInfoPack.staticPack.Clear();
		// Jitters the maker's own position, so the offset carries over into its later calls.
		MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 10f);
		makerObj.pos.add(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.set(makerObj.pos);
		PigGameObj.scrapVec2.set(makerObj.vel);
		makerObj.FindMakeAngle();
		// 57.29578 converts the maker's angle from radians to degrees.
		float decalAngle = 57.29578f * makerObj.angle;
		float lifePercent = makerObj.LifetimePercentDone();
		FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.velLaunchAngle = decalAngle;
		FxInfoPack.staticPack.launchAngle = decalAngle;
		// The angle spread widens with the maker's size: sizeInt 2 gives 10 degrees.
		FxInfoPack.staticPack.launchAngleRange = 5f + 2.5f * (float)makerObj.sizeInt;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = true;
		float shadeMin = 0.4f;
		float shadeRange = 0.6f;
		float shade = shadeMin + (float)CalnoLioBase.Rand.NextDouble() * shadeRange;
		FxInfoPack.staticPack.newRed = shade;
		FxInfoPack.staticPack.newGreen = shade;
		FxInfoPack.staticPack.newBlue = shade;
		// Opacity tracks how far the maker has travelled: lifePercent 0 gives 0.1, 1 gives 1.0.
		FxInfoPack.staticPack.newAlpha = 0.9f * lifePercent + 0.1f;
		float scaleMin = 0.5f;
		// Example: lifePercent 0.5 and ballsBarfedFxCount 2 give 0.5 × 2.6 × 0.5 + 0.5 = 1.15.
		float decalScale = lifePercent * (2f + (float)ballsBarfedFxCount * 0.3f) * 0.5f + scaleMin;
		FxInfoPack.staticPack.startScale = decalScale * 0.6f;
		FxInfoPack.staticPack.endScale = decalScale;
		FxInfoPack.staticPack.SetScaleY(0.4f * decalScale, decalScale);
		FxInfoPack.staticPack.fxType = 3;
		FxInfoPack.staticPack.lifetime = barfDecalTimeNormal;
		FxInfoPack.staticPack.lifetimeScaleMod = 150f / FxInfoPack.staticPack.lifetime;
		FxInfoPack.staticPack.renderMode = 0;
		FxDecalsGeneral.LaunchNew();
		// About 95% of the time a second, additive-rendered copy with the additive lifetime is
		// launched from the same pack settings.
		if (CalnoLioBase.Rand.NextDouble() < 0.949999988079071)
		{
			FxInfoPack.staticPack.renderMode = 1;
			FxInfoPack.staticPack.lifetime = barfDecalTimeAdditive;
			FxDecalsGeneral.LaunchNew();
		}
		// A 10% chance, only for makers that make flavor, adds a white overlay at double scale
		// with animation 21.
		if (CalnoLioBase.Rand.NextDouble() < 0.10000000149011612 && makerObj.makesFlavor)
		{
			decalScale *= 2f;
			shade = 1f;
			FxInfoPack.staticPack.newRed = shade;
			FxInfoPack.staticPack.newGreen = shade;
			FxInfoPack.staticPack.newBlue = shade;
			FxInfoPack.staticPack.newAlpha = 0.3f * lifePercent + 0.7f;
			FxInfoPack.staticPack.startScale = decalScale * 0.6f;
			FxInfoPack.staticPack.endScale = decalScale;
			FxInfoPack.staticPack.renderMode = 0;
			FxInfoPack.staticPack.newIdleAnimIndex = 21;
			FxInfoPack.staticPack.lifetime = barfDecalTimeAdditive;
			FxDecalsGeneral.LaunchNew();
		}
		makerObj.FinishedNewDecal();
	}

	private bool SpitBall(float angleOfs, bool bigBall, bool spitForced)
	{
		// Spitting needs something to barf, a head ready to spit (or a forced spit) and no
		// ghosting sub-state; otherwise false is returned and nothing changes.
		if (BallsToBarf() && (pigHead.CanSpitBall() || spitForced) && subState != SUB_STATE_GHOSTING)
		{
			currentLevel.RefreshBallCount();
			// Resetting sickCount means BarfingActive is then driven only by the barfing states.
			sickCount = 0;
			float spitAngle = pigHead.angle + angleOfs;
			pigHead.SpitBall(bigBall);
			// The squish only starts when none is in progress; it grows with the count, capped at
			// 0.6, so 20 balls give 1.0 → 0.6 and a Y squish of 2.6.
			if (squishY == 0f)
			{
				float squishExtra = (float)ballCount * 0.05f;
				float squishMax = 0.6f;
				if (squishExtra > squishMax)
				{
					squishExtra = squishMax;
				}
				StartSquishInY(2f + squishExtra, 0.55f);
				StartSquishInX(-1f, 0.8f);
			}
			// scrapVec1 becomes the mouth offset from the head centre and scrapVec2 the unit spit
			// direction; both are used for the rest of the method.
			PigGameObj.scrapVec1.set(pigHead.scale.x * pigHead.hitWidthHalf, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(spitAngle));
			PigGameObj.scrapVec2.set(1f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(spitAngle));
			if (ballCapturedObj != null)
			{
				ballCapturedObj.SetSafeSpawnPos(pos);
			}
			PigGameObj.lineStartPos.set(PigGameObj.scrapVec1);
			PigGameObj.lineStartPos.add(pigHead.pos);
			float testDist = hitWidthHalf + spitBallTestDist;
			PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x + testDist * PigGameObj.scrapVec2.x, PigGameObj.lineStartPos.y + testDist * PigGameObj.scrapVec2.y);
			LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;
			PigGameObj wallHit = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, PLAYER_GHOST_SOLID_COLL | 4, 8, -1, -1, -1);
			// When nothing is hit, canBarfForward keeps the value left by CheckSpitForward or an
			// earlier spit.
			if (wallHit != null)
			{
				// A held ball that can be shot into the hit object is wall-tested and still spat
				// forward.
				if (ballCapturedObj != null && ballCapturedObj.CanShootInsideObj(wallHit))
				{
					ballCapturedObj.TestWalls();
					canBarfForward = true;
				}
				else
				{
					canBarfForward = false;
				}
			}
			// A blocked spit starts at the body position; a clear one starts at the mouth (head
			// position plus the offset).
			if (!canBarfForward)
			{
				PigGameObj.scrapVec1.set(pos);
			}
			else
			{
				PigGameObj.scrapVec1.add(pigHead.pos);
			}
			barfTargetPos.set(PigGameObj.scrapVec1);
			// A forced spit of a gummy ball pops a classType 818 ball (it is cast to
			// BubbleGumBall); any other type simply stops being gummy.
			if (isGummy && ballCapturedObj != null && spitForced)
			{
				if (ballCapturedObj.classType == 818)
				{
					BubbleGumBall bubbleGumBall = (BubbleGumBall)ballCapturedObj;
					bubbleGumBall.PopFromForce();
				}
				else
				{
					isGummy = false;
				}
			}
			if (ballCapturedObj != null)
			{
				ballCapturedObj.canSpitForward = canBarfForward;
				// A gummy ball is launched but not disconnected, and false is returned.
				if (isGummy)
				{
					ballCapturedObj.SpitBall(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, this, spitForced);
					return false;
				}
				if (!canBarfForward)
				{
					ballCapturedObj.pos.set(PigGameObj.scrapVec1);
				}
				if (ballCapturedObj.classType == 809)
				{
					// Scans the last-bombs timers and stops at the first ready one, resetting it;
					// the count is that timer's index plus one, or the array length if none is
					// ready. Example: timers [not ready, ready, …] give 2.
					int bombsInWindow = 0;
					for (int i = 0; i < last3Bombs.Length; i++)
					{
						if (last3Bombs[i].isReady())
						{
							last3Bombs[i].reset();
							bombsInWindow++;
							break;
						}
						bombsInWindow++;
					}
					if (MidGame.staticMidGame.SinglePlayerNotEditor())
					{
						EventsManager.TriggerStatEvent(EventName.SpitBombs1Sec, bombsInWindow);
					}
				}
				// The classType 813 ball is cast to DartBall and may trigger the achievement only
				// while dartAchiTimer is still running.
				if (ballCapturedObj.classType == 813 && !dartAchiTimer.isReady())
				{
					DartBall dartBall = (DartBall)ballCapturedObj;
					dartBall.canTriggerAchievement = true;
				}
				ballCapturedObj.SpitBall(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, this, spitForced);
				DisconnectCapturedBall();
			}
			else
			{
				if (barfBombs > 0)
				{
					// A single barf bomb gets size 1 and no extra balls are taken here; the usual
					// one ball is taken at the end.
					if (barfBombs == 1)
					{
						BombBall bombBall = BombBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0f, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 12, this);
						bombBall.SetAsBarfBomb(barfBombs);
					}
					else
					{
						// Takes one ball per bomb level, then launches a bomb of full size. If the
						// balls run out at step k, a bomb of size k is launched instead and one
						// ball is given back to balance the decrement below. Example: barfBombs 3
						// and ballCount 2 leave 0 balls and a size-2 bomb; with ballCount 5, 3
						// balls go in the loop and 1 below, leaving 1.
						bool launchedFull = true;
						int bombSize = 1;
						for (int k = 0; k <= barfBombs; k++)
						{
							if (k == barfBombs)
							{
								BombBall fullBomb = BombBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0f, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 12, this);
								fullBomb.SetAsBarfBomb(barfBombs);
								break;
							}
							if (!BallsToBarf())
							{
								launchedFull = false;
								bombSize = k;
								ballCount++;
								UpdateBallCount();
								MidGame.playerProgress.YellowBallCountAdd(1);
								break;
							}
							ballCount--;
							UpdateBallCount();
							MidGame.playerProgress.YellowBallCountAdd(-1);
						}
						if (!launchedFull)
						{
							BombBall partialBomb = BombBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0f, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 12, this);
							partialBomb.SetAsBarfBomb(bombSize);
						}
					}
				}
				else if (ballCount > 0)
				{
					// The confetti mode is passed to the tennis ball as 0 rather than 1.
					pigSymbol.TriggerGrow(grow: false);
					TennisBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, spitAngle, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, confettiBarf ? 0 : 1, this);
					if (barfsSpikeballs)
					{
						// The spike ball starts one unit further along the spit direction than the
						// tennis ball.
						SpikeBall.LaunchObj(PigGameObj.scrapVec1.x + PigGameObj.scrapVec2.x, PigGameObj.scrapVec1.y + PigGameObj.scrapVec2.y, spitAngle, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 8, this);
					}
					if (MidGame.staticMidGame.SinglePlayerNotEditor() && !cpuControlled)
					{
						EventsManager.TriggerStatEvent(EventName.BallsBarfed, 1f);
					}
					float goalTimeChange = 0f;
					if (pigDisguise != null)
					{
						// The disguise value is negated, so a disguise that removes goal time
						// makes goalTimeChange negative.
						goalTimeChange = 0f - pigDisguise.GetBarfingRemovesGoalTime();
					}
					// Goal time is changed, with its effects, only outside the map.
					if (!MidGame.MapActive() && goalTimeChange != 0f)
					{
						MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 16f);
						PigGameObj.scrapVec1.add(pos);
						MakeTimeEffects(pos, goalTimeChange);
						MidGame.GetCurrentGameMode().addLevelGoalTime(goalTimeChange);
					}
				}
				if (confettiBarf)
				{
					SpawnConfetti(5, false);
				}
				else if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
				{
					bool singlePlayer = !MidGame.MultiplayerActive();
					bool realBarf = realBarfing;
					PigGameObj.scrapVec1.set(pigHead.pos);
					PigGameObj.lineStartPos.set(PigGameObj.scrapVec1);
					PigGameObj.lineEndPos.set(PigGameObj.scrapVec1);
					// Start and end are both the head position, so this checks for a floor object
					// under the head; floors with flag 0x8000 get no puddle or decal makers.
					PigGameObj floorHit = MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, 25, -1, -1);
					if (floorHit != null && (floorHit.classFlags & 0x8000) == 0)
					{
						// One or two decal makers.
						int makerCount = CalnoLioBase.Rand.Next(2) + 1;
						float spreadAngle = 30f;
						float spreadStep = 60f;
						float maxDist = 300f;
						for (int l = 0; l < makerCount; l++)
						{
							PigGameObj.lineStartPos.set(PigGameObj.scrapVec2);
							PigGameObj.lineStartPos.multiply(1f);
							// The spread window widens per maker: the first is offset within ±15
							// degrees, the second within ±45.
							float offsetAngle = (float)CalnoLioBase.Rand.NextDouble() * spreadAngle - 0.5f * spreadAngle;
							MathHelp.RotateVector(PigGameObj.lineStartPos, 0.017453292f * offsetAngle);
							float makerDist = 30f + 30f * (float)CalnoLioBase.Rand.NextDouble();
							// Above 3 balls the throw is longer and grows with the count: with 10
							// balls it can reach 40 + 40 + 50 = 130; 300 is the cap.
							if (ballCount > 3)
							{
								makerDist = 40f + 40f * (float)CalnoLioBase.Rand.NextDouble() + (float)ballCount * 5f * (float)CalnoLioBase.Rand.NextDouble();
							}
							if (makerDist > maxDist)
							{
								makerDist = maxDist;
							}
							// Makers are launched only at the barf setting above SOME;
							// MakeBarfDecal is their callback.
							if (MidGame.barfOption > MidGame.BARF_OPTION_SOME)
							{
								FxDecalMaker.LaunchObj(PigGameObj.scrapVec1, PigGameObj.lineStartPos, makerDist * 5f, l, ballsBarfedFxCount, realBarf, MakeBarfDecal);
							}
							spreadAngle += spreadStep;
						}
						FxInfoPack.staticPack.Clear();
						FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
						// Puddle distance grows 12 units per barfed-effects count; puddle scale
						// with count 2 is (1.5 + 0.6) × 0.5 = 1.05.
						float puddleDist = 16f + 10f * (float)CalnoLioBase.Rand.NextDouble() + (float)ballsBarfedFxCount * 12f;
						FxInfoPack.staticPack.startPos.multiply(puddleDist);
						FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
						FxInfoPack.staticPack.speedMin = 0.6f;
						FxInfoPack.staticPack.decelSpeed = 0.01f;
						FxInfoPack.staticPack.velLaunchAngle = spitAngle;
						FxInfoPack.staticPack.launchAngle = spitAngle;
						FxInfoPack.staticPack.launchAngleRange = 5f + 2.5f * (float)ballsBarfedFxCount;
						FxInfoPack.staticPack.newIdleAnimIndex = 19;
						FxInfoPack.staticPack.newLoopingAnim = false;
						FxInfoPack.staticPack.randomizeFrame = true;
						float shadeMin = 0.5f;
						float shadeRange = 0.5f;
						float shade = shadeMin + (float)CalnoLioBase.Rand.NextDouble() * shadeRange;
						FxInfoPack.staticPack.newRed = shade;
						FxInfoPack.staticPack.newGreen = shade;
						FxInfoPack.staticPack.newBlue = shade;
						float puddleScale = (1.5f + (float)ballsBarfedFxCount * 0.3f) * 0.5f;
						FxInfoPack.staticPack.startScale = 0.6f;
						FxInfoPack.staticPack.endScale = puddleScale;
						FxInfoPack.staticPack.SetScaleY(0.4f * puddleScale, puddleScale);
						FxInfoPack.staticPack.fxType = 3;
						FxInfoPack.staticPack.lifetime = barfDecalTimeNormal;
						FxInfoPack.staticPack.lifetimeScaleMod = 150f / FxInfoPack.staticPack.lifetime;
						FxInfoPack.staticPack.renderMode = 0;
						FxDecalsGeneral.LaunchNew();
						// The additive pass reuses every other pack setting from the normal
						// puddle.
						FxInfoPack.staticPack.lifetime = barfDecalTimeAdditive;
						FxInfoPack.staticPack.renderMode = 1;
						FxDecalsGeneral.LaunchNew();
					}
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
					float chunkDist = 20f + 10f * (float)CalnoLioBase.Rand.NextDouble();
					FxInfoPack.staticPack.startPos.multiply(chunkDist);
					FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
					FxInfoPack.staticPack.speedAdd = 0.9f;
					FxInfoPack.staticPack.speedMin = 0.2f;
					FxInfoPack.staticPack.decelSpeed = 0.0009f;
					FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
					FxInfoPack.staticPack.spinSpeedMin = 0.05f;
					FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
					FxInfoPack.staticPack.velLaunchAngle = pigHead.angle;
					FxInfoPack.staticPack.launchAngleRange = 90f;
					FxInfoPack.staticPack.newIdleAnimIndex = 23;
					FxInfoPack.staticPack.playSpeed = 0.1f;
					FxInfoPack.staticPack.newLoopingAnim = true;
					FxInfoPack.staticPack.randomizeFrame = true;
					FxInfoPack.staticPack.startScale = 1.5f + (float)ballsBarfedFxCount * 0.05f;
					FxInfoPack.staticPack.endScale = 0f;
					// Chunks live 2000 in single player and 800 in multiplayer.
					FxInfoPack.staticPack.lifetime = ((!singlePlayer) ? 800f : 2000f);
					FxInfoPack.staticPack.speedAddZ = 0.7f;
					FxInfoPack.staticPack.speedMinZ = 0.5f;
					FxInfoPack.staticPack.zPercentJump = 0.35f;
					// Intentional spits clear realBarfing, so only real barfs add the extra
					// animation 72 group of 1 + count/2 chunks (count 3 gives 2, by integer
					// division).
					if (realBarf)
					{
						FxChunksGeneral.LaunchGroupSpread(2 + ballsBarfedFxCount);
						FxInfoPack.staticPack.newIdleAnimIndex = 72;
						FxChunksGeneral.LaunchGroupSpread(1 + ballsBarfedFxCount / 2);
					}
					else
					{
						FxChunksGeneral.LaunchGroupSpread(2 + ballsBarfedFxCount);
					}
					FxInfoPack.staticPack.speedAddZ = 0f;
					FxInfoPack.staticPack.speedMinZ = 0f;
					FxInfoPack.staticPack.zPercentJump = 0f;
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
					float bigChunkDist = 20f + 10f * (float)CalnoLioBase.Rand.NextDouble();
					FxInfoPack.staticPack.startPos.multiply(bigChunkDist);
					FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
					FxInfoPack.staticPack.speedAdd = 0.3f;
					FxInfoPack.staticPack.speedMin = 0.1f;
					FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
					FxInfoPack.staticPack.spinSpeedMin = 0.05f;
					FxInfoPack.staticPack.decelSpeed = 0.001f;
					FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
					FxInfoPack.staticPack.velLaunchAngle = pigHead.angle;
					FxInfoPack.staticPack.launchAngleRange = 90f;
					FxInfoPack.staticPack.newIdleAnimIndex = 5;
					FxInfoPack.staticPack.playSpeed = 0.1f;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.randomizeFrame = true;
					FxInfoPack.staticPack.endScale = 0.5f;
					FxInfoPack.staticPack.lifetime = ((!singlePlayer) ? 1000f : 3000f);
					// Two passes of 2 + count big chunks, the second narrowed to 40 degrees; per
					// chunk, one random value sets scale from 1 up to 1 + (2 + count) × 0.25 and
					// lifetime from 1000 to 2000. For count 2 and a random value of 1 that gives
					// scale 2.
					int bigChunkCount = 2 + ballsBarfedFxCount;
					for (int m = 0; m < bigChunkCount; m++)
					{
						FxInfoPack.staticPack.decelSpeed = 0.0007f;
						FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
						float chunkRand = (float)CalnoLioBase.Rand.NextDouble();
						FxInfoPack.staticPack.startScale = chunkRand * (2f + (float)ballsBarfedFxCount) * 0.25f + 1f;
						FxInfoPack.staticPack.lifetime = 1000f + 1000f * chunkRand;
						FxInfoPack.staticPack.speedMin = 0.2f - chunkRand * 0.1f;
						FxInfoPack.staticPack.speedAdd = 0.7f - chunkRand * 0.3f;
						// For real barfs about 40% of big chunks use animation 15 instead of 5.
						if (realBarf && CalnoLioBase.Rand.NextDouble() < 0.4f)
						{
							FxInfoPack.staticPack.newIdleAnimIndex = 15;
							FxChunksGeneralBig.LaunchGroupSpread(1);
						}
						else
						{
							FxInfoPack.staticPack.newIdleAnimIndex = 5;
							FxChunksGeneralBig.LaunchGroupSpread(1);
						}
					}
					FxInfoPack.staticPack.launchAngleRange = 40f;
					bigChunkCount = 2 + ballsBarfedFxCount;
					for (int n = 0; n < bigChunkCount; n++)
					{
						FxInfoPack.staticPack.decelSpeed = 0.0005f;
						FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
						float chunkRand = (float)CalnoLioBase.Rand.NextDouble();
						FxInfoPack.staticPack.startScale = chunkRand * (2f + (float)ballsBarfedFxCount) * 0.25f + 1f;
						// In multiplayer, second-pass chunks use a fixed 600 lifetime.
						FxInfoPack.staticPack.lifetime = (singlePlayer ? (1000f + 1000f * chunkRand) : 600f);
						FxInfoPack.staticPack.speedMin = 0.4f - chunkRand * 0.3f;
						FxInfoPack.staticPack.speedAdd = 0.4f - chunkRand * 0.1f;
						if (realBarf && CalnoLioBase.Rand.NextDouble() < 0.4f)
						{
							FxInfoPack.staticPack.newIdleAnimIndex = 15;
							FxChunksGeneralBig.LaunchGroupSpread(1);
						}
						else
						{
							FxInfoPack.staticPack.newIdleAnimIndex = 5;
							FxChunksGeneralBig.LaunchGroupSpread(1);
						}
					}
				}
				// Each spit without a held ball takes one ball, with progress kept in step.
				if (ballCount > 0)
				{
					ballCount--;
					UpdateBallCount();
					MidGame.playerProgress.YellowBallCountAdd(-1);
				}
			}
			// The arrow is turned off once the shortfall exceeds ArrowOnAt: goal 20, count 5 and
			// ArrowOnAt 10 give 15 > 10.
			if ((float)(MidGame.GetCurrentGameMode().levelGoal - BallCount()) > (float)ArrowOnAt())
			{
				pigArrow.DeactivateArrow();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only takes a ball when the counted balls are above zero, so the count never goes below
	/// zero.
	/// </summary>
	public void BallStolenByGhost()
	{
		if (ballCount > 0)
		{
			ballCount--;
			UpdateBallCount();
			MidGame.playerProgress.YellowBallCountAdd(-1);
			if ((float)(MidGame.GetCurrentGameMode().levelGoal - BallCount()) > (float)ArrowOnAt())
			{
				pigArrow.DeactivateArrow();
			}
		}
	}

	public int ArrowOnAt()
	{
		// Extra arrows raise the base threshold one for one.
		return ARROW_ON_AT + extraBallArrows;
	}

	private bool SpitAimBall()
	{
		return false;
	}

	public void AddTouchVel(float moreX, float moreY)
	{
		// Touch velocity builds up only while idle; in other states the input is dropped.
		if (currentState == STATE_IDLE)
		{
			touchVel.add(moreX, moreY);
		}
	}

	public bool IsBarfingState()
	{
		// Counts three barf states: STATE_BARF, STATE_BARFING and STATE_STUCK_BARFING.
		return currentState == STATE_BARF || currentState == STATE_BARFING || currentState == STATE_STUCK_BARFING;
	}

	public bool BarfingActive()
	{
		// Also true while sickCount is positive, which SpitBall resets to zero.
		return IsBarfingState() || sickCount > 0;
	}

	public bool TailHurtAngry()
	{
		return currentState == STATE_TAIL_HURT;
	}

	public bool CantBoostAngry()
	{
		return currentState == STATE_MUD_STUCK;
	}

	public bool RevengeAngry()
	{
		return revengeActive || revengeNeeded;
	}
}
