using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartReachesTheFrontMenuAndReturnOnItsFirstEntryOpensTheNextMenu()
	{
		StandIn.Reset();
		string home = Path.Combine(Path.GetTempPath(), "pig-start-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		Environment.SetEnvironmentVariable("HOME", home);
		StandIn.PersistentDataPath = Path.Combine(home, "PersistentData");

		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		int exit;
		try
		{
			exit = Program.Main(new[] { "--frames", "600", "--key", "300:Return", "--key", "450:Return", "--print", "380", "--print", "590" });
		}
		finally
		{
			Console.SetOut(console);
		}

		string log = output.ToString();
		Assert.Equal(0, exit);
		Assert.DoesNotContain("Exception", log);
		Assert.Contains("[frame 380] User levels", log);
		Assert.Contains("[frame 380] Options", log);
		Assert.DoesNotContain("[frame 590] User levels", log);
		Assert.Contains("[frame 590] Skip", log);
	}
}
