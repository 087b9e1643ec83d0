using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Named draw rectangles of the main sprite sheet, read from a text asset of the main bundle:
/// &lt;DrawData&gt;&lt;Draw name="..." x="" y="" width="" height="" originX="" originY=""/&gt;...
/// A bundle without the asset leaves the table empty.
/// </summary>
public static class ResourceData
{
	public static Dictionary<string, DrawData> drawData = new Dictionary<string, DrawData>();

	public static void parseFile(string assetName)
	{
		TextAsset asset = PigEatBallGame.mainBundle.LoadAsset<TextAsset>(assetName);
		if (asset == null)
		{
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(asset.text);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			if (node.Attributes == null || node.Attributes["name"] == null)
			{
				continue;
			}
			DrawData data = new DrawData();
			data.drawSource = new Rectangle(Int(node, "x"), Int(node, "y"), Int(node, "width"), Int(node, "height"));
			data.Origin = new Vec2(Float(node, "originX"), Float(node, "originY"));
			data.imageId = PigGameBase.mainSpriteImage;
			drawData[node.Attributes["name"].Value] = data;
		}
	}

	private static int Int(XmlNode node, string name)
	{
		return node.Attributes[name] == null ? 0 : int.Parse(node.Attributes[name].Value, CultureInfo.InvariantCulture);
	}

	private static float Float(XmlNode node, string name)
	{
		return node.Attributes[name] == null ? 0f : float.Parse(node.Attributes[name].Value, CultureInfo.InvariantCulture);
	}
}
