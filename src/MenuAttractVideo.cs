/*
 * Full-screen attract video menu that neither draws nor updates the game. Its Unity UI object and
 * cursor are shown in state 100 and hidden in state 0. Any Rewired controller button press returns
 * to the front menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Rewired;


public sealed class MenuAttractVideo : UnityPigMenu
{

	public MenuAttractVideo()
	{
		uiName = "VideoUI";

		drawRunningGame = false;
		updateGame = false;
		doesTransition = false;
		centerBoxAutoPos = false;

		drawBackgroundSprite = false;
	}

	public override void LoadContent()
	{
		base.LoadContent();

		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(0, 0);
		setButtonManager(buttonManager);
		ConnectButtons();
		
		uiObj.SetActive(false);
	}
	
	public void ConnectButtons()
	{
		// Snaps to the first button, then clears the selection, so no button starts highlighted.
		SnapToFirstButton();
		
		setCurrentButton(null);
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);

		switch (currentState)
		{
			case 250:
				break;
			
			case 100:
				uiObj.SetActive(true);
		
				MouseCursor.unityCursor = cursor;
				break;
			
			case 0:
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
		
		ConnectButtons();
	}
	
	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		
		if (ReInput.controllers.GetAnyButtonDown())
		{
			ExitToBackMenu();
		}
	}
	
	void ExitToBackMenu()
	{
		// Clears the UI selection and cursor before switching menus, and refreshes the current
		// player's menu parts when a player exists.
		EventSystem.current.SetSelectedGameObject(null);
		uiObj.SetActive(false);
		
		MouseCursor.unityCursor = null;
		
		Player player = MidGame.CurrentPlayer();
		if (player != null)
		{
			player.UpdatePartsInMenu();
		}
		
		MidGame.staticMidGame.SetFrontMenu();
	}

}
