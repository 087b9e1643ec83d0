/*
 * A host moves the mouse over the front menu at frame 380 and clicks at 400, and the Options
 * entries must print at 460.
 */
using Xunit;

public class MouseTests
{
	[Fact]
	public void TheMouseOnOptionsInTheFrontMenuAndAClickOpenTheOptionsMenu()
	{
		string log = GameRun.Host(GameRun.NewHome("mouse"), "--frames 470 --key 300:Return --mouse 380:988,839 --key 400:Mouse0 --print 460");

		Assert.Contains("[frame 460] General", log);
		Assert.Contains("[frame 460] Accessibility", log);
		Assert.DoesNotContain("Exception:", log);
	}
}
