using System;
using UnityEngine;
using UnityEngine.Video;
using Rewired;

#if UNITY_PS4
#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
#elif UNITY_STANDALONE_OSX
#elif UNITY_ANDROID
#elif UNITY_PS5
#elif UNITY_GAMECORE
    using Unity.GameCore;  
#elif UNITY_GAMECORE_SCARLETT
    using Unity.GameCore;   
#elif UNITY_GAMECORE_XBOXONE
    using Unity.GameCore;  
    using Sony.NP;
#elif UNITY_WEBGL || UNITY_MAC
#if PIG_SWITCH
#else
    using Unity.Services.Analytics;
#endif
#elif UNITY_SWITCH
#if PIG_SWITCH
#else
    using Unity.Services.Analytics;
#endif
#endif

public partial class Player : AnimSpriteObj
{
    private void VibrationStop()
	{
		if (MidGame.staticMidGame.getCurrentMenu() == null || ((MenuCalibrateSingle.staticLastFrameDrawn < CalnoLioBase.frameDrawnCount - 5) && MenuVibrateTest.thisStatic.frameDrawnLast < CalnoLioBase.frameDrawnCount - 5))
		{
			vibrateTimer.readyUp();
			if (CalnoLioBase.asyncLoading == false && ReInput.players.GetPlayer(padInputValue).controllers.joystickCount > 0)
			{
				ReInput.players.GetPlayer(padInputValue).controllers.Joysticks[0].StopVibration();
			}
		}
	}

	private int FindBallsToTailHurtSpit(int testBallCount)
	{
		int output = 0;
		if (testBallCount < 2)
		{
			output = 1 + extraBallsToBarfDisguise;
		}
		else if (testBallCount < 3)
		{
			output = 2 + extraBallsToBarfDisguise;
		}
		else if (testBallCount < 15)
		{
			output = 3 + extraBallsToBarfDisguise;
		}
		else if (testBallCount < 20)
		{
			output = 4 + extraBallsToBarfDisguise;
		}
		else
		{
			output = 5 + extraBallsToBarfDisguise;
		}
		return output;
	}

	private void TailHurtSpit()
	{
		TailHurtSpit(ballCount);
	}

	private int RealBallCount()
	{
		return ballCount - ballNoGrowCount;
	}

	private int BarfCountSize()
	{
		int bcount = RealBallCount();
		int barfcount = 0;
		if(bcount < 2)
		{
			barfcount = 1;
		}
		else if(bcount < 3)
		{
			barfcount= 2;
		}
		else if (bcount < 15)
		{
			barfcount= 3;
		}
		else if (bcount < 20)
		{
			barfcount= 4;
		}
		else 
		{
			barfcount= 5;
		}
		return barfcount;
	}

	private void BarfStuckHelper()
	{
		stuckSpitTimer.readyUp();
		ballStuckCountActual = 0;
		ballStuckCountToBarf = BarfCountSize();
		CalcStuckAimPos();
		SetState(STATE_STUCK_BARFING);
		ballStuckWhenBarfing = true;
	}

	public void SpitStuckHelper()
	{
		if (isBarfy)
		{
			BarfBurp();
			SetState(STATE_STUCK_BARFING);
		}
		else if (isGassy)
		{
			GasBurp();
			SetState(STATE_STUCK_BARFING);
		}
		else if(canBarfForward)
		{
			if (ballCount > (ballMaxStuckTwoBlock-1))
			{
				ballStuckCountToBarf = ballCount - ballMaxStuckTwoBlock + 1;
			}
			else
			{
				int barfLimitCount = 50;
				ballStuckCountToBarf = ballCount - ballMaxStuckOneBlock + 1;
				if(ballStuckCountToBarf > barfLimitCount)
				{
					ballStuckCountToBarf = barfLimitCount;
				}
				else if(ballStuckCountToBarf <= 0)
				{
					ballStuckCountToBarf = 1;
				}
			}
			if(MidGame.staticMidGame.LevelGameplayRunning() && triggerWait == false)
			{
				triggerWait = true;
				int waitFrames = 7;
				if(ballCount > 5)
				{
					waitFrames = 8;
				}
				MidGame.staticMidGame.SetWaitFrames(waitFrames);
				DoBarfPreFlash();
			}
			SetState(STATE_STUCK_BARFING);
		}
	}

