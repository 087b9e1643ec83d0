using Xunit;

public class CpuModeTests
{
	[Fact]
	public void ABirdNestLevelMadeInTheEditorPlaysWithComputerPigsCarryingEggs()
	{
		// a host of its own: editor, Multiplayer, OPTIONS > Advanced; from Object Types four bird nests
		// (nest types 0 to 3) and a bird egg spitter; the game mode object set to 15 (Bird Nest); saved
		// as "lv" and played: the computer pigs carry the eggs to their nests, and player 1's pig is no demo
		// (the HUD's demo text would show for four seconds out of eight: four prints span a blank)
		string home = GameRun.NewHome("cpumode");
		string log = GameRun.Host(home, "--frames 2450 --key 300:Return --key 360:LeftArrow --key 400:Return "
			+ "--mouse 700:1770,270 --key 720:Mouse0 --mouse 760:1770,780 --key 780:Mouse0 --mouse 800:151,151 --key 810:Mouse0 --mouse 850:251,976 --key 870:Mouse0 "
			+ "--mouse 900:937,149 --key 910:Mouse0 --mouse 930:917,1269 --key 940:Mouse0 --mouse 960:896,549 --key 970:Mouse0 --release 975:Mouse0 "
			+ "--mouse 990:1408,549 --key 1000:Mouse0 --release 1005:Mouse0 --mouse 1020:1607,374 --key 1030:Mouse0 --key 1040:Delete --key 1050:Alpha1 --key 1060:Return "
			+ "--mouse 1080:896,869 --key 1090:Mouse0 --release 1095:Mouse0 --mouse 1110:1607,374 --key 1120:Mouse0 --key 1130:Delete --key 1140:Alpha2 --key 1150:Return "
			+ "--mouse 1170:1408,869 --key 1180:Mouse0 --release 1185:Mouse0 --mouse 1200:1607,374 --key 1210:Mouse0 --key 1220:Delete --key 1230:Alpha3 --key 1240:Return "
			+ "--mouse 1260:937,149 --key 1270:Mouse0 --mouse 1290:987,1234 --key 1300:Mouse0 --mouse 1320:1152,613 --key 1330:Mouse0 --release 1335:Mouse0 "
			+ "--key 1350:Q --mouse 1370:1104,833 --key 1380:Mouse0 --mouse 1400:1627,374 --key 1410:Mouse0 --key 1420:Delete --key 1430:Alpha1 --key 1440:Alpha5 --key 1450:Return "
			+ "--mouse 1460:205,94 --key 1470:Mouse0 --key 1480:L --key 1490:V --key 1500:Return --mouse 1530:1357,49 --key 1540:Mouse0 --print 1500 --print 1800 --print 1900 --print 2000 --print 2100");

		Assert.Contains("[frame 1500] GameMode Bird Nest: 15", log);
		Assert.Contains("level file name: lv.prd", log);
		Assert.Contains("[frame 2100] CPU", log);
		Assert.DoesNotContain("DEMO MODE", log);
		Assert.DoesNotContain("COME PLAY", log);
		Assert.DoesNotContain("Exception:", log);
	}
}
