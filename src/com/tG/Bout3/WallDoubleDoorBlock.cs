/*
 * A wall door that keeps its collision on until it is opened from its facing side or by damage
 * carrying flag 512, then plays its opening animation and removes itself. LaunchObj builds it,
 * registers it with the current level and calls Launch, which places the sprite 32 units from the
 * spawn point according to the angle. Update moves through INIT, CLOSED and OPEN. On world-map
 * levels, INIT deletes a door whose opening was already saved, CLOSED emits a periodic effect, and
 * OPEN saves the opening before deleting. Bumps and hits both go through DamageHit, which asks
 * CanOpen.
 */
using System.IO;
using UnityEngine;
namespace com.tG.Bout3
{
	public sealed class WallDoubleDoorBlock : WallBlock
	{
		private static SpriteAnimationSet spriteAnimSet = null;

		public const int STATE_CLOSED = 0;

		public const int STATE_OPEN = 1;

		public const int STATE_INIT = 2;

		private const float bouncedTime = 1000f;

		private const float bouncedPlaySpeed = 2f;

		private static int nextAnimFrame = 0;

		private int shapeType = 0;

		/// <summary>
		/// Period of the closed-state effect, counted in the lm-scaled steps of Update.
		/// </summary>
		private DelayTimer flashTimer = new DelayTimer(300f);

		public float playSpeed = 0.85f;

		public WallDoubleDoorBlock() : base()
		{
			this.cellWidth = 32;
			this.cellHeight = 64;
			this.hitWidthHalf = 16f;
			this.hitHeightHalf = 32f;
			this.worldType = 1;
			this.collFlags = 7;
			this.needsEditorAngleArrow = true;
			this.editorCanRotate = true;
		}

		/// <summary>
		/// Resets the state clock. Only INIT and OPEN change collision and animation; CLOSED keeps
		/// what INIT set, so a closed door stays solid.
		/// </summary>
		public override void SetState(int newState)
		{
			this.currentState = newState;
			this.currentStateTime = 0f;
			switch (this.currentState)
			{
				case STATE_INIT:
				{
					this.CollOn(true);
					this.PlayAnim(8, this.playSpeed);
					break;
				}
				case STATE_OPEN:
				{
					this.CollOn(false);
					this.PlayAnim(7, this.playSpeed);
					// The sound plays only for doors on screen; the state change happens either
					// way.
					if (this.OnScreen())
					{
						PigGameObj.PlaySound(MidGame.DOOR_OPEN_SOUND);
					}
					break;
				}
			}
		}

		public static void StaticLoad()
		{
			// The sprite set is shared by every door and built once; later calls leave it as it
			// is.
			if (WallDoubleDoorBlock.spriteAnimSet == null)
			{
				WallDoubleDoorBlock.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 64);
				int singleSpriteWidth = 32;
				int singleSpriteHeight = 32;
				int singleSpriteHeightH = 64;
				// Animation 8 is played in INIT and animation 7 in OPEN, both from 32x64 cells of
				// the level object sheet.
				WallDoubleDoorBlock.spriteAnimSet.InitAnimData(8, true, new Point(25 * singleSpriteWidth, 17 * singleSpriteWidth), 1, singleSpriteHeight, singleSpriteHeightH);
				WallDoubleDoorBlock.spriteAnimSet.InitAnimData(7, false, new Point(26 * singleSpriteWidth, 17 * singleSpriteWidth), 5, singleSpriteHeight, singleSpriteHeightH);
			}
		}

		public override void LoadContent()
		{
			this.pos.x = 800f;
			this.pos.y = 800f;
			this.scale.set(2f);
			this.origin.set(0.5f);
			this.hitWidthHalf = 16f;
			this.hitHeightHalf = 32f;
			// Both half sizes scale by scale.x, so with scale 2 the hit box becomes 32 by 64.
			this.hitWidthHalf *= this.scale.x;
			this.hitHeightHalf *= this.scale.x;
		}

		public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
		{
			this.Spawn();
			this.shapeType = newShapeType;
			this.SetState(STATE_INIT);
			// Created after SetState, so this is the animation instance Launch sets up below.
			this.currentAnimation = WallDoubleDoorBlock.spriteAnimSet.NewAnimation(8, this.animTimePerFrame, this.playSpeed);
			this.RandomizeAnimFrame();
			// Angles are compared exactly, and any value other than 90, 180 or 270 takes the last
			// branch. For example, angle 90 with spawn (100,100) puts the door at (68,100).
			if (newAngle == 90f)
			{
				this.pos.set(spawnPos.x - 32f, spawnPos.y);
			}
			else if (newAngle == 180f)
			{
				this.pos.set(spawnPos.x, spawnPos.y - 32f);
			}
			else if (newAngle == 270f)
			{
				this.pos.set(spawnPos.x + 32f, spawnPos.y);
			}
			else
			{
				this.pos.set(spawnPos.x, spawnPos.y + 32f);
			}
			this.angle = newAngle;
			this.currentAnimation.CreateSprites(2);
			this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
			this.currentAnimation.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
			// The collision box is centred on spawnPos, not on the offset pos.
			this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
		}

		public static WallDoubleDoorBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
		{
			WallDoubleDoorBlock newObj = new WallDoubleDoorBlock();
			newObj.LoadContent();
			// A negative slot index means the level could not take the object: the caller gets
			// null and the door is never launched.
			if (MidGame.CurrentLevel().GetNewWallObj(newObj) < 0)
			{
				return null;
			}
			newObj.Launch(spawnPos, newAngle, newShapeType);
			return newObj;
		}

