/*
 * A wall fan pushes balls along its facing direction while running, on a timed on/off cycle that
 * boosting players can also toggle. Two state fields drive it: fanState follows the timer, and
 * fanStatePlayer follows bumps and also receives fanState's ON and OFF changes. Each gameplay
 * frame Update advances both clocks. Pushing and particles run only while fanStatePlayer is ON,
 * through FanOnState, DamageTest (a circle broad phase) and BallPushed (a rotated-rectangle test
 * and velocity change). Editor times are stored in seconds, and Launch converts them to
 * milliseconds.
 */
using System.IO;
using UnityEngine;
namespace com.tG.Bout3
{
	public sealed class WallFan : WallBlock
	{
		/// <summary>
		/// Animation indices within spriteAnimSet for turning blades, stopping blades and wind.
		/// </summary>
		protected static int ANIMS_FAN_BLADES_ON = 11;

		protected static int ANIMS_FAN_BLADES_OFF = 12;

		protected static int ANIMS_WIND = 13;

		private static SpriteAnimationSet spriteAnimSet;

		public const int STATE_INIT = 0;

		public const int STATE_IDLE = 1;

		/// <summary>
		/// Direction of the push and of the particles; the sprite angle is this minus 90.
		/// </summary>
		private float topPartAngle = 0f;

		/// <summary>
		/// Fan state values held in fanState and fanStatePlayer. In fanState, -1 marks not yet set,
		/// which SetStateFan always accepts.
		/// </summary>
		public const int STATE_FAN_TURNING_OFF = 0;

		public const int STATE_FAN_OFF = 1;

		public const int STATE_FAN_FIRST_WAIT = 2;

		public const int STATE_FAN_ON = 3;

		private int fanState = 0;

		/// <summary>
		/// Milliseconds in the current fanState; SetStateFan refuses changes before 1000.
		/// </summary>
		private float fanStateTime = 0f;

		private int fanStatePlayer = 0;

		/// <summary>
		/// Milliseconds since the last player-track change; bumps are ignored until it passes 300.
		/// </summary>
		private float fanStateTimePlayer = 0f;

		public float playSpeed = 0.041666668f;

		public float fanSpeed = 2f;

		private Vec2 originTopPart = new Vec2(0.25f, 0.5f);

		private Vec2 fanScale = new Vec2(2f);

		private float fanPosYOfs = -32f;

		private float fanPosXOfs = -24f;

		private int collHitFlags = 49;

		/// <summary>
		/// Length used for fanScale and particle speed and lifetime. Launch copies it from
		/// fanLength, and LengthUpdateTest may shorten it.
		/// </summary>
		private float useFanLength = 1f;

		private static float pushMag = 0.05f;

		private static float spitMod = 0.05f;

		private static float timeMod = 1f;

		private bool startLengthTestNeeded = true;

		/// <summary>
		/// Base size of the push zone in BallPushed; the zone's length grows with fanLength.
		/// </summary>
		private float suctionSize = 15f;

		public static float forwardSuctionRadiusScreen = 32f;

		public Vec2 forwardSuctionPos = new Vec2(0f);

		/// <summary>
		/// Broad-phase distances, of which maxSuckIndex picks 45.
		/// </summary>
		private static float[] forwardSuctionPosDistDefault = new float[]
		{
			15f,
			30f,
			45f,
			60f,
			75f,
			90f
		};

		private int maxSuckIndex = 2;

		private static float suctionBallMag = 0.02f;

		private DelayTimer pushFxTimer = new DelayTimer(300f);

		/// <summary>
		/// onTime, offTime and firstOffsetTime hold seconds as edited until Launch multiplies them
		/// by 1000.
		/// </summary>
		private float onTime = 3f;

		private float offTime = 3f;

		private static float turningOffTime = 300f;

		private float firstOffsetTime = 0f;

		private bool startsOn = true;

		/// <summary>
		/// Edited length in 64-unit steps, kept within 1..20 by the editor methods.
		/// </summary>
		private int fanLength = 1;

		public static int objMax = 300;

		private const int FAN_LENGTH_MAX = 20;

