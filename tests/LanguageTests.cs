using Xunit;

public class LanguageTests
{
	[Fact]
	public void TheLanguageStepTurnsTheOptionsIntoTheNextLanguageAndASecondStartKeepsIt()
	{
		// a host of its own: the language choice is saved in its own data folder
		string home = GameRun.NewHome("language");

		// Options, General, down to Language, Right
		string log = GameRun.Host(home, "--frames 670 --key 300:Return --key 400:DownArrow --key 420:Return --key 480:Return "
			+ "--key 560:DownArrow --key 580:DownArrow --key 600:RightArrow --print 550 --print 660");
		Assert.Contains("[frame 550] Language English", log);
		Assert.Contains("[frame 550] Speed 100%", log);
		Assert.Contains("[frame 660] Langue French", log);
		Assert.Contains("[frame 660] Vitesse 100%", log);
		Assert.DoesNotContain("[frame 660] Speed", log);

		string again = GameRun.Host(home, "--frames 390 --key 300:Return --print 380");
		Assert.Contains("[frame 380] Niveaux des joueurs", again);
		Assert.DoesNotContain("[frame 380] User levels", again);
	}
}