		public static WallDoubleDoorBlock LaunchObj(StringReader scanner, bool verbose)
		{
			WallDoubleDoorBlock newObj = new WallDoubleDoorBlock();
			newObj.LoadContent();
			if (MidGame.CurrentLevel().GetNewWallObj(newObj) < 0)
			{
				return null;
			}
			newObj.LoadLevelData(scanner, verbose);
			// The loaded animation index is passed on as the shape type.
			newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);
			return newObj;
		}

		public override bool PlayerBumped(Player bumpPlayer)
		{
			// The shared static DamageInfo is cleared and refilled, so its contents hold only
			// until the next user fills it.
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = bumpPlayer;
			DamageInfo.staticDamage.attackPos.set(bumpPlayer.pos);
			return this.DamageHit(DamageInfo.staticDamage);
		}

		public bool CanOpen(Vec2 testPos)
		{
			// scrapVec1 becomes the unit facing vector for this.angle, and scrapVec2 the unit
			// direction from the door to testPos.
			PigGameObj.scrapVec1.set(1f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
			PigGameObj.scrapVec2.set(testPos);
			PigGameObj.scrapVec2.subtract(this.pos);
			// When testPos equals pos the vector stays zero, the dot product is 0 and the door
			// stays shut.
			if (!PigGameObj.scrapVec2.isZero())
			{
				PigGameObj.scrapVec2.normalize();
			}
			// A dot product above 0.8 means testPos lies within about 36.9 degrees of the facing
			// direction. At angle 0, a point straight along +x gives 1 and opens the door; a point
			// straight above gives 0 and does not.
			if (Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2) > 0.8f)
			{
				return true;
			}
			return false;
		}

		public override bool DamageHit(DamageInfo damageInfo)
		{
			// The door opens if the hit comes from the facing side or carries flag 512; otherwise
			// it ignores the hit and reports false.
			if (this.CanOpen(damageInfo.attackPos) || damageInfo.HasDamage(512))
			{
				this.SetState(STATE_OPEN);
				return true;
			}
			else
			{
				return false;
			}
		}

		public override void EditorDraw()
		{
			// Same angle offsets as Launch, applied to pos, to place the editor preview.
			if (this.angle == 90f)
			{
				WallDoubleDoorBlock.scrapVec1.set(this.pos.x - 32f, this.pos.y);
			}
			else if (this.angle == 180f)
			{
				WallDoubleDoorBlock.scrapVec1.set(this.pos.x, this.pos.y - 32f);
			}
			else if (this.angle == 270f)
			{
				WallDoubleDoorBlock.scrapVec1.set(this.pos.x + 32f, this.pos.y);
			}
			else
			{
				WallDoubleDoorBlock.scrapVec1.set(this.pos.x, this.pos.y + 32f);
			}
			this.currentAnimation.Draw(0, WallDoubleDoorBlock.scrapVec1, this.angle, this.origin, this.scale, this.color);
			MidGame.DrawForwardArrow(this.pos, this.angle, this.Alpha());
		}

		public override void Draw()
		{
			this.DrawSpriteAnimationCameraShadow(1, this.currentAnimation, WallDoubleDoorBlock.shadowOfsExtraHigh);
			base.Draw();
		}

		public override void Update(FrameTime frameTime)
		{
			base.Update(frameTime);
			// The frame step is scaled by lm before it feeds the state clock and the flash timer.
			float step = frameTime.GetStep() * this.lm;
			this.currentStateTime += step;
			switch (this.currentState)
			{
				case STATE_CLOSED:
				{
					this.flashTimer.update(step);
					if (this.flashTimer.isReady())
					{
						this.flashTimer.reset();
						FxInfoPack.staticPack.Clear();
						// Each time the timer fires, one looping effect (anim 24, lifetime 300,
						// scale 2 to 3) spawns 28 units along the facing direction.
						float unscaledPositionOffset = 28f;
						WallDoubleDoorBlock.scrapVec1.set(unscaledPositionOffset, 0f);
						MathHelp.RotateVector(WallDoubleDoorBlock.scrapVec1, MathHelp.toRadians(this.angle));
						FxInfoPack.staticPack.startPos.set(this.pos);
						FxInfoPack.staticPack.startPos.add(WallDoubleDoorBlock.scrapVec1);
						FxInfoPack.staticPack.newIdleAnimIndex = 24;
						FxInfoPack.staticPack.newLoopingAnim = true;
						FxInfoPack.staticPack.lifetime = 300f;
						FxInfoPack.staticPack.launchAngle = this.angle;
						FxInfoPack.staticPack.startScale = 2f;
						FxInfoPack.staticPack.endScale = 3f;
						FxInfoPack.staticPack.newOwner = this;
						FxChunksGeneral.LaunchGroupSpread(1);
					}
					break;
				}
				case STATE_OPEN:
				{
					// Once the opening animation ends the door is removed; on world-map levels its
					// ID and level file are saved first, so the INIT check deletes it on return.
					if (this.AnimDone())
					{
						if (this.currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
						{
							MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName);
						}
						this.SetDeleted();
					}
					break;
				}
				case STATE_INIT:
				{
					if (this.currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
					{
						// A saved opening deletes the door at once. Otherwise it closes after 2000
						// of state time or once game data has loaded, and the return skips the
						// direct switch below.
						if (MidGame.playerProgress.ActivatedObjectCheckSaved(this.GetID(), MidGame.CurrentLevel().levelFileName))
						{
							this.SetDeleted();
						}
						else if (this.currentStateTime > 2000f || MidGame.staticMidGame.gameDataLoaded)
						{
							this.SetState(STATE_CLOSED);
						}
						return;
					}
					// On other levels the door goes straight to CLOSED on its first update.
					this.SetState(STATE_CLOSED);
					break;
				}
			}
		}
	}
}