	private int GetHurtBallFxCount(int ballsSpatLocal)
	{
		int temptCount = ballCount/6;
		int fxCount = (2 * ballsSpatLocal) + temptCount;
		if(fxCount > ballsSpatMax)
		{
			fxCount = ballsSpatMax;
		}
		ballsBarfedFxCount = ballsSpatLocal + temptCount;
		if(ballsBarfedFxCount > ballsSpatMax)
		{
			ballsBarfedFxCount = ballsSpatMax;
		}
		return fxCount;
	}

	private void TailHurtSpit( int testBallCount)
	{
		ballsSpat = 0;
		if(MidGame.staticMidGame.LevelGoalReached() == true)
		{
			return;
		}
		if(slowInvisActive)
		{
			slowInvisPos.set(pos);
		}
		if(testBallCount < 1)
		{
			SpitBallCaptured(true);
			BarfEffects();
		}
		else
		{
			bool spat = false;
			ballsSpat = FindBallsToTailHurtSpit(testBallCount);
			ballsSpat += extraBallsToBarfDamage;

			if (ballsSpat > ballsSpatMaxSingle)
			{
				ballsSpat = ballsSpatMaxSingle;
			}
			switch (ballsSpat)
			{
				case 0:
					break;
				case 1:
					GetHurtBallFxCount(ballsSpat);					
					spat |= SpitBall(0, false, true);
					break;
				case 2:
					GetHurtBallFxCount(ballsSpat);
					spat |= SpitBall(30, false, true);
					spat |= SpitBall(-30, false, true);
					break;
				case 3:
					GetHurtBallFxCount(ballsSpat);
					spat |= SpitBall(0, false, true);
					spat |= SpitBall(45, false, true);
					spat |= SpitBall(-45, false, true);
					break;
				case 4:
					GetHurtBallFxCount(ballsSpat);
					spat |= SpitBall(15, false, true);
					spat |= SpitBall(-15, false, true);
					spat |= SpitBall(50, false, true);
					spat |= SpitBall(-50, false, true);
					break;
				case 5:
					GetHurtBallFxCount(ballsSpat);
					spat |= SpitBall(0, false, true);
					spat |= SpitBall(25, false, true);
					spat |= SpitBall(-25, false, true);
					spat |= SpitBall(55, false, true);
					spat |= SpitBall(-55, false, true);
					break;
				default:
					GetHurtBallFxCount(ballsSpat);
					float fanSize = 90.0f;
					float angleSub = -fanSize * 0.5f;
					float amtHalf = fanSize / ballsSpat;
					for (int i = 0; i < ballsSpat; i++)
					{
						angleSub += amtHalf;
						spat |= SpitBall(angleSub, false, true);
					}
					break;
			}
			BarfOnThings(barfTargetPos, ballsSpat * 2);

			ballsBarfedAtOnce = ballsSpat;
			if (spat)
			{
				int xpCountSpit = GetHurtBallFxCount(ballsSpat);
				if (ballsBarfedAtOnce > 4)
				{
					StartSquishInY(4.2f, 0.2f);
					StartSquishInX(-1, 0.8f);
					PlaySoundBarf(MidGame.SPIT_BALL_SOUND5);
				}
				else if (ballsBarfedAtOnce > 3)
				{
					StartSquishInY(3.2f, 0.3f);
					StartSquishInX(-1, 0.8f);
					PlaySoundBarf(MidGame.SPIT_BALL_SOUND4);			
				}
				else
				{
					PlaySoundBarf(MidGame.SPIT_BALL_SOUND);
				}
				if(MidGame.MultiplayerActive())
				{
					xpCountSpit = xpCountSpit / 2;
				}
				PigGameBase.camera2D.CameraShake(xpCountSpit * 100.0f + 50.0f, 2 * xpCountSpit + 2.0f);			
			}
			ballsBarfedFxCount = 1;
			extraBallsToBarfDamage = -1;
		}
	}
	