		/// <summary>
		/// Info box slots for the editor fields; the same numbers index infoButtons and
		/// functionNumber below.
		/// </summary>
		public const int EDITOR_ON_TIME = 8;

		public const int EDITOR_FIRST_OFFSET_TIME = 9;

		public const int EDITOR_STARTS_ON = 10;

		public const int EDITOR_FAN_LEN = 11;

		public const int EDITOR_OFF_TIME = 12;

		/// <summary>
		/// Labels in the order used to save, load and build info boxes.
		/// </summary>
		private static string[] editorNames = new string[]
		{
			"On Seconds",
			"First Offset Seconds",
			"Starts On",
			"Fan Length",
			"Off Seconds"
		};

		public WallFan() : base()
		{
			this.cellWidth = 32;
			this.cellHeight = 32;
			this.hitWidthHalf = 16f;
			this.hitHeightHalf = 16f;
			this.worldType = 7;
			this.collFlags = 7;
			this.classType = 74;
			this.drawOffsetY = 64f;
			this.editorSinglePlacement = true;
			this.editorCanRotate = true;
			this.cancelsBoostOnTouch = true;
		}

		public static void StaticLoad()
		{
			if (WallFan.spriteAnimSet == null)
			{
				WallFan.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
				// Blade animations use 48x48 frames; the wind animation uses 32x16 frames at (416,
				// 336).
				int singleSpriteWidth = 48;
				int singleSpriteHeight = 48;
				WallFan.spriteAnimSet.InitAnimData(WallFan.ANIMS_FAN_BLADES_ON, true, new Point(1280, 432), 3, singleSpriteWidth, singleSpriteHeight);
				WallFan.spriteAnimSet.InitAnimData(WallFan.ANIMS_FAN_BLADES_OFF, false, new Point(1184, 432), 2, singleSpriteWidth, singleSpriteHeight);
				int singleSpriteWidth2 = 32;
				int singleSpriteHeight2 = 16;
				singleSpriteWidth = singleSpriteWidth2;
				singleSpriteHeight = singleSpriteHeight2;
				WallFan.spriteAnimSet.InitAnimData(WallFan.ANIMS_WIND, true, new Point(13 * singleSpriteWidth2, 21 * singleSpriteHeight2), 1, singleSpriteWidth, singleSpriteHeight);
			}
		}

		public override void LoadContent()
		{
			this.pos.x = 800f;
			this.pos.y = 800f;
			this.scale.set(2f);
			this.origin.set(0.5f);
			this.hitWidthHalf = 16f;
			this.hitHeightHalf = 16f;
			// Half sizes become 32 with scale 2.
			this.hitWidthHalf *= this.scale.x;
			this.hitHeightHalf *= this.scale.x;
		}

		public void Launch(Vec2 spawnPos, float newAngle)
		{
			this.Spawn();
			// Setting -1 lets the first SetStateFan call bypass its 1000 ms guard.
			this.fanState = -1;
			this.currentAnimation = WallFan.spriteAnimSet.NewAnimation(WallFan.ANIMS_FAN_BLADES_OFF, this.animTimePerFrame, this.playSpeed);
			// The animation is built from the stopping blades, then switched to the turning
			// blades.
			this.PlayAnim(WallFan.ANIMS_FAN_BLADES_ON, this.playSpeed);
			this.RandomizeAnimFrame();
			this.pos.set(spawnPos);
			this.topPartAngle = newAngle;
			this.angle = newAngle - 90f;
			this.currentAnimation.CreateSprites(1);
			this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
			this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
			// Passing through INIT to IDLE leaves currentState at IDLE, so the INIT branch in
			// Update does not run for a launched fan.
			this.SetState(WallFan.STATE_INIT);
			this.SetState(WallFan.STATE_IDLE);
			// Converts edited seconds to milliseconds; onTime 3 becomes 3000.
			this.onTime *= 1000f;
			this.offTime *= 1000f;
			this.firstOffsetTime *= 1000f;
			this.useFanLength = (float)this.fanLength;
			// With a positive offset the fan waits in FIRST_WAIT and returns before fanScale is
			// set. Otherwise it starts ON (3) or OFF (1) according to startsOn.
			if ((double)this.firstOffsetTime > 0.0)
			{
				this.SetStateFan(WallFan.STATE_FAN_FIRST_WAIT);
				return;
			}
			this.SetStateFan(this.startsOn ? 3 : 1);
			this.fanScale.set(this.useFanLength * 2f, 2f);
		}

