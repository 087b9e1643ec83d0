using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Input field of the menus that run on game time: the menu calls ForceUpdate every frame to
/// bring the shown label up to date, as the field does not update itself on real frames. The
/// label is textComponent, else the first Text under the field.
/// </summary>
public class SolnoroInputField : InputField
{
	public void ForceUpdate()
	{
		if (textComponent == null)
		{
			textComponent = GetComponentInChildren<Text>(true);
		}
		if (textComponent != null && textComponent.text != text)
		{
			textComponent.text = text;
		}
	}
}
