/*
 * Finds which level objects a ball, a line or a circle touches. The tests share static scratch
 * records in CollHelp, and each method resets them before it starts. A candidate's result is read
 * from CollHelp.resultCollHit right after a LineRectHitInternal or CircleCircleHit call, and a
 * copy is kept in CollHelp.finalCollHit when it beats the best so far. Most single-result methods
 * copy finalCollHit back into resultCollHit and return its gameObj, so callers read hit details
 * from resultCollHit afterwards. The methods that return several objects return the shared
 * hitObjWorkList array itself, so the next such call clears and refills what an earlier caller
 * received.
 */
using UnityEngine;
using Rewired;

	public partial class LevelObj : PigGameObj
	{
		/// <summary>
		/// Pushes a ball out of every overlapping environment object and applies wall effects once.
		/// First it gathers candidates into hitObjWorkList. Then it casts a short probe from the
		/// ball centre toward each candidate and averages the push vectors of all probe hits.
		/// Finally it moves the ball by that average. linePos2 is reused as scratch for the probe
		/// direction, so the caller's value is not used as input.
		/// </summary>
		public bool BallObjHitWallObjs(BallObj ballObj, Vec2 linePos1, Vec2 linePos2, bool testBump)
		{
			PigGameObj wallObj = null;
			// Both records must start empty, because combinedCollHit accumulates across every
			// candidate and its combinedCount decides whether the ball moves.
			CollHelp.finalCollHit.Reset();
			CollHelp.combinedCollHit.Reset();
			int hitCount = 0;
			// The array is cleared so that entries left by an earlier query cannot pass the null
			// check in the second loop.
			for (int i = 0; i < this.hitObjWorkList.Length; i++)
			{
				this.hitObjWorkList[i] = null;
			}
			// This bitmask is tested against each object's collFlags, and an object qualifies when
			// they share at least one bit.
			int wallCollFlags = 5;
			for (int i = 0; i < this.envCollActiveListCurr; i++)
			{
				wallObj = this.envCollActiveList[i];
				// With useMaxDistanceCheck on, objects whose centres are at least the square root
				// of MAXCOLLISIONDISTANCESQUARED away from the ball are skipped before the
				// rectangle test.
				if (!LevelObj.useMaxDistanceCheck || ballObj.pos.distanceSquared(wallObj.pos) < LevelObj.MAXCOLLISIONDISTANCESQUARED)
				{
					// The bound is Length - 1 rather than Length, so the last slot of
					// hitObjWorkList always stays null.
					if ((wallCollFlags & wallObj.collFlags) != 0 && wallObj.collRect.CheckHitRect(ballObj.collRect) && hitCount < this.hitObjWorkList.Length - 1)
					{
						// A candidate is kept only when neither side's bump handler returns true.
						// The wall's BallBumped runs first, and ObjBumped is called only if
						// BallBumped returned false.
						if (!wallObj.BallBumped(ballObj) && !ballObj.ObjBumped(wallObj))
						{
							this.hitObjWorkList[hitCount++] = wallObj;
						}
					}
				}
			}
			for (int j = 0; j < this.hitObjWorkList.Length; j++)
			{
				wallObj = this.hitObjWorkList[j];
				if (wallObj != null)
				{
					float deltaX = wallObj.pos.x - ballObj.pos.x;
					float deltaY = wallObj.pos.y - ballObj.pos.y;
					// This picks the dominant axis from the ball toward the wall centre. For a
					// wall at (10,3) and a ball at (4,1), dx=6 and dy=2, so the probe points along
					// (1,0). On a tie such as dx=2, dy=-2 the y branch is taken, giving (0,-1).
					if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
					{
						if (deltaX > 0f)
						{
							linePos2.set(1f, 0f);
						}
						else
						{
							linePos2.set(-1f, 0f);
						}
					}
					else if (deltaY > 0f)
					{
						linePos2.set(0f, 1f);
					}
					else
					{
						linePos2.set(0f, -1f);
					}
					if (!linePos2.isZero())
					{
						// lineStartPos keeps the unit direction for the fallback below. lineEndPos
						// becomes ball.pos + direction * hitWidthHalf. For example, a ball at
						// (4,1) with hitWidthHalf 0.5 probing along (1,0) gives an end of (4.5,1),
						// the ball's leading edge.
						PigGameObj.lineEndPos.set(linePos2);
						PigGameObj.lineEndPos.normalize();
						PigGameObj.lineStartPos.set(PigGameObj.lineEndPos);
						PigGameObj.lineEndPos.multiply(ballObj.hitWidthHalf);
						PigGameObj.lineEndPos.add(ballObj.pos);
						if (CollHelp.LineRectHitInternal(ballObj.pos, PigGameObj.lineEndPos, wallObj.collRect.extentPts))
						{
							CollHelp.resultCollHit.gameObj = wallObj;
							// The push vector runs from the probe end back to the hit point, and
							// it moves the ball's edge onto the wall surface. For the probe above,
							// a hit at (4.3,1) gives (-0.2,0).
							CollHelp.resultCollHit.pushVec.set(CollHelp.resultCollHit.pos);
							CollHelp.resultCollHit.pushVec.subtract(PigGameObj.lineEndPos);
							// When the hit lands exactly on the probe end the push would be zero.
							// The ball is then pushed one unit opposite the probe direction, so it
							// still separates from the wall.
							if (CollHelp.resultCollHit.pushVec.isZero())
							{
								CollHelp.resultCollHit.pushVec.set(PigGameObj.lineStartPos);
								CollHelp.resultCollHit.pushVec.multiply(-1f);
							}
							// The wall sees the detailed hit before the hit is added, so anything
							// it changes in resultCollHit is included in the average.
							wallObj.BallBumpedDetail(CollHelp.resultCollHit, ballObj);
							CollHelp.combinedCollHit.AddKeep(CollHelp.resultCollHit);
						}
					}
				}
			}
			if (CollHelp.combinedCollHit.combinedCount > 0)
			{
				// The combined push is averaged rather than summed. A ball touching two walls is
				// therefore moved by the mean of the two pushes, not by both pushes added
				// together.
				CollHelp.combinedCollHit.CalcCombinedAverage();
				CollHelp.finalCollHit.Copy(CollHelp.combinedCollHit);
				ballObj.pos.add(CollHelp.finalCollHit.pushVec);
				// hadWallCollision limits the effects and bounce to the first contact while the
				// flag stays set. The positional push above happens on every call.
				if (!ballObj.hadWallCollision)
				{
					ballObj.HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
					ballObj.HitWallBounce(CollHelp.finalCollHit);
					// If this level object was marked deleted during the bounce, the method
					// returns at once. It skips setting hadWallCollision and skips updating the
					// collision extents.
					if (this.deleted)
					{
						return true;
					}
					ballObj.hadWallCollision = true;
				}
				ballObj.UpdateCollExtents();
			}
			// The return value is the hit flag left in resultCollHit by the last probe test run in
			// the second loop.
			return CollHelp.resultCollHit.hit;
		}

		/// <summary>
		/// Each live pillbug whose circle overlaps the test circle overwrites finalCollHit. The
		/// last overlapping pillbug in pillBugList order wins, not the closest one.
		/// </summary>
		public bool PlayerCircleHitPillbugs(Player player, Vec2 linePos1, float testRadius)
		{
			CollHelp.finalCollHit.Reset();
			foreach (PigGameObj pillBug in this.pillBugList)
			{
				if (pillBug != null && !pillBug.Deleted() && CollHelp.CircleCircleHit(linePos1, testRadius, pillBug.pos, pillBug.hitWidthHalf, true))
				{
					CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pillBug);
				}
			}
			CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
			return CollHelp.resultCollHit.hit;
		}

		public PigGameObj LineHitWallObjsClassFlag(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int classFlagOnly)
		{
			// This wrapper filters only on collision flags and classFlagOnly. It passes -1 for
			// every class-type filter and tests only environment objects.
			return this.LineHitAllObjsSuper(linePos1, linePos2, testCollFlags, 0, -1, -1, -1, classFlagOnly, false, false, false, null);
		}

		public PigGameObj LineHitWallObjs2(Vec2 linePos1, Vec2 linePos2, int testCollFlags, PigGameObj ignoreObj)
		{
			// This wrapper passes 0 for both ignore types, so environment objects with classType 0
			// are excluded along with ignoreObj.
			return this.LineHitAllObjsSuper(linePos1, linePos2, testCollFlags, 0, 0, 0, -1, -1, false, false, false, ignoreObj);
		}

		public PigGameObj LineHitWallObjs4(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int classTypeIgnore = -1, int classTypeIgnore2 = -1, int classTypeOnly = -1)
		{
			return this.LineHitAllObjsSuper(linePos1, linePos2, testCollFlags, 0, classTypeIgnore, classTypeIgnore2, classTypeOnly, -1, false, false, false, null);
		}

		/// <summary>
		/// This wrapper is the same as LineHitWallObjs4 except that any object sharing a bit with
		/// ignoreCollFlags is rejected.
		/// </summary>
		public PigGameObj LineHitWallObjs6(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int ignoreCollFlags, int classTypeIgnore = -1, int classTypeIgnore2 = -1, int classTypeOnly = -1)
		{
			return this.LineHitAllObjsSuper(linePos1, linePos2, testCollFlags, ignoreCollFlags, classTypeIgnore, classTypeIgnore2, classTypeOnly, -1, false, false, false, null);
		}

		/// <summary>
		/// Returns the object with the smallest t among those the line crosses, or the gameObj of
		/// the reset record when nothing qualifies. A null classTypeIgnore or classTypeOnly
		/// disables that filter. If a type appears in both arrays, the ignore list wins.
		/// </summary>
		public PigGameObj LineHitAllObjs(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int ignoreCollFlags, int[] classTypeIgnore, int[] classTypeOnly, int classFlagOnly, bool testPlayer, bool testBalls, bool testCeilings)
		{
			PigGameObj envObj = null;
			CollHelp.finalCollHit.Reset();
			for (int i = 0; i < this.envCollActiveListCurr; i++)
			{
				envObj = this.envCollActiveList[i];
				bool notIgnored = true;
				if (classTypeIgnore != null)
				{
					for (int j = 0; j < classTypeIgnore.Length; j++)
					{
						if (envObj.classType == classTypeIgnore[j])
						{
							notIgnored = false;
						}
					}
				}
				bool typeAllowed = false;
				if (classTypeOnly == null)
				{
					typeAllowed = true;
				}
				else
				{
					for (int k = 0; k < classTypeOnly.Length; k++)
					{
						if (envObj.classType == classTypeOnly[k])
						{
							typeAllowed = true;
						}
					}
				}
				// An object becomes the new best only when all filters pass and its t is below the
				// current best. With candidates at t 0.8 and then 0.3, both replace the best. In
				// the reverse order, 0.8 is rejected.
				if ((ignoreCollFlags & envObj.collFlags) == 0 && (testCollFlags & envObj.collFlags) != 0 && notIgnored && typeAllowed && (classFlagOnly == -1 || (classFlagOnly & envObj.classFlags) != 0) && CollHelp.LineRectHitInternal(linePos1, linePos2, envObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
				{
					CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, envObj);
					// breakableCount is incremented only when a breakable object becomes the
					// current best, not for every breakable object the line crosses.
					if (envObj.breakable)
					{
						CollHelp.finalCollHit.breakableCount++;
					}
				}
			}
			if (testPlayer)
			{
				// Outside map mode, every active player is tested. In map mode only mapPlayerNew
				// is tested, without the CollOn or Deleted checks. Players are never filtered by
				// flags or class type.
				if (MidGame.mapActive == 0)
				{
					foreach (Player player in MidGame.staticMidGame.playerList)
					{
						if (player != null && player.CollOn() && !player.Deleted() && CollHelp.LineRectHitInternal(linePos1, linePos2, player.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, player);
						}
					}
				}
				else
				{
					Player mapPlayerNew = MidGame.staticMidGame.mapPlayerNew;
					if (CollHelp.LineRectHitInternal(linePos1, linePos2, mapPlayerNew.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, mapPlayerNew);
					}
				}
			}
			if (testBalls)
			{
				foreach (BallObj ballObj in this.ballList)
				{
					if (ballObj == null)
					{
						continue;
					}
					bool ballNotIgnored = true;
					if (classTypeIgnore != null)
					{
						for (int j = 0; j < classTypeIgnore.Length; j++)
						{
							if (ballObj.classType == classTypeIgnore[j])
							{
								ballNotIgnored = false;
							}
						}
					}
					// Balls skip classTypeOnly and the flag filters. A jumping ball counts only
					// when testCeilings is true.
					if (ballObj != null && !ballObj.Deleted() && ballNotIgnored && (ballObj.currentState != BallObj.STATE_JUMPING || (ballObj.currentState == BallObj.STATE_JUMPING && testCeilings)) && CollHelp.LineRectHitInternal(linePos1, linePos2, ballObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ballObj);
					}
				}
			}
			if (testCeilings)
			{
				foreach (PigGameObj ceilingObj in this.ceilingList)
				{
					if (ceilingObj == null)
					{
						continue;
					}
					bool ceilingNotIgnored = true;
					if (classTypeIgnore != null)
					{
						for (int j = 0; j < classTypeIgnore.Length; j++)
						{
							if (ceilingObj.classType == classTypeIgnore[j])
							{
								ceilingNotIgnored = false;
							}
						}
					}
					bool ceilingTypeAllowed = false;
					if (classTypeOnly == null)
					{
						ceilingTypeAllowed = true;
					}
					else
					{
						for (int l = 0; l < classTypeOnly.Length; l++)
						{
							if (ceilingObj.classType == classTypeOnly[l])
							{
								ceilingTypeAllowed = true;
							}
						}
					}
					// Ceilings get the same flag and class filters as environment objects, but
					// they do not add to breakableCount.
					if (ceilingObj != null && !ceilingObj.Deleted() && ceilingNotIgnored && ceilingTypeAllowed && (ignoreCollFlags & ceilingObj.collFlags) == 0 && (testCollFlags & ceilingObj.collFlags) != 0 && (classFlagOnly == -1 || (classFlagOnly & ceilingObj.classFlags) != 0) && CollHelp.LineRectHitInternal(linePos1, linePos2, ceilingObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ceilingObj);
					}
				}
			}
			// The winner is copied back into resultCollHit so callers can read its hit position
			// and t after the call.
			CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
			return (PigGameObj)CollHelp.resultCollHit.gameObj;
		}

		/// <summary>
		/// This is the single-value form of LineHitAllObjs. classTypeIgnore, classTypeIgnore2 and
		/// classTypeOnly are plain values, and -1 on classTypeOnly or classFlagOnly disables that
		/// filter. ignoreMe excludes one environment object by reference.
		/// </summary>
		public PigGameObj LineHitAllObjsSuper(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int ignoreCollFlags, int classTypeIgnore, int classTypeIgnore2, int classTypeOnly, int classFlagOnly, bool testPlayer, bool testBalls, bool testCeilings, PigGameObj ignoreMe)
		{
			PigGameObj envObj = null;
			CollHelp.finalCollHit.Reset();
			// A zero-length line is stretched 0.1 along x so the rectangle test gets a real
			// segment.
			if (linePos2.equalTo(linePos1))
			{
				linePos2.x += 0.1f;
			}
			for (int i = 0; i < this.envCollActiveListCurr; i++)
			{
				envObj = this.envCollActiveList[i];
				// The optional distance cull is measured from the line end linePos2, not from the
				// start. An object near linePos1 but far from linePos2 is therefore skipped.
				if ((!LevelObj.useMaxDistanceCheck || linePos2.distanceSquared(envObj.pos) < LevelObj.MAXCOLLISIONDISTANCESQUARED) && (ignoreCollFlags & envObj.collFlags) == 0 && (testCollFlags & envObj.collFlags) != 0 && envObj.classType != classTypeIgnore && envObj.classType != classTypeIgnore2 && (classTypeOnly == -1 || classTypeOnly == envObj.classType) && (classFlagOnly == -1 || (classFlagOnly & envObj.classFlags) != 0) && !object.ReferenceEquals(envObj, ignoreMe) && CollHelp.LineRectHitInternal(linePos1, linePos2, envObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
				{
					CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, envObj);
					if (envObj.breakable)
					{
						CollHelp.finalCollHit.breakableCount++;
					}
				}
			}
			if (testPlayer)
			{
				if (MidGame.mapActive == 0)
				{
					foreach (Player player in MidGame.staticMidGame.playerList)
					{
						if (player != null && player.CollOn() && !player.Deleted() && CollHelp.LineRectHitInternal(linePos1, linePos2, player.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, player);
						}
					}
				}
				else
				{
					Player mapPlayerNew = MidGame.staticMidGame.mapPlayerNew;
					if (CollHelp.LineRectHitInternal(linePos1, linePos2, mapPlayerNew.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, mapPlayerNew);
					}
				}
			}
			// Here testBalls also covers pillbugs. Both are filtered only by the two ignore types,
			// and pillbugs are tested in every state.
			if (testBalls)
			{
				foreach (BallObj ballObj in this.ballList)
				{
					if (ballObj != null && !ballObj.Deleted() && ballObj.classType != classTypeIgnore && ballObj.classType != classTypeIgnore2 && (ballObj.currentState != BallObj.STATE_JUMPING || (ballObj.currentState == BallObj.STATE_JUMPING && testCeilings)) && CollHelp.LineRectHitInternal(linePos1, linePos2, ballObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ballObj);
					}
				}
				foreach (PigGameObj pillBug in this.pillBugList)
				{
					if (pillBug != null && !pillBug.Deleted() && pillBug.classType != classTypeIgnore && pillBug.classType != classTypeIgnore2 && CollHelp.LineRectHitInternal(linePos1, linePos2, pillBug.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pillBug);
					}
				}
			}
			if (testCeilings)
			{
				foreach (PigGameObj ceilingObj in this.ceilingList)
				{
					// Ceilings get the same distance cull from linePos2 and the same full filters
					// as environment objects.
					if (ceilingObj != null && !ceilingObj.Deleted() && (!LevelObj.useMaxDistanceCheck || linePos2.distanceSquared(ceilingObj.pos) < LevelObj.MAXCOLLISIONDISTANCESQUARED) && (ignoreCollFlags & ceilingObj.collFlags) == 0 && (testCollFlags & ceilingObj.collFlags) != 0 && ceilingObj.classType != classTypeIgnore && ceilingObj.classType != classTypeIgnore2 && (classTypeOnly == -1 || classTypeOnly == ceilingObj.classType) && (classFlagOnly == -1 || (classFlagOnly & ceilingObj.classFlags) != 0) && CollHelp.LineRectHitInternal(linePos1, linePos2, ceilingObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ceilingObj);
					}
				}
			}
			CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
			return (PigGameObj)CollHelp.resultCollHit.gameObj;
		}

		/// <summary>
		/// Wraps the single values into one-element arrays for the array overload. Here
		/// classTypeIgnore uses 0 as "no filter", while classTypeOnly uses -1. For example, (0,-1)
		/// passes two nulls, and (7,-1) passes {7} and null.
		/// </summary>
		public PigGameObj[] LineHitAllObjsGivenNumber(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int ignoreCollFlags, int classTypeIgnore, int classTypeOnly, int classFlagOnly, bool testWalls, bool testPlayer, bool testBalls, bool testPillbugs, bool testCeilings, int listLength)
		{
			int[] ignoreTypes = new int[]
			{
				classTypeIgnore
			};
			if (classTypeIgnore == 0)
			{
				ignoreTypes = null;
			}
			int[] onlyTypes = new int[]
			{
				classTypeOnly
			};
			if (classTypeOnly == -1)
			{
				onlyTypes = null;
			}
			return this.LineHitAllObjsGivenNumber(linePos1, linePos2, testCollFlags, ignoreCollFlags, ignoreTypes, onlyTypes, classFlagOnly, testWalls, testPlayer, testBalls, testPillbugs, testCeilings, listLength);
		}

		/// <summary>
		/// Records up to listLength objects in hitObjWorkList, group by group, in scan order.
		/// listLength must not exceed hitObjWorkList.Length. The entries after the recorded count
		/// stay null.
		/// </summary>
		public PigGameObj[] LineHitAllObjsGivenNumber(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int ignoreCollFlags, int[] classTypeIgnore, int[] classTypeOnly, int classFlagOnly, bool testWalls, bool testPlayer, bool testBalls, bool testPillbugs, bool testCeilings, int listLength)
		{
			CollHelp.finalCollHit.Reset();
			int hitCount = 0;
			for (int i = 0; i < this.hitObjWorkList.Length; i++)
			{
				this.hitObjWorkList[i] = null;
			}
			if (testWalls)
			{
				PigGameObj envObj = null;
				CollHelp.finalCollHit.Reset();
				// finalCollHit is never reset between groups. An object is recorded only if its t
				// beats every object recorded before it, in any group. Walls scanned with t 0.6,
				// 0.9 and 0.2 record 0.6 and 0.2 and skip 0.9. A later player is recorded only if
				// it is nearer than 0.2.
				for (int j = 0; j < this.envCollActiveListCurr && hitCount < listLength; j++)
				{
					envObj = this.envCollActiveList[j];
					if (envObj != null)
					{
						bool notIgnored = true;
						if (classTypeIgnore != null)
						{
							for (int k = 0; k < classTypeIgnore.Length; k++)
							{
								if (envObj.classType == classTypeIgnore[k])
								{
									notIgnored = false;
								}
							}
						}
						bool typeAllowed = false;
						if (classTypeOnly == null)
						{
							typeAllowed = true;
						}
						else
						{
							for (int l = 0; l < classTypeOnly.Length; l++)
							{
								if (envObj.classType == classTypeOnly[l])
								{
									typeAllowed = true;
								}
							}
						}
						if ((ignoreCollFlags & envObj.collFlags) == 0 && (testCollFlags & envObj.collFlags) != 0 && notIgnored && typeAllowed && (classFlagOnly == -1 || (classFlagOnly & envObj.classFlags) != 0) && CollHelp.LineRectHitInternal(linePos1, linePos2, envObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, envObj);
							this.hitObjWorkList[hitCount] = envObj;
							hitCount++;
							if (envObj.breakable)
							{
								CollHelp.finalCollHit.breakableCount++;
							}
						}
					}
				}
			}
			if (testPlayer)
			{
				if (MidGame.mapActive == 0)
				{
					Player[] players = MidGame.staticMidGame.playerList;
					int m = 0;
					while (m < players.Length && hitCount < listLength)
					{
						Player player = players[m];
						if (player != null && player.CollOn() && !player.Deleted() && CollHelp.LineRectHitInternal(linePos1, linePos2, player.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, player);
							this.hitObjWorkList[hitCount] = player;
							hitCount++;
						}
						m++;
					}
				}
				else
				{
					// In map mode mapPlayerNew can become the best hit in finalCollHit, but it is
					// never added to the returned list.
					Player mapPlayerNew = MidGame.staticMidGame.mapPlayerNew;
					if (CollHelp.LineRectHitInternal(linePos1, linePos2, mapPlayerNew.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, mapPlayerNew);
					}
				}
			}
			if (testBalls)
			{
				for (int b = 0; b < this.ballList.Length && hitCount < listLength; b++)
				{
					BallObj ballObj = this.ballList[b];
					if (!(ballObj == null))
					{
						bool ballNotIgnored = true;
						if (classTypeIgnore != null)
						{
							for (int k = 0; k < classTypeIgnore.Length; k++)
							{
								if (ballObj.classType == classTypeIgnore[k])
								{
									ballNotIgnored = false;
								}
							}
						}
						bool ballTypeAllowed = false;
						if (classTypeOnly == null)
						{
							ballTypeAllowed = true;
						}
						else
						{
							for (int i = 0; i < classTypeOnly.Length; i++)
							{
								if (ballObj.classType == classTypeOnly[i])
								{
									ballTypeAllowed = true;
								}
							}
						}
						// A ball counts only if it is not deleted and passes both type filters. A
						// jumping ball counts only when testCeilings is true.
						if (!ballObj.Deleted() && ballNotIgnored && ballTypeAllowed && (ballObj.currentState != BallObj.STATE_JUMPING || (ballObj.currentState == BallObj.STATE_JUMPING && testCeilings)) && CollHelp.LineRectHitInternal(linePos1, linePos2, ballObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ballObj);
							this.hitObjWorkList[hitCount] = ballObj;
							hitCount++;
						}
					}
				}
			}
			if (testPillbugs)
			{
				for (int p = 0; p < this.pillBugList.Length && hitCount < listLength; p++)
				{
					PigGameObj pillBug = this.pillBugList[p];
					if (!(pillBug == null))
					{
						bool pillBugNotIgnored = true;
						if (classTypeIgnore != null)
						{
							for (int m = 0; m < classTypeIgnore.Length; m++)
							{
								if (pillBug.classType == classTypeIgnore[m])
								{
									pillBugNotIgnored = false;
								}
							}
						}
						bool pillBugTypeAllowed = false;
						if (classTypeOnly == null)
						{
							pillBugTypeAllowed = true;
						}
						else
						{
							for (int j = 0; j < classTypeOnly.Length; j++)
							{
								if (pillBug.classType == classTypeOnly[j])
								{
									pillBugTypeAllowed = true;
								}
							}
						}
						// Pillbugs compare currentState against PillBugBase.STATE_JUMP. A jumping
						// pillbug counts only when testCeilings is true.
						if (!pillBug.Deleted() && pillBugNotIgnored && pillBugTypeAllowed && (pillBug.currentState != PillBugBase.STATE_JUMP || (pillBug.currentState == PillBugBase.STATE_JUMP && testCeilings)) && CollHelp.LineRectHitInternal(linePos1, linePos2, pillBug.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pillBug);
							this.hitObjWorkList[hitCount] = pillBug;
							hitCount++;
						}
					}
				}
			}
			if (testCeilings)
			{
				for (int c = 0; c < this.ceilingList.Length && hitCount < listLength; c++)
				{
					PigGameObj ceilingObj = this.ceilingList[c];
					if (!(ceilingObj == null))
					{
						bool ceilingNotIgnored = true;
						if (classTypeIgnore != null)
						{
							for (int m = 0; m < classTypeIgnore.Length; m++)
							{
								if (ceilingObj.classType == classTypeIgnore[m])
								{
									ceilingNotIgnored = false;
								}
							}
						}
						bool ceilingTypeAllowed = false;
						if (classTypeOnly == null)
						{
							ceilingTypeAllowed = true;
						}
						else
						{
							for (int j = 0; j < classTypeOnly.Length; j++)
							{
								if (ceilingObj.classType == classTypeOnly[j])
								{
									ceilingTypeAllowed = true;
								}
							}
						}
						if (!ceilingObj.Deleted() && ceilingNotIgnored && ceilingTypeAllowed && (ignoreCollFlags & ceilingObj.collFlags) == 0 && (testCollFlags & ceilingObj.collFlags) != 0 && (classFlagOnly == -1 || (classFlagOnly & ceilingObj.classFlags) != 0) && CollHelp.LineRectHitInternal(linePos1, linePos2, ceilingObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ceilingObj);
							this.hitObjWorkList[hitCount] = ceilingObj;
							hitCount++;
						}
					}
				}
			}
			// finalCollHit still holds the last recorded object, but unlike the single-result
			// methods, resultCollHit is not refreshed from it here.
			return this.hitObjWorkList;
		}

		/// <summary>
		/// Adds addVel to every non-jumping ball the line crosses, not only the nearest one. It
		/// returns the crossed ball with the smallest t.
		/// </summary>
		public PigGameObj LineHitAllBallsAddVel(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int ignoreCollFlags, int classTypeIgnore, int classTypeIgnore2, int classTypeOnly, Vec2 addVel)
		{
			CollHelp.finalCollHit.Reset();
			foreach (BallObj ballObj in this.ballList)
			{
				if (ballObj != null && !ballObj.Deleted() && ballObj.classType != classTypeIgnore && ballObj.classType != classTypeIgnore2 && (classTypeOnly == -1 || classTypeOnly == ballObj.classType) && ballObj.currentState != BallObj.STATE_JUMPING && CollHelp.LineRectHitInternal(linePos1, linePos2, ballObj.collRect.extentPts))
				{
					ballObj.AddExternalVelocity(addVel);
					// The t comparison only chooses the returned ball. It does not gate the
					// velocity push above.
					if (CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ballObj);
					}
				}
			}
			CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
			return (PigGameObj)CollHelp.resultCollHit.gameObj;
		}

		public PigGameObj LineHitDecor(Vec2 linePos1, Vec2 linePos2, int classTypeIgnore, int classTypeIgnore2)
		{
			PigGameObj decorObj = null;
			CollHelp.finalCollHit.Reset();
			// Only the first decorListCurr entries are scanned. Decor must have collision on and
			// not be deleted, and it can be excluded by two class types.
			for (int i = 0; i < this.decorListCurr; i++)
			{
				decorObj = this.decorList[i];
				if (decorObj != null && decorObj.CollOn() && !decorObj.Deleted() && decorObj.classType != classTypeIgnore && decorObj.classType != classTypeIgnore2 && CollHelp.LineRectHitInternal(linePos1, linePos2, decorObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
				{
					CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, decorObj);
				}
			}
			CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
			return (PigGameObj)CollHelp.resultCollHit.gameObj;
		}

		/// <summary>
		/// Fills hitObjWorkList with up to listLength environment objects whose circle overlaps the
		/// test circle, in list order, not sorted by distance. When both classTypeOnly values are
		/// -1 any type passes; otherwise the type must match one of them.
		/// </summary>
		public PigGameObj[] CircleHitWallObjsReturnGivenNumber(Vec2 testPos, float testRadius, int testCollFlags, int classTypeIgnore, int classTypeIgnore2, int classTypeOnly1, int classTypeOnly2, int listLength)
		{
			CollHelp.finalCollHit.Reset();
			int hitCount = 0;
			for (int i = 0; i < this.hitObjWorkList.Length; i++)
			{
				this.hitObjWorkList[i] = null;
			}
			// hitCount stops at listLength, which must not exceed hitObjWorkList.Length or the
			// write below overruns the array.
			for (int i = 0; i < this.envCollActiveListCurr && hitCount < listLength; i++)
			{
				PigGameObj envObj = this.envCollActiveList[i];
				if ((testCollFlags & envObj.collFlags) != 0 && envObj.classType != classTypeIgnore && envObj.classType != classTypeIgnore2 && (classTypeOnly1 == -1 && classTypeOnly2 == -1 || (classTypeOnly1 == envObj.classType || classTypeOnly2 == envObj.classType)) && CollHelp.CircleCircleHit(testPos, testRadius, envObj.pos, envObj.hitWidthHalf, true))
				{
					this.hitObjWorkList[hitCount] = envObj;
					hitCount++;
				}
			}
			return this.hitObjWorkList;
		}

		/// <summary>
		/// Among the environment objects whose circle overlaps the test circle, picks the one whose
		/// centre is closest to testPos.
		/// </summary>
		public PigGameObj CircleHitClosestWallObjs(Vec2 testPos, float testRadius, int testCollFlags, int classTypeIgnore, int classTypeIgnore2, int classTypeOnly1, int classTypeOnly2 = -1)
		{
			PigGameObj envObj = null;
			CollHelp.finalCollHit.Reset();
			// The starting best is 1e8 squared units, so centres 10000 or more units away are
			// never chosen.
			float closestDistSq = 100000000f;
			float distSq = 0f;
			for (int i = 0; i < this.envCollActiveListCurr; i++)
			{
				envObj = this.envCollActiveList[i];
				if ((testCollFlags & envObj.collFlags) != 0 && envObj.classType != classTypeIgnore && envObj.classType != classTypeIgnore2 && (classTypeOnly1 == -1 && classTypeOnly2 == -1 || (classTypeOnly1 == envObj.classType || classTypeOnly2 == envObj.classType)) && CollHelp.CircleCircleHit(testPos, testRadius, envObj.pos, envObj.hitWidthHalf, true))
				{
					// Squared distances are compared to avoid square roots. Overlaps at distances
					// 3 and then 2 give 9 and then 4, so the second object wins.
					distSq = testPos.distanceSquared(envObj.pos);
					if (distSq < closestDistSq)
					{
						closestDistSq = distSq;
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, envObj);
						// Because breakableCount only goes up when a breakable object becomes the
						// closest, it reflects replacements, not every breakable object in range.
						if (envObj.breakable)
						{
							CollHelp.finalCollHit.breakableCount++;
						}
					}
				}
			}
			CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
			return (PigGameObj)CollHelp.resultCollHit.gameObj;
		}

		/// <summary>
		/// Picks the closest overlapping ball, or the closest pillbug when testPillBugsExclusive is
		/// true; the two lists are never mixed. stateIgnore1 and stateIgnore2 exclude objects in
		/// those states.
		/// </summary>
		public PigGameObj CircleHitClosestBallObjs(Vec2 testPos, float testRadius, int classTypeIgnore, int classTypeIgnore2, int classTypeOnly1, int classTypeOnly2, bool testCeilings, bool testPillBugsExclusive, int stateIgnore1, int stateIgnore2)
		{
			CollHelp.finalCollHit.Reset();
			float closestDistSq = 100000000f;
			float distSq = 0f;
			if (!testPillBugsExclusive)
			{
				PigGameObj ballObj = null;
				for (int i = 0; i < this.ballList.Length; i++)
				{
					ballObj = this.ballList[i];
					// Unlike the line tests, testCeilings selects exactly one group. True accepts
					// only jumping balls, and false accepts only non-jumping ones.
					if (ballObj != null && !ballObj.Deleted() && ballObj.classType != classTypeIgnore && ballObj.classType != classTypeIgnore2 && (classTypeOnly1 == -1 && classTypeOnly2 == -1 || (classTypeOnly1 == ballObj.classType || classTypeOnly2 == ballObj.classType)) && ballObj.CollOn() && ((ballObj.currentState != BallObj.STATE_JUMPING && !testCeilings) || (ballObj.currentState == BallObj.STATE_JUMPING && testCeilings)) && ballObj.currentState != stateIgnore1 && ballObj.currentState != stateIgnore2 && CollHelp.CircleCircleHit(testPos, testRadius, ballObj.pos, ballObj.hitWidthHalf, true))
					{
						distSq = testPos.distanceSquared(ballObj.pos);
						if (distSq < closestDistSq)
						{
							closestDistSq = distSq;
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ballObj);
						}
					}
				}
			}
			else
			{
				foreach (PillBugBase pillBugBase in this.pillBugList)
				{
					// Pillbugs use isJumping() for the same rule: jumping pillbugs only when
					// testCeilings is true, and non-jumping ones otherwise.
					if (pillBugBase != null && !pillBugBase.Deleted() && pillBugBase.classType != classTypeIgnore && pillBugBase.classType != classTypeIgnore2 && (classTypeOnly1 == -1 && classTypeOnly2 == -1 || (classTypeOnly1 == pillBugBase.classType || classTypeOnly2 == pillBugBase.classType)) && pillBugBase.CollOn() && ((!pillBugBase.isJumping() && !testCeilings) || (pillBugBase.isJumping() && testCeilings)) && pillBugBase.currentState != stateIgnore1 && pillBugBase.currentState != stateIgnore2 && CollHelp.CircleCircleHit(testPos, testRadius, pillBugBase.pos, pillBugBase.hitWidthHalf, true))
					{
						distSq = testPos.distanceSquared(pillBugBase.pos);
						if (distSq < closestDistSq)
						{
							closestDistSq = distSq;
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pillBugBase);
						}
					}
				}
			}
			CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
			return (PigGameObj)CollHelp.resultCollHit.gameObj;
		}

		/// <summary>
		/// Returns every player whose circle overlaps the test circle, filling hitObjWorkList from
		/// index 0. In map mode only mapPlayerNew is tested, without the CollOn and Deleted checks.
		/// </summary>
		public PigGameObj[] CircleHitPlayers(Vec2 testPos, float testRadius)
		{
			CollHelp.finalCollHit.Reset();
			int hitCount = 0;
			for (int i = 0; i < this.hitObjWorkList.Length; i++)
			{
				this.hitObjWorkList[i] = null;
			}
			if (MidGame.mapActive == 0)
			{
				foreach (Player player in MidGame.staticMidGame.playerList)
				{
					if (player != null && player.CollOn() && !player.Deleted() && CollHelp.CircleCircleHit(testPos, testRadius, player.pos, player.hitWidthHalf, true))
					{
						this.hitObjWorkList[hitCount] = player;
						hitCount++;
					}
				}
			}
			else
			{
				Player mapPlayerNew = MidGame.staticMidGame.mapPlayerNew;
				if (CollHelp.CircleCircleHit(testPos, testRadius, mapPlayerNew.pos, mapPlayerNew.hitWidthHalf, true))
				{
					this.hitObjWorkList[hitCount] = mapPlayerNew;
					hitCount++;
				}
			}
			return this.hitObjWorkList;
		}

		/// <summary>
		/// Collects the non-jumping, non-deleted balls that overlap the circle and pass the three
		/// type filters, in ballList order.
		/// </summary>
		public PigGameObj[] CircleHitBalls(Vec2 testPos, float testRadius, int classTypeIgnore, int classTypeIgnore2, int classTypeOnly)
		{
			CollHelp.finalCollHit.Reset();
			int hitCount = 0;
			for (int i = 0; i < this.hitObjWorkList.Length; i++)
			{
				this.hitObjWorkList[i] = null;
			}
			foreach (BallObj ballObj in this.ballList)
			{
				if (ballObj != null && !ballObj.Deleted() && ballObj.classType != classTypeIgnore && ballObj.classType != classTypeIgnore2 && (classTypeOnly == -1 || classTypeOnly == ballObj.classType) && ballObj.currentState != BallObj.STATE_JUMPING && CollHelp.CircleCircleHit(testPos, testRadius, ballObj.pos, ballObj.hitWidthHalf, true))
				{
					CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ballObj);
					this.hitObjWorkList[hitCount] = ballObj;
					hitCount++;
					// The loop stops once the array is full. Unlike the wall loop in
					// BallObjHitWallObjs, the last slot can be filled here, so a full result has
					// no trailing null.
					if (hitCount == this.hitObjWorkList.Length)
					{
						break;
					}
				}
			}
			return this.hitObjWorkList;
		}
	}
