using System.IO;
using Xunit;

public class SaveSlotTests
{
	[Fact]
	public void DeletingASaveEmptiesItsSlotAndTheMenuGoesOn()
	{
		// a host of its own: the first start's new game writes Pig Eat Ball/PigGameData1 on its first map
		string home = GameRun.NewHome("saveslot");
		GameRun.Host(home, "--frames 1300 --key 300:Return --key 450:Return --key 600:DownArrow --key 650:Return");
		Assert.True(File.Exists(Path.Combine(home, "Documents", "Pig Eat Ball", "PigGameData1")));

		// the second start: Adventure opens the save slots; the trash beside File1, Delete progress, then Escape
		string log = GameRun.Host(home, "--frames 930 --key 300:Return --key 450:Return --key 600:RightArrow --key 620:Return "
			+ "--key 700:UpArrow --key 720:Return --print 840 --key 850:Escape --print 920");
		Assert.DoesNotContain("Exception:", log);
		Assert.Contains("[frame 840] Empty slot", log);
		Assert.DoesNotContain("[frame 840] File1", log);
		Assert.Contains("[frame 920] User levels", log);
		Assert.False(File.Exists(Path.Combine(home, "Documents", "Pig Eat Ball", "PigGameData1")));
	}

	[Fact]
	public void ClearingALevelsCollectedPowerupsKeepsTheOtherLevelsOnes()
	{
		// the cleared level's two entries side by side, a kept entry after them
		PlayerProgress progress = new PlayerProgress();
		progress.PowerupSave(1, "beach_a");
		progress.PowerupSave(2, "beach_a");
		progress.PowerupSave(3, "beach_b");
		progress.PowerupNPCClear("beach_a");
		Assert.False(progress.PowerupLevelCheck("beach_a"));
		Assert.True(progress.PowerupCheckSaved(3, "beach_b"));

		// all 200 slots used, the last one the cleared level's
		progress = new PlayerProgress();
		for (int i = 0; i < 199; i++)
		{
			progress.PowerupSave(i, "beach_b");
		}
		progress.PowerupSave(1, "beach_a");
		progress.PowerupNPCClear("beach_a");
		Assert.False(progress.PowerupLevelCheck("beach_a"));
		Assert.True(progress.PowerupCheckSaved(198, "beach_b"));
	}
}
