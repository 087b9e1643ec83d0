public partial class Player : AnimSpriteObj
{
	/// <summary>
	/// Applies a collected powerup, and returns at once when powerupObj is null. In the map view it
	/// only records the pickup. In a level it plays a flash at the player's position, swaps the
	/// active powerup for the new type, and clears every pending barf condition.
	/// </summary>
	public void PowerupEaten(int newPowerupType, PowerupBase powerupObj)
	{
		if (powerupObj != null)
		{
			// On the map, no powerup is activated. The pickup is saved under the object's ID and
			// the current level's file name, and counts and stat events follow only when
			// PowerupSave returns true.
			if (MidGame.MapActive())
			{
				if (MidGame.playerProgress.PowerupSave(powerupObj.GetID(), MidGame.CurrentLevel().levelFileName))
				{
					MidGame.playerProgress.PowerupCountAdd(newPowerupType);
					EventsManager.TriggerStatEvent(EventName.GotPowerup, 1f);
					// Finds the smallest pickup count across types 0 through 6, starting from 10
					// so the reported value never exceeds 10. For example, counts 4, 12, 2, 9, 10,
					// 11, 3 report 2.
					int minCount = 10;
					for (int i = 0; i < 7; i++)
					{
						if (MidGame.playerProgress.PowerupCountGetAny(i) < minCount)
						{
							minCount = MidGame.playerProgress.PowerupCountGetAny(i);
						}
					}
					EventsManager.TriggerStatEvent(EventName.EachPowerup, minCount);
				}
			}
			else
			{
				// staticPack is one shared static settings object. Each effect clears it, fills
				// it, then launches, so no field from an earlier launch leaks into this flash.
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newAlpha = 0.7f;
				FxInfoPack.staticPack.startScale = 3.5f;
				FxInfoPack.staticPack.endScale = 2.5f;
				FlashObj.LaunchGroupSpread(1);
				// Type 4 only adds health and keeps the current powerup running. Every other type
				// first calls ResetPowerup on the previously active object, if there is one.
				if (newPowerupType != 4 && activePowerupObj != null)
				{
					activePowerupObj.ResetPowerup();
				}
				// Each branch records the type in powerupActiveType and points activePowerupObj at
				// the matching pig-owned object. Other code checks these two fields, for example
				// powerupActiveType == 5 together with pigPeppermint.
				if (newPowerupType == 1)
				{
					powerupActiveType = 1;
					pigShield.ResetShieldHealth(currentLevel);
					activePowerupObj = pigShield;
					PigGameObj.PlaySound(MidGame.SHIELD_START_SOUND);
				}
				else if (newPowerupType == 2)
				{
					powerupActiveType = 2;
					pigMagnet.ResetMagnet(currentLevel);
					activePowerupObj = pigMagnet;
					PigGameObj.PlaySound(MidGame.MAGNET_START_SOUND);
				}
				else if (newPowerupType == 0)
				{
					powerupActiveType = 0;
					activePowerupObj = pigBanana;
					pigBanana.ResetBanana(currentLevel);
				}
				else if (newPowerupType == 3)
				{
					// Extra goal time is added only while level gameplay is running, but the wand
					// is activated in either case.
					if (MidGame.staticMidGame.LevelGameplayRunning())
					{
						MidGame.GetCurrentGameMode().addLevelGoalTime(PowerupBase.clockExtraTime);
					}
					powerupActiveType = 3;
					activePowerupObj = pigWand;
					pigWand.ResetWand(currentLevel);
					PigGameObj.PlaySound(MidGame.CLOCK_POWERUP_SOUND);
				}
				else if (newPowerupType == 4)
				{
					registerHealthAdd();
				}
				else if (newPowerupType == 5)
				{
					powerupActiveType = 5;
					activePowerupObj = pigPeppermint;
					pigPeppermint.ResetPeppermint(currentLevel);
				}
				else if (newPowerupType == 6)
				{
					powerupActiveType = 6;
					activePowerupObj = pigAntenna;
					pigAntenna.ResetAntenna(currentLevel);
					PigGameObj.PlaySound(MidGame.MAGNET_START_SOUND);
				}
				// Any in-level powerup clears the barf ball count and sickness, and drops the
				// player out of a barfing state back to idle.
				barfBallCount = 0;
				ResetSick();
				if (IsBarfingState())
				{
					SetState(STATE_IDLE);
				}
				// Calls BarfBurp repeatedly for as long as isBarfy stays set, so the loop ends
				// only once BarfBurp clears that flag.
				while (isBarfy)
				{
					BarfBurp();
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when the disguise type is already the current one. Otherwise it plays a flash
	/// and hands the change to MidGame.AssignNewDisguise, passing the pickup's ID or -1 when there
	/// is no pickup object.
	/// </summary>
	public void DisguiseEaten(int newDisguiseType, DisguisePowerupObj powerupObj)
	{
		if (newDisguiseType != disguiseType)
		{
			FxInfoPack.staticPack.Clear();
			// The flash starts at the pickup when one exists, and at the player otherwise.
			if (powerupObj != null)
			{
				FxInfoPack.staticPack.startPos.set(powerupObj.pos);
			}
			else
			{
				FxInfoPack.staticPack.startPos.set(pos);
			}
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newAlpha = 0.8f;
			FxInfoPack.staticPack.startScale = 5f;
			FxInfoPack.staticPack.endScale = 2.5f;
			FlashObj.LaunchGroupSpread(1);
			MidGame.AssignNewDisguise(newDisguiseType, playerNum, (powerupObj != null) ? powerupObj.GetID() : -1);
			// Runs after AssignNewDisguise, on whatever pigDisguise refers to at that point.
			if (pigDisguise != null)
			{
				pigDisguise.SpecialCleanup();
			}
			PigGameObj.PlaySound(MidGame.DISGUISE_CHANGE_SOUND);
		}
	}

	/// <summary>
	/// True only while a ball is held and that ball's classType is 828.
	/// </summary>
	public bool IsScrubbing()
	{
		if (ballCapturedObj != null && ballCapturedObj.classType == 828)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Makes ballObj the single held ball and restarts the stationary and target timers. It also
	/// clears boost stages and forces the idle state, so a capture always ends any boost or barf
	/// state.
	/// </summary>
	private void NewCapturedBall(BallObj ballObj)
	{
		ballCapturedObj = ballObj;
		stationaryTimer.reset();
		newTargetTimer = 0f;
		// Capturing a classType 828 ball while in the oily-slide substate cancels that substate.
		if (ballCapturedObj.classType == 828 && subState == STATE_OILY_SLIDE)
		{
			SetSubState(STATE_NONE);
		}
		ResetBoostStages();
		SetState(STATE_IDLE);
		if (ballCapturedObj.classType == 813)
		{
			dartAchiTimer.reset();
		}
	}

	/// <summary>
	/// Only balls that report IsBarfedOn raise sickness. Each one adds to barfBallCount and
	/// sickCount and refreshes sickWaitTimer, unless an active peppermint cancels barf.
	/// </summary>
	private void EatBarf(BallObj ballObj)
	{
		// The condition reduces to "unless powerup type 5 is active and
		// pigPeppermint.CancelsBarf() is true". The same test recurs in EatThisBall and GiveBarf.
		if (ballObj.IsBarfedOn() && ((powerupActiveType == 5 && !pigPeppermint.CancelsBarf()) || powerupActiveType != 5))
		{
			barfBallCount++;
			sickCount++;
			sickWaitTimer = sickWaitTimerAdd;
			// Worked example with sickCountMax 8: the 6th barfed ball plays gag sound 0 and the
			// 7th plays sound 1. The 8th plays sound 2 and starts barfing. A 9th, which can arrive
			// once the level goal is reached, gets no sound, and would barf only if the goal were
			// no longer reached.
			if (sickCount == sickCountMax - 2)
			{
				PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_GAG_READY_SOUND0);
			}
			if (sickCount == sickCountMax - 1)
			{
				PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_GAG_READY_SOUND1);
			}
			// No barf starts once the level goal is reached, even though sickCount keeps climbing.
			if (sickCount >= sickCountMax && !MidGame.staticMidGame.LevelGoalReached())
			{
				if (sickCount == sickCountMax)
				{
					PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_GAG_READY_SOUND2);
				}
				SetState(STATE_BARF);
			}
		}
	}

	/// <summary>
	/// Plays the head's eat action and PlaySoundRand with CHIP_EAT_SOUND1 and 3. Nothing else about
	/// the player changes.
	/// </summary>
	public void EatChompNachoChip()
	{
		pigHead.EatBall();
		PigGameObj.PlaySoundRand(MidGame.CHIP_EAT_SOUND1, 3);
	}

	/// <summary>
	/// Decides what eating ballObj does through one if/else chain, so the first match wins. The
	/// classType checks for 814 and 801 come before any specialAttribute test, and a later match
	/// never runs. Attributes 26, 28 and 34 fall into an empty branch and are ignored entirely,
	/// without calling EatenByPig. Anything unmatched is a plain ball. Only branches that set
	/// ateSomething chain into ResetChainEat at the end.
	/// </summary>
	public void EatThisBall(BallObj ballObj)
	{
		StartSquishInY(1.5f, 0.5f);
		bool ateSomething = false;
		// The level's ball count is refreshed before any branch adds to or removes from it.
		currentLevel.RefreshBallCount();
		if (ballObj.classType == 814)
		{
			if (ballObj.EatenByPig(this))
			{
				DisguisePowerupObj disguisePowerupObj = (DisguisePowerupObj)ballObj;
				DisguiseEaten(disguisePowerupObj.disguiseType, disguisePowerupObj);
				// Reads the player's own disguiseType field after DisguiseEaten has run, not the
				// pickup's value.
				MidGame.playerProgress.DisguiseSetAcquired(disguiseType, true);
			}
		}
		else if (ballObj.classType == 801)
		{
			if (ballObj.EatenByPig(this))
			{
				pigHead.EatBall();
				PlayEatBallSound();
				PowerupBase powerupBase = (PowerupBase)ballObj;
				PowerupEaten(powerupBase.powerupType, powerupBase);
				ateSomething = true;
			}
		}
		else if (ballObj.specialAttribute == 5 || ballObj.specialAttribute == 9 || ballObj.specialAttribute == 12 || ballObj.specialAttribute == 30 || ballObj.specialAttribute == 27 || ballObj.specialAttribute == 6 || ballObj.specialAttribute == 7 || ballObj.specialAttribute == 17 || ballObj.specialAttribute == 29 || ballObj.specialAttribute == 36 || ballObj.specialAttribute == 41 || ballObj.specialAttribute == 50 || ballObj.specialAttribute == 42 || ballObj.specialAttribute == 40 || ballObj.specialAttribute == 43 || ballObj.specialAttribute == 46 || ballObj.specialAttribute == 51 || ballObj.specialAttribute == 52)
		{
			// Held-ball types need an empty hold. The && short-circuits, so EatenByPig is never
			// called while another ball is held, and the new ball is left in play.
			if (ballCapturedObj == null && ballObj.EatenByPig(this))
			{
				NewCapturedBall(ballObj);
				// Attribute 17 also plays the chew sound and sets isGummy. Capture alone does not
				// count as eating, so ResetChainEat is not triggered.
				if (ballObj.specialAttribute == 17)
				{
					PigGameObj.PlaySound(MidGame.BUBBLE_CHEW_SOUND);
					isGummy = true;
				}
			}
		}
		else if (ballObj.specialAttribute == 32 || ballObj.specialAttribute == 44)
		{
			if (ballCapturedObj == null && ballObj.EatenByPig(this))
			{
				NewCapturedBall(ballObj);
			}
		}
		else if (ballObj.specialAttribute == 14)
		{
			DartBall dartBall = (DartBall)ballObj;
			// A dart that hurts by mouth costs one health, if CanBeHurt allows it, and is never
			// captured. Otherwise it is treated like the other held-ball types.
			if (dartBall.CheckHurtPlayerByMouth(this))
			{
				if (CanBeHurt(dartBall))
				{
					registerHealthDamage(1);
				}
			}
			else if (ballCapturedObj == null && ballObj.EatenByPig(this))
			{
				NewCapturedBall(ballObj);
			}
		}
		else if (ballObj.specialAttribute == 8 || ballObj.specialAttribute == 38)
		{
			// Spike balls are eaten only when canEatSpikeballs is set. Failing that, a jello boost
			// destroys them, and failing that, they cost one health.
			if (canEatSpikeballs)
			{
				if (ballObj.EatenByPig(this))
				{
					pigHead.EatBall();
					// canGrow is taken before AddEatenBall, so it reflects the count before this
					// ball. Attribute 38 adds a ball, attribute 8 does not, and both grow, gas and
					// sicken only when there was room.
					bool canGrow = ballCount < ballMax;
					if (ballObj.specialAttribute == 38)
					{
						AddEatenBall();
					}
					if (canGrow)
					{
						PlayEatBallSound();
						pigSymbol.TriggerGrow(true);
						EatBarf(ballObj);
						GiveGas(1);
						ateSomething = true;
					}
				}
			}
			else if (jelloBoost)
			{
				// The player damages the spike ball instead of being hurt. The attack direction is
				// the player's velocity, and 0x20 is ORed into playerDamageType as given.
				BumpDestroyedSpikeBall();
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.damager = this;
				DamageInfo.staticDamage.attackDir.set(mainVel);
				DamageInfo.staticDamage.attackPos.set(pos);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = playerDamageType | 0x20;
				ballObj.DamageHit(DamageInfo.staticDamage);
			}
			else if (CanBeHurt(ballObj))
			{
				registerHealthDamage(1);
			}
		}
		else if (ballObj.specialAttribute == 48)
		{
			// Attribute 48 runs both checks. A boosted player damages the ball and still takes one
			// health unless fireDamageOff is set or CanBeHurt refuses.
			if (jelloBoost)
			{
				BumpDestroyedSpikeBall();
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.damager = this;
				DamageInfo.staticDamage.attackDir.set(mainVel);
				DamageInfo.staticDamage.attackPos.set(pos);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = playerDamageType | 0x20;
				ballObj.DamageHit(DamageInfo.staticDamage);
			}
			if (!fireDamageOff && CanBeHurt(ballObj))
			{
				registerHealthDamage(1);
			}
		}
		else if (ballObj.specialAttribute == 13)
		{
			if (ballObj.EatenByPig(this))
			{
				PlayEatBallSound();
				// Attribute 13 sets sickCount straight to sickCountMax. This starts barfing at
				// once unless the level goal is reached, instead of counting up the way EatBarf
				// does.
				if ((powerupActiveType == 5 && !pigPeppermint.CancelsBarf()) || powerupActiveType != 5)
				{
					pigHead.EatBall();
					PlayEatBallSound();
					ateSomething = true;
					sickCount = sickCountMax;
					sickWaitTimer = sickWaitTimerAdd;
					if (sickCount >= sickCountMax && !MidGame.staticMidGame.LevelGoalReached())
					{
						if (sickCount >= sickCountMax)
						{
							PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_GAG_READY_SOUND2);
						}
						SetState(STATE_BARF);
					}
				}
				else
				{
					// With barf cancelled by the peppermint, the ball is still consumed and still
					// counts as eaten.
					ateSomething = true;
				}
			}
		}
		else if (ballObj.specialAttribute == 49)
		{
			if (ballObj.EatenByPig(this))
			{
				PlayEatBallSound();
				if ((powerupActiveType == 5 && !pigPeppermint.CancelsBarf()) || powerupActiveType != 5)
				{
					pigHead.EatBall();
					PlayEatBallSound();
					// Attribute 49 adds one fire unit unless the peppermint cancels barf. Eating
					// only counts in the non-cancelled case.
					GiveFire(1);
					ateSomething = true;
				}
			}
		}
		else if (ballObj.classType == 829)
		{
			if (ballObj.EatenByPig(this))
			{
				// The pushback is the ball's old velocity scaled by BarfBlob.pushHitMag. For
				// example, an old velocity of (2, 0) with pushHitMag 3 adds (6, 0) to the player.
				// The ball then explodes.
				PigGameObj.scrapVec1.set(ballObj.GetOldVelocity());
				PigGameObj.scrapVec1.multiply(BarfBlob.pushHitMag);
				AddExternalVelocity(PigGameObj.scrapVec1);
				pigHead.EatBall();
				PlayEatBallSound();
				EatBarf(ballObj);
				ballObj.Explode(this);
				ateSomething = true;
			}
		}
		else if (ballObj.specialAttribute == 15)
		{
			if (ballObj.EatenByPig(this))
			{
				pigHead.EatBall();
				PlayEatBallSound();
				jelloBoost = true;
				// A jello ball grants a boost and 350 units of invincibility. Existing sickness is
				// cleared unless the player is already full or barfing, in which case
				// jelloBoostNeedsBarf is set so the barf is kept.
				SetInvincibility(350f);
				if (sickCount >= sickCountMax || BarfingActive())
				{
					jelloBoostNeedsBarf = true;
				}
				else
				{
					barfBallCount = 0;
					ResetSick();
					jelloBoostNeedsBarf = false;
				}
				SetState(STATE_BOOST);
				jelloBoostCount++;
				// The first jello gives boostTimePlayer. Each later one in the same count grows
				// with jelloBoostCount: for count 2 and boostTimePlayer 4, the result is 0.33 * 2
				// * 3 + 4 = 5.98.
				if (jelloBoostCount == 1)
				{
					boostForceTime = boostTimePlayer;
				}
				else
				{
					boostForceTime = 0.33f * (float)jelloBoostCount * (boostTimePlayer - 1f) + boostTimePlayer;
				}
				ateSomething = true;
			}
		}
		else if (ballObj.specialAttribute == 16)
		{
			if (ballObj.EatenByPig(this))
			{
				pigHead.EatBall();
				PlayEatBallSound();
				GiveGas(1);
				ateSomething = true;
			}
		}
		else if (ballObj.specialAttribute == 18 || ballObj.specialAttribute == 37)
		{
			if (ballObj.EatenByPig(this))
			{
				pigHead.EatBall();
				PigGameObj.PlaySound(MidGame.SODA_DRINK_SOUND);
				// Attributes 18 and 37 give five gas units at once, against one for attribute 16.
				GiveGas(5);
				ateSomething = true;
			}
		}
		else if (ballObj.specialAttribute == 26 || ballObj.specialAttribute == 28 || ballObj.specialAttribute == 34)
		{
		}
		else if (ballObj.EatenByPig(this))
		{
			pigHead.EatBall();
			// A plain ball is always added to the ball count. Growth, the eat sound, the sickness
			// check and chaining happen only if the count was below ballMax beforehand.
			bool canGrowBall = ballCount < ballMax;
			AddEatenBall();
			if (canGrowBall)
			{
				PlayEatBallSound();
				pigSymbol.TriggerGrow(true);
				EatBarf(ballObj);
				ateSomething = true;
			}
		}
		// Only food that was actually consumed extends or starts a barf chain. Captures and
		// disguises do not.
		if (ateSomething)
		{
			ResetChainEat();
		}
	}

	/// <summary>
	/// While barfing, eating restarts the barf state's timer. While in the tail-hurt state, it
	/// resets the head size, sets extraBallsToBarfDamage to -1 and switches to barfing. Other
	/// states are unaffected.
	/// </summary>
	public void ResetChainEat()
	{
		if (currentState == STATE_BARF)
		{
			currentStateTime = 0f;
		}
		else if (currentState == STATE_TAIL_HURT)
		{
			extraBallsToBarfDamage = -1;
			pigHead.ResetHeadTargetSize();
			SetState(STATE_BARF);
		}
	}

	/// <summary>
	/// Height comes from the jump, not from the base object's position.
	/// </summary>
	public override float GetPosZ()
	{
		return jumpPosZ;
	}

	/// <summary>
	/// The fill total of fire, gas, barf and held balls, minus balls that don't grow the player.
	/// For example, with fire 1, gas 2, barf 0, 5 balls and 2 non-growing, the result is 6.
	/// </summary>
	public int getSize()
	{
		return fireSize + gasSize + barfSize + BallCount() - ballNoGrowCount;
	}

	public int getSizeTrue()
	{
		// The same sum without subtracting ballNoGrowCount, so 8 in the example above.
		return fireSize + gasSize + barfSize + BallCount();
	}

	/// <summary>
	/// Adds gas and restarts the auto-burp timer at gasStartTimeMax. Fire, gas and barf share the
	/// gasBarfMax budget.
	/// </summary>
	private void GiveGas(int gasAmount)
	{
		autoBurpTimer.reset(gasStartTimeMax);
		isGassy = true;
		gasSize += gasAmount;
		// On overflow, gas takes whatever budget fire and barf leave. For example, with gasBarfMax
		// 10, barf 3 and fire 2, gas becomes 5. A burp sound and bubbles play only while gameplay
		// runs.
		if (gasSize > gasMax || fireSize + gasSize + barfSize > gasBarfMax)
		{
			gasSize = gasBarfMax - barfSize - fireSize;
			if (MidGame.staticMidGame.LevelGameplayRunning())
			{
				PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
				LaunchBurpBubbles(2);
			}
		}
	}

	/// <summary>
	/// Mirrors GiveGas for fire, using fireBurpTimer and fireMax. On overflow, fire takes the
	/// budget left by barf and gas.
	/// </summary>
	private void GiveFire(int gasAmount)
	{
		fireBurpTimer.reset();
		isFirey = true;
		fireSize += gasAmount;
		if (fireSize > fireMax || fireSize + gasSize + barfSize > gasBarfMax)
		{
			fireSize = gasBarfMax - barfSize - gasSize;
			if (MidGame.staticMidGame.LevelGameplayRunning())
			{
				PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
				LaunchBurpBubbles(2);
			}
		}
	}

	/// <summary>
	/// When the peppermint cancels barf, nothing is added and only a burp sound plays. Otherwise
	/// barf grows, the auto-burp timer restarts at the shorter gasShortTime, and overflow clamps
	/// barf the same way GiveGas clamps gas.
	/// </summary>
	public void GiveBarf(int barfAmount)
	{
		if ((powerupActiveType == 5 && !pigPeppermint.CancelsBarf()) || powerupActiveType != 5)
		{
			autoBurpTimer.reset(gasShortTime);
			isBarfy = true;
			barfSize += barfAmount;
			// Overflow plays the gag sound and bubbles even outside running gameplay. A normal
			// addition plays the burp only while gameplay runs.
			if (barfSize > barfMax || fireSize + gasSize + barfSize > gasBarfMax)
			{
				barfSize = gasBarfMax - gasSize - fireSize;
				PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_GAG_READY_SOUND2);
				LaunchBurpBubbles(2);
			}
			else if (MidGame.staticMidGame.LevelGameplayRunning())
			{
				PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
			}
		}
		else if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			PigGameObj.PlaySoundBarf(MidGame.PIG_BOW_BURP_SOUND1);
		}
	}

	/// <summary>
	/// Clearing canBarfForward makes the next BarfEffects start from the player's position instead
	/// of in front of the head.
	/// </summary>
	private void SpitBallMouthTest()
	{
		canBarfForward = false;
	}

	/// <summary>
	/// Needs a held ball. The sound and shake follow only when SpitBall reports success.
	/// </summary>
	public void SpitBallCaptured(bool spitFromAttacked)
	{
		if (ballCapturedObj != null && SpitBall(0f, true, spitFromAttacked))
		{
			PigGameObj.PlaySoundBarf(MidGame.SPIT_BALL_SOUND);
			SpitShakeHelper(1f);
		}
	}

	/// <summary>
	/// Spawns the barf visuals and hits things in front of the player. The sizes of the chunk fan
	/// and the decals scale with sickCount. A confetti barf skips the floor and wall work and
	/// returns early.
	/// </summary>
	private void BarfEffects()
	{
		// scrapVec1 starts as half the head's scaled width along the player's angle. scrapVec2
		// becomes a unit vector at that angle, later used as a small offset for effect spawns.
		PigGameObj.scrapVec1.set(pigHead.scale.x * pigHead.hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.scrapVec2.set(1f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angle));
		// With canBarfForward set, the origin sits that offset beyond the head; without it, the
		// origin is exactly the player's position.
		if (!canBarfForward)
		{
			PigGameObj.scrapVec1.set(pos);
		}
		else
		{
			PigGameObj.scrapVec1.add(pigHead.pos);
		}
		barfTargetPos.set(PigGameObj.scrapVec1);
		if (confettiBarf)
		{
			SpawnConfetti(5, false);
			BarfOnThings(barfTargetPos, sickCount);
			return;
		}
		// Start and end are the same point here, so the floor check is a test at a single spot.
		PigGameObj.lineStartPos.set(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.set(PigGameObj.scrapVec1);
		// Floor hits and all chunk and decal effects run only when the barf option is above the
		// least setting. The wall ray and BarfOnThings below always run.
		if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
		{
			MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, 25);
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
			FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.02f;
			FxInfoPack.staticPack.decelSpeed = 1E-05f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.velLaunchAngle = pigHead.angle;
			FxInfoPack.staticPack.launchAngleRange = 90f;
			FxInfoPack.staticPack.newIdleAnimIndex = 23;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = 0f;
			FxInfoPack.staticPack.lifetime = 1000f;
			FxInfoPack.staticPack.speedAddZ = 0.7f;
			FxInfoPack.staticPack.speedMinZ = 0.5f;
			FxInfoPack.staticPack.zPercentJump = 0.25f;
			FxChunksGeneral.LaunchGroupSpread(2);
			// Each effect group clears the shared pack again, because the previous group's fields
			// would otherwise carry over.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
			FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
			FxInfoPack.staticPack.spawnRangeX = 10f;
			FxInfoPack.staticPack.spawnRangeY = 10f;
			FxInfoPack.staticPack.speedAdd = 0.3f;
			FxInfoPack.staticPack.speedMin = 0.15f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.decelSpeed = 0.001f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
			FxInfoPack.staticPack.velLaunchAngle = pigHead.angle;
			FxInfoPack.staticPack.launchAngleRange = 90f;
			FxInfoPack.staticPack.newIdleAnimIndex = 5;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = FxInfoPack.staticPack.startScale + 1f;
			FxInfoPack.staticPack.lifetime = 300f;
			FxChunksGeneralBig.LaunchGroupSpread(3);
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
			FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.03f;
			FxInfoPack.staticPack.velLaunchAngle = pigHead.angle;
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.launchAngleRange = 90f;
			FxInfoPack.staticPack.newIdleAnimIndex = 11;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.lifetime = 1200f;
			// Chunk size grows with sickness. With scale.x 1 and sickCount 10, the start scale is
			// 1.5 + 0.65 = 2.15.
			FxInfoPack.staticPack.startScale = 1.5f * scale.x + (float)sickCount * 0.065f;
			FxInfoPack.staticPack.endScale = scale.x;
			// Above max sickness, one chunk is launched per sick point, fanned symmetrically
			// around the head angle in 5-degree steps.
			if (sickCount > sickCountMax)
			{
				int chunkCount = sickCount;
				float angleStep = 5f;
				// For example, 12 chunks start at -30 degrees and step to +25, each spawning 10
				// units out along its own direction. Their speed grows to 0.1 + 12 * 0.005 = 0.16.
				float chunkAngle = (0f - angleStep) * (float)chunkCount * 0.5f;
				PigGameObj.scrapVec2.set(10f, 0f);
				MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(chunkAngle + pigHead.angle));
				FxInfoPack.staticPack.speedAdd = 0.1f + (float)chunkCount * 0.005f;
				FxInfoPack.staticPack.launchAngleRange = angleStep;
				for (int i = 0; i < chunkCount; i++)
				{
					FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
					FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
					FxInfoPack.staticPack.velLaunchAngle = chunkAngle + pigHead.angle;
					FxInfoPack.staticPack.lifetime = 1000f + (float)(CalnoLioBase.Rand.NextDouble() * 600.0);
					FxChunksGeneral.LaunchGroupSpread(1);
					chunkAngle += angleStep;
					MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angleStep));
				}
				// Floor barf is drawn 1 + sickCount / 15 times using integer division, so a
				// sickCount of 31 draws it 3 times.
				int floorCount = 1 + sickCount / 15;
				for (int j = 0; j < floorCount; j++)
				{
					PillBugBase.DrawBarfFloor(pos, scale, angle);
				}
			}
			else if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
			{
				FxInfoPack.staticPack.Clear();
				// A horizontally mirrored sprite (scale.x below zero) turns the decal angle by 180
				// degrees.
				float decalAngle = angle;
				PigGameObj.scrapVec2.set(40f, 0f);
				MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(pigHead.angle));
				if (scale.x < 0f)
				{
					decalAngle = angle + 180f;
				}
				FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
				FxInfoPack.staticPack.startPos.add(pigHead.pos);
				FxInfoPack.staticPack.spawnRangeX = 20f;
				FxInfoPack.staticPack.spawnRangeY = 20f;
				FxInfoPack.staticPack.launchAngle = decalAngle;
				FxInfoPack.staticPack.launchAngleRange = 30f;
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = true;
				float colorBase = 0.65f;
				float colorRange = 0.05f;
				// Each color channel is drawn separately between 0.65 and 0.65 plus up to 0.05,
				// giving a slightly uneven gray.
				FxInfoPack.staticPack.newRed = colorBase + (float)CalnoLioBase.Rand.NextDouble() * colorRange;
				FxInfoPack.staticPack.newGreen = colorBase + (float)CalnoLioBase.Rand.NextDouble() * colorRange;
				FxInfoPack.staticPack.newBlue = colorBase + (float)CalnoLioBase.Rand.NextDouble() * colorRange;
				// decalScale is 1.5 plus 1.5 times a random draw. A draw of 0.5 gives 2.25, with
				// the width going from 1.35 to 2.25 and the height from 0.9 to 2.25.
				float decalScale = 1.5f + 1.5f * (float)CalnoLioBase.Rand.NextDouble();
				FxInfoPack.staticPack.startScale = 0.6f * decalScale;
				FxInfoPack.staticPack.endScale = decalScale;
				FxInfoPack.staticPack.fxType = 3;
				FxInfoPack.staticPack.SetScaleY(0.4f * decalScale, decalScale);
				FxInfoPack.staticPack.lifetime = 20000f;
				// lifetimeScaleMod is 100 / 20000 = 0.005.
				FxInfoPack.staticPack.lifetimeScaleMod = 100f / FxInfoPack.staticPack.lifetime;
				if (CalnoLioBase.Rand.NextDouble() < 0.5)
				{
					FxInfoPack.staticPack.renderMode = 1;
				}
				FxDecalsGeneral.LaunchNew();
			}
		}
		// The wall ray runs barfRange units along the player's angle from the barf origin. Only
		// the first wall object it returns is barfed on, at the collision normal and point stored
		// in CollHelp.finalCollHit.
		PigGameObj.lineEndPos.set(barfRange, 0f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(angle));
		PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
		PigGameObj wallHitObj = currentLevel.LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, PLAYER_GHOST_SOLID_COLL | 4, 8, 9);
		if (wallHitObj != null)
		{
			wallHitObj.BarfedOn(CollHelp.finalCollHit.normal, CollHelp.finalCollHit.pos, this, this);
		}
		// Barf hits around the target point always happen when there is no confetti, with strength
		// taken from sickCount.
		BarfOnThings(barfTargetPos, sickCount);
	}

	/// <summary>
	/// Spawns confetti chunks around a point two head half-widths in front of the head. The spread
	/// widens by 32 units per extraDist step, so extraDist 2 gives a 128-unit range on both axes.
	/// </summary>
	public void MakeSmallConfettiDecal(int extraDist)
	{
		FxInfoPack.staticPack.Clear();
		PigGameObj.scrapVec1.set(2f * pigHead.hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(pigHead.angle));
		FxInfoPack.staticPack.startPos.set(pigHead.pos);
		FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.spawnRangeX = 64f + 32f * (float)extraDist;
		FxInfoPack.staticPack.spawnRangeY = 64f + 32f * (float)extraDist;
		float launchAngle = CalnoLioBase.Rand.Next(360);
		FxInfoPack.staticPack.velLaunchAngle = launchAngle;
		FxInfoPack.staticPack.launchAngle = launchAngle;
		FxInfoPack.staticPack.newIdleAnimIndex = 42;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = true;
		float grayBase = 0.65f;
		float grayRange = 0.35f;
		// One gray draw sets all three channels equally. Each palette branch below replaces them,
		// but alpha 0.6 is kept.
		float gray = grayBase + (float)CalnoLioBase.Rand.NextDouble() * grayRange;
		FxInfoPack.staticPack.newRed = gray;
		FxInfoPack.staticPack.newGreen = gray;
		FxInfoPack.staticPack.newBlue = gray;
		FxInfoPack.staticPack.newAlpha = 0.6f;
		FxInfoPack.staticPack.fxType = 3;
		FxInfoPack.staticPack.lifetime = 10000f;
		FxInfoPack.staticPack.lifetimeScaleMod = 150f / FxInfoPack.staticPack.lifetime;
		FxInfoPack.staticPack.renderMode = 0;
		int extraChunkRange = 2;
		// The palette picks one of three sets of three fixed colors. Each color gets its own
		// launch of 3 plus Rand.Next(2) chunks, with its own random size.
		int palette = CalnoLioBase.Rand.Next(3);
		if (palette == 0)
		{
			FxInfoPack.staticPack.newRed = 0.9137255f;
			FxInfoPack.staticPack.newGreen = 0.8862745f;
			FxInfoPack.staticPack.newBlue = 0.21176471f;
			// A draw of 0.4 gives chunkScale 0.9, with the width going from 0.54 to 0.9 and the
			// height from 0.36 to 0.9.
			float chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
			FxInfoPack.staticPack.newRed = 1f;
			FxInfoPack.staticPack.newGreen = 1f;
			FxInfoPack.staticPack.newBlue = 1f;
			chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
			FxInfoPack.staticPack.newRed = 0f;
			FxInfoPack.staticPack.newGreen = 1f;
			FxInfoPack.staticPack.newBlue = 1f;
			chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
		}
		else if (palette == 1)
		{
			FxInfoPack.staticPack.newRed = 0.8f;
			FxInfoPack.staticPack.newGreen = 0.89411765f;
			FxInfoPack.staticPack.newBlue = 0.99215686f;
			float chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
			FxInfoPack.staticPack.newRed = 0.9764706f;
			FxInfoPack.staticPack.newGreen = 0.79607844f;
			FxInfoPack.staticPack.newBlue = 0.79607844f;
			chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
			FxInfoPack.staticPack.newRed = 0.89411765f;
			FxInfoPack.staticPack.newGreen = 0.12941177f;
			FxInfoPack.staticPack.newBlue = 0.52156866f;
			chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
		}
		else if (palette == 2)
		{
			FxInfoPack.staticPack.newRed = 0.9529412f;
			FxInfoPack.staticPack.newGreen = 0.6627451f;
			FxInfoPack.staticPack.newBlue = 0.56078434f;
			float chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
			FxInfoPack.staticPack.newRed = 0.93333334f;
			FxInfoPack.staticPack.newGreen = 1f;
			FxInfoPack.staticPack.newBlue = 0.79607844f;
			chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
			FxInfoPack.staticPack.newRed = 0.52156866f;
			FxInfoPack.staticPack.newGreen = 0.89411765f;
			FxInfoPack.staticPack.newBlue = 0.50980395f;
			chunkScale = 0.5f + (float)CalnoLioBase.Rand.NextDouble();
			FxInfoPack.staticPack.startScale = chunkScale * 0.6f;
			FxInfoPack.staticPack.endScale = chunkScale;
			FxInfoPack.staticPack.SetScaleY(0.4f * chunkScale, chunkScale);
			FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(extraChunkRange) + 3);
		}
	}
}
