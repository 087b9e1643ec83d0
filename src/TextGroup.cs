using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Several Texts (the object's own and those under it, e.g. a text and its shadow) that always
/// show the same message: a localisation term, formatted with the arguments when there are any.
/// A string that is not a term is shown as it is.
/// </summary>
public class TextGroup : MonoBehaviour
{
	public void SetText(string term, params object[] args)
	{
		string shown = UnitySolnoroButton.Localized(term);
		if (args != null && args.Length > 0)
		{
			shown = string.Format(shown, args);
		}
		Text[] texts = GetComponentsInChildren<Text>(true);
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].text = shown;
		}
	}
}
