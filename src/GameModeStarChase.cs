/// <summary>
/// Runs a star collection mode around one shared star in the static starObj. reset deletes any old
/// star and launches a fresh one, and DeletedCleanup deletes it. A damaged pig drops a temporary
/// star at its position. testWinConditions tracks the leader's count and ends the level as soon as
/// an active player reaches levelGoal, first firing NoCPUStars if no computer player holds a star.
/// Computer pigs aim at the shared star while it is collectable.
/// </summary>
public sealed class GameModeStarChase : GameMode
{
	/// <summary>
	/// Static, so it outlives the mode instance; reset and DeletedCleanup are the places that
	/// delete and clear it.
	/// </summary>
	public static StarObj starObj;

	public GameModeStarChase(int _levelGoal) : base(_levelGoal)
	{
		this.goalType = LevelObj.GOAL_STAR;
		this.iconRotates = false;
		this.scoreName = "Stars";
		int slot = 0;
		this.newTargetTimeStart[slot] = 5000f;
		slot++;
		this.newTargetTimeStart[slot] = 100f;
		slot++;
		slot = 0;
		this.newRevengeCheck[slot] = 0.001f;
		slot++;
		this.newRevengeCheck[slot] = 0.05f;
		slot++;
		slot = 0;
		this.newBoostChanceStart[slot] = 0f;
		slot++;
		this.newBoostChanceStart[slot] = 2f;
		slot++;
		slot = 0;
		this.newBoostTimeStart[slot] = 2500f;
		slot++;
		this.newBoostTimeStart[slot] = 1500f;
		slot++;
		this.intermediatePerpendicularMag = 0.01f;
	}

	public override int getLevelGoalHud()
	{
		return this.levelGoal;
	}

	public static void StaticLoad()
	{
		StarObj.StaticLoad();
	}

	public override void assembleBeginningMessage(FontDrawer drawer)
	{
		drawer.Clear();
		drawer.AppendFormatLocal("GAME_MODE_STAR_CHASE", new object[]
		{
			this.levelGoal
		});
	}

	public override void DeletedCleanup()
	{
		if (GameModeStarChase.starObj != null)
		{
			GameModeStarChase.starObj.SetDeleted();
			GameModeStarChase.starObj = null;
		}
	}

	public override void reset()
	{
		base.reset();
		if (GameModeStarChase.starObj != null)
		{
			GameModeStarChase.starObj.SetDeleted();
			GameModeStarChase.starObj = null;
		}
		// Any previous star is deleted above, so only one shared star exists after reset.
		GameModeStarChase.starObj = StarObj.LaunchObj(100f, 100f, null);
		GameModeStarChase.starObj.reset();
	}

	public override void PigDamaged(Player thisPig)
	{
		// The temporary star is not stored in starObj, so the shared star stays the AI target.
		StarObj.LaunchObj(thisPig.pos.x, thisPig.pos.y, null).NewTempStar();
	}

	public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudStar;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
	}

	public void TestAchievementVsPillBugs()
	{
		Player[] playerList = MidGame.staticMidGame.playerList;
		// Checks every player regardless of collision or deletion, and stays true when there are
		// no computer players at all.
		bool noCpuHasStars = true;
		for (int i = 0; i < playerList.Length; i++)
		{
			Player player = playerList[i];
			if (player != null && player.cpuControlled && player.starCount > 0)
			{
				noCpuHasStars = false;
			}
		}
		if (noCpuHasStars)
		{
			EventsManager.TriggerEvent(EventName.NoCPUStars);
		}
	}

	public override void testWinConditions()
	{
		MidGame midGame = MidGame.staticMidGame;
		Player[] playerList = midGame.playerList;
		int leaderStarCount = 0;
		for (int i = 0; i < playerList.Length; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && !player.Deleted())
			{
				if (player.starCount > leaderStarCount)
				{
					leaderStarCount = player.starCount;
				}
				// The first qualifying player in list order stops the loop; the winner comes from
				// SortMostStarCount.
				if (player.starCount >= this.levelGoal)
				{
					this.SortMostStarCount(this.levelGoal);
					this.TestAchievementVsPillBugs();
					midGame.LevelGoalReached(this.playerWinIndex);
					return;
				}
			}
		}
		// Set only while no one has won; for example, a goal of 5 with a leader on 3 gives 2.
		this.countdownValue = this.levelGoal - leaderStarCount;
	}

	public override int getPlayerScore(Player player)
	{
		return player.starCount;
	}

	public override float getPlayerScoreLerp(Player player)
	{
		return (float)player.starCount / (float)this.levelGoal;
	}

	public override void CheckTargetObj(Player thisPlayer)
	{
		if (GameModeStarChase.starObj != null)
		{
			// An uncollectable shared star clears the target rather than falling back to other
			// stars.
			if (!GameModeStarChase.starObj.isCollectable())
			{
				thisPlayer.targetObj = null;
			}
			else
			{
				thisPlayer.targetObj = GameModeStarChase.starObj;
			}
		}
		else
		{
			thisPlayer.targetObj = null;
		}
	}

	public override void FindTargetSpecific(Player thisPlayer)
	{
		thisPlayer.targetObj = LevelObj.GetObjClosest(StarObj.objList, thisPlayer.pos, MidGame.CurrentLevel());
	}
}