	public void TestWallStart()
	{
		hitWallPos.set(0.0f);
		hitWallNormal.set(0.0f);
		hitWallVecTest.set(0.0f);
		lineEndAvg.set(0.0f);
		hitWallCount = 0;
		stuckBetweenWallsOld = stuckBetweenWalls;
		stuckBetweenWalls--;
		hitWallStartInside = false;
		hitWallFriction = 0.0f;
		hitWallBounceFactor = 0.0f;
		if(stuckBetweenWalls < 0)
		{
			stuckTight = 0;
			stuckBetweenWalls = 0;
			stuckBlockSize = 0;
		}
		for(int i = 0; i < hitWallObjDirs.Length; i++)
		{
			hitWallObjDirsOld[i] = hitWallObjDirs[i];
		}
		for(int i = 0; i < hitWallPos4.Length; i++)
		{
			hitWallPos4[i].set(0.0f);
			hitWallNormal4[i].set(0.0f);
			lineEndAvg4[i].set(0.0f);
			tvalue4[i] = 2.0f;
			hitWallObj4[i] = null;
		}
	}

	public void TestWallEnd()
	{
		
	}

	private void StoreBounceInfo(CollHit resultHit) 
	{
		hitBouncerObj = (PigGameObj)resultHit.gameObj;
		hitBouncerPos = resultHit.pos;
		hitBouncerNormal = resultHit.normal;
		hitWallPos.add(resultHit.pos);
		hitWallNormal.add(resultHit.normal);
		hitWallFriction += resultHit.friction;
		hitWallBounceFactor += resultHit.bounceFactor;
		hitWallCount++;
	}

	public void TestAgainstWalls()
	{
		hittingWalls = false;
		totallyStuck = false;
        //JumpingOverWalls
        jumpingOverWall = false;
        if (jumpPosZ > 0.0f)
        {
			TestAgainstWallsInAir();
        }
        else if(IsGhosting())
        {
			TestAgainstWallsOnGround();
        }
		else
        {
			TestAgainstWallsOnGroundAlt();
		}
		if(hittingWalls == false)
		{
			safeSpot.set(pos);
			safeSpotValid = true;
		}
		if(needsSafeSpot && safeSpotValid)
		{
			safeSpotValid = false;
			Pos(safeSpot);
			needsSafeSpot = false;
		}
	}

	private void PutCollVecInScrapVec2()
	{
		if (scrapVec2.isZero())
		{
			if (totalVel.isZero() && mainVel.isZero())
			{
				scrapVec2.set(1.0f, 0.0f);
				MathHelp.RotateVector(scrapVec2, MathHelp.toRadians(angle));
			}
			else if (mainVel.isZero())
			{
				scrapVec2.set(totalVel);
				scrapVec2.normalize();
			}
			else
			{
				scrapVec2.set(mainVel);
				scrapVec2.normalize();
			}
		}
		else
		{
			scrapVec2.normalize();
		}
	}

	private void ClearJumpTarget()
	{
		if (jumpTargetValid)
		{
			Pos(jumpTargetPos);
			jumpTargetValid = false;
			jumpReversed = false;
		}
	}

