using Xunit;

public class LanguageTests
{
	[Fact]
	public void TheLanguageStepTurnsTheOptionsIntoTheNextLanguageAndASecondStartKeepsIt()
	{
		// a host of its own: the language choice is saved in its own data folder
		string home = GameRun.NewHome("language");

		// Options, General, down to Language, Right; then Controls, Sensitivity Right twice (0.9) and
		// Accessibility, Hint time Right (Long time), and out of Options, which saves them
		string log = GameRun.Host(home, "--frames 950 --key 300:Return --key 400:DownArrow --key 420:Return --key 480:Return "
			+ "--key 560:DownArrow --key 580:DownArrow --key 600:RightArrow --print 550 --print 660 "
			+ "--key 680:Escape --key 710:DownArrow --key 720:Return --key 750:UpArrow --key 755:UpArrow --key 760:UpArrow "
			+ "--key 770:RightArrow --key 775:RightArrow --key 790:Escape --key 820:DownArrow --key 825:DownArrow --key 830:DownArrow "
			+ "--key 840:Return --key 870:UpArrow --key 875:UpArrow --key 880:UpArrow --key 885:RightArrow --key 900:Escape --key 930:Escape");
		Assert.Contains("[frame 550] Language English", log);
		Assert.Contains("[frame 550] Speed 100%", log);
		Assert.Contains("[frame 660] Langue French", log);
		Assert.Contains("[frame 660] Vitesse 100%", log);
		Assert.DoesNotContain("[frame 660] Speed", log);

		// the second start's Controls and Accessibility show the saved values
		string again = GameRun.Host(home, "--frames 570 --key 300:Return --print 380 --key 390:DownArrow --key 400:Return "
			+ "--key 430:DownArrow --key 440:Return --print 470 --key 480:Escape --key 510:DownArrow --key 515:DownArrow "
			+ "--key 520:DownArrow --key 530:Return --print 560");
		Assert.Contains("[frame 380] Niveaux des joueurs", again);
		Assert.DoesNotContain("[frame 380] User levels", again);
		Assert.Contains("[frame 470] Sensibilité 0.9", again);
		Assert.Contains("[frame 560] Durée des indices Longtemps", again);
	}
}
