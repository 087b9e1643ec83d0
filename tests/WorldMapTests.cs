using System.Collections.Generic;
using Xunit;

public class WorldMapTests
{
	[Fact]
	public void TheWorldMapsNodesComeFromItsLevelFileAndSeeThePlayer()
	{
		GameRun.Start();
		LevelObj map = MidGame.CurrentMapNew();
		Assert.Equal("tennis_courts_a", map.levelFileName);
		// the map HUD's "N / total" counts the pearls of the map's world, the tennis courts' 13
		Assert.Equal(13, MidGame.pearlWorldCounts[MidGame.worldIndexMap]);
		List<MapTouchObj> nodes = new List<MapTouchObj>();
		for (int i = 0; i < map.envCollListCurr; i++)
		{
			if (map.envCollList[i] is MapTouchObj node && !node.Deleted())
				nodes.Add(node);
		}

		MapTouchLevelNode levelNode = (MapTouchLevelNode)nodes.Find(n => n is MapTouchLevelNode);
		Assert.Contains("tennis_first", levelNode.levelNodeNames[0]);
		Assert.Contains(nodes, n => n is MapTouchWorldNode);
		Assert.Contains(nodes, n => n is DeanNPC);
		// the walk right ended on the level node, which its own update marks as touched
		Assert.True(levelNode.playerTouched);
	}

	[Fact]
	public void AMetalCeilingStaysSeeThroughWhileThePlayerIsUnderItAndClearsOnceHeLeaves()
	{
		GameRun.Start();
		PigGameObj player = MidGame.mapActive == 0 ? (PigGameObj)MidGame.staticMidGame.playerList[0] : MidGame.staticMidGame.mapPlayerNew;
		CeilingMetal.StaticLoad();
		CeilingMetal ceiling = new CeilingMetal();
		ceiling.LoadContent();
		// steps of 100 ms
		FrameTime step = GameRun.Step(0.1f);

		// the ceiling's test sees only a player with collision on, which the editor (opened by
		// another test, as the case may be) turns off
		bool collOn = player.CollOn();
		player.CollOn(true);
		try
		{
			// bumped, with the player still under it after the 500 ms test: it stays see-through
			ceiling.pos.set(player.pos);
			ceiling.SetState(CeilingMetal.STATE_TRANSPARENT);
			for (int i = 0; i < 6; i++)
				ceiling.Update(step);
			Assert.Equal(CeilingMetal.STATE_TRANSPARENT, ceiling.currentState);

			// the player gone: it turns back
			ceiling.pos.set(player.pos.x + 5000f, player.pos.y);
			for (int i = 0; i < 6; i++)
				ceiling.Update(step);
			Assert.Equal(CeilingMetal.STATE_IDLE, ceiling.currentState);
		}
		finally
		{
			player.CollOn(collOn);
		}
	}

	[Fact]
	public void TheShadowSearchEndsOnAFloorTileThatIsNoShadow()
	{
		GameRun.Start();
		LevelObj level = MidGame.editorLevelObj;
		FloorTilesTennis floor = new FloorTilesTennis();
		floor.pos.set(320f, 320f);
		floor.Deleted(false);
		Assert.True(level.GetNewFloorObj(floor) >= 0);
		try
		{
			// as UnlockMoverGroup collects the shadow tiles beside it: a plain floor tile is passed over
			int count = -1;
			Assert.True(System.Threading.Tasks.Task.Run(() => count = level.AddShadowToListByPos(new Vec2(320f, 320f), new PigGameObj[20], 0)).Wait(5000));
			Assert.Equal(0, count);
		}
		finally
		{
			floor.SetDeleted();
		}
	}

	[Fact]
	public void AGuardBubbleLaunchedForASouvenirShowsTheRoundBubble()
	{
		GameRun.Start();
		MapGuardPearl bubble = new MapGuardPearl();
		bubble.LoadContent();
		// in souvenir mode the count is the souvenir's index (the tennis courts' 1)
		bubble.Launch(new Vec2(0f, 0f), 1, true);
		Assert.Equal(MapGuardPearl.ANIMS_BUBBLE_ROUND, bubble.currentAnim.AnimIndex());
		// a prize count keeps the plain bubble
		bubble.Launch(new Vec2(0f, 0f), 3, false);
		Assert.Equal(MapGuardPearl.ANIMS_BUBBLE, bubble.currentAnim.AnimIndex());
	}
}
