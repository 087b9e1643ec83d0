/*
 * Movable puzzle pieces that a player can grab, carry and spit, each drawn with the one of nine
 * sprites chosen by pieceType. StaticLoad builds one pool of 300 pieces the first time it runs;
 * LaunchObj reuses a deleted slot the level accepts and Launch sets position, speed and state.
 * Update moves the piece each frame, caps or decays its speed by state and drives the optional
 * respawn cycle of waiting, returning to originalPos and growing back. CheckForPuzzle runs while a
 * player holds the piece and after one lets it go; when the piece overlaps a same-level floor tile
 * whose animation index equals pieceType, it completes that tile, records the piece as used and
 * removes the piece.
 */
using UnityEngine;

public sealed class BoardPuzzlePiece : BallGrabObj
{
	public BoardPuzzlePiece()
	{
		classType = 839;
		suckableBall = true;
		suckInSpeedMax = 0.1f;
		// Keep this equal to the square of suckInSpeedMax if either value changes.
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		capturedBallSlowMod = 1f;
		if (MidGame.IsTablet() && !tabletScaleApplied)
		{
			// ballScale is static, so the tablet bonus is added only once, by the first
			// constructed instance.
			ballScale += Player.tabletExtraScale;
			tabletScaleApplied = true;
		}
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 30f;
		// The hit box is square, and CheckForPuzzle also uses hitWidthHalf as a circle radius of
		// 30.
		hitHeightHalf = hitWidthHalf;
		flySpeed = 0.25f;
		spitSpeed = 0.8f;
		doesFastDamage = true;
		bounceEnergy = 0.1f;
	}

	public override float GetMyBallScale()
	{
		// Only a captured piece attached to specialOwnerObj is scaled by capturedScaleMod;
		// otherwise the shared static ballScale is used.
		if (currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			return ballScale * capturedScaleMod;
		}
		return ballScale;
	}
  
	public static void StaticLoad()
	{
		// Unlike the floor pool, pieces are marked deleted only when the pool is first created;
		// later calls leave live pieces alone.
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}

