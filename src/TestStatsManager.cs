/*
 * Stat values live in a dictionary keyed by event, which Init clears and refills from the stored
 * "stats" file. GetStat and SetStat touch only that dictionary. StoreStats writes the whole
 * dictionary as XML. Values are written and read in the invariant culture, so 2.5 is stored as
 * "2.5" on every locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Stats kept on this machine in the "stats" file of the save storage instead of a platform
/// service.
/// </summary>
public sealed class TestStatsManager : StatsManager
{
	private const string fileName = "stats";

	private Dictionary<EventName, float> stats = new Dictionary<EventName, float>();

	public override void Init()
	{
		stats.Clear();
		PigEatBallGame.Storage.Load(-1, fileName, OnStatsLoaded);
	}

	private void OnStatsLoaded(byte[] data, object param)
	{
		// A missing or empty file leaves the dictionary empty, so every stat reads 0.
		if (data == null || data.Length == 0)
		{
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(new MemoryStream(data));
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			EventName stat;
			if (System.Enum.TryParse(node.Attributes["name"].Value, out stat))
			{
				// A name that appears twice in the file keeps the later value.
				stats[stat] = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
			}
		}
	}

	public override void StoreStats()
	{
		MemoryStream stream = new MemoryStream();
		XmlWriter writer = XmlWriter.Create(stream);
		writer.WriteStartElement("stats");
		foreach (KeyValuePair<EventName, float> kv in stats)
		{
			writer.WriteStartElement("stat");
			writer.WriteAttributeString("name", kv.Key.ToString());
			writer.WriteAttributeString("value", kv.Value.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
		writer.Flush();
		writer.Close();
		PigEatBallGame.Storage.Save(-1, fileName, stream.ToArray());
	}

	public override float GetStat(EventName stat)
	{
		float value;
		// TryGetValue leaves value at 0 for a stat never loaded or set.
		stats.TryGetValue(stat, out value);
		return value;
	}

	public override void SetStat(EventName stat, float value)
	{
		// This changes memory only; the value is lost unless StoreStats runs afterwards.
		stats[stat] = value;
	}
}