		public static WallFan LaunchObj(Vec2 spawnPos, float newAngle)
		{
			WallFan newObj = new WallFan();
			newObj.LoadContent();
			if (MidGame.CurrentLevel().GetNewWallObj(newObj) < 0)
			{
				return null;
			}
			newObj.Launch(spawnPos, newAngle);
			return newObj;
		}

		public static WallFan LaunchObj(StringReader scanner, bool verbose)
		{
			WallFan newObj = new WallFan();
			newObj.LoadContent();
			if (MidGame.CurrentLevel().GetNewWallObj(newObj) < 0)
			{
				return null;
			}
			newObj.LoadLevelData(scanner, verbose);
			// The loaded angle is passed to Launch as the facing angle, which becomes
			// topPartAngle.
			newObj.Launch(newObj.pos, newObj.angle);
			return newObj;
		}

		public override bool PlayerBumped(Player bumpPlayer)
		{
			// Only boosting bumps toggle the fan, and only after 300 ms in the current player
			// state. ON goes to TURNING_OFF, OFF goes to ON, and TURNING_OFF ignores the bump.
			if (bumpPlayer.IsBoosting())
			{
				if ((double)this.fanStateTimePlayer > 300.0)
				{
					if (this.fanStatePlayer == WallFan.STATE_FAN_ON)
					{
						this.SetStateFanPlayer(WallFan.STATE_FAN_TURNING_OFF);
						if (this.fanStatePlayer == WallFan.STATE_FAN_TURNING_OFF)
						{
							PigGameObj.PlaySound(MidGame.FAN_OFF_SOUND);
						}
					}
					else if (this.fanStatePlayer == WallFan.STATE_FAN_OFF)
					{
						this.SetStateFanPlayer(WallFan.STATE_FAN_ON);
						if (this.fanStatePlayer == WallFan.STATE_FAN_ON)
						{
							PigGameObj.PlaySound(MidGame.FAN_ON_SOUND);
						}
					}
				}
			}
			// The base bump handling runs whether or not the fan toggled.
			return base.PlayerBumped(bumpPlayer);
		}

