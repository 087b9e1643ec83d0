using System;
using System.Collections.Generic;

/// <summary>
/// A multiplayer world of MenuMPWorlds: its name (a localisation term) and its levels.
/// </summary>
public sealed class MpWorld
{
	public string name;
	public List<UGCItem> levels = new List<UGCItem>();
}
