/*
 * Shows a how-to-play panel built from a Unity UI object, with a scrollable content area and a
 * back button. SetContent shows one named child of the scroll content and sizes the content to fit
 * it. While the menu updates, any valid player with a joystick scrolls the content with the
 * vertical axis. SetState shows or hides the UI object and sets the cursor, and focus stays on the
 * back button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired;

public sealed class MenuHowToPlay : ScrollUnityPigMenu
{
	private const int QUIT_BUTTON = 2;

	public MenuHowToPlay() : base()
	{
		uiName = "HowToPlayUI";
		drawRunningGame = true;
		updateGame = false;
		doesTransition = false;
		drawBackgroundSprite = false;
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		centerBoxAutoPos = false;
	}

	public override void LoadContent()
	{
		base.LoadContent();

		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(0, 0);
		setButtonManager(buttonManager);

		// The back button is found at Canvas/Back under the UI object and given a
		// GoBackMenuActioner. The UI stays hidden until SetState enters the update state.
		backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
		backButton.Init(new GoBackMenuActioner(), this);
		backButton.SetActivateSound(MidGame.MENU_FORWARD_SOUND);

		uiObj.SetActive(false);
	}

	public override void SetState(int newState)
	{
		base.SetState (newState);

		switch (currentState)
		{
			case STATE_MENU_DEAD:
				break;
			case STATE_UPDATE:
				MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 1.0f, CalnoLioBase.GameHeight * 1.0f);
				uiObj.SetActive(true);
				MouseCursor.unityCursor = cursor;
				break;
			case STATE_DONE:
				EventSystem.current.SetSelectedGameObject(null);
				uiObj.SetActive(false);
				MouseCursor.unityCursor = null;
				break;
		}
	}

	/// <summary>
	/// Activates only the child named by content and deactivates the rest. The content height
	/// becomes that child's height, or 0 when no child has that name, which leaves an empty area.
	/// </summary>
	public void SetContent(string content)
	{
		Transform t = scrollRect.content.Find(content);

		for(int i = 0; i < scrollRect.content.childCount; i++)
		{
			scrollRect.content.GetChild(i).gameObject.SetActive(scrollRect.content.GetChild(i) == t);
		}

		if(t != null)
		{
			scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (t as RectTransform).sizeDelta.y);
		}
		else
		{
			scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
		}
	}

	public override void resetMenu()
	{
		base.resetMenu();
		buttonList.Clear();
		buttonManager.reset();

		SetState(STATE_UPDATE);

		solnoroScrollRect.UpdateContent(true);
		SnapToFirstButton();
	}

	/// <summary>
	/// Sends EventSystem selection straight to the back button, since resetMenu leaves buttonList
	/// empty.
	/// </summary>
	public override void SnapToFirstButton()
	{
		EventSystem.current.SetSelectedGameObject(backButton.gameObject);
	}
	
	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);

		// Check for player input
		for (int p = 0; p < MidGame.controlTypePlayer.Length; p++)
		{
			// If the player is using a Joystick
			if(MidGame.controlTypePlayer[p] >= ControlType.CONTROLLER_0
				&& MidGame.controlTypePlayer[p] <= ControlType.CONTROLLER_7
				&& MidGame.staticMidGame.IsValidPlayer(p)
				&& ReInput.players.GetPlayer(p).controllers.joystickCount > 0)
			{
				// The scroll amount is minus the axis value times 200 per second. For example, an
				// axis of 0.5 over a 0.02 s frame scrolls by -2; an axis of exactly 0 does not
				// scroll.
				if (ReInput.players.GetPlayer(p).GetAxis("MoveY") < 0)
				{
					solnoroScrollRect.scrollButton.Scroll(-ReInput.players.GetPlayer(p).GetAxis("MoveY") * 200f * Time.deltaTime);
				}
				else if(ReInput.players.GetPlayer(p).GetAxis("MoveY") > 0)
				{
					solnoroScrollRect.scrollButton.Scroll(-ReInput.players.GetPlayer(p).GetAxis("MoveY") * 200f * Time.deltaTime);
				}
			}
		}
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionNumber = ((GenericButtonActioner)actioner).functionIndex;
	}
}
