using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Makes an engine UI button (or toggle) run a menu's ButtonActioner. A click queues the actioner
/// on the menu, which runs it in its own update; OnActionNow runs it at once. The label is the
/// first Text under the button.
/// </summary>
public class UnitySolnoroButton : MonoBehaviour
{
	private Button uiButton;
	private Text label;
	private ButtonActioner actioner;
	private UnityPigMenu menu;
	private bool listening;
	// A negative index mutes the button; 76 is the menu buttons' usual sound.
	private int activateSoundIndex = 76;

	public Button button
	{
		get
		{
			if (uiButton == null)
			{
				uiButton = GetComponent<Button>();
			}
			return uiButton;
		}
	}

	/// <summary>
	/// The actioner gets the menu as its parent, so function actioners call back into it.
	/// </summary>
	public void Init(ButtonActioner newActioner, UnityPigMenu newMenu)
	{
		actioner = newActioner;
		menu = newMenu;
		actioner.setMenu(newMenu);

		if (!listening)
		{
			listening = true;
			if (button != null)
			{
				button.onClick.AddListener(OnAction);
			}
			Toggle toggle = GetComponent<Toggle>();
			if (toggle != null)
			{
				toggle.onValueChanged.AddListener(OnToggle);
			}
		}
	}

	public void SetActivateSound(int newSoundIndex)
	{
		activateSoundIndex = newSoundIndex;
	}

	private void OnToggle(bool isOn)
	{
		OnAction();
	}

	public void OnAction()
	{
		if (actioner == null)
		{
			return;
		}
		PlayActivateSound();
		menu.QueueActioner(actioner);
	}

	public void OnActionNow()
	{
		if (actioner == null)
		{
			return;
		}
		PlayActivateSound();
		actioner.activate();
	}

	private void PlayActivateSound()
	{
		if (activateSoundIndex >= 0 && MidGame.soundManager != null)
		{
			PigGameObj.PlaySound(activateSoundIndex);
		}
	}

	public void setName(string term)
	{
		SetLabel(Localized(term));
	}

	/// <summary>
	/// Each part is looked up as a term and shown after the first, as in GenericButton.
	/// </summary>
	public void setNameAppend(string term, params string[] otherTerms)
	{
		string shown = Localized(term);
		for (int i = 0; i < otherTerms.Length; i++)
		{
			shown += Localized(otherTerms[i]);
		}
		SetLabel(shown);
	}

	private void SetLabel(string shown)
	{
		if (label == null)
		{
			label = GetComponentInChildren<Text>(true);
		}
		if (label != null)
		{
			label.text = shown;
		}
	}

	/// <summary>
	/// A string that is not a term is shown as it is.
	/// </summary>
	public static string Localized(string term)
	{
		if (string.IsNullOrEmpty(term))
		{
			return string.Empty;
		}
		string translated = ScriptLocalization.Get(term);
		return string.IsNullOrEmpty(translated) ? term : translated;
	}
}
