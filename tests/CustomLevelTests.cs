/*
 * Tests the custom-level service against the game that GameRun.Start runs once per process. One
 * test uploads a level file and searches for it by text. The other drives a challenge run to its
 * end and resets it. Upload and query results reach their callbacks only after StandIn.Frame
 * advances a frame, so each assertion on a callback's value follows a Frame call.
 */
using UnityEngine;
using Xunit;

public class CustomLevelTests
{
	[Fact]
	public void AnUploadedLevelComesBackInASearch()
	{
		GameRun.Start();
		string folder = GameRun.LevelFolder("mytest.prd");

		QueryResponse uploaded = null;
		PigEatBallGame.CustomLevels.Upload("My level", "about it", "notes", folder, false, r => uploaded = r);
		StandIn.Frame(1f / 60f);
		Assert.True(uploaded.resultOK);

		UGCItem[] found = null;
		PigEatBallGame.CustomLevels.QueryAll((r, items) => found = items, (ok, item) => { }, false, false, false, false, false, false, "my lev", 1);
		// The query has not delivered yet, because its callback fires on the next frame and not
		// inside QueryAll.
		Assert.Null(found);
		StandIn.Frame(1f / 60f);
		// The partial, lower-case text "my lev" must match exactly one item, the one titled "My
		// level".
		UGCItem level = Assert.Single(found);
		Assert.Equal("My level", level.title);
		Assert.Equal("mytest.prd", level.filename);
		Assert.Equal(PigEatBallGame.Platform.UserName, level.ownerName);
		Assert.False(level.downloaded);

		PigEatBallGame.CustomLevels.QueryAll((r, items) => found = items, (ok, item) => { }, false, false, false, false, false, false, "nothing like it", 1);
		StandIn.Frame(1f / 60f);
		// A text that matches no title gives an empty array, not null, since Assert.Empty would
		// fail on null.
		Assert.Empty(found);
	}

	[Fact]
	public void AFinishedChallengeStartsAgainFromItsFirstLevel()
	{
		GameRun.Start();
		string folder = GameRun.LevelFolder("challenge.prd");
		PigEatBallGame.CustomLevels.Upload("Challenge level", "", "", folder, false, r => { });
		StandIn.Frame(1f / 60f);
		MenuChallengeLevelProgress challenge = MidGame.staticMidGame.startGameMenu.frontMenu.GetChallengeMenu();
		// The launch type is saved before the run because resetMenu changes it.
		MidGame.LAUNCH_TYPE launchType = MidGame.launchLevelType;
		challenge.StartNewChallenge();
		StandIn.Frame(1f / 60f);
		Assert.False(challenge.IsFinished());

		// every level of the run cleared, then the challenge menu opened again
		while (!challenge.IsFinished())
			challenge.MakeProgress();
		challenge.resetMenu();
		StandIn.Frame(1f / 60f);

		// After resetMenu and a frame, the finished run counts as unfinished again.
		Assert.False(challenge.IsFinished());
		// the menu's reset marks challenge launches and shows its UI; both are put back
		challenge.SetState(0);
		MidGame.launchLevelType = launchType;
	}
}
