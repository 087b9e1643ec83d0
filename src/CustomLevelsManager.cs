/*
 * Serves the custom-level menus from LevelServer's level records: queries filter and sort the
 * records, turn them into UGCItem values and answer in pages of 20, while votes, favorites, plays
 * and daily dates are written back to the record of the current item. Each answer is queued in
 * pending as a closure, and LateUpdate runs the queue once a frame, so LateUpdate must be called
 * every frame for any callback to fire. Previews of the page just sent are loaded one per frame
 * and cached by level id. StartLevel sets currentItem, which later SetVote, SetFavorite,
 * FinishLevel and the other record updates act on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using OnlineService;
using UnityEngine;

/// <summary>
/// Shared custom levels: publishing, searching, downloading, playing and rating them through the
/// level service. Results reach their callbacks from LateUpdate, one frame after the request, as
/// the menus set their waiting state after asking. Downloads go to CustomLevels/<id> under the
/// persistent data path.
/// </summary>
public sealed class CustomLevelsManager
{
	private const int pageSize = 20;
	private const string dateFormat = "M/d/yyyy";

	/// <summary>
	/// Callbacks waiting for the next LateUpdate, in the order the requests were made.
	/// </summary>
	private List<Action> pending = new List<Action>();
	/// <summary>
	/// Items of the page last sent that still need a preview; a new page clears what is left of the
	/// previous one.
	/// </summary>
	private Queue<UGCItem> previewQueue = new Queue<UGCItem>();
	private OnItemPreview previewCallback;
	/// <summary>
	/// Preview textures by level id, kept across queries; Upload drops the entry of the level it
	/// republishes so the new screenshot is loaded.
	/// </summary>
	private Dictionary<ulong, Texture> previews = new Dictionary<ulong, Texture>();

	/// <summary>
	/// Every result of the last paged query, with lastPage the index of the page last sent;
	/// TryNextPage walks on from them.
	/// </summary>
	private List<UGCItem> lastResults = new List<UGCItem>();
	private int lastPage;

	/// <summary>
	/// The level being played or edited; every server record update is applied to the level with
	/// this item's id.
	/// </summary>
	private UGCItem currentItem;
	/// <summary>
	/// Null when no screenshot is waiting.
	/// </summary>
	private string screenshotPath;

	private static string UserName
	{
		get { return PigEatBallGame.Platform.UserName; }
	}

	private static string DownloadFolder(ulong id)
	{
		return Path.Combine(Application.persistentDataPath, "CustomLevels", id.ToString());
	}

	/// <summary>
	/// Items built from server records carry a code, so an item without one, such as a locally
	/// built level, is never written back to the service.
	/// </summary>
	private static bool FromServer(UGCItem item)
	{
		return !string.IsNullOrEmpty(item.code);
	}

	/// <summary>
	/// Each entry is "key:value", e.g. "3:5" sets to[3] = 5; a later entry with the same key
	/// overwrites the earlier one.
	/// </summary>
	private static void ReadCounts(List<string> from, Dictionary<int, int> to)
	{
		foreach (string s in from)
		{
			string[] kv = s.Split(':');
			to[int.Parse(kv[0])] = int.Parse(kv[1]);
		}
	}

	private static void WriteCounts(Dictionary<int, int> from, List<string> to)
	{
		to.Clear();
		foreach (KeyValuePair<int, int> kv in from)
		{
			to.Add(kv.Key + ":" + kv.Value);
		}
	}

	private static UGCItem MakeItem(LevelRecord level)
	{
		UGCItem item = new UGCItem(level.title, level.id, level.filename);
		item.code = level.code;
		item.description = level.description;
		item.ownerName = level.owner;
		item.daily = level.daily;
		item.multiplayer = level.multiplayer;
		item.world = level.world;
		item.goal = level.goal;
		item.goldTime = level.goldTime;
		item.silverTime = level.silverTime;
		ReadCounts(level.objCounts, item.objCounts);
		ReadCounts(level.ballCounts, item.ballCounts);
		ReadCounts(level.disguiseCounts, item.disguiseCounts);
		ReadCounts(level.powerupCounts, item.powerupCounts);
		int votes = level.votesUp.Count + level.votesDown.Count;
		// Stars scale the share of up votes to 0–5, e.g. 3 up and 1 down give 5 × 3 / 4 = 3.75; a
		// level with no votes gets 0.
		item.stars = votes == 0 ? 0f : 5f * level.votesUp.Count / votes;
		item.path = DownloadFolder(level.id);
		// Downloaded only when the level file itself is in the download folder, not just the
		// folder.
		item.downloaded = File.Exists(Path.Combine(item.path, level.filename));
		return item;
	}

	private static bool SameFile(string a, string b)
	{
		return string.Equals(Path.GetFileNameWithoutExtension(a), Path.GetFileNameWithoutExtension(b), StringComparison.OrdinalIgnoreCase);
	}

	private static bool ParseDate(string dateText, out DateTime date)
	{
		return DateTime.TryParseExact(dateText, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
	}

	private void Reply(OnQueryResults callback, List<UGCItem> items)
	{
		UGCItem[] result = items.ToArray();
		// The array is taken now, so later changes to the list do not reach the callback.
		pending.Add(() => callback(new QueryResponse(true), result));
	}

	private void ReplyError(OnQueryResults callback, string error)
	{
		QueryResponse response = new QueryResponse(false);
		response.error = error;
		pending.Add(() => callback(response, new UGCItem[0]));
	}

	/// <summary>
	/// Answers with the first page of results and queues their previews.
	/// </summary>
	private void ReplyPage(OnQueryResults callback, OnItemPreview preview, List<LevelRecord> levels)
	{
		lastResults.Clear();
		foreach (LevelRecord level in levels)
		{
			lastResults.Add(MakeItem(level));
		}
		lastPage = 0;
		SendPage(callback, preview);
	}

	private void SendPage(OnQueryResults callback, OnItemPreview preview)
	{
		int start = lastPage * pageSize;
		// With 45 results, page 0 holds 0–19, page 1 holds 20–39 and page 2 the last 5; an empty
		// result list gives an empty first page.
		List<UGCItem> page = lastResults.GetRange(start, Math.Min(pageSize, lastResults.Count - start));
		previewQueue.Clear();
		previewCallback = preview;
		// Without a preview callback nothing is queued, so LateUpdate never calls a null
		// previewCallback for this page.
		if (preview != null)
		{
			foreach (UGCItem item in page)
			{
				previewQueue.Enqueue(item);
			}
		}
		Reply(callback, page);
	}

	public void QueryAll(OnQueryResults callback, OnItemPreview preview, bool adventure, bool party, bool featured, bool favorites, bool downloaded, bool subscribed, string search, int sort)
	{
		List<LevelRecord> levels = LevelServer.GetLevels();
		string text = (search ?? string.Empty).ToLowerInvariant();
		// The mode filter applies only when exactly one of adventure and party is set: adventure
		// alone drops multiplayer levels, party alone keeps only them. The title test is a
		// case-insensitive substring match, and an empty search keeps every title.
		levels.RemoveAll(l =>
			(adventure != party && l.multiplayer != party) ||
			(featured && !l.featured) ||
			(favorites && !l.favorites.Contains(UserName)) ||
			(subscribed && !l.subscribers.Contains(UserName)) ||
			(downloaded && !File.Exists(Path.Combine(DownloadFolder(l.id), l.filename))) ||
			!l.title.ToLowerInvariant().Contains(text));
		// Sort choices, in dropdown order: votes, newest, subscriptions.
		if (sort == 0)
		{
			// Net votes, highest first; any sort value other than 0, 1 or 2 keeps the service's
			// order.
			levels.Sort((a, b) => (b.votesUp.Count - b.votesDown.Count).CompareTo(a.votesUp.Count - a.votesDown.Count));
		}
		else if (sort == 1)
		{
			levels.Sort((a, b) => b.published.CompareTo(a.published));
		}
		else if (sort == 2)
		{
			levels.Sort((a, b) => b.subscribers.Count.CompareTo(a.subscribers.Count));
		}
		ReplyPage(callback, preview, levels);
	}

	/// <summary>
	/// Sends the next page of the last query; false when there is none. The filters are those of the
	/// query already run.
	/// </summary>
	public bool TryNextPage(OnQueryResults callback, OnItemPreview preview, bool adventure, bool party, bool featured, bool favorites, bool downloaded, bool subscribed, string search, int sort)
	{
		// Paging only moves through lastResults, so these filter arguments have no effect here.
		return TryNextPage(callback, preview, false);
	}

	public bool TryNextPage(OnQueryResults callback, OnItemPreview preview, bool unused)
	{
		// False when the next page would start at or past the end, e.g. at lastPage 2 with 45
		// results, since 3 × 20 >= 45.
		if ((lastPage + 1) * pageSize >= lastResults.Count)
		{
			return false;
		}
		lastPage++;
		SendPage(callback, preview);
		return true;
	}

	public void QueryId(OnQueryResults callback, OnItemPreview preview, string code)
	{
		List<LevelRecord> levels = LevelServer.GetLevels();
		// Codes match after trimming and ignoring case, so " abc " finds a level with code "ABC".
		levels.RemoveAll(l => !string.Equals(l.code, (code ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
		ReplyPage(callback, preview, levels);
	}

	/// <summary>
	/// The best voted levels, best first.
	/// </summary>
	public void QueryTop(OnQueryResults callback, int count)
	{
		List<LevelRecord> levels = LevelServer.GetLevels();
		levels.Sort((a, b) => (b.votesUp.Count - b.votesDown.Count).CompareTo(a.votesUp.Count - a.votesDown.Count));
		List<UGCItem> items = new List<UGCItem>();
		// A count of zero or less answers with an empty list.
		for (int i = 0; i < levels.Count && i < count; i++)
		{
			items.Add(MakeItem(levels[i]));
		}
		Reply(callback, items);
	}

	/// <summary>
	/// The levels of a saved run or playlist, in the order of their ids; ids no longer on the
	/// service are left out.
	/// </summary>
	public void GetOldTop(OnQueryResults callback, ulong[] ids)
	{
		List<LevelRecord> levels = LevelServer.GetLevels();
		List<UGCItem> items = new List<UGCItem>();
		foreach (ulong id in ids)
		{
			LevelRecord level = levels.Find(l => l.id == id);
			if (level != null)
			{
				items.Add(MakeItem(level));
			}
		}
		Reply(callback, items);
	}

	public void QueryDailyRange(OnQueryResults callback, OnItemPreview preview, string from, string to)
	{
		DateTime start, end;
		// Both dates must be in M/d/yyyy, as in "3/7/2024"; otherwise the callback gets the error
		// key and no items.
		if (!ParseDate(from, out start) || !ParseDate(to, out end))
		{
			ReplyError(callback, "Menu_Text_BadDate");
			return;
		}
		List<LevelRecord> levels = LevelServer.GetLevels();
		levels.RemoveAll(l =>
		{
			DateTime d;
			// The range is inclusive at both ends, and a level whose daily text does not parse is
			// dropped.
			return !ParseDate(l.daily, out d) || d < start || d > end;
		});
		levels.Sort((a, b) =>
		{
			DateTime da, db;
			ParseDate(a.daily, out da);
			ParseDate(b.daily, out db);
			return da.CompareTo(db);
		});
		ReplyPage(callback, preview, levels);
	}

	public void QueryAllUnused(OnQueryResults callback, OnItemPreview preview)
	{
		List<LevelRecord> levels = LevelServer.GetLevels();
		// Only levels never given a daily date are kept.
		levels.RemoveAll(l => !string.IsNullOrEmpty(l.daily));
		ReplyPage(callback, preview, levels);
	}

	/// <summary>
	/// The first day from today on that has no level of the day yet.
	/// </summary>
	public void QueryNextEmptyDaily(OnDataResult callback)
	{
		string result = NextEmptyDaily();
		pending.Add(() => callback(result));
	}

	private string NextEmptyDaily()
	{
		HashSet<string> used = new HashSet<string>();
		foreach (LevelRecord level in LevelServer.GetLevels())
		{
			used.Add(level.daily);
		}
		DateTime date = GetDate();
		// Starts from today's UTC date and steps one day at a time until a date no level uses.
		while (used.Contains(date.ToString(dateFormat, CultureInfo.InvariantCulture)))
		{
			date = date.AddDays(1);
		}
		return date.ToString(dateFormat, CultureInfo.InvariantCulture);
	}

	public DateTime GetDate()
	{
		return DateTime.UtcNow.Date;
	}

	public void GetLevelOfTheDay(OnQueryResults callback)
	{
		string today = GetDate().ToString(dateFormat, CultureInfo.InvariantCulture);
		LevelRecord level = LevelServer.GetLevels().Find(l => l.daily == today);
		ReplyPlayable(callback, level);
	}

	public void GetQuickPlayLevel(OnQueryResults callback)
	{
		List<LevelRecord> levels = LevelServer.GetLevels();
		ReplyPlayable(callback, levels.Count == 0 ? null : levels[UnityEngine.Random.Range(0, levels.Count)]);
	}

	private void ReplyPlayable(OnQueryResults callback, LevelRecord level)
	{
		// A null level gives a default item that is not downloaded, so both no level and a failed
		// download end in the Menu_Text_NoLevels error.
		UGCItem item = level == null ? default(UGCItem) : Fetch(MakeItem(level));
		if (!item.downloaded)
		{
			ReplyError(callback, "Menu_Text_NoLevels");
			return;
		}
		Reply(callback, new List<UGCItem> { item });
	}

	private static UGCItem Fetch(UGCItem item)
	{
		// Downloads only when the file is missing, and trusts the file check rather than the
		// download's result alone.
		if (!item.downloaded && LevelServer.Download(item.id, item.path))
		{
			item.downloaded = File.Exists(Path.Combine(item.path, item.filename));
		}
		return item;
	}

	public void DownloadItem(UGCItem item, OnDownloadComplete callback, object userData)
	{
		UGCItem fetched = Fetch(item);
		pending.Add(() => callback(fetched.downloaded, fetched));
	}

	/// <summary>
	/// The player's own published level with this file name, if any.
	/// </summary>
	private LevelRecord OwnLevel(string filename)
	{
		// Matches the file name without its extension and ignoring case, and only among levels
		// owned by the current user.
		return LevelServer.GetLevels().Find(l => l.owner == UserName && SameFile(l.filename, filename));
	}

	public bool ItemExists(string filename)
	{
		return OwnLevel(filename) != null;
	}

	public UGCItem GetItem(string filename)
	{
		LevelRecord level = OwnLevel(filename);
		return level == null ? default(UGCItem) : MakeItem(level);
	}

	/// <summary>
	/// Publishes the level file in folder, or updates the player's earlier upload of it. Its
	/// details come from the level data the editor saved; its preview is the editor screenshot.
	/// </summary>
	public void Upload(string title, string description, string notes, string folder, bool multiplayer, OnItemUpload callback)
	{
		string[] files = Directory.GetFiles(folder);
		if (files.Length == 0)
		{
			QueryResponse failed = new QueryResponse(false);
			failed.error = "Menu_Text_UploadFailed";
			pending.Add(() => callback(failed));
			return;
		}
		string filename = Path.GetFileName(files[0]);
		// Reusing the player's own record makes a second upload of the same file update it rather
		// than publish a new level.
		LevelRecord level = OwnLevel(filename) ?? new LevelRecord();
		// Object counts, world, goal and medal times come from the metadata SaveMetadata stored
		// for this file name, not from the uploaded file.
		UGCItem data = SolnoroLevelSearch.Instance.GetLevel(filename);
		level.title = title;
		level.description = description;
		level.notes = notes;
		level.owner = UserName;
		level.filename = filename;
		level.multiplayer = multiplayer;
		level.world = data.world;
		level.goal = data.goal;
		level.goldTime = data.goldTime;
		level.silverTime = data.silverTime;
		WriteCounts(data.objCounts, level.objCounts);
		WriteCounts(data.ballCounts, level.ballCounts);
		WriteCounts(data.disguiseCounts, level.disguiseCounts);
		WriteCounts(data.powerupCounts, level.powerupCounts);
		string preview = Path.Combine(MenuLoadLevel.LevelDir, Path.GetFileNameWithoutExtension(filename) + ".png");
		LevelServer.Publish(level, folder, preview);
		previews.Remove(level.id);
		pending.Add(() => callback(new QueryResponse(true)));
	}

	/// <summary>
	/// Starts a level as the first of a session: multiplayer progress and difficulty start over.
	/// </summary>
	public void StartLevelFirst(UGCItem item)
	{
		// Progress and difficulty are reset before the level starts; players are placed in the
		// clam after it has been set up.
		MidGame.GetPlayerProgressMP().Reset();
		MidGame.staticMidGame.Difficulty(1f);
		StartLevel(item);
		MidGame.SetAllPlayersInsideClam(null);
	}

	/// <summary>
	/// Loads the item's level file, from its download folder when it has one, and begins it.
	/// </summary>
	public void StartLevel(UGCItem item)
	{
		currentItem = item;
		string fullPath = null;
		// Without an existing download folder fullPath stays null and the file is looked up by
		// name alone.
		if (!string.IsNullOrEmpty(item.path) && Directory.Exists(item.path))
		{
			fullPath = Path.Combine(item.path, item.filename);
		}
		MidGame midGame = MidGame.staticMidGame;
		midGame.gameplayLevel = midGame.StartTestLevelFromFile(midGame.gameplayLevel, item.filename, item.title, fullPath);
		// The play count is raised only when the level actually started.
		if (midGame.gameplayLevel != null)
		{
			midGame.BeginFirstLevelFile(midGame.gameplayLevel, string.Empty, null);
			UpdateServerLevel(l => l.plays++);
		}
	}

	public void FinishLevel()
	{
		UpdateServerLevel(l => l.completions++);
	}

	private void UpdateServerLevel(Action<LevelRecord> change)
	{
		if (!FromServer(currentItem))
		{
			return;
		}
		// The record is read fresh from the service, changed and saved, so a level no longer on
		// the service is silently skipped.
		LevelRecord level = LevelServer.GetLevel(currentItem.id);
		if (level != null)
		{
			change(level);
			LevelServer.SaveLevel(level);
		}
	}

	private static void SetMember(List<string> list, bool value)
	{
		// Removing first means a repeated call leaves the name in the list once, and false takes
		// it out.
		list.Remove(UserName);
		if (value)
		{
			list.Add(UserName);
		}
	}

	public void SetVote(bool up)
	{
		UpdateServerLevel(l =>
		{
			// An up vote puts the user in votesUp and out of votesDown, and a down vote the other
			// way round.
			SetMember(l.votesUp, up);
			SetMember(l.votesDown, !up);
		});
	}

	public void SetFavorite(bool value)
	{
		UpdateServerLevel(l => SetMember(l.favorites, value));
	}

	public void SetSubscribed(bool value)
	{
		UpdateServerLevel(l => SetMember(l.subscribers, value));
	}

	public void SetFeatured(bool value)
	{
		UpdateServerLevel(l => l.featured = value);
	}

	/// <summary>
	/// Makes the current level the level of the first day that has none yet.
	/// </summary>
	public void SetDaily()
	{
		SetDaily(NextEmptyDaily());
	}

	public void SetDaily(string date)
	{
		UpdateServerLevel(l => l.daily = date);
		// The local item takes the date even when the record was not updated.
		currentItem.daily = date;
	}

	public UGCItem GetCurrentLevel()
	{
		return currentItem;
	}

	public void SetCurrentLevel(UGCItem item)
	{
		currentItem = item;
	}

	/// <summary>
	/// Saves the next drawn frame as a PNG at path (taken in LateUpdate, after the frame is drawn).
	/// </summary>
	public void TakeScreenshot(string path)
	{
		screenshotPath = path;
	}

	/// <summary>
	/// Runs once a frame: answers the requests of the last frame, then loads one preview.
	/// </summary>
	public void LateUpdate()
	{
		if (screenshotPath != null)
		{
			Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
			shot.Apply();
			File.WriteAllBytes(screenshotPath, shot.EncodeToPNG());
			screenshotPath = null;
		}

		// The list is swapped out before the callbacks run, so a request made inside a callback is
		// answered on the next frame and the list is not changed while it is being walked.
		List<Action> ready = pending;
		pending = new List<Action>();
		foreach (Action action in ready)
		{
			action();
		}

		// Only one preview is loaded per frame, spreading the texture work over the frames.
		if (previewQueue.Count > 0)
		{
			UGCItem item = previewQueue.Dequeue();
			Texture tex;
			if (!previews.TryGetValue(item.id, out tex))
			{
				byte[] png = LevelServer.GetPreview(item.id);
				if (png != null)
				{
					Texture2D loaded = new Texture2D(2, 2);
					loaded.LoadImage(png);
					tex = loaded;
					previews[item.id] = tex;
				}
			}
			item.preview = tex;
			// A level with no preview on the service reports false with a null texture.
			previewCallback(tex != null, item);
		}
	}
}