		if (objList == null)
		{
			objList = new BoardPuzzlePiece[objMax];
			for (int i = 0; i < objList.Length; i++)
			{
				objList[i] = new BoardPuzzlePiece();
				objList[i].LoadContent();
			}

			for (int i = 0; i < objList.Length; i++)
			{
				objList[i].SetDeleted();
			}
		}
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// the player does not do normal damage to this puzzle piece; 
		//  damage removes the puzzle piece!
		return false;
	}

	public override void LoadContent()
	{
		// Frames form a 3x3 block in cell coordinates starting at (0,24); cx steps back by 2 for
		// each row, so center-right is (2,25) and bottom-left is (0,26).
		int baseCellHeight = 64;
		int cx = 0;
		int cy = 24;
		InitAnim(PIECE_TOP_LEFT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(PIECE_TOP_MIDDLE, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(PIECE_TOP_RIGHT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);

		cx -= 2;
		cy += 1;
		InitAnim(PIECE_CENTER_LEFT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(PIECE_CENTER_MIDDLE, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(PIECE_CENTER_RIGHT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);

		cx -= 2;
		cy += 1;
		InitAnim(PIECE_BOTTOM_LEFT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(PIECE_BOTTOM_MIDDLE, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(PIECE_BOTTOM_RIGHT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);

		cx -= 2;
		cy += 1;

		PlayAnim(PIECE_CENTER_MIDDLE, playSpeed);

		// A fresh instance sits at (600,600) until Launch sets its real position.
		pos.x = 600f;
		pos.y = 600f;

		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}

	/// <summary>
	/// Must be called after Launch, which clears respawnerVersion; a non-zero vector here later
	/// relaunches the respawned piece along it at spitSpeed.
	/// </summary>
	public void SetAsRespawning(Vec2 scrapVecb)
	{
		originalVel.set(scrapVecb);
		respawnerVersion = true;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);

		// Collision is off in both respawn states and on when idle; every other state keeps
		// whatever collision the base left.
		switch (currentState)
		{
			case STATE_IDLE:
				CollOn(true);
				break;
            
			case STATE_RESPAWN_WAIT:
				CollOn(false);
				break;
            
			case STATE_RESPAWN:
				CollOn(false);
				break;
		}
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
	}

	public static BoardPuzzlePiece LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		// Needs StaticLoad to have run; returns null when no deleted slot is accepted by
		// GetNewBallObj.
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		respawnerVersion = false;

		playerNum = -1;
		partType = -1;
		// Every piece gets the same specialAttribute; its variant is carried by pieceType instead.
		specialAttribute = (int)SpriteLevelEditor.eObjTypes.BOARD_PUZZLE_BALLS;

		// pieceType chooses the animation played at the end of Launch and must equal a floor
		// tile's animation index for CheckForPuzzle to match it.
		pieceType = newSpecialAttr;

		pos.set(spawnPosX, spawnPosY);
		Spawn();
		Scale(GetMyBallScale());
		kh.set(pos);
		// originalPos is the point a respawning piece returns to.
		originalPos.set(pos);

		angle = (float)CalnoLioBase.Rand.NextDouble() * 360f;
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		vel.x = newDirX;
		vel.y = newDirY;
		// Only the direction of the given vector counts: a spit piece moves at spitSpeed (0.8),
		// any other at flySpeed (0.25).
		vel.normalize();

		if (spit)
		{
			vel.multiply(spitSpeed);
			SetState(STATE_SPIT);
		}
		else
		{
			vel.multiply(flySpeed);
			SetState(STATE_IDLE);
		}

		// handle animation
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}

		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;

		// With both eater references cleared, a new piece is not checked against floor tiles until
		// a player has eaten it.
		eaterPlayer = null;
		lastEaterPlayer = null;

		PlayAnim(pieceType, playSpeed);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// The shared data from each new SpriteAnim is stored back at the same index for later
		// InitAnim calls to pass in.
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		// Counts as a favourite goal only in eight-ball goal mode, whichever player asks.
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL) return true;
		return false;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		if (base.EatenByPig(newEaterPlayer))
		{
			// A successfully eaten piece takes on the eater's player number.
			playerNum = eaterPlayer.playerNum;
			return true;
		}
        
		return false;
	}

	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
	}

	public override bool DamageWall(PigGameObj hitBlock, Vec2 hitNormal)
    {
		// can move through a wall
		return true;
	}
    
	private bool Explode()
	{
	    // Acts only on a live piece; a respawning piece goes to the wait state instead of being
	    // deleted, the explosion plays either way, and the sound only on screen. Returns whether
	    // it acted.
	    if (!deleted)
	    {
			if (respawnerVersion)
		    {
				SetState(STATE_RESPAWN_WAIT);
			}
			else
			{
				SetDeleted();
			}

			Explosion.LaunchObj(this, pos, 6f);

			if (OnScreen())
			{
				PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
			}
			return true;
		}
		return false;
	}

	private void MakeSparks()
	{
		// The static pack is cleared first so settings from an earlier effect do not carry over.
		FxInfoPack.staticPack.Clear();

		float sparkPosDis = 30f;
		// Sparks start 30 units out along the piece's facing angle, sized relative to its current
		// scale.
		scrapVec1.set(sparkPosDis, 0f);
		MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
		scrapVec1.add(pos);
		FxInfoPack.staticPack.startPos.set(scrapVec1);

		FxInfoPack.staticPack.newIdleAnimIndex = 28;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 1.6f * scale.x;
		FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
		FxInfoPack.staticPack.spinSpeedMin = 0.05f;
		FxInfoPack.staticPack.endScale = 0.3f * scale.x;
		FxInfoPack.staticPack.lifetime = 350f;
		FxChunksGeneral.LaunchGroupSpread(2);
	}

	public void CheckForPuzzle(float timestep)
	{
		if (eaterPlayer != null || lastEaterPlayer != null)
		{
			// Credit goes to the player holding the piece, or else to the last one who held it;
			// with neither, nothing is checked.
			Player force = eaterPlayer;
			if (force == null)
			{
				force = lastEaterPlayer;
			}

			// check if we've hit an objective
			for (int i = 0; i < BoardPuzzleFloor.objList.Length; i++)
			{
				BoardPuzzleFloor b = BoardPuzzleFloor.objList[i];
				// Tiles from other levels, deleted tiles and tiles of a different animation index
				// are skipped.
				if (b != null && !b.Deleted() && b.currentLevel == currentLevel && b.GetAnimIndex() == pieceType)
				{
					// Uses radius 30 for the piece and the tile's hitWidthHalf, 32 after its
					// LoadContent scaling.
					if (CollHelp.CircleCircleHit(pos, hitWidthHalf, b.pos, b.hitWidthHalf, true))
					{
						b.GoodPieceBumped(this, force);

						BoardPuzzlePieceSpawner.PieceUsed(this);
						
						PlaySound(MidGame.PUZZLE_SNAP_SOUND);

						// A held piece is destroyed through its holder so the holder's captured
						// reference goes too; a released piece deletes itself. Only the first
						// matching tile counts.
						if (eaterPlayer != null)
						{
							eaterPlayer.DestroyCapturedBallObj();
						}
						else
						{
							SetDeleted();
						}
						return;
					}
				}
			}
		}
	}

	protected override void CapturedByPlayerUpdate(FrameTime frameTime)
	{
		base.CapturedByPlayerUpdate(frameTime);

		float timeStep = frameTime.GetStep() * lm;
		// While carried, the base capture update runs first and then the tile check, every frame.
		CheckForPuzzle(timeStep);
	}

	private static float ballScale = 2.5f;

	private static bool tabletScaleApplied = false;

	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * lm;

		currentStateTime += timeStep;
		angle += timeStep * kg;

			if (MidGame.staticMidGame.LevelGameplayRunning())
			{
				// update by velocity
				kh.set(pos);
				// kh keeps the position from before this frame's move.
				pos.add(timeStep * vel.x, timeStep * vel.y);

				currSpeed = vel.length();

				// do puzzle check - maybe we bumper into a goal!
				if (lastEaterPlayer != null && eaterPlayer == null)
				{
					CheckForPuzzle(timeStep);
				}

				switch (currentState)
				{
					case STATE_SPIT:
						{
							// After lastSpitterTime the spitter is forgotten, and after
							// spitFlyFastTime the piece drops to idle; until then speed is capped
							// at bigSpitSpeed plus spitterSpeed.
							if (currentStateTime > lastSpitterTime)
							{
								lastSpitterObj = null;
							}

							if (currentStateTime > spitFlyFastTime)
							{
								SetState(STATE_IDLE);
							}
							if (currSpeed > BallObj.bigSpitSpeed + spitterSpeed)
							{
								currSpeed = BallObj.bigSpitSpeed + spitterSpeed;
								vel.normalize();
								vel.multiply(currSpeed);
							}
							break;
						}
                        
					case STATE_IDLE:
						// Speed above flySpeed decays via Decel and is capped at bigSpitSpeed; at
						// or below flySpeed velocity is left untouched.
						if (currSpeed > flySpeed)
						{
							currSpeed = MathHelp.Decel(currSpeed, timeStep, kf);
							if (currSpeed > BallObj.bigSpitSpeed)
							{
								currSpeed = BallObj.bigSpitSpeed;
							}
							vel.normalize();
							vel.multiply(currSpeed);
						}

						WatchBounds();
                        
						break;

					case STATE_RESPAWN_WAIT:
						// After 2000 time units the piece stops, returns to originalPos and
						// shrinks to nearly zero before growing back.
						if (currentStateTime > 2000f)
						{
							vel.set(0f);
							pos.set(originalPos);
							kh.set(pos);
							scale.set(0.001f);
							SetState(STATE_RESPAWN);
						}
						break;

					case STATE_RESPAWN:
						vel.set(0f);
						float respawnTime = 1000f;
						// Scale grows linearly over 1000 units, so 250 units in the piece is a
						// quarter of its normal size.
						float amountFinished = currentStateTime/respawnTime;
						scale.set(GetMyBallScale()*amountFinished);
						if (currentStateTime > respawnTime)
						{
							scale.set(GetMyBallScale());
							SetState(STATE_IDLE);
							// A zero originalVel leaves the piece idle and still; otherwise it is
							// relaunched as a spit along that direction.
							if (!originalVel.isZero())
							{
								vel.x = originalVel.x; 
								vel.y = originalVel.y;
								vel.normalize();
								vel.multiply(spitSpeed);
                                SetState(STATE_SPIT);
							}
							CollOn(true);
						}

						break;
				}

				// The collision rect follows the piece every running frame, ignoring its angle.
				collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
				UpdateCollExtentsNoAngle();
			}

		base.Update(frameTime);
	}

	public override void DrawShadow()
	{
		// don't have a shadow if we're transporting into the mothership/pig
		if (eaterPlayer != null && eaterPlayer.IsWarpingOut())
		{
			return;
		}

		// No shadow while waiting to respawn, nor while captured and attached to specialOwnerObj.
		if (currentState != STATE_RESPAWN_WAIT)
		{
			if (!(currentState == STATE_CAPTURED && specialOwnerObj != null))
			{
				currentAnim.ClampFrameNum();
				DrawSpriteAnimCameraShadow(currentAnim, 0, shadowOfsHigh, shadowAlphaBall, cellWidth, cellHeight);
			}
		}
	}

	public override void DrawBall()
	{
		float tempA = Alpha();
		// Two flash layers are drawn at 25% alpha, then the previous alpha is restored before the
		// piece sprite.
		Alpha(0.25f);
		DrawSpriteAnimationCamera(0, BallObj.currentAnimFlash);
		DrawSpriteAnimationCamera(1, BallObj.currentAnimFlash);
		Alpha(tempA);

		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
		// Outlines the hit radius in white.
		PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 1f);
    }

	public override void Draw()
	{
		// Hidden entirely while waiting to respawn.
		if (currentState != STATE_RESPAWN_WAIT)
		{
			base.Draw();
		}
	}

	public const int PIECE_TOP_LEFT = 0;
	public const int PIECE_TOP_MIDDLE = 1;
	public const int PIECE_TOP_RIGHT = 2;

	public const int PIECE_CENTER_LEFT = 3;
	public const int PIECE_CENTER_MIDDLE = 4;
	public const int PIECE_CENTER_RIGHT = 5;

	public const int PIECE_BOTTOM_LEFT = 6;
	public const int PIECE_BOTTOM_MIDDLE = 7;
	public const int PIECE_BOTTOM_RIGHT = 8;
	public const int ANIMS_MAX = 9;

	public const int STATE_RESPAWN_WAIT = 59;

	public const int STATE_RESPAWN = 60;

	public float playSpeed = 1f;

	private static SpriteSheet spriteSheet = null;

	private bool respawnerVersion = false;

	private static SpriteAnimShared[] spriteAnimShared = null;

	public const int objMax = 300;

	private static BoardPuzzlePiece[] objList = null;

	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	private Vec2 originalPos = new Vec2();

	/// <summary>
	/// Zero means a respawned piece is not relaunched.
	/// </summary>
	private Vec2 originalVel = new Vec2(0f);

	private static int nextAnimFrame = 0;

	/// <summary>
	/// Ranges over the nine PIECE_ constants, 0 to 8.
	/// </summary>
	public int pieceType = 0;

}