		public void BallPushed(BallObj ballObj, float timestep)
		{
			bool hitBall = false;
			// Jumping or hidden balls are not pushed.
			if (ballObj.isJumping() || !ballObj.drawOn)
			{
				return;
			}
			// Centre of the push zone lies 30*fanLength+34 units ahead along topPartAngle
			// (suctionSize 15): 64 for length 1, 94 for length 2.
			WallFan.scrapVec1.set(this.suctionSize * 4f * 0.5f * (float)this.fanLength + 34f, 0f);
			MathHelp.RotateVector(WallFan.scrapVec1, MathHelp.toRadians(this.topPartAngle));
			WallFan.scrapVec1.add(this.pos);
			this.forwardSuctionPos.set(WallFan.scrapVec1);
			// The debug outline is drawn 16 longer than the zone that is tested.
			PigGameBase.debugDraw.DrawRect(this.forwardSuctionPos, this.suctionSize * 4f * 0.5f * (float)this.fanLength + 16f, this.suctionSize * 2f, MathHelp.toRadians(this.topPartAngle), 1f, 0f, 1f);
			// The ball is tested as a circle of 0.2 of its half width, so its centre must nearly
			// enter the zone.
			if (CollHelp.RectCircleHit(this.forwardSuctionPos, this.suctionSize * 4f * 0.5f * (float)this.fanLength, this.suctionSize * 2f, MathHelp.toRadians(this.topPartAngle), ballObj.pos, 0.2f * ballObj.hitWidthHalf, true))
			{
				WallFan.scrapVec1.set(33f, 0f);
				MathHelp.RotateVector(WallFan.scrapVec1, MathHelp.toRadians(this.topPartAngle));
				WallFan.scrapVec1.add(this.pos);
				PigGameObj.lineStartPos.set(WallFan.scrapVec1);
				PigGameObj.lineEndPos.set(ballObj.pos);
				hitBall = true;
			}
			if (hitBall)
			{
				WallFan.scrapVec1.set(128f, 0f);
				MathHelp.RotateVector(WallFan.scrapVec1, MathHelp.toRadians(this.topPartAngle));
				WallFan.scrapVec1.add(ballObj.pos);
				PigGameObj.lineEndPos.set(WallFan.scrapVec1);
				PigGameObj.lineStartPos.set(ballObj.pos);
				// The push direction works out to the unit vector along topPartAngle, whatever the
				// ball's position in the zone.
				WallFan.scrapVec1.set(32f, 0f);
				MathHelp.RotateVector(WallFan.scrapVec1, MathHelp.toRadians(this.topPartAngle));
				WallFan.scrapVec1.add(ballObj.pos);
				WallFan.scrapVec2.set(WallFan.scrapVec1);
				WallFan.scrapVec1.set(WallFan.scrapVec2);
				WallFan.scrapVec1.subtract(ballObj.pos);
				if (!WallFan.scrapVec1.isZero())
				{
					// Balls in spit state get an extra 0.05 factor and receive the push as
					// external velocity rather than in vel.
					if (ballObj.InSpitState())
					{
						WallFan.scrapVec1.normalize();
						WallFan.scrapVec1.multiply((WallFan.suctionBallMag * ballObj.SuctionBallMagFan() * WallFan.spitMod * timestep * WallFan.timeMod));
						ballObj.AddExternalVelocity(WallFan.scrapVec1);
					}
					else
					{
						WallFan.scrapVec1.normalize();
						// Per step the push is 0.02 * SuctionBallMagFan * timestep; timestep 16
						// with factor 1 adds 0.32.
						WallFan.scrapVec1.multiply((WallFan.suctionBallMag * ballObj.SuctionBallMagFan() * timestep * WallFan.timeMod));
						ballObj.vel.add(WallFan.scrapVec1);
						if (!ballObj.vel.isZero())
						{
							// Compares squared lengths to avoid a square root, then rescales vel
							// to exactly suckInSpeedMax.
							if (ballObj.vel.length2() > ballObj.suckInSpeedMaxSquared)
							{
								ballObj.vel.normalize();
								ballObj.vel.multiply(ballObj.suckInSpeedMax);
							}
						}
						ballObj.VelocityAdded();
					}
				}
			}
		}

		public override void SetState(int newState)
		{
			this.currentState = newState;
			this.currentStateTime = 0f;
			// Collision is switched on for every state.
			this.CollOn(true);
		}

		public void SetStateFan(int newState)
		{
			// A change is taken only after 1000 ms in the current state, or when leaving
			// FIRST_WAIT or -1. Rejected calls change nothing, and Update retries each frame, so
			// TURNING_OFF ends only once 1000 ms have passed even though its timeout is 300.
			if ((double)this.fanStateTime >= 1000.0 || this.fanState == WallFan.STATE_FAN_FIRST_WAIT || this.fanState == -1)
			{
				this.fanState = newState;
				this.fanStateTime = 0f;
				this.fanScale.set(2f, 1f);
				switch (newState)
				{
					case WallFan.STATE_FAN_OFF:
					{
						// ON and OFF are copied to the player track, but TURNING_OFF is not, so
						// pushing continues until the timer reaches OFF.
						this.fanStatePlayer = this.fanState;
						this.PlayAnim(WallFan.ANIMS_FAN_BLADES_OFF, this.fanSpeed);
						// StopAnim holds the blades still.
						this.StopAnim();
						break;
					}
					case WallFan.STATE_FAN_TURNING_OFF:
					{
						this.PlayAnim(WallFan.ANIMS_FAN_BLADES_OFF, this.fanSpeed);
						break;
					}
					case WallFan.STATE_FAN_ON:
					{
						this.fanStatePlayer = this.fanState;
						this.PlayAnim(WallFan.ANIMS_FAN_BLADES_ON, this.fanSpeed);
						break;
					}
				}
			}
		}

