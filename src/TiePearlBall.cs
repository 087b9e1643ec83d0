/*
 * A pooled ball that cannot be captured or eaten, which drags on every player like a tether.
 * StaticLoad builds two fixed pools of 50, one for gameplay and one for the editor, once, and
 * marks every slot deleted. LaunchObj reuses a deleted slot and Launch resets its physics and
 * spawns it. While idle, Update moves the ball and, for each player beyond CHAIN_LENGTH, trades
 * pull between player and ball depending on whether the player is heading toward or away from it.
 * TestWalls casts three rays for wall bounces, and Draw colours a debug line per player by the
 * tether state code Update stored.
 */
using System.IO;
using UnityEngine;

public sealed class TiePearlBall : BallGrabObj
{
	/// <summary>
	/// Per-type defaults only. LoadContent replaces the 64-pixel cells with 48, and Launch replaces
	/// mass and bounce, so these values hold only until a pooled instance is launched. The tablet
	/// scale is static, so it is shared by every instance.
	/// </summary>
	public TiePearlBall()
	{
		this.suctionBallMag = 0f;
		this.suckInSpeedMax = 0.4f;
		this.suckInSpeedMaxSquared = this.suckInSpeedMax * this.suckInSpeedMax;
		if (MidGame.IsTablet())
		{
			TiePearlBall.ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		this.anims = new SpriteAnim[13];
		TiePearlBall.spriteAnimShared = new SpriteAnimShared[13];
		this.cellWidth = 64;
		this.cellHeight = 64;
		this.hitWidthHalf = 54f;
		this.hitHeightHalf = this.hitWidthHalf;
		this.worldType = 0;
		this.flySpeed = 0.4f;
		this.spitSpeed = 1f;
		this.classType = 106;
		this.doesFastDamage = true;
		this.ballMass = 0.005f;
		this.bounceEnergy = 0.001f;
	}

	public override bool isCaptureable()
	{
		return false;
	}

	public override float GetMyBallScale()
	{
		return TiePearlBall.ballScale;
	}

	public static void StaticLoad()
	{
		if (TiePearlBall.spriteSheet == null)
		{
			TiePearlBall.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (TiePearlBall.objListGame == null)
		{
			TiePearlBall.objListGame = new TiePearlBall[50];
			for (int i = 0; i < TiePearlBall.objListGame.Length; i++)
			{
				TiePearlBall.objListGame[i] = new TiePearlBall();
				TiePearlBall.objListGame[i].LoadContent();
			}
			TiePearlBall.objListEditor = new TiePearlBall[50];
			for (int j = 0; j < TiePearlBall.objListEditor.Length; j++)
			{
				TiePearlBall.objListEditor[j] = new TiePearlBall();
				TiePearlBall.objListEditor[j].LoadContent();
			}
		}
		// Every call frees all 100 slots. objList is left pointing at the editor pool, which is
		// why both LaunchObj overloads select a pool again before searching.
		TiePearlBall.objList = TiePearlBall.objListGame;
		for (int k = 0; k < TiePearlBall.objList.Length; k++)
		{
			TiePearlBall.objList[k].SetDeleted();
		}
		TiePearlBall.objList = TiePearlBall.objListEditor;
		for (int l = 0; l < TiePearlBall.objList.Length; l++)
		{
			TiePearlBall.objList[l].SetDeleted();
		}
	}

	public override float SuctionBallMag()
	{
		return 0f;
	}

	public override void LoadContent()
	{
		this.cellWidth = 48;
		this.cellHeight = 48;
		int animIndex = 0;
		this.anims[animIndex] = new SpriteAnim(TiePearlBall.spriteAnimShared[animIndex], animIndex, true, TiePearlBall.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(512, 208), 1, this.animTimePerFrame);
		this.PlayAnim(0, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(this.GetMyBallScale());
		this.origin.set(0.5f);
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
	}

	/// <summary>
	/// Uses the editor pool while the editor is active, otherwise the game pool. It takes the first
	/// deleted slot that the current level also accepts, meaning GetNewBallObj returns a
	/// non-negative value. If no slot qualifies it reports through CouldntGetNewObj and returns
	/// null.
	/// </summary>
	public static TiePearlBall LaunchObj(Vec2 spawnPos)
	{
		if (PigGameBase.editorActive)
		{
			TiePearlBall.objList = TiePearlBall.objListEditor;
		}
		else
		{
			TiePearlBall.objList = TiePearlBall.objListGame;
		}
		for (int i = 0; i < TiePearlBall.objList.Length; i++)
		{
			if (TiePearlBall.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(TiePearlBall.objList[i]) >= 0)
			{
				TiePearlBall.objList[i].Launch(spawnPos);
				return TiePearlBall.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// The level-loading path always uses the game pool. LoadLevelData fills the slot's pos first,
	/// so Launch spawns the ball at the loaded position.
	/// </summary>
	public static TiePearlBall LaunchObj(StringReader scanner, bool verbose)
	{
		TiePearlBall.objList = TiePearlBall.objListGame;
		for (int i = 0; i < TiePearlBall.objList.Length; i++)
		{
			if (TiePearlBall.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(TiePearlBall.objList[i]) >= 0)
			{
				TiePearlBall.objList[i].LoadLevelData(scanner, verbose);
				TiePearlBall.objList[i].Launch(TiePearlBall.objList[i].pos);
				return TiePearlBall.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Resets everything a recycled slot may carry over: mass, bounce, velocity, state, eater
	/// references and the collision rect.
	/// </summary>
	public void Launch(Vec2 spawnPos)
	{
		this.ballMass = 0.5f;
		this.bounceEnergy = 0.1f;
		this.frictionBallMod = 1f;
		this.bounceBallFactor = 1f;
		this.partType = -1;
		this.specialAttribute = 34;
		this.pos.set(spawnPos);
		this.SetSafeSpawnPos(spawnPos);
		this.Spawn();
		this.kh.set(this.pos);
		this.angle = 0f;
		this.hitWidthHalf = 54f;
		this.hitHeightHalf = this.hitWidthHalf;
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.vel.set(0f);
		this.vel.normalize();
		this.SetState(BallObj.STATE_IDLE);
		// A static counter staggers the starting frame across successive launches. It wraps to 0
		// once it reaches the current animation's frame count.
		this.SetAnimFrame(TiePearlBall.nextAnimFrame);
		TiePearlBall.nextAnimFrame++;
		if (TiePearlBall.nextAnimFrame >= this.currentAnim.NumFrames())
		{
			TiePearlBall.nextAnimFrame = 0;
		}
		this.eaterPlayer = null;
		this.lastEaterPlayer = null;
		this.PlayAnim(0, this.playSpeed);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Writes the new animation's shared data back into the static array, so that array slot
		// holds the data the most recent call built.
		this.anims[newAnimIndex] = new SpriteAnim(TiePearlBall.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, TiePearlBall.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		TiePearlBall.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override bool CanBeEaten(Player playerObj)
	{
		return false;
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		// True only when the current game mode's goal is the pearl-tie goal.
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_PEARL_TIE;
	}

	public override void TestWalls()
	{
		// A captured ball skips wall tests entirely.
		if (this.currentState == BallObj.STATE_CAPTURED)
		{
			return;
		}
		PigGameObj.collVec4.set(this.kh);
		this.UpdateIgnoreList();
		// ki is the travel direction scaled to hitWidthHalf (54). With zero velocity it stays
		// zero, so the ray only spans from the previous position to the current one.
		if (this.vel.isZero())
		{
			this.ki.set(0f, 0f);
		}
		else
		{
			this.ki.set(this.vel);
			this.ki.normalize();
			this.ki.multiply(this.hitWidthHalf);
		}
		// kh holds the position from before this frame's move (Update sets it), so the ray covers
		// the whole step plus a lead of one radius ahead.
		PigGameObj.lineStartPos.set(this.kh);
		PigGameObj.lineEndPos.set(this.pos.x + this.ki.x, this.pos.y + this.ki.y);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
		if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true))
		{
			if (CollHelp.finalCollHit.startInside)
			{
				this.TestWallsStartInside();
			}
			else
			{
				this.HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}
		// The two side rays are the forward lead rotated by plus and minus 40 degrees. ki is not
		// recomputed after a bounce, so they use the pre-bounce direction, and each ray may bounce
		// the ball again.
		float a = 40f;
		PigGameObj.scrapVec1.set(this.ki);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(a));
		PigGameObj.lineStartPos.set(this.kh);
		PigGameObj.lineEndPos.set(this.pos.x + PigGameObj.scrapVec1.x, this.pos.y + PigGameObj.scrapVec1.y);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
		if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true))
		{
			if (CollHelp.finalCollHit.startInside)
			{
				this.TestWallsStartInside();
			}
			else
			{
				this.HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}
		PigGameObj.scrapVec1.set(this.ki);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(-a));
		PigGameObj.lineStartPos.set(this.kh);
		PigGameObj.lineEndPos.set(this.pos.x + PigGameObj.scrapVec1.x, this.pos.y + PigGameObj.scrapVec1.y);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
		if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true))
		{
			if (CollHelp.finalCollHit.startInside)
			{
				this.TestWallsStartInside();
			}
			else
			{
				this.HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		// On a successful eat the ball takes on the eater's player number.
		if (base.EatenByPig(newEaterPlayer))
		{
			this.playerNum = this.eaterPlayer.playerNum;
			return true;
		}
		return false;
	}

	public override void Update(FrameTime frameTime)
	{
		// The frame step is scaled by lm before it advances both the state timer and the movement.
		float step = (float)frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			this.kh.set(this.pos);
			this.pos.add(step * this.vel.x, step * this.vel.y);
			if (this.currentState == BallObj.STATE_IDLE)
			{
				// playerDist has four slots and is indexed by player, so playerList must not
				// exceed four entries. Each slot first holds a distance, then is overwritten with
				// a state code from 0 to 4 that Draw reads.
				for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
				{
					this.playerDist[i] = this.PlayerDistFinder(MidGame.staticMidGame.playerList[i].pos);
					if (this.playerDist[i] > CHAIN_LENGTH)
					{
						this.playerUseVel[i].set(MidGame.staticMidGame.playerList[i].GetVelocity());
						float radians = MathHelp.VectorToAng(this.playerUseVel[i]);
						float playerSpeed = this.playerUseVel[i].length();
						TiePearlBall.scrapVec1.set(MidGame.staticMidGame.playerList[i].pos);
						TiePearlBall.scrapVec1.subtract(this.pos);
						float radians2 = MathHelp.VectorToAng(TiePearlBall.scrapVec1);
						// radians becomes the angle between the player's velocity and the
						// direction from ball to player. Beyond 90 degrees either way, the player
						// is moving toward the ball.
						radians -= radians2;
						float num4 = Mathf.Cos(radians);
						TiePearlBall.scrapVec1.normalize();
						TiePearlBall.scrapVec2.set(TiePearlBall.scrapVec1);
						if ((radians > 1.5707964f && radians < 4.712389f) || (radians < -1.5707964f && radians > -4.712389f))
						{
							if (this.playerDist[i] > TENSION_LENGTH)
							{
								// Snaps the player back to halve the excess over TENSION_LENGTH.
								// For example, a distance of 300 gives 0.5 × 44 + 256 = 278 along
								// the ball-to-player direction.
								num4 = 0.5f * (this.playerDist[i] - TENSION_LENGTH) + TENSION_LENGTH;
								TiePearlBall.scrapVec2.multiply(num4);
								TiePearlBall.scrapVec2.add(this.pos);
								MidGame.staticMidGame.playerList[i].pos.set(TiePearlBall.scrapVec2);
								this.playerDist[i] = 3f;
							}
							else
							{
								// Closing in inside the tension range applies no force.
								this.playerUseVel[i].set(0f);
								this.playerDist[i] = 1f;
							}
						}
						else
						{
							// The pull is the player's speed component away from the ball, scaled
							// by -step/1000 so it points back toward the ball. For example, speed
							// 0.5 straight away with step 16 gives a 0.008 pull.
							TiePearlBall.scrapVec1.multiply(playerSpeed * num4);
							TiePearlBall.scrapVec1.multiply(-step / 1000f);
							if (this.playerDist[i] > TENSION_LENGTH)
							{
								num4 = 0.5f * (this.playerDist[i] - TENSION_LENGTH) + TENSION_LENGTH;
								TiePearlBall.scrapVec2.multiply(num4);
								TiePearlBall.scrapVec2.add(this.pos);
								MidGame.staticMidGame.playerList[i].pos.set(TiePearlBall.scrapVec2);
								this.playerDist[i] = 4f;
							}
							else
							{
								MidGame.staticMidGame.playerList[i].AddExternalVelocity(TiePearlBall.scrapVec1);
								this.playerDist[i] = 2f;
							}
							// The reversed pull is added to the ball's velocity, so the ball is
							// dragged toward the player in both the snap and pull cases.
							TiePearlBall.scrapVec1.multiply(-1f);
							this.vel.add(TiePearlBall.scrapVec1);
						}
					}
					else
					{
						this.playerUseVel[i].set(0f);
						this.playerDist[i] = 0f;
					}
				}
				this.currSpeed = this.vel.length();
				// Above flySpeed the ball decelerates at the full rate kf, and below it at a tenth
				// of kf. In both cases speed is capped at bigSpitSpeed and the direction is kept.
				if (this.currSpeed > this.flySpeed)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, step, this.kf);
					if (this.currSpeed > BallObj.bigSpitSpeed)
					{
						this.currSpeed = BallObj.bigSpitSpeed;
					}
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				else
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, step, this.kf * 0.1f);
					if (this.currSpeed > BallObj.bigSpitSpeed)
					{
						this.currSpeed = BallObj.bigSpitSpeed;
					}
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				this.WatchBounds();
			}
			// Refreshed whenever gameplay runs, even when the ball is not idle.
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
		}
		base.Update(frameTime);
	}

	public float PlayerDistFinder(Vec2 playerPos)
	{
		TiePearlBall.scrapVec1.set(playerPos);
		TiePearlBall.scrapVec1.subtract(this.pos);
		return TiePearlBall.scrapVec1.length();
	}

	public override void Draw()
	{
		for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
		{
			MidGame.staticMidGame.playerList[i].DrawPullString(MidGame.staticMidGame.playerList[i].pos, this.pos);
			if (MidGame.staticMidGame.playerList[i] != null && MidGame.staticMidGame.playerList[i].pos.x > 0f && MidGame.staticMidGame.playerList[i].pos.y > 0f)
			{
				// The cast reads the state code Update left: 0 within chain length, 1 and 2 moving
				// toward or pulling within tension, 3 and 4 the same after a snap back. Only
				// players with positive x and y get a line.
				switch ((int)this.playerDist[i])
				{
				case 0:
					PigGameBase.debugDraw.DrawLine(this.pos, MidGame.staticMidGame.playerList[i].pos, 0.3f, 1f, 0.3f);
					break;
				case 1:
					PigGameBase.debugDraw.DrawLine(this.pos, MidGame.staticMidGame.playerList[i].pos, 0.3f, 0.3f, 1f);
					break;
				case 2:
					PigGameBase.debugDraw.DrawLine(this.pos, MidGame.staticMidGame.playerList[i].pos, 1f, 0.3f, 0.3f);
					break;
				case 3:
					PigGameBase.debugDraw.DrawLine(this.pos, MidGame.staticMidGame.playerList[i].pos, 1f, 1f, 0.3f);
					break;
				case 4:
					PigGameBase.debugDraw.DrawLine(this.pos, MidGame.staticMidGame.playerList[i].pos, 0.3f, 1f, 1f);
					break;
				}
			}
		}
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0, (float)this.cellWidth, (float)this.cellHeight);
	}

	public override void EditorDraw()
	{
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0, (float)this.cellWidth, (float)this.cellHeight);
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		return false;
	}

	public override bool PlayerCollisionTest(Player player)
	{
		if (CollHelp.CircleCircleHit(this.pos, this.hitWidthHalf, player.pos, player.hitWidthHalf, true) && !CollHelp.resultCollHit.startInside2)
		{
			TiePearlBall.scrapVec1.set(player.pos);
			TiePearlBall.scrapVec2.set(player.externalVel);
			player.pos.set(CollHelp.resultCollHit.pos);
			player.pos.add(CollHelp.resultCollHit.normal);
			TiePearlBall.pushVec.set(CollHelp.resultCollHit.normal);
			TiePearlBall.pushVec.multiply(player.hitWidthHalf);
			player.pos.add(TiePearlBall.pushVec);
			// A player with no external velocity gets a 0.05 push along the normal. Otherwise the
			// external velocity is reflected off the normal unless it already points mostly along
			// it (dot at least 0.7).
			if (player.externalVel.length2() == 0f)
			{
				if (!TiePearlBall.pushVec.isZero())
				{
					player.externalVel.set(TiePearlBall.pushVec);
					player.externalVel.normalize();
					player.externalVel.multiply(0.05f);
				}
			}
			else
			{
				float normalDot = Vec2.dot(CollHelp.resultCollHit.normal, player.externalVel);
				if (normalDot < 0.7f)
				{
					MathHelp.ReflectVector(player.externalVel, CollHelp.resultCollHit.normal, player.externalVel);
				}
			}
		}
		// The result is a fresh overlap test after the push, so it reports whether the player is
		// still touching.
		return CollHelp.CircleCircleHit(player.pos, player.hitWidthHalf, this.pos, this.hitWidthHalf, true);
	}

	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public const int objMax = 50;

	/// <summary>
	/// Points at whichever pool was last selected by StaticLoad or LaunchObj.
	/// </summary>
	public static TiePearlBall[] objList;

	private static TiePearlBall[] objListGame;

	private static TiePearlBall[] objListEditor;

	private static int nextAnimFrame = 0;

	private static float ballScale = 2f;

	public float playSpeed = 1f;

	/// <summary>
	/// Beyond this distance the tether acts on a player. Beyond TENSION_LENGTH the player is also
	/// snapped back.
	/// </summary>
	private const float CHAIN_LENGTH = 192f;

	private const float TENSION_LENGTH = 256f;

	/// <summary>
	/// State codes stored in playerDist and read by Draw.
	/// </summary>
	private const int PIG_CLOSE = 0;

	private const int CHAIN_TOWARDS = 1;

	private const int CHAIN_PULLING = 2;

	private const int TENSION_TOWARDS = 3;

	private const int TENSION_PULLING = 4;

	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	private float[] playerDist = new float[4];

	private bool[] playerPulling = new bool[4];

	private Vec2[] playerUseVel = new Vec2[]
	{
		new Vec2(0f),
		new Vec2(0f),
		new Vec2(0f),
		new Vec2(0f)
	};

	private Vec2 normalVec = new Vec2();
}
