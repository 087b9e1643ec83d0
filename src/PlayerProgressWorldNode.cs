/*
 * Holds one world-map node's id and unlocked flag, writing them as two attributes on an element
 * the caller has opened and reading them back by the same names on load.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public sealed class PlayerProgressWorldNode
{
	public void SaveGameData(XmlWriter writer)
	{
		try
		{
			writer.WriteAttributeString("levelName_id", this.levelName_id);
			writer.WriteAttributeString("unlockedNode", this.unlockedNode.ToString());
		}
		catch (IOException exception)
		{
			UnityEngine.Debug.LogException(exception);
		}
	}

	public void LoadGameData(XmlNode gameData)
	{
		this.levelName_id = gameData.Attributes["levelName_id"].Value;
		this.unlockedNode = bool.Parse(gameData.Attributes["unlockedNode"].Value);
	}

	public string levelName_id = string.Empty;

	public bool unlockedNode;
}
