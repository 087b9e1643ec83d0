/*
 * Handles the player's contact with walls, balls, other players and damage, and keeps its ball and
 * score counters. Wall contact casts five short segments from the old to the new position against
 * a wall's rectangle and keeps the nearest hit for each segment in shared arrays across calls.
 * Ball contact runs the mouth test first, which either eats the ball or pulls it toward suction
 * points on the head, and only then a body collision that moves and reflects the ball. Player
 * contact separates the two circles, trades their velocity components along the line between them,
 * and checks boosting bodies against tails and heads. Most steps write static scratch vectors on
 * PigGameObj and read the latest CollHelp result, so each value must be used straight after the
 * call that fills it.
 */
using UnityEngine;

public partial class Player : AnimSpriteObj
{
	/// <summary>
	/// Records, for each of five segment slots, the nearest hit against this wall in tvalue4,
	/// hitWallPos4, hitWallNormal4, lineEndAvg4 and hitWallObj4. A slot is only overwritten when
	/// the new t is smaller than the stored one, so results build up over every wall tested until
	/// those arrays are reset. The segments run from oldPos to pos plus half a width along the
	/// snapped movement axis, each offset sideways so the body's edges are covered as well as its
	/// centre.
	/// </summary>
	void TestWallHitAccumulate(PigGameObj wallObj)
	{
		// does the circle hit the wall cube
		
		this.hitSideDist = 0.01f;
		
		// Cheap circle pre-test: the wall's radius is widened 2.5 times so a fast move near a
		// corner still reaches the segment tests.
		if(CollHelp.CircleCircleHit(this.pos, playerWallSizeMod * this.hitWidthHalf, wallObj.pos, (2.5f * wallObj.hitWidthHalf), true))
		{
			// lock normal to primary x or y (rect type normal)
			PigGameObj.scrapVec2.set(this.pos);
			// scrapVec2 becomes the movement made this step, which picks the axis the segments are
			// cast along.
			PigGameObj.scrapVec2.subtract(this.oldPos);
			
			// With no movement, the direction falls back to mainVel, then totalVel, and finally
			// the facing angle, so the segments always have a non-zero direction.
			if(PigGameObj.scrapVec2.isZero())
			{
				if(this.totalVel.isZero() && this.mainVel.isZero())
				{
					PigGameObj.scrapVec2.set(1, 0);
					MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(this.angle));
				}
				else
				{
					if(this.mainVel.isZero())
					{
						PigGameObj.scrapVec2.set(this.totalVel);
					}
					else
					{
						PigGameObj.scrapVec2.set(this.mainVel);
					}
					
					PigGameObj.scrapVec2.normalize();
				}
			}
			else
			{
				PigGameObj.scrapVec2.normalize();
			}
			
			// useVec1 is the primary unit axis, useVec2 the perpendicular used for the side
			// offsets, useVec3 the secondary unit axis and useVec4 its perpendicular.
			useVec1.set(0);
			useVec2.set(0);
			useVec3.set(0);
			useVec4.set(0);
			
			// Whichever component is larger wins. For example a movement of (0.6, -0.8) makes y
			// primary: useVec1 = (0,-1), useVec2 = (1,0), useVec3 = (1,0) because x > 0, and
			// useVec4 = (0,1).
			if(Mathf.Abs(PigGameObj.scrapVec2.x) > Mathf.Abs(PigGameObj.scrapVec2.y))
			{
				// use normal x dir as primary
				if(PigGameObj.scrapVec2.x > 0)
				{
					useVec1.x = 1;
				}
				else
				{
					useVec1.x = -1;
				}
				
				useVec2.set(0, 1);
				
				// now for sec
				if(PigGameObj.scrapVec2.y > 0)
				{
					useVec3.y = 1;
				}
				else
				{
					useVec3.y = -1;
				}
				
				useVec4.set(1, 0);
			}
			else
			{
				// use normal y dir as primary
				if(PigGameObj.scrapVec2.y > 0)
				{
					useVec1.y = 1;
				}
				else
				{
					useVec1.y = -1;
				}
				
				useVec2.set(1, 0);
				
				// now for sec
				if(PigGameObj.scrapVec2.x > 0)
				{
					useVec3.x = 1;
				}
				else
				{
					useVec3.x = -1;
				}
				
				useVec4.set(0, 1);
			}
			
			// Only useVec2 is scaled, so slots 0 and 2 sit half a width to either side, while
			// slots 3 and 4 are offset by useVec4 at its unit length.
			useVec2.multiply(this.hitWidthHalf);
			
			int accIndex = 0;
			
			// Slot 0 runs from oldPos + side offset to pos + half width along the primary axis +
			// the same offset.
			PigGameObj.lineStartPos.set(this.oldPos);
			PigGameObj.lineStartPos.add(useVec2);
			PigGameObj.lineEndPos.set(useVec1);
			PigGameObj.lineEndPos.multiply(this.hitWidthHalf);
			PigGameObj.lineEndPos.add(useVec2);
			PigGameObj.lineEndPos.add(this.pos);
			
			if(CollHelp.LineRectHitInternal(PigGameObj.lineStartPos, PigGameObj.lineEndPos, wallObj.collRect.extentPts))
			{
				// When PlayerBumped returns true the wall has handled the bump itself, and the hit
				// is not recorded.
				if(!wallObj.PlayerBumped(this))
				{
					if(CollHelp.resultCollHit.t < tvalue4[accIndex])
					{
						// store this hit data
						tvalue4[accIndex] = CollHelp.resultCollHit.t;
						hitWallPos4[accIndex].set(CollHelp.resultCollHit.pos);
						hitWallNormal4[accIndex].set(CollHelp.resultCollHit.normal);
						lineEndAvg4[accIndex].set(PigGameObj.lineEndPos);
						hitWallObj4[accIndex] = wallObj;
					}
				}
			}

			// Stops as soon as the wall reports deleted, so no later segment is tested or stored
			// against it.
			if (wallObj.Deleted ())
				return;
			
			accIndex++;
			
			// Slot 1 is the centre segment with no sideways offset.
			PigGameObj.lineStartPos.set(this.oldPos);
			PigGameObj.lineEndPos.set(useVec1);
			PigGameObj.lineEndPos.multiply(this.hitWidthHalf);
			PigGameObj.lineEndPos.add(this.pos);
			
			if(CollHelp.LineRectHitInternal(PigGameObj.lineStartPos, PigGameObj.lineEndPos, wallObj.collRect.extentPts))
			{
				if(!wallObj.PlayerBumped(this))
				{
					if(CollHelp.resultCollHit.t < tvalue4[accIndex])
					{
						// store this hit data
						tvalue4[accIndex] = CollHelp.resultCollHit.t;
						hitWallPos4[accIndex].set(CollHelp.resultCollHit.pos);
						hitWallNormal4[accIndex].set(CollHelp.resultCollHit.normal);
						lineEndAvg4[accIndex].set(PigGameObj.lineEndPos);
						hitWallObj4[accIndex] = wallObj;
					}
				}
			}

			if (wallObj.Deleted ())
				return;

			accIndex++;
			
			// Slot 2 mirrors slot 0 on the opposite side.
			PigGameObj.lineStartPos.set(this.oldPos);
			PigGameObj.lineStartPos.subtract(useVec2);
			PigGameObj.lineEndPos.set(useVec1);
			PigGameObj.lineEndPos.multiply(this.hitWidthHalf);
			PigGameObj.lineEndPos.subtract(useVec2);
			PigGameObj.lineEndPos.add(this.pos);
			
			if(CollHelp.LineRectHitInternal(PigGameObj.lineStartPos, PigGameObj.lineEndPos, wallObj.collRect.extentPts))
			{
				if(!wallObj.PlayerBumped(this))
				{
					if(CollHelp.resultCollHit.t < tvalue4[accIndex])
					{
						// store this hit data
						tvalue4[accIndex] = CollHelp.resultCollHit.t;
						hitWallPos4[accIndex].set(CollHelp.resultCollHit.pos);
						hitWallNormal4[accIndex].set(CollHelp.resultCollHit.normal);
						lineEndAvg4[accIndex].set(PigGameObj.lineEndPos);
						hitWallObj4[accIndex] = wallObj;
					}
				}
			}

			if (wallObj.Deleted ())
				return;
			
			accIndex++;
			
			// Slots 3 and 4 cast along the secondary axis instead, catching walls the body slides
			// against sideways.
			PigGameObj.lineStartPos.set(this.oldPos);
			PigGameObj.lineStartPos.add(useVec4);
			PigGameObj.lineEndPos.set(useVec3);
			PigGameObj.lineEndPos.multiply(this.hitWidthHalf);
			PigGameObj.lineEndPos.add(useVec4);
			PigGameObj.lineEndPos.add(this.pos);

			if(CollHelp.LineRectHitInternal(PigGameObj.lineStartPos, PigGameObj.lineEndPos, wallObj.collRect.extentPts))
			{
				if(!wallObj.PlayerBumped(this))
				{
					if(CollHelp.resultCollHit.t < tvalue4[accIndex])
					{
						// store this hit data
						tvalue4[accIndex] = CollHelp.resultCollHit.t;
						hitWallPos4[accIndex].set(CollHelp.resultCollHit.pos);
						hitWallNormal4[accIndex].set(CollHelp.resultCollHit.normal);
						lineEndAvg4[accIndex].set(PigGameObj.lineEndPos);
						hitWallObj4[accIndex] = wallObj;
					}
				}
			}

			if (wallObj.Deleted ())
				return;

			accIndex++;
			
			PigGameObj.lineStartPos.set(this.oldPos);
			PigGameObj.lineStartPos.subtract(useVec4);
			PigGameObj.lineEndPos.set(useVec3);
			PigGameObj.lineEndPos.multiply(this.hitWidthHalf);
			PigGameObj.lineEndPos.subtract(useVec4);
			PigGameObj.lineEndPos.add(this.pos);
			
			if(CollHelp.LineRectHitInternal(PigGameObj.lineStartPos, PigGameObj.lineEndPos, wallObj.collRect.extentPts))
			{
				if(!wallObj.PlayerBumped(this))
				{
					if(CollHelp.resultCollHit.t < tvalue4[accIndex])
					{
						// store this hit data
						tvalue4[accIndex] = CollHelp.resultCollHit.t;
						hitWallPos4[accIndex].set(CollHelp.resultCollHit.pos);
						hitWallNormal4[accIndex].set(CollHelp.resultCollHit.normal);
						lineEndAvg4[accIndex].set(PigGameObj.lineEndPos);
						hitWallObj4[accIndex] = wallObj;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when the damage is applied.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Blame falls on the direct damager, and on the instigator only when there is none.
		PigGameObj source = damageInfo.damager;

		// by default we are damaged by the indirect 'damager', not the instigator in a chain of effects
		if (source == null)
			source = damageInfo.instigator;

		if (CanBeHurt (source)) {
			// With fireDamageOff set, damage of type 8 is ignored and false is returned.
			if (!(fireDamageOff && damageInfo.damageType == 8)) {
				// The push replaces any existing external velocity. Its direction comes from the
				// shared DamageInfo.staticDamage, not from damageInfo.
				externalVel.set (DamageInfo.staticDamage.attackDir);
				externalVel.multiply (explosionPushMag);			

				registerHealthDamage (damageInfo.damageAmount);

				return true;
			}
		}

		return false;
	}

	public bool CanDamageSpikes()
	{
		return this.jelloBoost;
	}

	/// <summary>
	/// Order matters here: a ball already held is skipped, the mouth test runs first and stops
	/// everything if it eats the ball, and ghosting players take no body collision.
	/// </summary>
	public void BallTest(BallObj ballObj)
	{
		if(ballObj.CollOn())
		{
			if(this.ballCapturedObj != ballObj)
			{
				if (!TestMouthToBall (ballObj)) {
					if(subState != SUB_STATE_GHOSTING)
					{
						// is there a collision with this player?
						if(ballObj.PlayerCollisionTest(this))
						{
								// A ball the player spat itself only gets the hit check when its
								// classType is 813. Any other self-spat ball passes through.
								if(ballObj.lastSpitterObj == this && ballObj.classType == 813)
								{
									ballObj.HitPlayerCheck(this);
								}

								if(ballObj.lastSpitterObj != this)
								{
									if(ballObj.HitPlayerCheck(this) == false)
									{
										// The push-out below is skipped when the collision started
										// with the two already overlapping, and for classType 106.
										if(CollHelp.resultCollHit.startInside2 == false)
										{
											if(ballObj.classType != 106)
											{
												// move ball back along collision normal
												// scrapVec1 = ball old / prePos
												PigGameObj.scrapVec1.set(ballObj.pos);
											
												// scrapVec2 = ball velocity
												PigGameObj.scrapVec2.set(ballObj.vel);

												// move the ball to the collision position	now	
												ballObj.pos.set(CollHelp.resultCollHit.pos);

												// Places the ball one normal length past the contact
												// point and then, through pushVec, its own half
												// width further. With a normal of (1,0) and
												// hitWidthHalf 10 it ends 11 units past the contact
												// point.
												ballObj.pos.add(CollHelp.resultCollHit.normal);

												// push the player back by a small amt.
												this.pos.subtract(CollHelp.resultCollHit.normal);

												// push ball away from collision position with normal and sizes
												PigGameObj.pushVec.set(CollHelp.resultCollHit.normal);
												PigGameObj.pushVec.multiply(ballObj.hitWidthHalf);

												ballObj.pos.add(PigGameObj.pushVec);
											
												// shift velocity to new normal
												if(ballObj.vel.length2() == 0.0f)
												{
													// A resting ball gets a small kick of length 0.05
													// along the push direction, so it starts moving
													// away.
													if(PigGameObj.pushVec.isZero() == false)
													{
														ballObj.vel.set(PigGameObj.pushVec);
														ballObj.vel.normalize();

														ballObj.vel.multiply(0.05f);
													}
												}
												else
												{
													float dotMag = Vec2.dot(CollHelp.resultCollHit.normal, ballObj.vel);
													
													// Reflects only when the ball moves into the player
													// (dot <= 0). A ball already moving away keeps its
													// velocity.
													if(dotMag <= 0)
													{
														MathHelp.ReflectVector(ballObj.vel, CollHelp.resultCollHit.normal, ballObj.vel);
													}
												}

												// Adding the player's own velocity means a moving
												// pig carries or shoves the ball along.
												ballObj.vel.add(this.mainVel);
											}
										}
									}
								}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reports totalVel rather than mainVel, so other objects see the combined motion.
	/// </summary>
	public override Vec2 GetVelocity()
	{
		return this.totalVel;
	}
	
	/// <summary>
	/// Passes true, so callers through this override always get the general externalSpeedMax cap,
	/// even while a ball is held.
	/// </summary>
	public override void AddExternalVelocity(Vec2 newVel)
	{
		this.AddExternalVelocity(newVel, true);
	}
	
	/// <summary>
	/// Adds newVel to the external velocity and then limits its length.
	/// </summary>
	public void AddExternalVelocity(Vec2 newVel, bool ignoreCaptured)
	{
		this.externalVel.add(newVel);
		
		// While holding a ball and not ignoring that, the cap is a quarter of fly speed times the
		// ball's slow factor. For example fly speed 400 and slowMod 0.5 give a cap of 50.
		if(!ignoreCaptured && this.CapturedBall())
		{
			float capFraction = 0.25f;
			float capturedSpeedCap = this.getGeneralFlyspeed() * this.ballCapturedObj.capturedBallSlowMod * capFraction;
			
			if(this.externalVel.length() > capturedSpeedCap)
			{
				this.externalVel.normalize();
				this.externalVel.multiply(capturedSpeedCap);
			}
		}
		else
		{
		// Compares squared lengths to avoid a square root, then rescales to exactly
		// externalSpeedMax.
		if(this.externalVel.length2() > externalSpeedMaxSquared)
		{
			this.externalVel.normalize();
			this.externalVel.multiply(externalSpeedMax);
		}
		}
	}

	/// <summary>
	/// Resolves body contact between two players, then checks boost attacks against tails and
	/// heads. It only pushes when neither is jumping, both have collision on, and both are ghosting
	/// or neither is.
	/// </summary>
	public void TestPigHit(Player otherPlayer)
	{
		if(!this.isJumping() && this.collOn)
		{
			if((this.subState != SUB_STATE_GHOSTING && otherPlayer.subState != SUB_STATE_GHOSTING) || (this.subState == SUB_STATE_GHOSTING && otherPlayer.subState == SUB_STATE_GHOSTING))
			{
				if(!otherPlayer.isJumping() && otherPlayer.collOn)
				{
					// using hitWidthHalf, just to make it easier on the players
					if(CollHelp.CircleCircleHit(this.pos, playerHitMod * this.hitWidthHalf, otherPlayer.pos, playerHitMod * otherPlayer.hitWidthHalf, true))
					{
						// scrapVec1 is the unit vector from the other player toward this one,
						// provided the centres don't coincide.
						PigGameObj.scrapVec1.set(this.pos);
						PigGameObj.scrapVec1.subtract(otherPlayer.pos);

						float dist = PigGameObj.scrapVec1.length();
						
						if(dist > 0)
						{
							PigGameObj.scrapVec1.normalize();
							
							PigGameObj.pushVec.set(PigGameObj.scrapVec1);
							
							// cur vel. normal
							PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
							
							// do the correction, extra dist will prevent repeated hits
							PigGameObj.scrapVec1.multiply(playerHitMod * otherPlayer.hitWidthHalf + 5f);
							// The two +5 terms cancel, so each player moves half of (sum of radii
							// - distance). With the other at (0,0), this at (10,0) and both radii
							// 20: scrapVec1 = (25,0), pushVec = (-5,0), half difference = 15, so
							// this moves to (25,0) and the other to (-15,0), exactly 40 apart.
							PigGameObj.scrapVec1.add(otherPlayer.pos);
							
							PigGameObj.pushVec.multiply(-playerHitMod * this.hitWidthHalf + 5f);
							PigGameObj.pushVec.add(this.pos);
							
							PigGameObj.scrapVec1.subtract(PigGameObj.pushVec);
							PigGameObj.scrapVec1.multiply(0.5f);
							
							this.pos.add(PigGameObj.scrapVec1);
							
							PigGameObj.scrapVec1.multiply(-1);
							otherPlayer.pos.add(PigGameObj.scrapVec1);
							
							// player #2 bounces off of player #1
							
							// cur vel. component
							float curMag = Vec2.dot(otherPlayer.totalVel, PigGameObj.scrapVec2);
							
							// scale vel normal by vel comp.
							PigGameObj.scrapVec2.multiply(curMag);
							
							// useVec1 is the other player's velocity along the contact line and
							// useVec2 the rest of it.
							useVec1.set(PigGameObj.scrapVec2);
							
							// set the push away vel. comp.
							useVec2.set(otherPlayer.totalVel);
							useVec2.subtract(PigGameObj.scrapVec2);
							
							// useVec1 - this is the new external velocity
							// useVec2 - bounceback velocity
						}

						PigGameObj.scrapVec1.set(otherPlayer.pos);
						PigGameObj.scrapVec1.subtract(this.pos);

						// Distance is measured again after the separation, this time from this
						// player toward the other.
						dist = PigGameObj.scrapVec1.length();

						if(dist > 0)
						{
							PigGameObj.scrapVec1.normalize();

							// cur vel. normal
							PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);

							// player #1 bounces off of player #2

							// cur vel. component
							float curMag = Vec2.dot(this.totalVel, PigGameObj.scrapVec2);

							// scale vel normal by vel comp.
							PigGameObj.scrapVec2.multiply(curMag);

							// useVec3 is this player's velocity along the contact line and useVec4
							// the rest of it.
							useVec3.set(PigGameObj.scrapVec2);

							// set the push away vel. comp.
							useVec4.set(this.totalVel);
							useVec4.subtract(PigGameObj.scrapVec2);
							
							// useVec3 - this is the new external velocity
							// useVec4 - bounceback velocity
							this.externalVel.set(useVec4);

							// Each player keeps its own sideways part and receives the other's
							// along-line part, scaled by playerToPlayerBounceMod and capped by
							// AddExternalVelocity. If this player moves at (-100,0) into a resting
							// one, it is left with zero and the other gets (-100,0) times the mod.
							useVec1.multiply(playerToPlayerBounceMod);
							this.AddExternalVelocity(useVec1);
							// Zeroing mainVel leaves the bounce entirely to the external velocity.
							this.mainVel.set(Vec2.ZERO);

							otherPlayer.externalVel.set(useVec2);
							useVec3.multiply(playerToPlayerBounceMod);
							otherPlayer.AddExternalVelocity(useVec3);
							
							otherPlayer.mainVel.set(Vec2.ZERO);
						}
					}
				}
			}
		}

		// Tail and head strikes only count while the level goal is unreached.
		if(MidGame.staticMidGame.LevelGoalReached() == false)
		{
			// The other's boosting body touching this tail hurts this player only if TailHurt()
			// returns true.
			if(otherPlayer.IsBoostingAttack() && CollHelp.CircleCircleHit(this.pigTail.pos, this.pigTail.hitWidthHalf, otherPlayer.pos, playerHitMod * otherPlayer.hitWidthHalf, true))
			{
				if(this.TailHurt())
				{
					this.hitOtherPigBoost = true;
					otherPlayer.hitOtherPigBoost = true;
					
					// Aims 200 units ahead along the facing angle (degrees times pi/180), then
					// drops the held ball and the current target.
					PigGameObj.scrapVec1.set(200f, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec1, 0.017453292f * this.angle);
					this.primaryTargetPos.set(PigGameObj.scrapVec1);
					this.primaryTargetPos.add(this.pos);

					this.SpitBallCaptured(true);
					this.ClearAttackTarget();
					
					this.GetRevengeSave(otherPlayer);
					otherPlayer.registerButtHurt();

					// On skill level 1 or lower the attacker also loses its target.
					if(MidGame.staticMidGame.SkillLevel() <= 1)
					{
						otherPlayer.ClearAttackTarget();
					}
				}
			}

			if(this.IsBoostingAttack() && CollHelp.CircleCircleHit(otherPlayer.pigTail.pos, otherPlayer.pigTail.hitWidthHalf, this.pos, playerHitMod * this.hitWidthHalf, true))
			{
				if(otherPlayer.TailHurt())
				{
					this.hitOtherPigBoost = true;
					otherPlayer.hitOtherPigBoost = true;
					
					otherPlayer.SpitBallCaptured(true);
					otherPlayer.ClearAttackTarget();
					
					otherPlayer.GetRevengeSave(this);
					this.registerButtHurt();

					if(MidGame.staticMidGame.SkillLevel() <= 1)
					{
						this.ClearAttackTarget();
					}
				}
			}
			
			// A boosting head touching the other body only sets the flag. There is no damage here.
			if(this.IsBoostingAttack() && CollHelp.CircleCircleHit(this.pigHead.pos, this.pigHead.hitWidthHalf, otherPlayer.pos, playerHitMod * otherPlayer.hitWidthHalf, true))
			{
				this.hitOtherPigBoost = true;
			}
			
			if(otherPlayer.IsBoostingAttack() && CollHelp.CircleCircleHit(otherPlayer.pigHead.pos, otherPlayer.pigHead.hitWidthHalf, this.pos, playerHitMod * this.hitWidthHalf, true))
			{
				otherPlayer.hitOtherPigBoost = true;
			}
		}
	}
	
	void registerButtHurt()
	{
		this.buttHurtCount++;
	}

	public int getButtHurtCount()
	{
		return this.buttHurtCount;
	}
	
	void registerBossDamage()
	{
		this.bossDamageCount++;
	}
	
	public int getBossDamageCount()
	{
		return this.bossDamageCount;
	}

	public bool SuctionWhileBoosting()
	{
		return (this.IsBoosting() && this.suctionDuringBoost);
	}
	
	/// <summary>
	/// When suction during boost is on, a boosting player may also suck in STATE_BOOST. Otherwise
	/// it must not be boosting and must be idle. Both cases need no held ball, not stuck between
	/// walls, mouth not wanting to close, and not gummy.
	/// </summary>
	public bool CanIdleSuck()
	{
		if(this.suctionDuringBoost && this.IsBoosting())
		{
			return (this.ballCapturedObj == null && this.stuckBetweenWalls == 0 && (this.currentState == STATE_IDLE || this.currentState == STATE_BOOST) && !this.WantsMouthClosed() && this.isGummy == false);
		}
		
		return (this.IsBoosting() == false && this.ballCapturedObj == null && this.stuckBetweenWalls == 0 && this.currentState == STATE_IDLE && !this.WantsMouthClosed() && this.isGummy == false);
	}
	
	/// <summary>
	/// A reference to a deleted ball counts as not captured.
	/// </summary>
	public bool CapturedBall()
	{
		return (this.ballCapturedObj != null && !this.ballCapturedObj.Deleted());
	}

	/// <summary>
	/// Expects a captured ball and reads its ID directly, with no null check.
	/// </summary>
	public int CapturedQuestIDLevel()
	{
		return(this.ballCapturedObj.GetID());
	}

	/// <summary>
	/// Returns -1 with no live captured ball, -2 when the ball isn't classType 820, and otherwise
	/// the quest object's questType.
	/// </summary>
	public int CapturedQuestType()
	{
		if(this.ballCapturedObj != null && !this.ballCapturedObj.Deleted())
		{
			if(this.ballCapturedObj.classType == 820)
			{
				CakeQuestObj cakeQuestObj = (CakeQuestObj)(object)this.ballCapturedObj;

				if(cakeQuestObj != null)
				{
					return(cakeQuestObj.questType);
				}
			}

			return -2;
		}
		
		// init
		return -1;
	}
	
	/// <summary>
	/// Same codes as CapturedQuestType: -1 with no ball, -2 when the ball isn't classType 839, and
	/// otherwise the piece type.
	/// </summary>
	public int CapturedPuzzleType()
	{
		if(this.ballCapturedObj != null && !this.ballCapturedObj.Deleted())
		{
			if(this.ballCapturedObj.classType == 839)
			{
				BoardPuzzlePiece boardPuzzlePiece = (BoardPuzzlePiece)(object)this.ballCapturedObj;
				
				if(boardPuzzlePiece != null)
				{
					return(boardPuzzlePiece.pieceType);
				}
			}

			return -2;
		}
		
		// init
		return -1;
	}

	/// <summary>
	/// Unlike DisconnectCapturedBall, this leaves the target, velocities and isGummy alone. The
	/// reference is cleared even when the ball was already deleted.
	/// </summary>
	public void DestroyCapturedBallObj()
	{
		if(this.ballCapturedObj != null)
		{
			if(this.ballCapturedObj.Deleted() == false)
			{
				this.ballCapturedObj.DisconnectCapturedBall();
				this.ballCapturedObj.SetDeletedVisual();
			}
			
			this.ballCapturedObj = null;
		}
	}

	/// <summary>
	/// Returns true whenever the head overlaps the ball, even if EatenByPig refuses it. The eat
	/// effects and chain reset only follow an accepted eat.
	/// </summary>
	public bool TrySpikeBallEat(BallObj ballObj)
	{
		if(canEatSpikeballs)
		{
			if(this.pigHead.CanEatBall())
			{
				if(CollHelp.CircleCircleHit(this.pigHead.pos, this.pigHead.hitWidthHalf, ballObj.pos, ballObj.hitWidthHalf, false))
				{
					if(ballObj.EatenByPig(this))
					{
						this.pigHead.EatBall();
						this.PlayEatBallSound();

						this.ResetChainEat();
					}

					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Eats when the mouth conditions hold and the head overlaps. Otherwise it falls back to the
	/// body collision so spike-type balls can still hit.
	/// </summary>
	public bool TestSimpleHitBallExternal(BallObj ballObj)
	{
		if(this.TestMouthToBallInternal(ballObj))
		{
			if(CollHelp.CircleCircleHit(this.pigHead.pos, this.pigHead.hitWidthHalf, ballObj.pos, ballObj.hitWidthHalf, false))
			{
				this.EatThisBall(ballObj);	
				return true;
			}
		}
		
		if(ballObj.PlayerCollisionTest(this))
		{
			// hit player check for spiketype balls
			if(ballObj.HitPlayerCheck(this))
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Same test as the eating path in TestSimpleHitBallExternal, but with no side effects.
	/// </summary>
	public bool TestMouthToBallExternal(BallObj ballObj)
	{
		if(this.TestMouthToBallInternal(ballObj))
		{
			if(CollHelp.CircleCircleHit(this.pigHead.pos, this.pigHead.hitWidthHalf, ballObj.pos, ballObj.hitWidthHalf, false))
			{
				return true;
			}
		}
		
		return false;
	}

	bool TestMouthToBall(BallObj ballObj)
	{
		if(this.TestMouthToBallInternal(ballObj))
		{
			return(this.MouthCollisionEatBallAndSuction(ballObj));
		}
		
		return false;
	}

	/// <summary>
	/// Every condition must hold: goal not reached, ball collidable, not a shot, edible by this
	/// player, and, outside eat-balls modes, not in STATE_TAIL_HURT. The head must be able to eat
	/// unless the ball is classType 814, and the player must be controllable, collidable,
	/// initialised, not ghosting and not stuck between walls.
	/// </summary>
	bool TestMouthToBallInternal(BallObj ballObj)
	{
		if(MidGame.staticMidGame.LevelGoalReached() == false)
		{
			if(ballObj.CollOn())
			{
				if(ballObj.IsShotType() == false)
				{
					if(ballObj.CanBeEaten(this))
					{
						if(MidGame.GetCurrentGameMode().goalModeEatBalls || this.currentState != STATE_TAIL_HURT)
						{
							if(this.pigHead.CanEatBall() || ballObj.classType == 814)
							{
								if(this.NonControlStateWithJumping() == false && this.collOn && this.currentState != STATE_INIT && this.subState != SUB_STATE_GHOSTING && this.stuckBetweenWalls == 0)
								{
									return(true);
								}
							}
						}
					}
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Pulls the ball toward the head by suction and eats it when it reaches a point in front of
	/// the head. Returns true only when the ball is eaten.
	/// </summary>
	bool MouthCollisionEatBallAndSuction(BallObj ballObj)
	{
		// Both must be airborne or both on the ground. A mixed pair is never sucked or eaten.
		bool pigJump = (this.jumpPosZ != 0 && ballObj.isJumping());
		bool pigLand = (this.jumpPosZ == 0 && !ballObj.isJumping());

		bool jumpCheck = (pigJump || pigLand);

		if(!jumpCheck)
			return false;
		
		// The limit is a static shared by every caller, so it is set again to 262144 (512 squared)
		// before each level line query.
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;

		// The outer reach is the farthest default suction point plus the suction radius. A ball
		// outside that circle around the body is never sucked.
		float fuseSuckTestDist = PigHead.forwardSuctionPosDistDefault[this.pigHead.maxSuckIndex] + PigHead.forwardSuctionRadiusScreen;

		PigGameBase.debugDraw.DrawCircle(this.pos, fuseSuckTestDist, 1.0f, 0.0f, 1.0f);
		
		// Suction also needs CanIdleSuck, the head sucking in air and the ball inside the outer
		// reach, checked on the next line.
		if(this.CanIdleSuck())
		{
			// forward circle
			if(pigHead.SuckingInAir() && CollHelp.CircleCircleHit(this.pos, fuseSuckTestDist, ballObj.pos, ballObj.hitWidthHalf, true))
			{
				PigGameObj.lineStartPos.set(this.pos);
				PigGameObj.lineEndPos.set(ballObj.pos);

				// With a clear line from body to ball, a non-zero ballScreenCount widens
				// suctionSize to the screen radius.
				if(!MidGame.CurrentLevel().PlayerLineHitWallObjs2(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, false, true))
				{
					if(CollHelp.finalCollHit.ballScreenCount > 0)
					{
						this.suctionSize = PigHead.forwardSuctionRadiusScreen;
					}
				}

				bool idleSuctionOn = false;
				int outSuckIndex = -1;
				
				// Tests suction points 0 to maxSuckIndex in order and keeps the first whose circle
				// overlaps the ball with a clear line to it. lineStartPos and lineEndPos stay on
				// that point and the ball.
				for(int i = 0; i < pigHead.maxSuckIndex + 1; i++)
				{
					PigGameBase.debugDraw.DrawCircle(this.pigHead.forwardSuctionPos[i], this.suctionSize + this.suckWidthExtra, 1.0f, 1.0f, 1.0f);
					
					if(CollHelp.CircleCircleHit(this.pigHead.forwardSuctionPos[i], this.suctionSize + this.suckWidthExtra, ballObj.pos, ballObj.hitWidthHalf, true))
					{
						PigGameObj.lineStartPos.set(this.pigHead.forwardSuctionPos[i]);
						PigGameObj.lineEndPos.set(ballObj.pos);
						
						PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1.0f, 1.0f, 0);
						
						LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;
						
						if(!MidGame.CurrentLevel().PlayerLineHitWallObjs2(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, false, true))
						{
							idleSuctionOn = true;
							outSuckIndex = i;

							break;
						}
					}
				}
				
				if(idleSuctionOn)
				{
					// head is for prep
					{
						float headSuckDist = Vec2.distance(PigGameObj.lineStartPos, PigGameObj.lineEndPos);
						float suckTotalDist = Vec2.distance(this.pigHead.forwardSuctionPos[this.pigHead.maxSuckIndex], this.pigHead.pos);

						// The ratio is clamped to 1. For example a point 30 from the ball with the
						// farthest point 100 from the head gives 0.3.
						float prepRatio = headSuckDist / suckTotalDist;

						if(headSuckDist > suckTotalDist)
						{
							prepRatio = 1.0f;
						}

						// ballScreenCount holds whatever CollHelp.finalCollHit was left with at
						// this point.
						if(CollHelp.finalCollHit.ballScreenCount == 0)
						{
							PigGameObj.lineStartPos.set(this.pigHead.pos);
							PigGameObj.lineEndPos.set(ballObj.pos);

							LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;

							// With a blocked line from head to ball, the pull aims at the suction
							// point found, otherwise at the head.
							if(outSuckIndex > -1 && MidGame.CurrentLevel().PlayerLineHitWallObjs2(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, false, true))
							{
								PigGameObj.scrapVec2.set(this.pigHead.forwardSuctionPos[outSuckIndex]);
							}
							else
							{
								PigGameObj.scrapVec2.set(this.pigHead.pos);
							}
						}
						else
						{
							// prep the prep sim ratio speed
							prepRatio += 0.1f;
						
							// With the 0.1 bonus the earlier 0.3 becomes 0.4, so the pull aims 40%
							// of the way from the head to the farthest suction point.
							if(prepRatio > 1.0f)
							{
								prepRatio = 1.0f;
							}
						
							PigGameObj.scrapVec2.set(this.pigHead.pos);
							PigGameObj.scrapVec2.lerp(this.pigHead.forwardSuctionPos[this.pigHead.maxSuckIndex], prepRatio);
						}

						PigGameObj.scrapVec1.set(PigGameObj.scrapVec2);
						PigGameObj.scrapVec1.subtract(ballObj.pos);

						// specialAttribute 48 gives no pull at all, and 8 scales the pull by
						// extraSpikeSuctionMod.
						float ballMag = ballObj.SuctionBallMag();
						
						if(ballObj.specialAttribute == 48)
						{
							ballMag = 0;
						}
						
						if(ballObj.specialAttribute == 8)
						{
							ballMag *= this.extraSpikeSuctionMod;

							ballObj.getSuckInSpeedMax(ballMag);
						}

						// A ball sitting on the target point or with no pull gets no acceleration
						// and no particles.
						if(!PigGameObj.scrapVec1.isZero() && ballMag > 0)
						{
							ballObj.LaunchAttractParticles(this.pigHead);
							
							PigGameObj.scrapVec1.normalize();
							PigGameObj.scrapVec1.multiply(PigHead.suctionBallAccMod * ballMag);
							
							ballObj.vel.add(PigGameObj.scrapVec1);
							
							float testMag;
							
							if(!ballObj.vel.isZero())
							{
								testMag = ballObj.vel.length2();
								
								// determines maximum ball to pig attraction speed
								if(testMag > ballObj.suckInSpeedMaxSquared)
								{
									// Caps the ball at suckInSpeedMax, comparing squared lengths
									// first.
									ballObj.vel.normalize();
									ballObj.vel.multiply(ballObj.suckInSpeedMax);
								}
							}

							ballObj.VelocityAdded();
						}
					}
				}
			}
		}

		// The eat point lies headForwardTestDist ahead of the head along the facing angle. This
		// runs even when no suction happened.
		PigGameObj.scrapVec1.set(headForwardTestDist, 0.0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
		PigGameObj.scrapVec1.add(pigHead.pos);

		LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;

		if(CollHelp.CircleCircleHit(PigGameObj.scrapVec1, this.pigHead.hitWidthHalf, ballObj.pos, ballObj.hitWidthHalf, false))
		{
			PigGameObj.lineStartPos.set(this.pigHead.posPrePush);
			PigGameObj.lineEndPos.set(ballObj.pos);

			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 1, 0);

			// While both are airborne the wall line check is skipped. On the ground the line from
			// the head's pre-push position to the ball must be clear.
			if(pigJump || !MidGame.CurrentLevel().PlayerLineHitWallObjs2(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, false, true))
			{
				this.EatThisBall(ballObj);

				return true;
			}
		}

		return false;
	}
	
	public int BallCount()
	{
		return this.ballCount;
	}
	
	public int BallCountPlusCheckpoints()
	{
		return this.ballCount + this.ballsInCheckpoints;
	}
	
	/// <summary>
	/// Moves the carried balls into the checkpoint total, so BallCountPlusCheckpoints is unchanged
	/// while BallCount drops to 0. It also clears barf count and sickness and leaves any barfing
	/// state for idle.
	/// </summary>
	public void HitCheckpoint()
	{
		this.ballsInCheckpoints += this.ballCount;
		this.ballCount = 0;
		
		this.UpdateBallCount();
		
		this.barfBallCount = 0;

		ResetSick();
		if(IsBarfingState())
		{
			SetState(STATE_IDLE);
		}
	}

	public int HoleCount()
	{
		return holeCount;
	}
	
	public int DartboardCount()
	{
		return dartboardCount;
	}

	public int ToiletTime()
	{
		return toiletTimeSeconds;
	}
	
	public int SandwichPartCount()
	{
		return sandwichPartCount;
	}
	
	public int SandwichFullCount()
	{
		return sandwichFullCount;
	}
	
	public int NestCount()
	{
		return nestCount;
	}
	
	public int RaceCount()
	{
		return raceCount;
	}

	/// <summary>
	/// Each point counts in every mode, but the points effect only shows when the current goal type
	/// matches.
	/// </summary>
	public void ScoreRacePoint()
	{
		this.raceCount++;

		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_RACE)
		{
			MakePointsEffect(this.pos);
		}
	}
	
	public void ScoreHolePoint()
	{
		this.holeCount++;

		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL)
		{
			MakePointsEffect(this.pos);
		}
	}
	
	public void ScoreDartboardPoint()
	{
		this.dartboardCount++;

		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_DART_BOARD)
		{
			MakePointsEffect(this.pos);
		}
	}
	
	/// <summary>
	/// Adds scoreCount, which may be more than one, and shows no effect.
	/// </summary>
	public void ScoreSandwichPartPoint(int scoreCount)
	{
		this.sandwichPartCount += scoreCount;
	}
	
	public void ScoreSandwichFullPoint()
	{
		this.sandwichFullCount++;

		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_SANDWICH || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_SANDWICH_TIMER)
		{
			MakePointsEffect(this.pos);
		}
	}
	
	public void ScoreNestPoint()
	{
		this.nestCount++;

		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BIRD_NEST)
		{
			MakePointsEffect(this.pos);
		}
	}
		
	/// <summary>
	/// A sick pig (sickCount non-zero) doesn't show the happy face.
	/// </summary>
	void ScoreBigPoint()
	{
		if(this.sickCount == 0)
		{
			this.pigHead.DoHappy();
		}
	}
	
	public void UpdateEndHappy()
	{
		if(this.pigHead.IsHappy() == false)
		{
			this.pigHead.DoHappy();
		}
	}
	
	public int BarfBallCount()
	{
		return this.barfBallCount;
	}

	/// <summary>
	/// Heals, and shows points only in the ice cream and asteroid-plus goal types.
	/// </summary>
	public void EatIceCream()
	{
		this.PlayEatBallSound();
		registerHealthAdd();

		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_ICE_CREAM || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_ASTEROID_PLUS)
		{
			MakePointsEffect(this.pos);
		}
	}

	public void ScorePearlPoint()
	{
		this.pearlHoleCount++;
	}

	public void PlayEatBallSound()
	{
		PigGameObj.PlaySound(MidGame.EAT_BALL_SOUND);
	}

	/// <summary>
	/// Points the player 200 units ahead along its facing, drops the ball and target, and restarts
	/// newTargetTimer at newTargetTime. This overrides the 0 that DisconnectCapturedBall may set.
	/// </summary>
	public void SomeoneStoleMyBall(Player stealerPlayer)
	{
		// start regain control situation
		PigGameObj.scrapVec1.set(200f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, 0.017453292f * this.angle);
		this.primaryTargetPos.set(PigGameObj.scrapVec1);
		this.primaryTargetPos.add(this.pos);

		this.DisconnectCapturedBall();
		this.ClearAttackTarget();
		
		newTargetTimer = newTargetTime;
	}
	
	public void DisconnectCapturedBall()
	{
		if(this.ballCapturedObj != null)
		{
			// With a delivery-type target (targetObjType 6 or 5, a plate, a nest or a toilet) and
			// a live targetObj, losing the ball also clears the target and stops all motion.
			if(this.targetObjType == 6 || this.targetObjType == 5 || this.targetPlate != null || this.targetNest != null || this.targetToilet != null)
			{
				if(this.targetObj != null)
				{
					this.ClearAttackTarget();
					this.newTargetTimer = 0.0f;
					this.mainVel.set(0.0f);
					this.externalVel.set(0.0f);
				}
			}
			
			// A ball that is already deleted is not disconnected again, but the reference and
			// isGummy are still cleared.
			if(this.ballCapturedObj.Deleted() == false)
			{
				this.ballCapturedObj.DisconnectCapturedBall();
			}
			
			this.ballCapturedObj = null;
			
			isGummy = false;
		}
	}
}