	private void TestAgainstWallsInAir()
	{
		// Check for reaching edge of jump target
		if (subState != STATE_JUMPING_CONTROL && jumpTargetValid)
		{
			if (mainVel.x > 0.0f && pos.x > jumpTargetPos.x)
			{
				pos.x = jumpTargetPos.x;
			}
			else if (mainVel.x < 0.0f && pos.x < jumpTargetPos.x)
			{
				pos.x = jumpTargetPos.x;
			}
			if (mainVel.y > 0.0f && pos.y > jumpTargetPos.y)
			{
				pos.y = jumpTargetPos.y;
			}
			else if (mainVel.y < 0.0f && pos.y < jumpTargetPos.y)
			{
				pos.y = jumpTargetPos.y;
			}
		}

		oldPosStart.set(pos);
		lineStartPos.set(pos);
		lineEndPos.set(pos);
		PigGameBase.debugDraw.DrawLine(lineStartPos, lineEndPos, 1.0f, 1.0f, 1.0f);
		if (MidGame.CurrentLevel().PlayerLineHitWallObjs2(this, lineStartPos, lineEndPos, (jumpPosZ < roofZHeight), false))
		{
			jumpingOverWall = true;
			PigGameObj thisBlock = (PigGameObj)CollHelp.resultCollHit.gameObj;
			if (thisBlock != null && !jumpReversed && (thisBlock.classType == 204 || thisBlock.classType == 31))
			{
				// Bounce off special belts while in the air
				jumpReversed = true;
				SetSubState(10);

				if (CollHelp.resultCollHit.normal.isZero())
				{
					CollHelp.resultCollHit.normal.set(pos);
					CollHelp.resultCollHit.normal.subtract(thisBlock.pos);
					CollHelp.resultCollHit.normal.normalize();
				}

				jumpVelXY.set(CollHelp.resultCollHit.normal);
				jumpVelXY.multiply(jumpSpeedSushiGrass);

				scrapVec1.set(jumpVelXY);
				scrapVec1.normalize();
				int reverseJumpDist = 2;
				scrapVec2.set((float)(reverseJumpDist * scrapVec1.x * gridSize), (float)(reverseJumpDist * scrapVec1.y * gridSize));
				jumpTargetPos.set(pos.x + scrapVec2.x, pos.y + scrapVec2.y);
				jumpStartPos.set(pos);
				float testDist = scrapVec2.length();

				jumpTargetValid = true;
				mainVel.set(scrapVec2);
				mainVel.normalize();
				currSpeed = jumpSpeedSushiGrass;
				mainVel.multiply(currSpeed);
				jumpVelXY.set(mainVel);
				return;
			}
			else if (jumpSpeedZ < 0.0f && jumpPosZ < roofZHeight && thisBlock != null)
			{
				// Block can be destroyed by jumping over it, so do it now
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.damager = this;
				DamageInfo.staticDamage.attackDir.set(mainVel);
				DamageInfo.staticDamage.attackPos.set(pos);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = playerDamageType | DamageInfo.DAMAGE_TYPE_ABOVE;
				thisBlock.DamageHit(DamageInfo.staticDamage);
				if (thisBlock.damagesPlayerWhenJumpedOn)
				{
					damagePendingAfterJump = true;
					pigHead.DoCrying();
				}

				if (thisBlock.playerCanJumpAgainOnMe)
				{
					jumpPosZ = roofZHeight + 0.1f;
					bool oldJumpTargetValid = jumpTargetValid;
					ClearJumpTarget();

					if(thisBlock.classType == 164)
					{
						SetSubState(STATE_JUMPING_CONTROL);
						SpawnJumpHitDust();
						PlaySoundRand(MidGame.BARF_BALL_SPLASH1_SOUND, 2);
						jumpTargetValid = true;
					}
					else
					{
						currSpeed = jumpSpeedSushiGrass;
						SetSubState(10);
						SpawnJumpHitDust();
						PlaySound(MidGame.PIG_JUMP_SOUND);
						if (oldJumpTargetValid)
						{
							// Jump again in the same direction, like we would normally do after jumping over a block
							jumpTargetValid = true;
							float gain = 64;
							if (oldSubState == STATE_JUMPING_CONTROL)
							{
								jumpStartPos.set(pos);

								// jumpVelXY is readjusted by the player based on where they move, so we need to check mainVel
								if (Mathf.Abs(mainVel.x) > Mathf.Abs(mainVel.y))
								{
									if (mainVel.x > 0.0f)
									{
										mainVel.set(currSpeed, 0.0f);
										jumpTargetPos.x = pos.x + 2 * gain;
									}
									else if (mainVel.x < 0.0f)
									{
										mainVel.set(-currSpeed, 0.0f);
										jumpTargetPos.x = pos.x - 2 * gain;
									}
								}
								else if (mainVel.y > 0.0f)
								{
									mainVel.set(0.0f, currSpeed);
									jumpTargetPos.y = pos.y + 2 * gain;
								}
								else
								{
									mainVel.set(0.0f, -currSpeed);
									jumpTargetPos.y = pos.y - 2 * gain;
								}
							}
							else
							{
								if (jumpVelXY.x > 0.0f)
								{
									mainVel.set(currSpeed, 0.0f);
									jumpTargetPos.x += 2 * gain;
								}
								else if (jumpVelXY.x < 0.0f)
								{
									mainVel.set(-currSpeed, 0.0f);
									jumpTargetPos.x -= 2 * gain;
								}
								else if (jumpVelXY.y > 0.0f)
								{
									mainVel.set(0.0f, currSpeed);
									jumpTargetPos.y += 2 * gain;
								}
								else if (jumpVelXY.y < 0.0f)
								{
									mainVel.set(0.0f, -currSpeed);
									jumpTargetPos.y -= 2 * gain;
								}
							}
						}
						jumpVelXY.set(mainVel);
					}
				}
			}
		}

		if (MidGame.CurrentLevel().PlayerLineHitCeilingObjs(this, lineStartPos, lineEndPos, (jumpPosZ < roofZHeight)))
		{
			jumpingOverWall = true;
			if (jumpSpeedZ < 0.0f && jumpPosZ < roofZHeight)
			{
				jumpPosZ = roofZHeight + 0.1f;
				PigGameObj thisBlock = (PigGameObj)CollHelp.resultCollHit.gameObj;
				if (thisBlock != null)
				{
					DamageInfo.staticDamage.Clear();
					DamageInfo.staticDamage.instigator = this;
					DamageInfo.staticDamage.damager = this;
					DamageInfo.staticDamage.attackDir.set(mainVel);
					DamageInfo.staticDamage.attackPos.set(pos);
					DamageInfo.staticDamage.damageAmount = 1;
					DamageInfo.staticDamage.damageType = playerDamageType | DamageInfo.DAMAGE_TYPE_ABOVE;
					thisBlock.DamageHit(DamageInfo.staticDamage);

					// Same block collision code as above
					if (thisBlock.damagesPlayerWhenJumpedOn)
					{
						damagePendingAfterJump = true;
						pigHead.DoCrying();
					}
					if (thisBlock.playerCanJumpAgainOnMe)
					{
						bool oldJumpTargetValid = jumpTargetValid;
						ClearJumpTarget();

						if(thisBlock.classType == 164)
						{
							SetSubState(STATE_JUMPING_CONTROL);
							SpawnJumpHitDust();
							PlaySoundRand(MidGame.BARF_BALL_SPLASH1_SOUND, 2);
							jumpTargetValid = true;
						}
						else
						{
							currSpeed = jumpSpeedSushiGrass;
							SetSubState(10);
							SpawnJumpHitDust();
							PlaySound(MidGame.PIG_JUMP_SOUND);
							if (oldJumpTargetValid)
							{
								// Jump again in the same direction, like we would normally do after jumping over a block
								jumpTargetValid = true;
								float gain = 64;
								if (oldSubState == STATE_JUMPING_CONTROL)
								{
									jumpStartPos.set(pos);

									// jumpVelXY is readjusted by the player based on where they move, so we need to check mainVel
									if (Mathf.Abs(mainVel.x) > Mathf.Abs(mainVel.y))
									{
										if (mainVel.x > 0.0f)
										{
											mainVel.set(currSpeed, 0.0f);
											jumpTargetPos.x = pos.x + 2 * gain;
										}
										else if (mainVel.x < 0.0f)
										{
											mainVel.set(-currSpeed, 0.0f);
											jumpTargetPos.x = pos.x - 2 * gain;
										}
									}
									else if (mainVel.y > 0.0f)
									{
										mainVel.set(0.0f, currSpeed);
										jumpTargetPos.y = pos.y + 2 * gain;
									}
									else 
									{
										mainVel.set(0.0f, -currSpeed);
										jumpTargetPos.y = pos.y - 2 * gain;
									}
								}
								else
								{
									if (mainVel.x > 0.0f)
									{
										mainVel.set(currSpeed, 0.0f);
										jumpTargetPos.x += 2 * gain;
									}
									else if (mainVel.x < 0.0f)
									{
										mainVel.set(-currSpeed, 0.0f);
										jumpTargetPos.x -= 2 * gain;
									}
									else if (mainVel.y > 0.0f)
									{
										mainVel.set(0.0f, currSpeed);
										jumpTargetPos.y += 2 * gain;
									}
									else if (mainVel.y < 0.0f)
									{
										mainVel.set(0.0f, -currSpeed);
										jumpTargetPos.y -= 2 * gain;
									}
								}
							}
							jumpVelXY.set(mainVel);
						}
					}
				}
			}
		}

		if (jumpSpeedZ < 0.0f && jumpPosZ < roofZHeight && MidGame.CurrentLevel().PlayerCircleHitPillbugs(this, lineStartPos, blockSizeDouble))
		{
			// Same process as normal block collision code
			PigGameObj thisBlock = (PigGameObj)CollHelp.resultCollHit.gameObj;
			if (thisBlock != null)
			{
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.damager = this;
				DamageInfo.staticDamage.attackDir.set(mainVel);
				DamageInfo.staticDamage.attackPos.set(pos);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = playerDamageType | DamageInfo.DAMAGE_TYPE_ABOVE;
				thisBlock.DamageHit(DamageInfo.staticDamage);

				// Same block collision code as above
				if (thisBlock.damagesPlayerWhenJumpedOn)
				{
					damagePendingAfterJump = true;
					pigHead.DoCrying();
				}
				if (thisBlock.playerCanJumpAgainOnMe)
				{
					bool oldJumpTargetValid = jumpTargetValid;
					ClearJumpTarget();

					if(thisBlock.classType == 164)
					{
						SetSubState(STATE_JUMPING_CONTROL);
						SpawnJumpHitDust();
						PlaySoundRand(MidGame.BARF_BALL_SPLASH1_SOUND, 2);
						jumpTargetValid = true;
					}
					else
					{
						currSpeed = jumpSpeedSushiGrass;
						SetSubState(10);
						SpawnJumpHitDust();
						PlaySound(MidGame.PIG_JUMP_SOUND);
						if (oldJumpTargetValid)
						{
							// Jump again in the same direction, like we would normally do after jumping over a block
							jumpTargetValid = true;
							float gain = 64;
							if (oldSubState == STATE_JUMPING_CONTROL)
							{
								jumpStartPos.set(pos);

								// jumpVelXY is readjusted by the player based on where they move, so we need to check mainVel
								if (Mathf.Abs(mainVel.x) > Mathf.Abs(mainVel.y))
								{
									if (mainVel.x > 0.0f)
									{
										mainVel.set(currSpeed, 0.0f);
										jumpTargetPos.x = pos.x + 2 * gain;
									}
									else if (mainVel.x < 0.0f)
									{
										mainVel.set(-currSpeed, 0.0f);
										jumpTargetPos.x = pos.x - 2 * gain;
									}
								}
								else if (mainVel.y > 0.0f)
								{
									mainVel.set(0.0f, currSpeed);
									jumpTargetPos.y = pos.y + 2 * gain;
								}
								else
								{
									mainVel.set(0.0f, -currSpeed);
									jumpTargetPos.y = pos.y - 2 * gain;
								}
							}
							else
							{
								if (mainVel.x > 0.0f)
								{
									mainVel.set(currSpeed, 0.0f);
									jumpTargetPos.x += 2 * gain;
								}
								else if (mainVel.x < 0.0f)
								{
									mainVel.set(-currSpeed, 0.0f);
									jumpTargetPos.x -= 2 * gain;
								}
								else if (mainVel.y > 0.0f)
								{
									mainVel.set(0.0f, currSpeed);
									jumpTargetPos.y += 2 * gain;
								}
								else if (mainVel.y < 0.0f)
								{
									mainVel.set(0.0f, -currSpeed);
									jumpTargetPos.y -= 2 * gain;
								}
							}
						}
						jumpVelXY.set(mainVel);
					}
				}
			}
		}
	}

