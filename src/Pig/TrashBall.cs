/*
 * Pooled trash objects that can be swallowed and spat like other grab balls. StaticLoad builds a
 * game pool and an editor pool of 100 objects each on its first call, and on every call marks all
 * of them deleted. LaunchObj takes the first deleted object the current level accepts and calls
 * Launch, which randomises the angle and look and starts free flight. Update then runs a state
 * machine: free flight slows the ball down, and a respawning ball that reaches
 * TrashCanCallFunction disappears for 2000, returns to its launch point and grows back over 1000.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace Pig
{
	public sealed class TrashBall : BallGrabObj
	{
		public const float expandTime = 200;

		public const int STATE_FLY_FREE = 20;
		public const int STATE_DISAPPEAR = 21;
		public const int STATE_REAPPEAR = 22;
		public const int STATE_SARA_DEN_AWAY = 23;

		protected static  int ANIMS_TRASH1 = 1;
		protected static  int ANIMS_TRASH2 = 2;
		protected static  int ANIMS_TRASH3 = 3;
		protected static  int ANIMS_MAX = 4;

		private static float eatScale = 4;
		/// <summary>
		/// Static, so it is shared by every instance. The constructor replaces it on tablets, and
		/// GetMyBallScale reads it at each call.
		/// </summary>
		private static float ballScale = 2f;
		
		/// <summary>
		/// Shared animation data per animation index. The first instance's InitAnim calls fill it,
		/// and it is passed to every later instance.
		/// </summary>
		public static SpriteAnimShared[] spriteAnimShared;
		public static SpriteSheet spriteSheet;
		
		protected static int ANIMS_TRASH0 = 0;
		/// <summary>
		/// Position of this object in its pool, set once by StaticLoad.
		/// </summary>
		private int internalIndex = 0;
		
		public const int objMax = 100;
		
		public static TrashBall[] objList;
		private static TrashBall[] objListGame;
		private static TrashBall[] objListEditor;
		
		DelayTimer stuckTimer = new DelayTimer(1500);

		/// <summary>
		/// Launch position. A respawning ball is put back here when it disappears and again before
		/// it reappears.
		/// </summary>
		Vec2 originalPos = new Vec2();
		/// <summary>
		/// When true, reaching the trash can sends the ball through disappear and reappear instead
		/// of the base handling; Launch clears it.
		/// </summary>
		bool canRespawn = false;
		/// <summary>
		/// When true and canRespawn is false, a ball in free flight longer than disappearTime is
		/// handed to the base trash-can handling; Launch clears it.
		/// </summary>
		bool canDisappear = false;

		float disappearTime = 10000;

		public float playSpeed = 1f;

		/// <summary>
		/// The state before the latest SetState, read by OutOfBounds.
		/// </summary>
		int oldState = 0;
		
		public TrashBall()
		{
			suckableBall = true;
			
			anims = new SpriteAnim[ANIMS_MAX];
			if(spriteAnimShared == null)
			{
				spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
			}

			// Writes the static ballScale, so from then on GetMyBallScale gives every ball the
			// tablet size.
			if(MidGame.IsTablet())
			{
				ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
			}

			suctionBallMag = 0.5f;
			
			layerType = LAYER_TYPE.GROUND_NEAR;
			
			specialAttribute = ATTR_TRASH;
			
			cellWidth = 32;
			cellHeight = 32;
			
			hitWidthHalf = 28;
			hitHeightHalf = hitWidthHalf;

			bounceEnergy = 0.1f;
			spitSpeed = 0.55f;
			flySpeed = 0.08f;

			classType = PigGameObj.CLASS_PIG_TRASHBALL;
		}
		
		public override float GetMyBallScale()
		{
			// A captured ball with an owner is scaled by ballScale times capturedScaleMod; every
			// other case uses the plain ballScale.
			if(currentState == BallGrabObj.STATE_CAPTURED && specialOwnerObj != null)
			{
				return ballScale * capturedScaleMod;
			}
			else
			{
				return ballScale;
			}
		}
		
		public override void LoadContent()
		{
			// Each animation is a single frame, taken from columns 36 to 39 of row 0, and partType
			// 0 to 3 picks among them.
			int rend = 16;
			int cend = 64;
			
			InitAnim(ANIMS_TRASH0, true, rend, cend, new Point(36, 0), 1);
			InitAnim(ANIMS_TRASH1, true, rend, cend, new Point(37, 0), 1);
			InitAnim(ANIMS_TRASH2, true, rend, cend, new Point(38, 0), 1);
			InitAnim(ANIMS_TRASH3, true, rend, cend, new Point(39, 0), 1);

			PlayAnim(ANIMS_TRASH0, 0);
			
			scale.set(GetMyBallScale());
			pos.x = 600;
			pos.y = 600;
			origin.set(0.5f);
		}
		
		public override void SetState(int newState)
		{
			// Read before base.SetState changes currentState.
			oldState = currentState;
			base.SetState(newState);

			switch(newState)
			{
				case STATE_FLY_FREE:
					CollOn(true);
					PlayAnim(ANIMS_TRASH0+partType, 0);
					break;
				case STATE_DISAPPEAR:
					// Picks the look the ball will have when it reappears; Next(4) gives 0 to 3.
					partType = CalnoLioBase.Rand.Next(4);
					vel.set(0, 0);
					CollOn(false);
					break;
				case STATE_REAPPEAR:
					PlayAnim(ANIMS_TRASH0+partType, 0);
					// Collision stays off while the ball grows, and Update turns it back on when
					// growth ends.
					CollOn(false);
					break;
			}
		}
		
		public static void StaticLoad()
		{
			if(spriteSheet == null)
			{
				spriteSheet = new SpriteSheet("data/levelobjs.png");
			}
			
			// create game ball objects (first time only)
			if(objListGame == null)
			{
				objListGame = new TrashBall[objMax];
				for(int i = 0; i < objListGame.Length; i++)
				{
					objListGame[i] = new TrashBall();
					objListGame[i].LoadContent();
					objListGame[i].internalIndex = i;
				}
				objListEditor = new TrashBall[objMax];
				for(int i = 0; i < objListEditor.Length; i++)
				{
					objListEditor[i] = new TrashBall();
					objListEditor[i].LoadContent();
					objListEditor[i].internalIndex = i;
				}
			}

			// Marks every object in both pools deleted. objList is left pointing at the editor
			// pool until LaunchObj chooses again.
			objList = objListGame;
			for(int i = 0; i < objList.Length; i++)
			{
				objList[i].SetDeleted();
			}
			objList = objListEditor;
			for(int i = 0; i < objList.Length; i++)
			{
				objList[i].SetDeleted();
			}
		}
		
		private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
		{
			// Passes whatever shared data exists for this index (none for the first instance),
			// then stores the result back for the next instance.
			anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
			                                     newAnimIndex,
			                                     newLooping,
			                                     spriteSheet,
			                                     cellWidth, 
			                                     cellHeight, 
			                                     0, 
			                                     rowEnd, 
			                                     columnEnd,
			                                     startFrame, 
			                                     frames,
			                                     animTimePerFrame);
			spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
		}

		public void LaunchJump(Vec2 newJumpTarget)
		{
			jumpTargetPos.set(newJumpTarget);
			SetState(STATE_JUMP);
		}
		
		public void Launch(Vec2 spawnPos)
		{
			Random rand = CalnoLioBase.Rand;
			
			Spawn();

			pos.set(spawnPos);

			canRespawn = false;

			canDisappear = false;
			
			float spreadDist = 20f;
			MathHelp.RandVector2(scrapVec1, rand, spreadDist);
			
			// Update copies pos into kh before each move, so starting kh at the spawn point keeps
			// the two equal.
			kh.set(pos);

			originalPos.set(pos);

			vel.set(0,0);
			
			Scale(GetMyBallScale());

			float angleMax = 30;
			// NextDouble is in [0, 1), so the angle falls in [-15, 15); for example, 0.5 gives 0.
			angle = (float)rand.NextDouble() * angleMax - angleMax*0.5f;
			angleOfs = angle;
			
			// partType 0 to 3 chooses the sprite that SetState(STATE_FLY_FREE) plays below.
			partType = rand.Next(4);
			
			SetState(STATE_FLY_FREE);
			
			collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();

			eaterPlayer = null;
			lastEaterPlayer = null;
			CollOn(true);
		}

		public void SetPartType(int newPart)
		{
			partType = newPart;
			// Restarting free flight plays the sprite for the new part type.
			SetState(STATE_FLY_FREE);
		}

		public void SetRespawn(bool newValue)
		{
			canRespawn = newValue;
		}

		public void SetDisappear(bool newValue)
		{
			canDisappear = newValue;
		}
		
		public static TrashBall LaunchObj(Vec2 spawnPos)
		{
			// Uses the editor pool while the editor is active, otherwise the game pool. Returns
			// the first deleted object for which the level's GetNewBallObj gives 0 or more, or
			// null when none qualifies.
			if(PigGameBase.editorActive)
			{
				objList = objListEditor;
			}
			else
			{
				objList = objListGame;
			}
			for(int i = 0; i < objList.Length; i++)
			{
				if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0 )
				{
					objList[i].Launch(spawnPos);
					return objList[i];
				}
			}
			return null;
		}
		
		public static TrashBall LaunchObj(System.IO.StringReader scanner, bool verbose)
		{
			// Always fills from the game pool. Launch then spawns the object at whatever pos the
			// loaded level data left.
			objList = objListGame;
			for(int i = 0; i < objList.Length; i++)
			{
				if( objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0 )
				{
					objList[i].LoadLevelData(scanner, verbose);

					objList[i].Launch(objList[i].pos);
					return objList[i];
				}
			}
			CouldntGetNewObj();
			return null;
		}
		
		public override bool TrashCanCallFunction()
		{
			// A ball in STATE_JUMP with kl above zero is refused.
			if(kl > 0 && currentState == STATE_JUMP)
			{
				return false;
			}

			// A respawning ball is always accepted. Credit and disappearance happen only when it
			// is not already disappearing or reappearing, so a repeat call during that cycle just
			// returns true.
			if(canRespawn)
			{
				if(currentState != TrashBall.STATE_DISAPPEAR && currentState != TrashBall.STATE_REAPPEAR)
				{
					MakeFlash();

					if(lastEaterPlayer != null)
					{
						lastEaterPlayer.registerTrash();
						lastEaterPlayer = null;
					}

					pos.set(originalPos);
					SetState(STATE_DISAPPEAR);
					RemoveFromMovingList();
				}
				return true;
			}
			else
			{
				// A non-respawning ball flashes and credits its last eater once, and then the base
				// class decides the result.
				MakeFlash();
				if(lastEaterPlayer != null)
				{
					lastEaterPlayer.registerTrash();
					lastEaterPlayer = null;
				}
				return base.TrashCanCallFunction();
			}
		}
		
		public override void HitWallBounce(CollHit collHit)
		{
			// A hit that began inside a wall deletes the ball with a flash instead of bouncing it.
			if(collHit.startInside)
			{
				MakeFlash();
				stuckTimer.reset();
				SetDeleted();
			}
			else
			{
				base.HitWallBounce(collHit);
			}
		}
		
		public override void OutOfBounds()
		{
			// Leaving the bounds is ignored when the state before the latest SetState was
			// STATE_JUMP.
			if(oldState == STATE_JUMP)
			{
				//nothing
			}
			else
			{
				base.OutOfBounds();
			}
		}
		
		public override void Update(FrameTime frameTime)
		{
			float step = frameTime.GetStep() * lm;

			// Movement and state timing pause while gameplay is not running, but base.Update still
			// runs every frame.
			if(MidGame.staticMidGame.LevelGameplayRunning() == true)
			{
				currentStateTime += step;
				angle += step*kg;

				kh.set(pos);
				pos.add(step*vel.x, step*vel.y);
				currSpeed = vel.length();


				switch(currentState)
				{

					case STATE_SPIT:
						// Once past lastSpitterTime the spitter is forgotten and collision
						// returns, so the ball can then hit the object that spat it.
						if(currentStateTime > lastSpitterTime)
						{
							lastSpitterObj = null;
							CollOn(true);
						}

						if(currentStateTime > BallGrabObj.spitFlyFastTime)
						{
							SetState(STATE_FLY_FREE);
						}
						
						// Caps spit speed at bigSpitSpeed plus spitterSpeed while keeping the
						// direction.
						if(currSpeed > BallObj.bigSpitSpeed + spitterSpeed)
						{
							currSpeed = BallObj.bigSpitSpeed + spitterSpeed;
							vel.normalize();
							vel.multiply(currSpeed);
						}
						
						break;

					case STATE_FLY_FREE:
						// Above flySpeed, the speed decays by MathHelp.Decel with kf and is capped
						// at bigSpitSpeed. At or below flySpeed the velocity is left as it is.
						if(currSpeed > flySpeed)
						{
							currSpeed = MathHelp.Decel(currSpeed, step, kf);
							
							if(currSpeed > BallObj.bigSpitSpeed)
							{
								currSpeed = BallObj.bigSpitSpeed;
							}
							
							vel.normalize();
							vel.multiply(currSpeed);
						}

						stuckTimer.reset();

						// After disappearTime (10000) of free flight, a ball with canDisappear and
						// no respawn goes straight to the base trash-can handling. This skips the
						// flash and the player credit done by the override.
						if(canDisappear && canRespawn == false)
						{
							if(currentStateTime > disappearTime)
							{
								base.TrashCanCallFunction();
							}
						}

						WatchBounds();
						break;

					case STATE_DISAPPEAR:
						// After 2000 of state time the ball is parked at originalPos at scale
						// 0.001 and starts reappearing.
						if(currentStateTime > 2000)
						{
							vel.set(0, 0);
							pos.set(originalPos);
							kh.set(pos);

							scale.set(0.001f);

							SetState(STATE_REAPPEAR);
						}
						break;

					case STATE_REAPPEAR:
						vel.set(0,0);
						// This local 1000 hides the class constant. At state time 500, tt is 0.5
						// and the ball is at half its scale.
						float expandTime = 1000;
						float tt = currentStateTime/expandTime;
						scale.set( GetMyBallScale() * tt);

						if(currentStateTime > expandTime)
						{
							scale.set(GetMyBallScale());
							SetState(STATE_FLY_FREE);
							CollOn(true);
						}
						break;
				}
				// The collision rectangle follows pos on every running frame.
				collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
				UpdateCollExtents();
			}

			base.Update(frameTime);
		}
		
		public override void DrawShadow()
		{
			// No shadow is drawn while the ball is jumping.
			if(currentState != STATE_JUMP)
			{
				base.DrawShadow();
			}
		}
		
		public override void Draw()
		{
			// Nothing is drawn in STATE_SARA_DEN_AWAY or STATE_DISAPPEAR.
			if(currentState != STATE_SARA_DEN_AWAY &&
			   currentState != STATE_DISAPPEAR)
			{
				if(currentState == STATE_JUMP)
				{
					// A jumping ball is drawn twice: once at pos, and once at the position and
					// scale that PrepScrapDrawVecsCamera builds from pos, kl and scale.
					currentAnim.Draw(pos, angle, origin, scale, 0, 0, 0, 0.5f);
					
					PrepScrapDrawVecsCamera(pos, kl, scale, kl);
		
					currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
				}
				else
				{
					currentAnim.ClampFrameNum();
					DrawSpriteAnimCameraShadowAll(currentAnim, 0);
					
					// Outlines the collision rectangle with the debug drawer.
					PigGameBase.debugDraw.DrawRect(collRect.min, collRect.max, 1, 1, 1);
				}
			}
		}
		
		public override void EditorDraw()
		{
			// The editor view ignores the state and always uses the plain sprite-with-shadow path.
			currentAnim.ClampFrameNum();
			DrawSpriteAnimCameraShadowAll(currentAnim, 0);
			
			PigGameBase.debugDraw.DrawRect(collRect.min, collRect.max, 1, 1, 1);
		}
	}
}
