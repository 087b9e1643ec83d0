/// <summary>
/// Offers a static screenshot save call whose body is empty, and a counter starting at 1.
/// </summary>
public sealed class ScreenshotFactory
{
	public ScreenshotFactory()
	{
	}

	public static void saveScreenshot()
	{
	}

	private static int counter = 1;
}
