/*
 * Runs a pooled level object that moves as a bouncing ball until a player comes within reach with
 * a clear line between them. It then attaches to that player and trails behind on a two-node
 * verlet link, and while cutting it damages any game object its wall probes touch. StaticLoad
 * builds two fixed pools of eight, one for the game and one for the editor, and marks every
 * instance deleted. LaunchObj picks the first free instance and Launch seeds its position, chain
 * and state. Each frame, Update integrates velocity and then runs the per-state logic, while
 * TestWalls and HitWallBounce resolve contacts using the kh and oldVel values saved in Update.
 */
using System.IO;

public sealed class WheatCutter : BallObj
{
	public WheatCutter()
	{
		// Three animation slots: idle body, blade and chain, indexed by the ANIMS_ constants.
		anims = new SpriteAnim[3];
		spriteAnimShared = new SpriteAnimShared[3];
		cellWidth = 32;
		cellHeight = cellWidth;
		hitWidthHalf = 64f;
		hitHeightHalf = hitWidthHalf;
		// The hit box is 64 by 64 half-extents, so the squared width is 4096.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		suckInSpeedMax = 0f;
		suckInSpeedMaxSquared = 0f;
		worldType = 8;
		classFlags = 128;
		classType = 125;
		collFlags = 130;
		attackDamageType = 128;
		// Both chain arrays have two nodes, and the single rest length is the gap between them.
		for (int i = 0; i < oldPosChain.Length; i++)
		{
			posChain[i] = new Vec2(0f);
			oldPosChain[i] = new Vec2(0f);
		}
		for (int j = 0; j < restLenChain.Length; j++)
		{
			restLenChain[j] = 128f;
		}
		editorSinglePlacement = true;
	}

	public override bool CanBeEaten(Player newEaterPlayer)
	{
		return false;
	}

	public override bool isCaptureable()
	{
		return false;
	}

	public override float GetMyBallScale()
	{
		return WheatCutter.ballScale;
	}

