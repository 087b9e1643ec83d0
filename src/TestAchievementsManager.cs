/*
 * Unlocked achievements live in a set that Init clears and refills from the stored "achievements"
 * file. Unlock adds one and, only when it is new, rewrites the whole set as XML and saves it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Achievements kept on this machine in the "achievements" file of the save storage instead of a
/// platform service. Each unlock is written at once.
/// </summary>
public sealed class TestAchievementsManager : AchievementsManager
{
	private const string fileName = "achievements";

	private HashSet<AchievementName> unlocked = new HashSet<AchievementName>();

	public override void Init()
	{
		// Cleared first, so a repeated Init keeps only what the file holds.
		unlocked.Clear();
		PigEatBallGame.Storage.Load(-1, fileName, OnAchievementsLoaded);
	}

	private void OnAchievementsLoaded(byte[] data, object param)
	{
		// A missing or empty file leaves the set empty, so nothing counts as unlocked.
		if (data == null || data.Length == 0)
		{
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(new MemoryStream(data));
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			AchievementName achievement;
			// Names that do not parse as an AchievementName are skipped, and the rest of the file
			// still loads.
			if (System.Enum.TryParse(node.Attributes["name"].Value, out achievement))
			{
				unlocked.Add(achievement);
			}
		}
	}

	public override bool IsUnlocked(AchievementName achievement)
	{
		return unlocked.Contains(achievement);
	}

	public override void Unlock(AchievementName achievement)
	{
		// Add returns false for an achievement already held, so a repeated unlock writes nothing.
		if (!unlocked.Add(achievement))
		{
			return;
		}
		Debug.Log("Achievement unlocked: " + achievement);
		MemoryStream stream = new MemoryStream();
		XmlWriter writer = XmlWriter.Create(stream);
		// The file lists every unlocked achievement, not just the new one, as achievement elements
		// with a name attribute under one achievements root.
		writer.WriteStartElement("achievements");
		foreach (AchievementName a in unlocked)
		{
			writer.WriteStartElement("achievement");
			writer.WriteAttributeString("name", a.ToString());
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
		writer.Flush();
		writer.Close();
		PigEatBallGame.Storage.Save(-1, fileName, stream.ToArray());
	}
}
