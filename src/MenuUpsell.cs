/*
 * Shows a Unity UI page that pauses the game's update and drawing, rotates through six images and
 * offers an unlock button and a back button. LoadContent takes the buttons and images from the UI
 * object, wires their actions and hides the page. resetMenu activates it, links the two buttons
 * for left-right navigation and selects the unlock button. The active and off states show and hide
 * the UI and swap the mouse cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Diagnostics;

public sealed class MenuUpsell : UnityPigMenu
{
	UnitySolnoroButton quitButton;
	UnitySolnoroButton unlockButton;

	public const int UNLOCK_BUTTON = 11;
	public const int QUIT_BUTTON = 12;

	Image[] screenList;
	/// <summary>
	/// The images are named screen1 to screen6 and shown one at a time, each for screenShowTimeMax
	/// of frame step time.
	/// </summary>
	const int SCREEN_MAX = 6;
	int screenCount = 0;
	float screenShowTimer = 0;
	float screenShowTimeMax = 2000;

	public MenuUpsell()
	{
		uiName = "UpsellUI";

		drawRunningGame = false;
		updateGame = false;
		doesTransition = false;
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		centerBoxAutoPos = false;
		drawBackgroundSprite = false;
	}

	public override void LoadContent()
	{
		base.LoadContent();

		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, buttonSpacing);
		buttonManager.DrawOffset().set(0, 0);
		setButtonManager(buttonManager);

		quitButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
		quitButton.Init(new GenericButtonActioner(QUIT_BUTTON), this);

		unlockButton = uiObj.transform.Find("Canvas").Find("UnlockButton").GetComponent<UnitySolnoroButton>();
		unlockButton.Init(new GenericButtonActioner(UNLOCK_BUTTON), this);

		screenList = new Image[SCREEN_MAX];
		for(int i = 0; i < SCREEN_MAX; i++)
		{
			screenList[i] = uiObj.transform.Find("Canvas").Find("screen" + (i+1)).GetComponent<Image>();
			// Only the first image starts visible; UI names count from 1 while the array counts
			// from 0.
			if(i > 0)
			{
				screenList[i].gameObject.SetActive(false);
			}
		}

		uiObj.SetActive(false);
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);

		switch(currentState)
		{
			case STATE_START_UP:
				break;
			case STATE_ACTIVE:
				MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth* 0.5f, CalnoLioBase.GameHeight* 0.5f);
				MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth* 1f, CalnoLioBase.GameHeight* 1f);
				uiObj.SetActive(true);
				MouseCursor.unityCursor = cursor;
				break;
			case STATE_OFF:
				EventSystem.current.SetSelectedGameObject(null);
				uiObj.SetActive(false);
				MouseCursor.unityCursor = null;
				break;
		}
	}

	public override void resetMenu()
	{
		base.resetMenu();

		buttonList.Clear();
		buttonManager.reset();

		SetState(STATE_ACTIVE);

		Navigation checkNav = new Navigation();

		checkNav = new Navigation();
		// Each button gets one explicit link: left from unlock goes to back, and right from back
		// goes to unlock. The other directions go nowhere.
		checkNav.mode = Navigation.Mode.Explicit;
		checkNav.selectOnLeft = quitButton.button;
		unlockButton.button.navigation = checkNav;

		checkNav = new Navigation();
		checkNav.mode = Navigation.Mode.Explicit;
		checkNav.selectOnRight = unlockButton.button;
		quitButton.button.navigation = checkNav;

		SnapToFirstButton();
	}

	/// <summary>
	/// Selection goes to the unlock button through the event system rather than the button list,
	/// which resetMenu has just cleared.
	/// </summary>
	public override void SnapToFirstButton()
	{
		EventSystem.current.SetSelectedGameObject(unlockButton.gameObject);
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);

		UpdateScreens(frameTime);
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;

		switch(functionIndex)
		{
			case UNLOCK_BUTTON:
				// Opens the store page through the operating system, then reports a click event
				// tagged wishlist; the menu stays open.
				Process.Start("http://store.steampowered.com/app/339090/Pig_Eat_Ball/");

				//Track a "wish list" button press:
				var eventId = (int)EventName.ClickEvent;
				var parameters = new Dictionary<string, object> { { "button", "wishlist" } };
				EventsManager.TriggerGenericEvent((EventName)eventId, parameters);
				break;
			case QUIT_BUTTON:
				ExitToBackMenu();
				break;
		}
	}

	/// <summary>
	/// At 2000 the current image is hidden, the timer restarts at zero and the next image is shown,
	/// wrapping from index 5 back to 0. Any overshoot is dropped, so each image lasts at least 2000
	/// plus part of a frame.
	/// </summary>
	private void UpdateScreens(FrameTime frameTime)
	{
		screenShowTimer += frameTime.GetStep();

		if(screenShowTimer >= screenShowTimeMax)
		{
			screenList[screenCount].gameObject.SetActive(false);
			screenShowTimer = 0;
			screenCount ++;
			if(screenCount >= screenList.Length)
			{
				screenCount = 0;
			}
			screenList[screenCount].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Repeats the UI teardown of STATE_OFF directly. It then refreshes the current player's menu
	/// parts if a player exists and returns to the front menu.
	/// </summary>
	private void ExitToBackMenu()
	{
		EventSystem.current.SetSelectedGameObject(null);
		uiObj.SetActive(false);
		MouseCursor.unityCursor = null;

		Player tempPlayer = MidGame.CurrentPlayer();

		if(tempPlayer != null)
		{
			tempPlayer.UpdatePartsInMenu();
		}

		MidGame.staticMidGame.SetFrontMenu();
	}
}
