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
}
