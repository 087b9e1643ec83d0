using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level row of the level lists: shows the item's title, owner, code, preview and rating, and
/// its play type (0 play, 1 download, 2 add to playlist, 3 download again after a failure, 4
/// downloading) as the matching child of "PlayType". Parts are the children "Name", "Owner", "Id"
/// (Text), "Image" (RawImage) and "Rating", whose first n children show n stars.
/// </summary>
public class UnityPigGameButtonCustomLevel : UnityPigGameButtonScroll
{
	public UGCItem item;
	private int playType;

	public void setName(string title)
	{
		SetChildText("Name", title);
	}

	public void setOwner(string owner)
	{
		SetChildText("Owner", owner);
	}

	public void setId(string id)
	{
		SetChildText("Id", id);
	}

	private void SetChildText(string childName, string shown)
	{
		Transform child = transform.Find(childName);
		if (child != null && child.GetComponent<Text>() != null)
		{
			child.GetComponent<Text>().text = shown ?? string.Empty;
		}
	}

	public void SetImage(Texture preview)
	{
		Transform child = transform.Find("Image");
		if (child != null && child.GetComponent<RawImage>() != null)
		{
			child.GetComponent<RawImage>().texture = preview;
		}
	}

	public void SetRating(int stars)
	{
		Transform rating = transform.Find("Rating");
		if (rating == null)
		{
			return;
		}
		for (int i = 0; i < rating.childCount; i++)
		{
			rating.GetChild(i).gameObject.SetActive(i < stars);
		}
	}

	public void SetRatingEnabled(bool show)
	{
		Transform rating = transform.Find("Rating");
		if (rating != null)
		{
			rating.gameObject.SetActive(show);
		}
	}

	public void SetPlayType(int newPlayType)
	{
		playType = newPlayType;
		Transform types = transform.Find("PlayType");
		if (types == null)
		{
			return;
		}
		for (int i = 0; i < types.childCount; i++)
		{
			types.GetChild(i).gameObject.SetActive(i == playType);
		}
	}

	public int GetPlayType()
	{
		return playType;
	}
}
