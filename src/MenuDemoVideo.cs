/*
 * Plays the demo video full screen and hands off to the upsell menu when the video ends or the
 * player presses a button. The upsell menu is built during PreLoadContent. Each frame, MenuUpdate
 * checks playback state and every input device. ExitToUpsellMenu hides this menu's UI and makes
 * the upsell menu current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.Video;
using UnityEngine.EventSystems;

public sealed class MenuDemoVideo : UnityPigMenu
{
	private VideoPlayer videoPlayer;
	private MenuUpsell menuUpsell;

	public MenuDemoVideo()
		: base()
	{
		this.uiName = "DemoVideoUI";
		this.drawRunningGame = false;
		this.updateGame = false;
		this.doesTransition = false;
		this.centerBoxAutoPos = false;
		this.drawBackgroundSprite = false;
	}

	public override IEnumerator PreLoadContent()
	{
		yield return base.PreLoadContent();

		// The upsell menu is fully loaded up front so ExitToUpsellMenu can switch to it at once.
		menuUpsell = new MenuUpsell();
		yield return menuUpsell.PreLoadContent();
		menuUpsell.setParentMenu(this);
		menuUpsell.LoadContent();
	}

	public override void LoadContent()
	{
		base.LoadContent();

		this.buttonManager = new ButtonPositionManager(this); 
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		this.buttonManager.DrawOffset().set(0f, 0f);
		this.setButtonManager(this.buttonManager);
		this.ConnectButtons();

		videoPlayer = uiObj.transform.Find("Canvas").Find("Background").GetComponent<VideoPlayer>();

		this.uiObj.SetActive(false);
	}

	public void ConnectButtons()
	{
		// Selection is snapped and the current button cleared, leaving the menu with no active
		// button.
		this.SnapToFirstButton();
		this.setCurrentButton(null);
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);

		switch(currentState)
		{
			case STATE_TRANSITION_ON:
				break;
			case STATE_WAIT:
				this.uiObj.SetActive(true);
				MouseCursor.unityCursor = cursor;
				break;
			case STATE_DONE:
				EventSystem.current.SetSelectedGameObject(null);
				this.uiObj.SetActive(false);
				MouseCursor.unityCursor = null;
				break;
		}
	}

	public override void resetMenu()
	{
		base.resetMenu();
		this.buttonList.Clear();
		this.buttonManager.reset();
		this.ConnectButtons();
		// Shown when it becomes the current menu, as the sales menu is in its resetMenu.
		this.SetState(STATE_WAIT);
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);

		MidGame.staticMidGame.ResetLastInputTime();
		// A time above 0 with playback stopped counts as the video having finished; at time 0 a
		// stopped player does not exit.
		if (videoPlayer.time > 0 && !videoPlayer.isPlaying)
		{
			ExitToUpsellMenu();
		}
		else if(videoPlayer.time > 1)
		{
			// Input is ignored for the first second of playback; after that any joystick, keyboard
			// or mouse button exits, and each early return keeps the exit to once per frame.
			for (int joystickIndex = 0; joystickIndex < ReInput.controllers.joystickCount; joystickIndex++)
			{
				if (ReInput.controllers.Joysticks[joystickIndex].GetAnyButtonDown())
				{
					ExitToUpsellMenu();
					return;
				}
			}
			if (ReInput.controllers.Keyboard != null && ReInput.controllers.Keyboard.GetAnyButtonDown())
			{
				ExitToUpsellMenu();
				return;
			}
			if (ReInput.controllers.Mouse != null && ReInput.controllers.Mouse.GetAnyButtonDown())
			{
				ExitToUpsellMenu();
			}
		}
	}

	/// <summary>
	/// Repeats the STATE_DONE cleanup directly, without calling SetState on this menu, then resets
	/// the upsell menu before making it current.
	/// </summary>
	void ExitToUpsellMenu()
	{
		EventSystem.current.SetSelectedGameObject(null);
		this.uiObj.SetActive(false);
		MouseCursor.unityCursor = null;
		menuUpsell.resetMenu();
        MidGame.staticMidGame.setCurrentMenu(menuUpsell);
    }
}