	public void TouchingDirtyFloor()
	{
		if(pigDisguise != null && pigDisguise.GetGreatTraction() == true)
		{
			return;
		}
		if (subState == STATE_OILY_SLIDE)
		{
			SetSubState(STATE_NONE);
		}

		if (currentState == STATE_BOOST)
		{
            PlaySoundRand(MidGame.MUD_STOP_SOUND1, 2);
            SetState(STATE_MUD_STUCK);
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.spawnRangeX = 10.0f;
			FxInfoPack.staticPack.spawnRangeY = 10.0f;
			FxInfoPack.staticPack.launchAngleRange = 15.0f;
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = 66;
			FxInfoPack.staticPack.fxType = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 2.5f;
			FxInfoPack.staticPack.endScale = 3.5f;
			FxInfoPack.staticPack.playSpeed = 0.5f;
			FxInfoPack.staticPack.endAlpha = 1.0f;
			FxInfoPack.staticPack.lifetime = 660;
			FxInfoPack.staticPack.speedAdd = -0.005f;
			FxInfoPack.staticPack.speedMin = -0.005f;
			for (int i = 0; i < 8; i++)
			{
				float velLaunchAngle = UnityEngine.Random.Range(0.0f, 360.0f);
				FxInfoPack.staticPack.velLaunchAngle = velLaunchAngle;
				scrapVec1.set(hitWidthHalf * 2.0f, 0.0f);
				MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(velLaunchAngle + 180.0f));
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.startPos.add(scrapVec1);
				FxInfoPack.staticPack.velLaunchAngle = velLaunchAngle;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
		}
		else if (mudFxTimer.isReady())
		{
			mudFxTimer.reset();
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.spawnRangeX = 10.0f;
			FxInfoPack.staticPack.spawnRangeY = 10.0f;
			FxInfoPack.staticPack.launchAngleRange = 15.0f;
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = 65;
			FxInfoPack.staticPack.fxType = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 2.5f;
			FxInfoPack.staticPack.endScale = 2.5f;
			FxInfoPack.staticPack.playSpeed = 1.0f;
			FxInfoPack.staticPack.endAlpha = 1.0f;
			FxInfoPack.staticPack.lifetime = 660;
			float velLaunchAngle = UnityEngine.Random.Range(0.0f, 360.0f);
			FxInfoPack.staticPack.speedAdd = -0.01f;
			FxInfoPack.staticPack.speedMin = -0.01f;
			FxInfoPack.staticPack.velLaunchAngle = velLaunchAngle;
			scrapVec1.set(hitWidthHalf * 2.0f, 0.0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(velLaunchAngle + 180.0f));
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.startPos.add(scrapVec1);
			FxInfoPack.staticPack.velLaunchAngle = velLaunchAngle;
			FxChunksGeneral.LaunchGroupSpread(1);
			if (mainVel.length() > 0.0f)
			{
				FxInfoPack.staticPack.newIdleAnimIndex = 67;
				FxInfoPack.staticPack.speedAdd = 0.4f;
				FxInfoPack.staticPack.speedMin = 0.2f;
				FxInfoPack.staticPack.decelSpeed = 0.0009f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
				FxInfoPack.staticPack.spinSpeedMin = 0.4f;
				FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
				FxInfoPack.staticPack.speedAddZ = 0.7f;
				FxInfoPack.staticPack.speedMinZ = 0.5f;
				FxInfoPack.staticPack.zPercentJump = 0.35f;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
		}
	}

	public void PlayStartLevelSound()
	{
		if(playerNum == 0 && MidGame.GetCurrentGameMode() != null && MidGame.staticMidGame.getCurrentMenu() == null)
		{
			int goalType = MidGame.GetCurrentGameMode().goalType;
			if(goalType == LevelObj.GOAL_YELLOW_BALL_TIMED)
			{
				startLevelSoundID = PlaySound(MidGame.TIMED_LEVEL_START_SOUND, 1.0f);
			}
			else if(goalType == LevelObj.GOAL_ALL_BALLS_HEALTH || goalType == LevelObj.GOAL_DEFEAT_BOSS)
			{
				startLevelSoundID = PlaySound(MidGame.SURVIVAL_LEVEL_START_SOUND, 1.0f);
			}
		}
	}

	public void StopBoostFromWallHit()
	{
		PlaySoundRand(MidGame.PIG_HIT_HEAD_SOUND1, 2);
		pigHead.AngryPuffsFxUpdate(0.0f, 2, true, 0.7f);
		pigHead.AngryPuffsFxUpdate(0.0f, 2, true, 0.8f);
		pigHead.AngryPuffsFxUpdate(0.0f, 2, true, 0.9f);
		pigHead.AngryPuffsFxUpdate(0.0f, 2, true, 1.0f);
		pigHead.AngryPuffsFxUpdate(0.0f, 2, true, 1.1f);
		ResetBoostStages();
		ResetSquish();
		StartSquishInY(2.0f, 0.5f);
		StartSquishInX(-2, 1.0f);
		pigHead.ResetSquish();
		pigHead.StartSquishInY(2, 0.5f);
		SetState(STATE_IDLE);
		DoSplatFlash();
	}

	private void CheckStopBoostFromWallHit(PigGameObj hitWallBlock)
	{
		if(currentState == STATE_BOOST && boostStage > 0 && jelloBoost == false && currSpeedActual < flySpeed && hitWallBlock != null && hitWallBlock.Deleted() == false)
		{
			MathHelp.AngToVector(0.017453292f * angle, scrapVec1);
			float boostDotWall = Vec2.dot(CollHelp.resultCollHit.normal, scrapVec1);
			if(boostDotWall < -0.5f)
			{
				StopBoostFromWallHit();
			}
		}
	}

	private void AimTest()
	{
		aimTestLineHit.set(aimTestLen, 0.0f);
		MathHelp.RotateVector(aimTestLineHit, MathHelp.toRadians(angle));
		aimTestLineHit.add(pigHead.pos);
		lineStartPos.set(pigHead.pos);
		if(MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos, aimTestLineHit, PLAYER_GHOST_SOLID_COLL | 4, 9) != null)
		{
			aimTestLineHit.set(CollHelp.resultCollHit.pos);
		}
		aimTestValid = true;
	}

