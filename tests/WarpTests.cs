using Xunit;

public class WarpTests
{
	[Fact]
	public void APigBoostedIntoAWarpComesOutOfItsPairAndEatsTheBallsThere()
	{
		// the editor: a save (the warp's level name is a file field, which needs the levels
		// folder), Advanced, the warp from Object Types (the wheel shows it), one warp left of the
		// pig and one right of the balls, the left one's level name cleared and its connect id
		// linked to the right one; Return play-tests. The pig boosts left, away from the balls.
		string home = GameRun.NewHome("warp");
		string log = GameRun.Host(home, "--frames 2300 --key 300:Return --key 360:LeftArrow --key 400:Return "
			+ "--mouse 700:151,151 --key 720:Mouse0 --mouse 780:251,276 --key 800:Mouse0 --key 830:L --key 840:V --key 850:L --key 860:Alpha1 --mouse 960:961,541 --key 970:Mouse0 "
			+ "--mouse 1050:151,151 --key 1060:Mouse0 --mouse 1100:150,950 --key 1120:Mouse0 "
			+ "--mouse 1160:937,149 --key 1180:Mouse0 --mouse 1200:900,600 --scroll 1220:-45 --mouse 1260:987,659 --key 1280:Mouse0 "
			+ "--mouse 1320:896,796 --key 1340:Mouse0 --release 1350:Mouse0 --mouse 1380:1856,796 --key 1400:Mouse0 --release 1410:Mouse0 "
			+ "--key 1460:Q --mouse 1480:896,796 --key 1500:Mouse0 --release 1510:Mouse0 "
			+ "--mouse 1540:1617,374 --key 1560:Mouse0 --key 1580:Delete --key 1600:Mouse0 "
			+ "--mouse 1640:1727,409 --key 1660:Mouse0 --mouse 1690:1856,796 --key 1720:Mouse0 --key 1780:Return "
			+ "--key 2000:LeftArrow --key 2005:Space --release 2060:LeftArrow --print 2290");

		Assert.Contains("InterLevelWarp.IdLevel: 112", log);
		Assert.Contains("LevelComplete level_name=lvl1", log);
		Assert.Contains("[frame 2290] Gold medal", log);
		Assert.DoesNotContain("Exception:", log);
	}

	[Fact]
	public void APigTakesANearerZapGateOverItsActiveOneAndRefusesAFartherOne()
	{
		GameRun.Start();
		Player pig = new Player();
		pig.pos.set(0f, 0f);
		WallZapGate active = new WallZapGate(), near = new WallZapGate(), far = new WallZapGate();
		active.pos.set(200f, 0f);
		near.pos.set(100f, 0f);
		far.pos.set(300f, 0f);
		pig.activeGate = active;
		Assert.True(pig.CheckNewGate(near));
		Assert.False(pig.CheckNewGate(far));
	}

	[Fact]
	public void ADisguiseEatenWithNoPickupObjectIsPutOn()
	{
		GameRun.Start();
		Player pig = MidGame.staticMidGame.mapPlayerNew;
		int worn = pig.disguiseType;
		int other = (worn == 1) ? 2 : 1;
		bool owned = MidGame.playerProgress.DisguiseAcquiredCheck(other);
		// owned already, so no new-disguise screen opens
		MidGame.playerProgress.DisguiseSetAcquired(other, true);
		try
		{
			pig.DisguiseEaten(other, null);
			Assert.Equal(other, pig.disguiseType);
		}
		finally
		{
			MidGame.AssignNewDisguise(worn, pig.playerNum, -1);
			MidGame.playerProgress.DisguiseSetAcquired(other, owned);
		}
	}
}
