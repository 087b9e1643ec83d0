using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartReachesTheFrontMenuAndReturnOnItsFirstEntryOpensTheNextMenu()
	{
		string log = GameRun.Start();

		Assert.DoesNotContain("Exception", log.Substring(0, log.IndexOf("BeginMainGame")));
		Assert.Contains("[frame 380] User levels", log);
		Assert.Contains("[frame 380] Options", log);
		Assert.DoesNotContain("[frame 590] User levels", log);
		Assert.Contains("[frame 590] Skip", log);
	}

	[Fact]
	public void OptionsWrittenAreReadBack()
	{
		GameRun.Start();
		MidGame game = MidGame.staticMidGame;

		game.SetMusicVolumeFromMenu(3);
		game.SetSFXVolumeFromMenu(6);
		game.SaveOptionsData();
		game.SetMusicVolumeFromMenu(9);
		game.SetSFXVolumeFromMenu(1);
		game.LoadOptionsData();

		Assert.Equal(0.3f, MidGame.musicVolume, 4);
		Assert.Equal(0.6f, SoundManager.sfxVolume, 4);
	}
}