	private bool AllowMoverStuck(PigGameObj wallObj)
	{
		if (wallObj != null && (wallObj.classFlags & 64) != 0)
		{
			scrapVec1.set(wallObj.GetVelocity());
			if (!scrapVec1.isZero())
			{
				scrapVec1.normalize();
				scrapVec2.set(mainVel);
				if (!scrapVec2.isZero())
				{
					scrapVec2.normalize();
					if (Vec2.dot(scrapVec1, scrapVec2) < pushThreshold)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	private void CorrectStuckAngle(PigGameObj obj1, PigGameObj obj2)
	{		
		scrapVec1.set(obj1.pos);
		scrapVec1.subtract(obj2.pos);
		scrapVec1.normalize();
		float angleOfNormalAngle = 57.29578f * MathHelp.VectorToAng(scrapVec1);
		float angleAllowance = 1.0f;
		bool foundCorrection = false;;
		float newAngle = angle;
		if (newAngle < 0.0f)
		{
			newAngle += 360.0f;
		}
		else if( newAngle > 360.0f)
		{
			newAngle -= 360.0f;
		}
		if ((angleOfNormalAngle >= 0.0f && angleOfNormalAngle <= 0.0f + angleAllowance) ||
			(angleOfNormalAngle > 360.0f - angleAllowance && angleOfNormalAngle <= 360.0f) ||
			(angleOfNormalAngle > 180.0f - angleAllowance && angleOfNormalAngle <= 180.0f + angleAllowance)
			)
		{
			if (newAngle > 45.0f && newAngle < 135.0f)
			{
				scrapVec2.set(0.0f, 1.0f);
			}
			else
			{
				scrapVec2.set(0.0f, -1.0f);
			}
			foundCorrection = true;
		}
		else if ((angleOfNormalAngle > 90.0f - angleAllowance && angleOfNormalAngle <= 90.0f + angleAllowance) ||
			(angleOfNormalAngle > 270.0f - angleAllowance && angleOfNormalAngle <= 270.0f + angleAllowance)
			)
		{
			if ((newAngle >= 0.0f && newAngle < 45.0f) || (newAngle <= 360.0f && newAngle > 315.0f))
			{
				scrapVec2.set(1.0f, 0.0f);
			}
			else
			{
				scrapVec2.set(-1.0f, 0.0f);
			}
			foundCorrection = true;

		}
		if (foundCorrection)
		{
			aimDir.set(scrapVec2);
			aimAngleDesired = MathHelp.VectorToAng(aimDir) * 57.29578f;
			angle = aimAngleDesired;
		}
	}
}
