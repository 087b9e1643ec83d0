using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelPlayTests
{
	[Fact]
	public void ALevelEnteredFromTheWorldMapIsPlayedToItsWinScreenAndItsBallsAreSaved()
	{
		// a host of its own: the game starts once per process, and this path goes past the one the
		// other tests share
		string home = GameRun.NewHome("play");
		string log = GameRun.Host(home, "--frames 4100 --key 300:Return --key 450:Return --key 600:DownArrow --key 650:Return --key 1300:RightArrow --release 1318:RightArrow "
			+ "--key 1500:LeftShift --release 1510:LeftShift --key 1560:Return --key 1600:Return --key 1640:Return --key 1800:Return "
			+ "--key 1950:RightArrow --key 1955:Space --release 2060:RightArrow --print 1750 --print 2350 "
			+ "--key 2400:Return --key 2700:Return --key 2850:RightArrow --key 2855:Space --release 2960:RightArrow --key 3700:Return");

		Assert.Contains("BeginFirstLevelFile LEVEL_TITLE_tennis_first", log);
		Assert.Contains("[frame 1750] Play", log);
		Assert.Contains("LevelComplete level_name=tennis_first", log);
		Assert.Contains("[frame 2350] Next", log);
		Assert.DoesNotContain("[frame 1750] Next", log);
		// the node's second level won too, and back on the map the pending balls are saved: for each
		// level (goal 2) its 2 balls eaten, the one-pig payout goal x 10 = 20 (not the default 100),
		// and the 2nd and 3rd places' 50 and 25
		Assert.Contains("LevelComplete level_name=tennis_second", log);
		string save = File.ReadAllText(Path.Combine(home, "Documents", "Pig Eat Ball", "PigGameData1"));
		Assert.Contains("yellowBallCount=\"194\"", save);
	}

	[Fact]
	public void AnUnlimitedButtonPromptOpensAgainAfterItsFirstShowing()
	{
		GameRun.Start();
		// steps of 100 ms
		FrameTime step = GameRun.Step(0.1f);
		Player player = MidGame.staticMidGame.playerList[0];
		WallButtonPrompts prompt = WallButtonPrompts.LaunchObj(new Vec2(-6000f, -6000f), WallButtonPrompts.PROMPT_SPIT);
		try
		{
			for (int showing = 0; showing < 2; showing++)
			{
				// untouched for a second, then touched once: it opens, shows and closes again
				for (int i = 0; i < 10; i++)
					prompt.Update(step);
				prompt.PlayerBumped(player);
				Assert.Equal(WallButtonPrompts.STATE_BUMPED_PLAYER_INTRO, prompt.currentState);
				for (int i = 0; i < 20; i++)
					prompt.Update(step);
				Assert.Equal(WallButtonPrompts.STATE_IDLE, prompt.currentState);
			}
		}
		finally
		{
			prompt.SetDeleted();
		}
	}

	[Fact]
	public void ABallSpatIntoAStrawWithNoSuctionComesToItsOtherEnd()
	{
		GameRun.Start();
		WallStrawBlock.StaticLoad();
		// played on the world map where the shared start stands, even after another test opened the editor
		bool editor = PigGameBase.editorActive;
		MidGame.MAP_STATUS map = MidGame.mapActive;
		PigGameBase.editorActive = false;
		MidGame.mapActive = MidGame.MAP_STATUS.WORLD;
		WallStrawBlock[] straws = new WallStrawBlock[3];
		TennisBall ball = null;
		// steps of 50 ms
		FrameTime step = GameRun.Step(0.05f);
		try
		{
			for (int i = 0; i < 3; i++)
				straws[i] = WallStrawBlock.LaunchObj(new Vec2(-3000f + 64f * i, -3000f), 0f, 0);
			for (int i = 0; i < 3; i++)
			{
				straws[i].prevStraw = i > 0 ? straws[i - 1] : null;
				straws[i].nextStraw = i < 2 ? straws[i + 1] : null;
			}
			foreach (WallStrawBlock straw in straws)
				straw.FindEnds();
			// spat by the player into the open left end of the first segment
			ball = TennisBall.LaunchObj(-3040f, -3000f, 0f, 1f, 0f, true, 0, MidGame.staticMidGame.playerList[0]);
			straws[0].BallBumped(ball);
			Assert.Equal(1, straws[0].GetBallCount());

			// one segment per 100 ms: the last one holds it within a second
			for (int t = 0; t < 20 && straws[2].GetBallCount() == 0; t++)
				foreach (WallStrawBlock straw in straws)
					straw.Update(step);
			Assert.Equal(1, straws[2].GetBallCount());
		}
		finally
		{
			foreach (WallStrawBlock straw in straws)
				straw?.SetDeleted();
			ball?.SetDeleted();
			PigGameBase.editorActive = editor;
			MidGame.mapActive = map;
		}
	}

	[Fact]
	public void ASpitDisguisePickupGoesBackToIdleAfterItsFastFlight()
	{
		GameRun.Start();
		DisguisePowerupObj pickup = new DisguisePowerupObj();
		pickup.LoadContent();
		// spat to the right, as a spitter launches it; while spat no pig can draw it in
		pickup.Launch(600f, 600f, 1f, 0f, true, 5, false, null);
		Assert.True(pickup.InSpitState());
		Assert.Equal(0f, pickup.SuctionBallMag());
		// past its 800 ms of fast flight: idle again, and a pig can draw it in
		pickup.currentStateTime = 900f;
		pickup.Update(new FrameTime());
		Assert.False(pickup.InSpitState());
		Assert.True(pickup.SuctionBallMag() > 0f);
	}

	[Fact]
	public void APaddleWithNoWallAboveItPlaysWithoutAnException()
	{
		// the editor's new level (no walls) with a paddle right of its balls, set to go after the
		// pig; Build opens it from the levels folder, Return play-tests it
		GameRun.Start();
		string home = GameRun.NewHome("paddle");
		string level = MidGame.levelsBundle.LoadAsset<TextAsset>("starterLevel").text;
		Directory.CreateDirectory(Path.Combine(home, "levels"));
		File.WriteAllText(Path.Combine(home, "levels", "starterLevel.prd"), level.Replace("False\n3\n0\ngroundFarLayer",
			"True\n110\n190\nWallPaddle_110\n110\n1152\n512\n0\n0\n0\n1152\n512\n0\n1\n1\n1\n1\n4\n4\n0\nTrue\nTrue\nFalse\nFalse\n3\n0\ngroundFarLayer"));

		string log = GameRun.Host(home, "--frames 1000 --key 300:Return --key 360:LeftArrow --key 400:Return --key 700:Return");

		Assert.Contains("PADDLE", File.ReadAllText(Path.Combine(home, "levels", "templevel.prd")));
		Assert.Contains("level file name: templevel", log);
		Assert.DoesNotContain("Exception:", log);
	}

	[Fact]
	public void TheSpaceSpikesUnderLayerIsCutAtItsPixelPlace()
	{
		GameRun.Start();
		WallSpaceSpikes.StaticLoad();
		SpriteAnimationSet set = (SpriteAnimationSet)typeof(WallSpaceSpikes).GetField("spriteAnimSet", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Rectangle frame = set.animations[WallBlock.ANIMS_DOWN_UNDER_SINGLE].Frames[0];
		Assert.Equal(new[] { 544, 576, 64, 64 }, new[] { frame.x, frame.y, frame.width, frame.height });
	}

	[Fact]
	public void PillBugsOnTheMapKeepTheirSettingsPlacesAndRanges()
	{
		GameRun.Start();
		bool editor = PigGameBase.editorActive;
		MidGame.MAP_STATUS map = MidGame.mapActive;
		PigGameBase.editorActive = false;
		MidGame.mapActive = MidGame.MAP_STATUS.WORLD;
		// with no menu open (an earlier test may have left the editor's), the map's gameplay runs
		FieldInfo menuField = typeof(CalnoLioBase).GetField("currentMenu", BindingFlags.NonPublic | BindingFlags.Instance);
		MenuBase menu = MidGame.staticMidGame.getCurrentMenu();
		menuField.SetValue(MidGame.staticMidGame, null);
		MidGame.staticMidGame.UpdateIfLevelGameplayRunning();
		Vec2 near = new Vec2(MidGame.staticMidGame.mapPlayerNew.pos);
		near.x -= 250f;
		PillBugBully bully = new PillBugBully();
		PillBugRidingPaddle rider = new PillBugRidingPaddle();
		PillBugOnFoot bug = new PillBugOnFoot();
		TennisBall ball = null;
		PigGameObj onFoot = null;
		try
		{
			// a bully saved with Dart Rethrow Seconds 4 and Start Offset Seconds 0.5, loaded as a
			// level file does, in range of the player: its first dart waits the 4.5 s
			bully.LoadContent();
			bully.pos.set(near);
			string saved = bully.SaveEditorData("", false).Replace("\r\n5\r\n2\r\n1\r\nTrue\r\n", "\r\n5\r\n4\r\n0.5\r\nTrue\r\n");
			bully.LoadLevelData(new StringReader(saved), false);
			bully.Launch(bully.pos);
			FrameTime step = GameRun.Step(0.1f);
			for (int i = 0; i < 40; i++)
				bully.Update(step);
			Assert.Equal(BallObj.STATE_IDLE, bully.currentState);
			for (int i = 0; i < 10; i++)
				bully.Update(step);
			Assert.NotEqual(BallObj.STATE_IDLE, bully.currentState);

			// a rider bumped 90 up on its still paddle (past the 80 limit) gets on foot where it was drawn
			rider.LoadContent();
			rider.Launch(near);
			rider.myPaddle = new PigGameObj();
			rider.myPaddle.pos.set(near);
			step = GameRun.Step(0.05f);
			rider.Update(step);
			for (int i = 0; i < 9; i++)
				rider.BumpedEdge(true);
			rider.Update(step);
			Assert.True(rider.Deleted());
			onFoot = System.Array.Find(MidGame.CurrentLevel().pillBugList, o => o is PillBugOnFoot && !o.Deleted() && Vec2.distance(o.pos, rider.pos) < 200f);
			Assert.True(Vec2.distance(onFoot.pos, rider.pos) < 1f);

			// an on-foot bug rolling right at a ball: once it is within 64 px, it speeds up to attack
			bug.LoadContent();
			bug.Launch(near);
			bug.SetState(PillBugBase.STATE_RIGHT);
			ball = TennisBall.LaunchObj(near.x + 150f, near.y, 0f, 0f, 0f, false, 0, null);
			step = GameRun.Step(0.02f);
			for (int i = 0; i < 100 && ball.pos.x - bug.pos.x > 40f; i++)
				bug.Update(step);
			Assert.Equal(0.5f, bug.flySpeed);
		}
		finally
		{
			bully.SetDeleted();
			bug.SetDeleted();
			onFoot?.SetDeleted();
			ball?.SetDeleted();
			PigGameBase.editorActive = editor;
			MidGame.mapActive = map;
			menuField.SetValue(MidGame.staticMidGame, menu);
			MidGame.staticMidGame.UpdateIfLevelGameplayRunning();
		}
	}
}
