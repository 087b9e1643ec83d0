using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level as listed by the level searches: its metadata, where its files are and whether they
/// are on this machine. A value: the searches hand out copies (SolnoroLevelSearch and MenuMPWorlds
/// change the title of their copy), and two items are the same level when id and file name match.
/// </summary>
public struct UGCItem
{
	public string title;
	public ulong id;
	public string filename;
	public string code;
	public string description;
	public string ownerName;
	public string daily;
	// Folder holding the downloaded level file, or the file name for local levels.
	public string path;
	public Texture preview;
	public bool downloaded;
	public bool multiplayer;
	public int world;
	public int goal;
	public float goldTime;
	public float silverTime;
	public float stars;
	public Dictionary<int, int> objCounts = new Dictionary<int, int>();
	public Dictionary<int, int> ballCounts = new Dictionary<int, int>();
	public Dictionary<int, int> disguiseCounts = new Dictionary<int, int>();
	public Dictionary<int, int> powerupCounts = new Dictionary<int, int>();

	public UGCItem(string title, ulong id, string filename)
	{
		this.title = title;
		this.id = id;
		this.filename = filename;
		this.code = string.Empty;
		this.description = string.Empty;
		this.ownerName = string.Empty;
		this.daily = string.Empty;
	}

	public static bool operator ==(UGCItem a, UGCItem b)
	{
		return a.id == b.id && a.filename == b.filename;
	}

	public static bool operator !=(UGCItem a, UGCItem b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is UGCItem && this == (UGCItem)obj;
	}

	public override int GetHashCode()
	{
		return id.GetHashCode() ^ (filename == null ? 0 : filename.GetHashCode());
	}
}
