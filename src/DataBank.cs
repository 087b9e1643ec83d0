using System;

/// <summary>
/// Where the game's data files are found, as the wall objects name it.
/// </summary>
public static class DataBank
{
	public const string DATA_PATH = "data/";
}