		public void SetStateFanPlayer(int newState)
		{
			// No time guard here; the 300 ms bump debounce lives in PlayerBumped.
			this.fanStatePlayer = newState;
			this.fanStateTimePlayer = 0f;
			this.fanScale.set(2f, 1f);
			switch (newState)
			{
				case WallFan.STATE_FAN_OFF:
				{
					this.PlayAnim(WallFan.ANIMS_FAN_BLADES_OFF, this.fanSpeed);
					this.StopAnim();
					break;
				}
				case WallFan.STATE_FAN_TURNING_OFF:
				{
					this.PlayAnim(WallFan.ANIMS_FAN_BLADES_OFF, this.fanSpeed);
					break;
				}
				case WallFan.STATE_FAN_ON:
				{
					this.PlayAnim(WallFan.ANIMS_FAN_BLADES_ON, this.fanSpeed);
					break;
				}
			}
		}

		public void ParticleSpawn()
		{
			// Effects are spawned only for fans on screen.
			if (!this.OnScreen())
			{
				return;
			}
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos);
			// startPos is reused as a unit vector, scaled to 5–15 units, rotated to the facing
			// direction and moved to pos.
			FxInfoPack.staticPack.startPos.set(1f, 0f);
			float particlePosAdd = 5f + 10f * (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startPos.multiply(particlePosAdd);
			MathHelp.RotateVector(FxInfoPack.staticPack.startPos, MathHelp.toRadians(this.topPartAngle));
			FxInfoPack.staticPack.startPos.add(this.pos);
			// Longer fans give faster, longer-lived puffs; useFanLength 1 gives speed add 0.15 and
			// lifetime 250.
			FxInfoPack.staticPack.speedAdd = (float)(0.05 * (double)this.useFanLength + 0.1);
			FxInfoPack.staticPack.speedMin = 0.05f;
			FxInfoPack.staticPack.velLaunchAngle = this.topPartAngle;
			FxInfoPack.staticPack.launchAngleRange = 10f;
			FxInfoPack.staticPack.newIdleAnimIndex = 41;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.startScale = 2f + 4f * (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.endScale = 1f;
			FxInfoPack.staticPack.newAlpha = 0.3f;
			FxInfoPack.staticPack.lifetime = 100f * this.useFanLength + 150f;
			FxChunksGeneral.LaunchGroupSpread(1);
			FxInfoPack.staticPack.startPos.set(1f, 0f);
			particlePosAdd = 5f + 10f * (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startPos.multiply(particlePosAdd);
			// The second and third puffs are offset 16 to each side before rotation and keep the
			// first puff's settings except scale.
			FxInfoPack.staticPack.startPos.add(0f, -16f);
			MathHelp.RotateVector(FxInfoPack.staticPack.startPos, MathHelp.toRadians(this.topPartAngle));
			FxInfoPack.staticPack.startPos.add(this.pos);
			FxInfoPack.staticPack.startScale = 0.5f;
			FxInfoPack.staticPack.endScale = 2f;
			FxChunksGeneral.LaunchGroupSpread(1);
			FxInfoPack.staticPack.startPos.set(1f, 0f);
			particlePosAdd = 5f + 10f * (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startPos.multiply(particlePosAdd);
			FxInfoPack.staticPack.startPos.add(0f, 16f);
			MathHelp.RotateVector(FxInfoPack.staticPack.startPos, MathHelp.toRadians(this.topPartAngle));
			FxInfoPack.staticPack.startPos.add(this.pos);
			FxChunksGeneral.LaunchGroupSpread(1);
		}

		private void DamageTest(float timestep)
		{
			// Broad phase with radius (45 + 32) * fanLength, for example 154 for length 2;
			// BallPushed does the exact test.
			PigGameBase.debugDraw.DrawCircle(this.pos, (WallFan.forwardSuctionPosDistDefault[this.maxSuckIndex] + WallFan.forwardSuctionRadiusScreen) * (float)this.fanLength, 1f, 0f, 1f);
			BallObj ballObj2;
			for (int i = 0; i < MidGame.CurrentLevel().ballList.Length; i++)
			{
				ballObj2 = MidGame.CurrentLevel().ballList[i];
				// Null and deleted entries in ballList are skipped.
				if (ballObj2 != null && !ballObj2.Deleted())
				{
					if (CollHelp.CircleCircleHit(this.pos, (WallFan.forwardSuctionPosDistDefault[this.maxSuckIndex] + WallFan.forwardSuctionRadiusScreen) * (float)this.fanLength, ballObj2.pos, ballObj2.hitWidthHalf, true))
					{
						this.BallPushed(ballObj2, timestep);
					}
				}
			}
		}

		private void LengthUpdateTest()
		{
			// Casts a ray from 33 to 64*fanLength units ahead; the wall object it hits, if any,
			// shortens useFanLength.
			WallFan.scrapVec1.set(33f, 0f);
			MathHelp.RotateVector(WallFan.scrapVec1, MathHelp.toRadians(this.topPartAngle));
			WallFan.scrapVec1.add(this.pos);
			PigGameObj.lineStartPos.set(WallFan.scrapVec1);
			WallFan.scrapVec1.set((float)(64 * this.fanLength), 0f);
			MathHelp.RotateVector(WallFan.scrapVec1, MathHelp.toRadians(this.topPartAngle));
			WallFan.scrapVec1.add(this.pos);
			PigGameObj.lineEndPos.set(WallFan.scrapVec1);
			PigGameObj addedBlock = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0, -1, -1, -1);
			if (addedBlock != null)
			{
				WallFan.scrapVec1.set(this.pos);
				WallFan.scrapVec1.subtract(addedBlock.pos);
				float xDiff = Mathf.Abs(WallFan.scrapVec1.x);
				float yDiff = Mathf.Abs(WallFan.scrapVec1.y);
				// Uses the larger axis distance, truncated to whole 64-unit steps minus one: a
				// block 192 away gives 2, one 100 away gives 0.
				if ((double)xDiff > (double)yDiff)
				{
					// BallPushed and DamageTest read fanLength, so this changes only fanScale and
					// particles.
					this.useFanLength = (float)((int)((double)xDiff / 64.0) - 1);
				}
				else
				{
					this.useFanLength = (float)((int)((double)yDiff / 64.0) - 1);
				}
			}
		}

		public override void SetDeleted()
		{
			base.SetDeleted();
		}

		private void FanOnState(FrameTime frameTime)
		{
			// timestep drives both pushing and particle timing.
			float timestep = frameTime.GetStep() * WallFan.timeMod;
			this.DamageTest(timestep);
			float scaleJitter = 0.3f;
			float scaleJitterY = 0.45f;
			// Width jitters in [useFanLength*2, +0.3) and height in [2, 2.45) each frame.
			this.fanScale.set((float)this.useFanLength * 2f + (float)CalnoLioBase.Rand.NextDouble() * scaleJitter, 2f + (float)CalnoLioBase.Rand.NextDouble() * scaleJitterY);
			this.pushFxTimer.update(frameTime);
			if (this.pushFxTimer.isReady())
			{
				this.ParticleSpawn();
				this.pushFxTimer.reset();
			}
		}

		public override void Update(FrameTime frameTime)
		{
			base.Update(frameTime);
			// Timers and pushing advance only while level gameplay runs; otherwise only the ON
			// jitter continues.
			if (MidGame.staticMidGame.LevelGameplayRunning())
			{
				// Runs once, on the first frame with gameplay running.
				if (this.startLengthTestNeeded)
				{
					this.LengthUpdateTest();
					this.startLengthTestNeeded = false;
				}
				switch (this.currentState)
				{
					// Repeats the end of Launch; reached only when currentState is STATE_INIT.
					case WallFan.STATE_INIT:
					{
						this.SetState(WallFan.STATE_IDLE);
						this.onTime *= 1000f;
						this.offTime *= 1000f;
						this.firstOffsetTime *= 1000f;
						if ((double)this.firstOffsetTime > 0.0)
						{
							this.SetStateFan(WallFan.STATE_FAN_FIRST_WAIT);
						}
						else
						{
							this.SetStateFan(this.startsOn ? 3 : 1);
							this.fanScale.set(this.useFanLength * 2f, 2f);
						}
						break;
					}
				}
				float step = frameTime.GetStep() * WallFan.timeMod;
				this.currentStateTime += step;
				this.fanStateTime += step;
				this.fanStateTimePlayer += step;
				// Player track: TURNING_OFF drops to OFF after 300 ms, and ON pushes every frame.
				switch (this.fanStatePlayer)
				{
					case 0:
					{
						if ((double)this.fanStateTimePlayer > (double)WallFan.turningOffTime)
						{
							this.SetStateFanPlayer(WallFan.STATE_FAN_OFF);
						}
						break;
					}
					case 3:
					{
						this.FanOnState(frameTime);
						break;
					}
				}
				// Timer track. OFF ends turningOffTime early, so offTime 3000 switches on after
				// 2700; each case retries until SetStateFan accepts.
				switch (this.fanState)
				{
					case 1:
					{
						if (this.fanStateTime > this.offTime - WallFan.turningOffTime)
						{
							this.SetStateFan(WallFan.STATE_FAN_ON);
						}
						break;
					}
					case 0:
					{
						if ((double)this.fanStateTime > (double)WallFan.turningOffTime)
						{
							this.SetStateFan(WallFan.STATE_FAN_OFF);
						}
						break;
					}
					case 2:
					{
						if ((double)this.fanStateTime > (double)this.firstOffsetTime)
						{
							this.SetStateFan(this.startsOn ? 3 : 1);
						}
						break;
					}
					case 3:
					{
						if ((double)this.fanStateTime > (double)this.onTime)
						{
							this.SetStateFan(WallFan.STATE_FAN_TURNING_OFF);
						}
						break;
					}
				}
			}
			else if (this.fanState == WallFan.STATE_FAN_ON)
			{
				float scaleJitter = 0.3f;
				float scaleJitterY = 0.45f;
				this.fanScale.set((float)this.useFanLength * 2f + (float)CalnoLioBase.Rand.NextDouble() * scaleJitter, 2f + (float)CalnoLioBase.Rand.NextDouble() * scaleJitterY);
			}
		}

		public override void Draw()
		{
			PigGameBase.debugDraw.DrawRect(this.pos, this.hitWidthHalf, this.hitHeightHalf, this.angle, 1f, 1f, 1f);
			this.DrawSpriteAnimationCamera(0, this.currentAnimation);
		}

		public override void EditorDraw()
		{
			// The angle is shifted like Launch's sprite angle for drawing, then restored for the
			// arrow, whose length shows fanLength.
			this.angle -= 90f;
			this.PlayAnim(this.startsOn ? WallFan.ANIMS_FAN_BLADES_ON : WallFan.ANIMS_FAN_BLADES_OFF, this.playSpeed);
			base.EditorDraw();
			this.angle += 90f;
			MidGame.DrawLongArrow(this.pos, this.angle, this.fanLength, this.Alpha());
		}

		public override string SaveEditorData(string saveStr, bool verbose)
		{
			int editorNamesIndex = 0;
			// Fields follow the base data in editorNames order; LoadLevelData reads them back in
			// the same order.
			saveStr = base.SaveEditorData(saveStr, verbose);
			saveStr = PigGameObj.SaveVerbose(saveStr, WallFan.editorNames[editorNamesIndex], verbose);
			saveStr = EditObj.saveValue(saveStr, this.onTime);
			editorNamesIndex++;
			saveStr = PigGameObj.SaveVerbose(saveStr, WallFan.editorNames[editorNamesIndex], verbose);
			saveStr = EditObj.saveValue(saveStr, this.firstOffsetTime);
			editorNamesIndex++;
			saveStr = PigGameObj.SaveVerbose(saveStr, WallFan.editorNames[editorNamesIndex], verbose);
			saveStr = EditObj.saveValue(saveStr, this.startsOn);
			editorNamesIndex++;
			saveStr = PigGameObj.SaveVerbose(saveStr, WallFan.editorNames[editorNamesIndex], verbose);
			saveStr = EditObj.saveValue(saveStr, this.fanLength);
			editorNamesIndex++;
			saveStr = PigGameObj.SaveVerbose(saveStr, WallFan.editorNames[editorNamesIndex], verbose);
			saveStr = EditObj.saveValue(saveStr, this.offTime);
			editorNamesIndex++;
			return saveStr;
		}

		public override void LoadLevelData(StringReader scanner, bool verbose)
		{
			base.LoadLevelData(scanner, verbose);
			PigGameObj.LoadVerbose(scanner, verbose);
			this.onTime = PigGameObj.LoadFloat(scanner);
			PigGameObj.LoadVerbose(scanner, verbose);
			this.firstOffsetTime = PigGameObj.LoadFloat(scanner);
			PigGameObj.LoadVerbose(scanner, verbose);
			this.startsOn = PigGameObj.LoadBoolean(scanner);
			PigGameObj.LoadVerbose(scanner, verbose);
			this.fanLength = PigGameObj.LoadInt(scanner);
			// offTime exists only from file version 23; older files reuse onTime, so the on and
			// off spans match.
			if (EditorLevelObj.fileVersionNum_ActiveLoad >= 23)
			{
				PigGameObj.LoadVerbose(scanner, verbose);
				this.offTime = PigGameObj.LoadFloat(scanner);
			}
			else
			{
				this.offTime = this.onTime;
			}
		}

		public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
		{
			int editorNamesIndex = 0;
			// Fills five successive infoIndex slots, as float, float, bool, int and float, in
			// editorNames order.
			infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, WallFan.editorNames[editorNamesIndex], PigGameObj.infoIndex);
			editorNamesIndex++;
			PigGameObj.infoIndex++;
			infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, WallFan.editorNames[editorNamesIndex], PigGameObj.infoIndex);
			editorNamesIndex++;
			PigGameObj.infoIndex++;
			infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, WallFan.editorNames[editorNamesIndex], PigGameObj.infoIndex);
			editorNamesIndex++;
			PigGameObj.infoIndex++;
			infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallFan.editorNames[editorNamesIndex], PigGameObj.infoIndex);
			editorNamesIndex++;
			PigGameObj.infoIndex++;
			infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, WallFan.editorNames[editorNamesIndex], PigGameObj.infoIndex);
			editorNamesIndex++;
			PigGameObj.infoIndex++;
			return infoButtons;
		}

		public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
		{
			// Fixed slots 8 to 12 match the EDITOR_ constants.
			PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.onTime);
			PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], this.firstOffsetTime);
			PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[10], this.startsOn);
			PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[11], this.fanLength);
			PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[12], this.offTime);
		}

		public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
		{
			switch (functionNumber)
			{
				case 8:
				{
					this.onTime = inputButton.GetFloat();
					break;
				}
				case 12:
				{
					this.offTime = inputButton.GetFloat();
					break;
				}
				case 9:
				{
					this.firstOffsetTime = inputButton.GetFloat();
					break;
				}
				case 10:
				{
					this.startsOn = inputButton.GetBoolean();
					break;
				}
				case 11:
				{
					// Length is clamped to 1..20, and updateInfoButton is set so the box shows the
					// clamped value.
					this.fanLength = inputButton.GetInt();
					if (this.fanLength < 1)
					{
						this.fanLength = 1;
						PigGameObj.updateInfoButton = true;
					}
					if (this.fanLength > 20)
					{
						this.fanLength = 20;
						PigGameObj.updateInfoButton = true;
					}
					break;
				}
			}
		}

		public override void Copy(PigGameObj src)
		{
			base.Copy(src);
			// Copies only edited settings; runtime states and timers are left as they are.
			WallFan srcRef = (WallFan)src;
			this.onTime = srcRef.onTime;
			this.offTime = srcRef.offTime;
			this.firstOffsetTime = srcRef.firstOffsetTime;
			this.startsOn = srcRef.startsOn;
			this.fanLength = srcRef.fanLength;
		}

		public override void EditorIncreaseSpawnCount()
		{
			// Stepping past 20 wraps to 1, so 20 goes to 21 and then back to 1.
			this.fanLength++;
			if (this.fanLength < 1)
			{
				this.fanLength = 1;
				PigGameObj.updateInfoButton = true;
			}
			if (this.fanLength > 20)
			{
				this.fanLength = 1;
				PigGameObj.updateInfoButton = true;
			}
		}

		public override int EditorGetSpawnCount()
		{
			return this.fanLength;
		}
	}
}
