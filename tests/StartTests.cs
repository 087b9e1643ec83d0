/*
 * Checks the started game: the front menu at frame 380, the next menu by 590, saved volumes read
 * back, and text recoloured when drawn again.
 */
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

		// Menu steps 3 and 6 come back as 0.3 and 0.6, since the load replaces the later 9 and 1.
		Assert.Equal(0.3f, MidGame.musicVolume, 4);
		Assert.Equal(0.6f, SoundManager.sfxVolume, 4);
	}

	[Fact]
	public void TextDrawnAgainInOtherColoursTakesTheNewColours()
	{
		GameRun.Start();
		FontDrawer drawer = new FontDrawer(PigGameBase.spriteFont);
		drawer.Append("Play");

		// the outline's four copies take the first four text meshes, the text itself the fifth
		drawer.drawString(0f, 0f, 1f, 0f, 0f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 0f, 2f, 0f);
		// Setting textIndex back to 0 makes the second draw reuse the first draw's five meshes.
		drawer.textIndex = 0;
		drawer.drawString(0f, 0f, 0f, 0f, 1f, 1f, 1f, 0f, 0f, 0f, 1f, 1f, 1f, 0f, 2f, 0f);
		Assert.Equal("^CFFFF00ffPlay", drawer.solnoroText[0].text);
		Assert.Equal("^C0000FFffPlay", drawer.solnoroText[4].text);
	}
}