	public void SetState(int newState)
	{
		// Collision is switched back on and the state timer is reset on every change, so only
		// STATE_OFF_GHOSTING leaves collision off; STATE_DELETED and any other value take no extra
		// step.
		CollOn(true);
		lastSpitterObj = null;
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
			case WheatCutter.STATE_FIND_PLAYER:
				attachPlayer = null;
				break;
			case WheatCutter.STATE_CUTTING:
				AddToMovingList();
				break;
			case WheatCutter.STATE_OFF_GHOSTING:
				CollOn(false);
				break;
		}
	}

	public static void StaticLoad()
	{
		// The sheet is loaded once, but the pools are emptied on every call.
		if (WheatCutter.spriteSheet == null)
		{
			WheatCutter.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (WheatCutter.objListGame == null)
		{
			WheatCutter.objListGame = new WheatCutter[WheatCutter.objMax];
			for (int i = 0; i < WheatCutter.objListGame.Length; i++)
			{
				WheatCutter.objListGame[i] = new WheatCutter();
				WheatCutter.objListGame[i].LoadContent();
			}
			WheatCutter.objListEditor = new WheatCutter[WheatCutter.objMax];
			for (int j = 0; j < WheatCutter.objListEditor.Length; j++)
			{
				WheatCutter.objListEditor[j] = new WheatCutter();
				WheatCutter.objListEditor[j].LoadContent();
			}
		}
		// Both pools are freed, and objList is left on the editor pool; LaunchObj chooses the pool
		// again before searching it.
		WheatCutter.objList = WheatCutter.objListGame;
		for (int k = 0; k < WheatCutter.objList.Length; k++)
		{
			WheatCutter.objList[k].SetDeleted();
		}
		WheatCutter.objList = WheatCutter.objListEditor;
		for (int l = 0; l < WheatCutter.objList.Length; l++)
		{
			WheatCutter.objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		int frameSize = 64;
		// These two calls read cellWidth and cellHeight, which are still 32 from the constructor,
		// so they must run before the cell size changes to 16 for the chain animation.
		InitAnim(WheatCutter.ANIMS_IDLE, true, frameSize, frameSize, new Point(54, 7), 1);
		InitAnim(WheatCutter.ANIMS_CUTTER, true, frameSize, frameSize, new Point(55, 7), 1);
		int chainAnimIndex = WheatCutter.ANIMS_CHAIN;
		cellWidth = 16;
		cellHeight = 16;
		anims[chainAnimIndex] = new SpriteAnim(spriteAnimShared[chainAnimIndex], chainAnimIndex, true, WheatCutter.spriteSheet, cellWidth, cellHeight, 0, new Point(cellWidth * 105, cellHeight * 16), 1, this.animTimePerFrame);
		PlayAnim(WheatCutter.ANIMS_IDLE, playSpeed);
		// The blade animation is played separately so Draw can place it apart from the body.
		bladeAnim = PlayAnimExternal(WheatCutter.ANIMS_CUTTER, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		this.scale.set(GetMyBallScale());
		this.origin.set(0.5f);
	}

	public static WheatCutter LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			WheatCutter.objList = WheatCutter.objListEditor;
		}
		else
		{
			WheatCutter.objList = WheatCutter.objListGame;
		}
		// Takes the first free instance that the current level also accepts; returns null when all
		// eight are in use or the level refuses each of them.
		for (int i = 0; i < WheatCutter.objList.Length; i++)
		{
			if (WheatCutter.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(WheatCutter.objList[i]) >= 0)
			{
				WheatCutter.objList[i].Launch(newSpawnPos);
				return WheatCutter.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Level-file loading always uses the game pool and spawns at the position read from the data,
	/// whatever the editor state.
	/// </summary>
	public static WheatCutter LaunchObj(StringReader scanner, bool verbose)
	{
		WheatCutter.objList = WheatCutter.objListGame;
		for (int i = 0; i < WheatCutter.objList.Length; i++)
		{
			if (WheatCutter.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(WheatCutter.objList[i]) >= 0)
			{
				WheatCutter.objList[i].LoadLevelData(scanner, verbose);
				WheatCutter.objList[i].Launch(WheatCutter.objList[i].pos);
				return WheatCutter.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newSpawnPos)
	{
		specialAttribute = 39;
		pos.set(newSpawnPos);
		Spawn();
		partType = -1;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		// The state is set after Spawn so collision, the timer and the player link are reset from
		// a known point.
		SetState(WheatCutter.STATE_FIND_PLAYER);
		posChain[0].set(pos);
		oldPosChain[0].set(pos);
		// Node 1 starts one rest length (128) to the right of node 0, and each old position equals
		// its current one, so the chain starts with no verlet velocity.
		posChain[1].set(restLenChain[0], 0f);
		posChain[1].add(pos);
		oldPosChain[1].set(posChain[1]);
		Scale(ballScale);
	}

	private void VerletChain()
	{
		// A factor of 1 keeps the full implied velocity, position minus old position, with no
		// damping.
		float velocityKeep = 1f;
		for (int i = 0; i < posChain.Length; i++)
		{
			PigGameObj.scrapVec2.set(posChain[i]);
			PigGameObj.scrapVec1.set(posChain[i]);
			PigGameObj.scrapVec1.subtract(oldPosChain[i]);
			PigGameObj.scrapVec1.multiply(velocityKeep);
			posChain[i].add(PigGameObj.scrapVec1);
			oldPosChain[i].set(PigGameObj.scrapVec2);
		}
	}

	private void SatisfyConstraints()
	{
		if (attachPlayer != null)
		{
			// Node 0 is pinned to the player at the start of each pass; the half correction below
			// can move it off the player, but the next frame pins it again.
			posChain[0].set(attachPlayer.pos);
			for (int i = 0; i < posChain.Length - 1; i++)
			{
				PigGameObj.scrapVec1.set(posChain[i]);
				PigGameObj.scrapVec1.subtract(posChain[i + 1]);
				float linkLength = PigGameObj.scrapVec1.length();
				if (linkLength != 0f)
				{
					// A link longer than twice the rest length (256) is not relaxed: node 1 snaps
					// 128 to the right of node 0, and its old position is matched so it carries no
					// velocity.
					if (linkLength > restLenChain[i] * 2f)
					{
						posChain[i + 1].set(restLenChain[i], 0f);
						posChain[i + 1].add(posChain[i]);
						oldPosChain[i + 1].set(posChain[i + 1]);
					}
					else
					{
						// Stretch is measured against the rest length. For example, a 192 link
						// gives a stretch of 0.5, so each end moves by a quarter of the difference
						// vector and the link becomes 96.
						float stretch = (linkLength - restLenChain[i]) / restLenChain[i];
						PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
						PigGameObj.scrapVec2.multiply(0.5f * stretch);
						posChain[i].subtract(PigGameObj.scrapVec2);
						posChain[i + 1].add(PigGameObj.scrapVec2);
					}
				}
			}
		}
	}

	private void AttachArtToVerlet()
	{
		// The body is drawn and collided at the trailing node, not at the player.
		pos.set(posChain[1]);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, WheatCutter.spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		return true;
	}

	public bool HitPlayerCheck(Player player)
	{
		return false;
	}

	public override void TestWalls()
	{
		// While kl is above zero, only the in-air test runs.
		km = false;
		if (kl > 0f)
		{
			TestWallsInAir();
			return;
		}
		if (currentState == BallObj.STATE_CAPTURED)
		{
			return;
		}
		int hitCount = 0;
		PigGameObj.collVec4.set(kh);
		UpdateIgnoreList();
		// The probe pair alternates between 0/90 and 45/135 degrees on each call, so every two
		// frames cover four directions across the body.
		if (testStartAngle == 0f)
		{
			testStartAngle = 45f;
		}
		else
		{
			testStartAngle = 0f;
		}
		ki.set(1f, 0f);
		MathHelp.RotateVector(ki, MathHelp.toRadians(testStartAngle));
		// Each probe spans hitWidthHalf on both sides of pos, 128 in total.
		ki.multiply(hitWidthHalf);
		PigGameObj.lineStartPos.set(pos.x - ki.x, pos.y - ki.y);
		PigGameObj.lineEndPos.set(pos.x + ki.x, pos.y + ki.y);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
		if (MidGame.CurrentLevel().LineHitWallObjsClassFlag(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 64, 124) != null)
		{
			hitCount++;
			if (CollHelp.finalCollHit.startInside)
			{
				TestWallsStartInside();
			}
			else
			{
				HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}
		ki.set(1f, 0f);
		MathHelp.RotateVector(ki, MathHelp.toRadians(testStartAngle + 90f));
		ki.multiply(hitWidthHalf);
		PigGameObj.lineStartPos.set(pos.x - ki.x, pos.y - ki.y);
		PigGameObj.lineEndPos.set(pos.x + ki.x, pos.y + ki.y);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
		if (MidGame.CurrentLevel().LineHitWallObjsClassFlag(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 64, 124) != null)
		{
			hitCount++;
			if (CollHelp.finalCollHit.startInside)
			{
				TestWallsStartInside();
			}
			else
			{
				HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}
	}

	public override void HitWallBounce(CollHit collHit)
	{
		// While cutting, a hit on a game object deals one point of damage along the hit normal and
		// returns early, so hadWallCollision is not set and the bounce logic is skipped.
		if (collHit.gameObj != null && this.CuttingActive())
		{
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.damager = this;
			DamageInfo.staticDamage.attackPos.set(pos);
			DamageInfo.staticDamage.attackDir.set(collHit.normal);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = attackDamageType;
			PigGameObj pigGameObj = (PigGameObj)collHit.gameObj;
			pigGameObj.DamageHit(DamageInfo.staticDamage);
			return;
		}
		if (currentState == WheatCutter.STATE_FIND_PLAYER)
		{
			if (!hadWallCollision)
			{
				if (collHit.startInside)
				{
					// On the first start-inside hit, with no player contact, the cutter goes back
					// to kh and reflects its velocity; after that it goes back to kh and restores
					// oldVel, so it does not keep reflecting inside a wall.
					if (stuckInsideSameCount == 0 && !hadPlayerCollision)
					{
						stuckInsideSameCount++;
						pos.set(kh);
						MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
					}
					else
					{
						pos.set(kh);
						vel.set(oldVel);
					}
				}
				else
				{
					// Moves the body by the gap between the hit point and the end of the probe
					// that hit, reflects the velocity, then pushes it out along the normal.
					PigGameObj.pushVec.set(collHit.pos);
					PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
					pos.add(PigGameObj.pushVec);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
					pos.add(collHit.normal);
				}
			}
			else
			{
				// A second wall hit in the same frame only goes back to kh.
				pos.set(kh);
			}
		}
		this.UpdateCollExtents();
		hadWallCollision = true;
	}

	public override bool TrashCanCallFunction()
	{
		return false;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		this.SetState(WheatCutter.STATE_DELETED);
	}

	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		SetDeleted();
	}

	public bool CuttingActive()
	{
		return currentState == WheatCutter.STATE_CUTTING;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// The frame step is scaled by lm before it drives the timer and movement.
		float step = frameTime.GetStep() * lm;
		currSpeed = 0f;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			currSpeed = vel.length();
			currentStateTime += step;
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			// kh and oldVel are refreshed only while the object is not stuck, and kh only after a
			// frame with no wall hit, so HitWallBounce can return to the last clear position and
			// velocity.
			if (stuckInsideSameCount == 0)
			{
				if (!hadWallCollision)
				{
					kh.set(pos);
				}
				oldVel.set(vel);
			}
			hadWallCollision = false;
			hadPlayerCollision = false;
			pos.add(step * vel.x, step * vel.y);
		}
		switch (currentState)
		{
			case WheatCutter.STATE_FIND_PLAYER:
			{
				if (!PigGameBase.editorActive)
				{
					// Above flySpeed the speed decays by decelMag and is capped at bigSpitSpeed,
					// while the direction is kept.
					if (currSpeed > this.flySpeed)
					{
						currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
						if (currSpeed > BallObj.bigSpitSpeed)
						{
							currSpeed = BallObj.bigSpitSpeed;
						}
						vel.normalize();
						vel.multiply(currSpeed);
					}
					WatchBounds();
					for (int i = 0; i < MidGame.staticMidGame.playerListAll.Length; i++)
					{
						Player player = MidGame.staticMidGame.playerListAll[i];
						if (player != null && player.CollOn() && !player.IsGhosting() && Vec2.distance(player.pos, pos) < grabPlayerDist)
						{
							PigGameObj.lineStartPos.set(pos);
							PigGameObj.lineEndPos.set(player.pos);
							PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, -1, -1, -1);
							// Attaches only when nothing blocks the line to the player and the
							// player accepts this cutter; the break ends the player scan.
							if (pigGameObj == null && player.SetNewWheatCutter(this))
							{
								attachPlayer = player;
								SetState(WheatCutter.STATE_CUTTING);
								break;
							}
						}
					}
				}
				break;
			}
			case WheatCutter.STATE_CUTTING:
			case WheatCutter.STATE_OFF_GHOSTING:
			{
				if (attachPlayer != null)
				{
					oldVel.set(0f);
					vel.set(0f);
					// The aim point sits 256 plus the player's half-width ahead along the player's
					// facing, and aimTargetPos closes 10% of the gap on each Update, so the cutter
					// turns toward it gradually.
					PigGameObj.scrapVec2.set(256f + attachPlayer.hitWidthHalf, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(attachPlayer.angle));
					PigGameObj.scrapVec2.add(attachPlayer.pos);
					aimTargetPos.lerp(PigGameObj.scrapVec2, 0.1f);
					PigGameObj.scrapVec1.set(aimTargetPos);
					PigGameObj.scrapVec1.subtract(pos);
					angle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
					if (MidGame.staticMidGame.CanPause())
					{
						VerletChain();
						SatisfyConstraints();
						AttachArtToVerlet();
					}
					float value = 0.03f;
					// The blade's side offset swings within plus or minus 8, with a period of
					// about 209 units of state time (2π / 0.03), and replaces the initial y of 10.
					cutterSideOfs.y = cutterSideMax * UnityEngine.Mathf.Sin(value * currentStateTime);
					currSpeed = 1f;
					AddToMovingList();
				}
				break;
			}
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		this.UpdateCollExtents();
		base.Update(frameTime);
	}

	public override void EditorDraw()
	{
		Draw();
		if (this.needsEditorAngleArrow)
		{
			MidGame.DrawForwardArrow(pos, angle, Alpha());
		}
	}

	public override void Draw()
	{
		if (bladeAnim != null)
		{
			bladeAnim.Update(MidGame.staticMidGame.frameTime);
			// The blade is drawn twice, both times before the body: once at the forward offset,
			// and once with the swinging side offset added, each rotated to the current angle.
			PigGameObj.scrapDrawVec1.set(cutterForwardOfs);
			MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));
			PigGameObj.scrapDrawVec1.add(pos);
			bladeAnim.Draw(PigGameObj.scrapDrawVec1, angle, this.origin, this.scale, color, 0);
			PigGameObj.scrapDrawVec1.set(cutterForwardOfs);
			PigGameObj.scrapDrawVec1.add(cutterSideOfs);
			MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));
			PigGameObj.scrapDrawVec1.add(pos);
			bladeAnim.Draw(PigGameObj.scrapDrawVec1, angle, this.origin, this.scale, color, 0);
		}
		currentAnim.ClampFrameNum();
		currentAnim.Draw(pos, angle, this.origin, this.scale, color);
	}

	private static float spitFlyFastTime = 800f;

	private static float spinSpeed = 0.1f;

	private static float slowDownTime = 2000f;

	private static float ballScale = 3f;

	private SpriteAnim bladeAnim;

	// probe vector of the wall tests, across the body
	private Vec2 ki = new Vec2(0f);

	public const int STATE_FIND_PLAYER = 0;

	public const int STATE_CUTTING = 1;

	public const int STATE_OFF_GHOSTING = 2;

	public const int STATE_DELETED = 10;

	// the states under the names Player uses when it removes, switches off and back on its cutter
	public const int STATE_DEAD = STATE_DELETED;

	public const int STATE_ROLL_AWAY = STATE_OFF_GHOSTING;

	public const int STATE_REFORM = STATE_FIND_PLAYER;

	private const int ANIMS_IDLE = 0;

	private const int ANIMS_CUTTER = 1;

	private const int ANIMS_CHAIN = 2;

	private const int ANIMS_MAX = ANIMS_CHAIN + 1;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private Vec2 cutterForwardOfs = new Vec2(2f, 0f);

	/// <summary>
	/// Only the y component is used; Update overwrites it while attached.
	/// </summary>
	private Vec2 cutterSideOfs = new Vec2(0f, 10f);

	private float cutterSideMax = 8f;

	private float decelMag = 0.0003f;

	public const int objMax = 8;

	private static WheatCutter[] objList;

	private static WheatCutter[] objListGame;

	private static WheatCutter[] objListEditor;

	private static int nextAnimFrame;

	private Vec2[] oldPosChain = new Vec2[2];

	private Vec2[] posChain = new Vec2[2];

	private float[] restLenChain = new float[1];

	private float testStartAngle;

	private Player attachPlayer;

	private Vec2 aimTargetPos = new Vec2(0f);

	/// <summary>
	/// A player must be within this distance of pos to be grabbed in STATE_FIND_PLAYER.
	/// </summary>
	private float grabPlayerDist = 192f;

	public float playSpeed = 1f;
}
