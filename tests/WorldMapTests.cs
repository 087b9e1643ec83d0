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
}
