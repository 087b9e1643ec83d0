/*
 * Builds an in-memory catalogue of official levels from an XML list and a preview asset bundle,
 * then answers filtered, searched and sorted queries over it through callbacks. The constructor
 * fills the level list, attaches bundled previews and builds two title maps keyed by level file; a
 * localization-change handler keeps the translated map current. UpdateLevel and SaveLevelsData
 * write the list back in the same XML shape the constructor reads. GetLevelPreviews queues items,
 * and later Update calls drain that queue and report each one to the stored callback.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Globalization;

public sealed class SolnoroLevelSearch
{
	static SolnoroLevelSearch instance;

	/// <summary>
	/// Master list of every known level, in load order; each item's numeric id is its position in
	/// the XML file.
	/// </summary>
	List<UGCItem> levels = new List<UGCItem>();
	/// <summary>
	/// Scratch list shared by both query methods; it is cleared at the start of each query and only
	/// a copy is handed to the callback.
	/// </summary>
	List<UGCItem> results = new List<UGCItem>();

	/// <summary>
	/// Level file name mapped to its localization term, "MP_LEVEL_TITLE_" plus that file name.
	/// </summary>
	Dictionary<string, string> titles = new Dictionary<string, string>();

	/// <summary>
	/// Level file name mapped to the translated text of its term; OnLocalize refreshes it when the
	/// language changes.
	/// </summary>
	Dictionary<string, string> titlesLocal = new Dictionary<string, string>();

	OnItemPreview previewCallback;
	/// <summary>
	/// Previews loaded from disk by Update, cached by file name so each image file is decoded only
	/// once.
	/// </summary>
	Dictionary<string, Texture> previews = new Dictionary<string, Texture>();

	public AssetBundle previewsBundle;
	Queue<UGCItem> previewLoadQueue = new Queue<UGCItem>();

	public SolnoroLevelSearch()
	{
		XmlDocument doc = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched while parsing.
		doc.XmlResolver = null;

		// A loose officialLevels.xml beside the game takes precedence over the copy in the main
		// bundle.
		if (File.Exists("officialLevels.xml"))
			doc.Load("officialLevels.xml");
		else doc.LoadXml(PigEatBallGame.mainBundle.LoadAsset<TextAsset>("officialLevels").text);

		var bytes = File.ReadAllBytes(Path.Combine(PigEatBallGame.assetBundlePath, "previews"));
		previewsBundle = AssetBundle.LoadFromMemory(bytes);

		var node = doc.DocumentElement;
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			var child = node.ChildNodes[i];

			// Missing name or file attributes throw here, since the attribute indexer returns
			// null.
			UGCItem item = new UGCItem(child.Attributes["name"].Value, (ulong)i, child.Attributes["file"].Value);
			item.code = string.Empty;
			if (child.Attributes["multiplayer"] != null) item.multiplayer = bool.Parse(child.Attributes["multiplayer"].Value);
			if (child.Attributes["world"] != null) item.world = int.Parse(child.Attributes["world"].Value);
			if (child.Attributes["goal"] != null) item.goal = int.Parse(child.Attributes["goal"].Value);
			if (child.Attributes["goldTime"] != null) item.goldTime = MidGame.ParseFloat(child.Attributes["goldTime"].Value);
			if (child.Attributes["silverTime"] != null) item.silverTime = MidGame.ParseFloat(child.Attributes["silverTime"].Value);

			for (int j = 0; j < child.ChildNodes.Count; j++)
			{
				var counts = child.ChildNodes[j];
				if (counts.Name == "objCounts")
				{
					// Attribute names carry a one-character prefix before the numeric key, so
					// "o12"="3" becomes key 12 with count 3, the same form SaveLevelsData writes;
					// a repeated key makes Add throw.
					for (int k = 0; k < counts.Attributes.Count; k++)
					{
						item.objCounts.Add(
							int.Parse(counts.Attributes[k].Name.Substring(1)),
							int.Parse(counts.Attributes[k].Value));
					}
				}
				else if (counts.Name == "ballCounts")
				{
					for (int k = 0; k < counts.Attributes.Count; k++)
					{
						item.ballCounts.Add(
							int.Parse(counts.Attributes[k].Name.Substring(1)),
							int.Parse(counts.Attributes[k].Value));
					}
				}
				else if (counts.Name == "disguiseCounts")
				{
					for (int k = 0; k < counts.Attributes.Count; k++)
					{
						item.disguiseCounts.Add(
							int.Parse(counts.Attributes[k].Name.Substring(1)),
							int.Parse(counts.Attributes[k].Value));
					}
				}
				else if (counts.Name == "powerupCounts")
				{
					for (int k = 0; k < counts.Attributes.Count; k++)
					{
						item.powerupCounts.Add(
							int.Parse(counts.Attributes[k].Name.Substring(1)),
							int.Parse(counts.Attributes[k].Value));
					}
				}
			}

			item.downloaded = true;

			levels.Add(item);
		}

		// The titles list is read only from the bundle, and its file keys must be unique or the
		// Add below throws.
		doc.LoadXml(PigEatBallGame.mainBundle.LoadAsset<TextAsset>("officialLevelsTitles").text);

		node = doc.DocumentElement;
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			var child = node.ChildNodes[i];

			string key = child.Attributes["file"].Value;
			titles.Add(key, "MP_LEVEL_TITLE_" + child.Attributes["file"].Value);
			titlesLocal.Add(key, I2.Loc.ScriptLocalization.Get(titles[key]));

			// Only the first level with an exactly matching file name gets the bundled preview;
			// the entry is read, changed and stored back into the list.
			for (int j = 0; j < levels.Count; j++)
			{
				if (levels[j].filename == key)
				{
					var lev = levels[j];
					lev.preview = previewsBundle.LoadAsset<Texture>(lev.filename);
					levels[j] = lev;
					break;
				}
			}
		}

		// Registered once here; the finalizer removes the handler again.
		I2.Loc.LocalizationManager.OnLocalizeEvent += OnLocalize;
	}

	public static SolnoroLevelSearch Instance
	{
		get
		{
			// The first access runs the whole constructor, including file, XML and asset-bundle
			// loading.
			if (instance == null)
				instance = new SolnoroLevelSearch();

			return instance;
		}
	}

	~SolnoroLevelSearch()
	{
		I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLocalize;
	}

	void OnLocalize()
	{
		foreach (var kv in titles)
			titlesLocal[kv.Key] = I2.Loc.ScriptLocalization.Get(titles[kv.Key]);
	}

	/// <summary>
	/// Serializes every level to XML in memory and saves it as "officialLevels". Times use the
	/// invariant culture so the decimal point is culture-independent, and bools are written as
	/// "True"/"False", which bool.Parse accepts. The code field and numeric id are not written, so
	/// on reload ids come from each level's position.
	/// </summary>
	public void SaveLevelsData()
	{
		MemoryStream stream = new MemoryStream();
		XmlWriter writer = XmlWriter.Create(stream);
		writer.WriteStartElement("Levels");

		for (int i = 0; i < levels.Count; i++)
		{
			writer.WriteStartElement("Level");
			writer.WriteAttributeString("name", levels[i].title);
			writer.WriteAttributeString("file", levels[i].filename);
			writer.WriteAttributeString("multiplayer", levels[i].multiplayer.ToString());
			writer.WriteAttributeString("world", levels[i].world.ToString());
			writer.WriteAttributeString("goal", levels[i].goal.ToString());

			writer.WriteAttributeString("goldTime", levels[i].goldTime.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("silverTime", levels[i].silverTime.ToString(CultureInfo.InvariantCulture));

			writer.WriteStartElement("objCounts");
			foreach (var kv in levels[i].objCounts)
				writer.WriteAttributeString("o" + kv.Key.ToString(), kv.Value.ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("ballCounts");
			foreach (var kv in levels[i].ballCounts)
				writer.WriteAttributeString("o" + kv.Key.ToString(), kv.Value.ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("disguiseCounts");
			foreach (var kv in levels[i].disguiseCounts)
				writer.WriteAttributeString("o" + kv.Key.ToString(), kv.Value.ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("powerupCounts");
			foreach (var kv in levels[i].powerupCounts)
				writer.WriteAttributeString("o" + kv.Key.ToString(), kv.Value.ToString());
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		writer.WriteEndElement();

		writer.Flush();
		writer.Close();

		PigEatBallGame.Storage.Save(-1, "officialLevels", stream.ToArray(), null, null);
	}

	/// <summary>
	/// Logs the total, the multiplayer count and how many levels fall in each world and each goal
	/// value.
	/// </summary>
	public void LogInfo()
	{
		Debug.Log("levels.Count " + this.levels.Count);
		int multCount = 0;
		Dictionary<int, int> worlds = new Dictionary<int, int>();
		Dictionary<int, int> goals = new Dictionary<int, int>();
		for (int i = 0; i < this.levels.Count; i++)
		{
			if (this.levels[i].multiplayer) multCount++;

			if (!worlds.ContainsKey(this.levels[i].world)) worlds.Add(this.levels[i].world, 0);
			worlds[this.levels[i].world] = worlds[this.levels[i].world] + 1;

			if (!goals.ContainsKey(this.levels[i].goal)) goals.Add(this.levels[i].goal, 0);
			goals[this.levels[i].goal] = goals[this.levels[i].goal] + 1;
		}
		Debug.Log("multCount " + multCount);
		Debug.Log("worlds " + worlds.Count);
		foreach (KeyValuePair<int, int> kv in worlds)
			Debug.Log(kv.Key + " " + kv.Value);
		Debug.Log("goals " + goals.Count);
		foreach (KeyValuePair<int, int> kv in goals)
			Debug.Log(kv.Key + " " + kv.Value);
	}

	/// <summary>
	/// File names match regardless of case.
	/// </summary>
	public bool HasLevel(string filename)
	{
		for (int i = 0; i < this.levels.Count; i++)
			if (this.levels[i].filename.Equals(filename, System.StringComparison.OrdinalIgnoreCase))
				return true;
		return false;
	}

	public UGCItem GetLevel(string filename)
	{
		for (int i = 0; i < this.levels.Count; i++)
			if (this.levels[i].filename.Equals(filename, System.StringComparison.OrdinalIgnoreCase))
				return this.levels[i];
		// When no level matches, a placeholder is returned with the file name as both title and
		// file, id 0 and an empty code, so callers never get a missing result.
		return new UGCItem(filename, 0, filename) { code = string.Empty };
	}

	/// <summary>
	/// Unlike HasLevel, this match is case-sensitive, so "Level1" and "level1" are stored as two
	/// entries. Every exact match is replaced, and the full list is saved on each call.
	/// </summary>
	public void UpdateLevel(UGCItem level)
	{
		bool isPresent = false;
		for (int i = 0; i < levels.Count; i++)
		{
			if (levels[i].filename == level.filename)
			{
				levels[i] = level;
				isPresent = true;
			}
		}
		if (!isPresent) levels.Add(level);
		SaveLevelsData();
	}

	/// <summary>
	/// Option 0 (or any value not listed) leaves a criterion unfiltered. worldOpt 1 to 6 selects
	/// worlds 1, 4, 5, 7, 8 and 3; for example, worldOpt 3 passes only world 5. goalOpt 1 to 4
	/// selects goals 18, 19, 16 and 17, and goalOpt 5 keeps only levels with none of those four
	/// goals. With anyObject, one listed object key in objCounts is enough; otherwise every key
	/// must be present.
	/// </summary>
	public bool IsValid(UGCItem level, int playerOpt, int worldOpt, int goalOpt, List<int> objectRequ, bool anyObject)
	{
		if ((playerOpt == 1 && level.multiplayer) || (playerOpt == 2 && !level.multiplayer))
			return false;

		if ((worldOpt == 1 && level.world != 1) ||
			(worldOpt == 2 && level.world != 4) ||
			(worldOpt == 3 && level.world != 5) ||
			(worldOpt == 4 && level.world != 7) ||
			(worldOpt == 5 && level.world != 8) ||
			(worldOpt == 6 && level.world != 3))
			return false;

		if ((goalOpt == 1 && level.goal != 18) ||
			(goalOpt == 2 && level.goal != 19) ||
			(goalOpt == 3 && level.goal != 16) ||
			(goalOpt == 4 && level.goal != 17) ||
			(goalOpt == 5 && (level.goal == 18 || level.goal == 19 || level.goal == 16 || level.goal == 17)))
			return false;

		if (objectRequ.Count > 0)
		{
			if (anyObject)
			{
				bool valid = false;
				for (int j = 0; j < objectRequ.Count; j++)
				{
					if (level.objCounts.ContainsKey(objectRequ[j]))
					{ 
						valid = true;
						break;
					}
				}
				if (!valid) return false ;
			}
			else
			{
				for (int j = 0; j < objectRequ.Count; j++)
				{
					if (!level.objCounts.ContainsKey(objectRequ[j]))
						return false;
				}
			}
		}
		return true;
	}

	bool IsValid(UGCItem level, bool findAdventure, bool findParty, bool world1, bool world2, bool world3, bool world4, bool world5)
	{
		if ((findAdventure && level.multiplayer) || (findParty && !level.multiplayer))
			return false;

		// If no world flag is set, every world passes. Otherwise levels in worlds 1, 4, 5, 7 and 8
		// need their own flag, and levels in other worlds always pass; with only world2 set, a
		// world 3 level still passes.
		if (world1 || world2 || world3 || world4 || world5)
		{
			if ((level.world == 1 && !world1) ||
				(level.world == 4 && !world2) ||
				(level.world == 5 && !world3) ||
				(level.world == 7 && !world4) ||
				(level.world == 8 && !world5))
				return false;
		}

		return true;
	}

	public void QueryAll(OnQueryResults callback, OnItemPreview previewCallback, bool findAdventure, bool findParty, bool world1, bool world2, bool world3, bool world4, bool world5, string searchText, int sort)
	{
		results.Clear();

		// Searching is a case-insensitive substring test, and an empty search text matches every
		// title.
		searchText = searchText.ToLower();

		for (int i = 0; i < levels.Count; i++)
		{
			if (IsValid(levels[i], findAdventure, findParty, world1, world2, world3, world4, world5))
			{
				if (levels[i].title.ToLower().Contains(searchText))
				{
					results.Add(levels[i]);
				}
			}
		}

		// Sort 0 orders by world and 1 by raw title; any other value keeps load order. List.Sort
		// is not stable, so levels in the same world can come back in any order.
		if (sort == 0)
		{
			results.Sort(delegate (UGCItem x, UGCItem y)
			{
				return x.world.CompareTo(y.world);
			});
		}
		else if (sort == 1)
		{
			results.Sort(delegate (UGCItem x, UGCItem y)
			{
				return x.title.CompareTo(y.title);
			});
		}

		callback.Invoke(new QueryResponse(true), results.ToArray());
	}

	public void QueryAllTitled(OnQueryResults callback, OnItemPreview previewCallback, bool findAdventure, bool findParty, bool world1, bool world2, bool world3, bool world4, bool world5, string searchText, int sort)
	{
		results.Clear();

		searchText = searchText.ToLower();

		for (int i = 0; i < levels.Count; i++)
		{
			// Only levels whose title is a key in the translated map are considered, and the
			// search runs on the translated text rather than the raw title.
			if (titlesLocal.ContainsKey(levels[i].title) &&
				IsValid(levels[i], findAdventure, findParty, world1, world2, world3, world4, world5))
			{
				if (titlesLocal[levels[i].title].ToLower().Contains(searchText))
				{
					results.Add(levels[i]);
				}
			}
		}

		if (sort == 0)
		{
			results.Sort(delegate (UGCItem x, UGCItem y)
			{
				return x.world.CompareTo(y.world);
			});
		}
		else if (sort == 1)
		{
			results.Sort(delegate (UGCItem x, UGCItem y)
			{
				return titlesLocal[x.title].CompareTo(titlesLocal[y.title]);
			});
		}

		// The returned titles are swapped for their localization terms, so the stored levels in
		// the master list keep their original titles.
		for (int i = 0; i < results.Count; i++)
		{
			var lev = results[i];
			lev.title = titles[lev.title];
			results[i] = lev;
		}
		callback.Invoke(new QueryResponse(true), results.ToArray());
	}

	/// <summary>
	/// Cached previews and missing files are reported and the loop moves on, but after one image is
	/// decoded from disk the loop stops, so each call does at most one disk load. The preview is
	/// set on the dequeued item that is passed to the callback.
	/// </summary>
	public void Update()
	{
		while (previewLoadQueue.Count > 0)
		{
			var item = previewLoadQueue.Dequeue();

			if (previews.ContainsKey(item.filename))
			{
				item.preview = previews[item.filename];
				previewCallback.Invoke(true, item);
				continue;
			}
			else
			{
				string path = Path.Combine(MenuLoadLevel.LevelDir, Path.ChangeExtension(item.filename, ".png"));

				if (File.Exists(path))
				{
					// The 2x2 size is only a starting point; LoadImage resizes the texture to the
					// image.
					var tex = new Texture2D(2, 2);
					tex.LoadImage(File.ReadAllBytes(path));
					item.preview = tex;
					previews.Add(item.filename, item.preview);
					previewCallback.Invoke(true, item);
					break;
				}
				else
				{
					previewCallback.Invoke(false, item);
				}

				continue;
			}
		}
	}

	/// <summary>
	/// Any queue left from an earlier request is dropped. The end index is exclusive, so start 0
	/// and end 4 queue items 0 to 3. The callback set here is the one Update uses for these items.
	/// </summary>
	public void GetLevelPreviews(List<UGCItem> items, int start, int end, OnItemPreview callback)
	{
		previewLoadQueue.Clear();
		for (int i = start; i < end; i++)
			previewLoadQueue.Enqueue(items[i]);
		previewCallback = callback;
	}
}
