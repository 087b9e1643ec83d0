/*
 * Lets a player rebind four game actions to buttons on the first joystick of the player at
 * playerIndex, through Rewired. A row press in callFunction starts a capture only for a player
 * with a joystick who pressed "Confirm" that update, and that player's index goes to pollingIndex.
 * MenuUpdate skips one update, then polls the first joystick of pollingIndex. Clashing bindings
 * among the four actions are removed from playerIndex's map, and every change is repeated into
 * MidGame.controllerMaps[playerIndex]. A currentAction of -1 means idle; while a capture runs,
 * Back is ignored.
 */
using System;
using System.Collections.Generic;
using Rewired;

#nullable enable
public sealed class MenuOptionsControlRemapPad : PigMenu
{
	private PigGameButtonSmall[] remapButton = null!;
	private PigGameButtonSmall resetDefaultsButton = null!;
	private PigGameButtonSmall backButton = null!;

	private const int REMAP_BOOST_BUTTON = 1;
	private const int REMAP_DONT_SUCK_BUTTON = 2;
	private const int REMAP_BARF_BUTTON = 3;
	private const int RESET_DEFAULTS_BUTTON = 101;
	private const int QUIT_BUTTON = 110;

	private static string[] remapStrs;
	public static List<string> actionStrs;

	private int currentAction = -1;

	private bool first;

	/// <summary>
	/// Reused result list for GetButtonMapMatches, holding joystick maps on the pressed button for
	/// any of the four remap actions.
	/// </summary>
	private List<ActionElementMap> existingMaps = new List<ActionElementMap>();

	/// <summary>
	/// Player whose joystick maps are read, changed and shown; the caller sets it before use.
	/// </summary>
	public int playerIndex;

	/// <summary>
	/// Player whose first joystick supplies the pressed button; it can differ from playerIndex, and
	/// it stays -1 until a capture starts.
	/// </summary>
	public int pollingIndex = -1;

	public MenuOptionsControlRemapPad()
	{
		drawRunningGame = true;
		updateGame = true;
		doesTransition = false;
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		centerBoxAutoPos = false;
		drawBackgroundSprite = false;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		if (currentState == STATE_START_UP)
		{
			MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
			MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		ButtonPositionManager menuButtonManager = buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400);
		setButtonManager(menuButtonManager);
		remapButton = new PigGameButtonSmall[remapStrs.Length];
		for (int i = 0; i < remapButton.Length; i++)
		{
			// Row i gets function id 1 + i, which callFunction turns back into action index i.
			remapButton[i] = new PigGameButtonSmall(this, remapStrs[i], new FontDrawer(MidGame.talkFont), new GenericButtonActioner(REMAP_BOOST_BUTTON + i));
			remapButton[i].setNameAppend(remapStrs[i], new string[1] { ": " });
		}
		resetDefaultsButton = new PigGameButtonSmall(this, "MENU_RESET_TO_DEFAULTS", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(RESET_DEFAULTS_BUTTON));
		backButton = new PigGameButtonSmall(this, "Back_Button", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(QUIT_BUTTON));
		ConnectButtons();
	}

	public void ConnectButtons()
	{
		// lastButton is saved here and written back at the end, so the value it held before the
		// rebuild survives the calls in between.
		ButtonBase ba = lastButton;
		for (int i = 0; i < remapButton.Length; i++)
		{
			addButton(remapButton[i]);
		}
		addButton(resetDefaultsButton);
		addButton(backButton);
		LinkAllButtonsVertically();
		SetBackButton(backButton);
		SetFirstButton(remapButton[0]);
		MakeButtonsWide();
		SnapToFirstButton();
		setCurrentButton(null);
		setCurrentButton(ka);
		lastButton = ba;
	}

	private void ResetNames()
	{
		for (int i = 0; i < remapButton.Length; i++)
		{
			// Only the first joystick map of each action is shown; with none, the label ends in a
			// bare ": ".
			ActionElementMap firstButtonMapWithAction = ReInput.players.GetPlayer(playerIndex).controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, actionStrs[i], true);
			if (firstButtonMapWithAction != null)
			{
				remapButton[i].setNameAppend(remapStrs[i], new string[1] { ": " + firstButtonMapWithAction.elementIdentifierName });
			}
			else
			{
				remapButton[i].setNameAppend(remapStrs[i], new string[1] { ": " });
			}
		}
	}

	public override void resetMenu()
	{
		base.resetMenu();
		ResetNames();
		currentAction = -1;
		// The list is cleared before ConnectButtons so that repeated resets do not add the buttons
		// twice.
		buttonList.Clear();
		buttonManager.reset();
		ConnectButtons();
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		if (lastButton != null)
		{
			setCurrentButton(lastButton);
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		if (currentAction == -1)
		{
			return;
		}
		if (first)
		{
			first = false;
		}
		else
		{
			// If either player has no joystick, the capture is dropped and the labels are
			// restored.
			if (ReInput.players.GetPlayer(pollingIndex).controllers.Joysticks.Count <= 0 || ReInput.players.GetPlayer(playerIndex).controllers.Joysticks.Count <= 0)
			{
				ResetNames();
				currentAction = -1;
				return;
			}
			ControllerPollingInfo controllerPollingInfo = ReInput.players.GetPlayer(pollingIndex).controllers.Joysticks[0].PollForFirstButtonDown();
			// With no button down, the capture stays open and polling repeats on the next update.
			if (!controllerPollingInfo.success)
			{
				return;
			}
			Joystick joystick = ReInput.players.GetPlayer(playerIndex).controllers.Joysticks[0];
			// Prepares the mirror entry for this joystick's hardware type before the Remove, Set
			// or Add calls below.
			MidGame.controllerMaps[playerIndex].InitJoystickMap(ReInput.players.GetPlayer(playerIndex).controllers.Joysticks[0].hardwareTypeGuid);
			ActionElementMap firstButtonMapWithAction = ReInput.players.GetPlayer(playerIndex).controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, actionStrs[currentAction], true);
			ControllerMap controllerMap = ReInput.players.GetPlayer(playerIndex).controllers.maps.GetMaps(ReInput.players.GetPlayer(playerIndex).controllers.Joysticks[0])[0];
			// Finds maps on the pressed button for any of the four actions; each one other than
			// this action's first map is deleted, and the mirror removal is called once per
			// deletion with the pressed button's element id.
			controllerMap.GetButtonMapMatches((ActionElementMap x) => x.elementIdentifierId == controllerPollingInfo.elementIdentifierId && actionStrs.Contains(ReInput.mapping.GetAction(x.actionId).name), existingMaps);
			UnityEngine.Debug.Log("elementIdentifierId: " + controllerPollingInfo.elementIdentifierId + " elementIndex: " + controllerPollingInfo.elementIndex);
			for (int mapIndex = 0; mapIndex < existingMaps.Count; mapIndex++)
			{
				if (firstButtonMapWithAction == null || existingMaps[mapIndex].id != firstButtonMapWithAction.id)
				{
					existingMaps[mapIndex].controllerMap.DeleteElementMap(existingMaps[mapIndex].id);
					MidGame.controllerMaps[playerIndex].RemoveJoystickMap(joystick.hardwareTypeGuid, controllerPollingInfo.elementIdentifierId);
				}
			}
			// An existing binding is replaced in place and mirrored with SetJoystickMap; otherwise
			// a new map is created and mirrored with AddJoystickMap.
			if (firstButtonMapWithAction != null)
			{
				firstButtonMapWithAction.controllerMap.ReplaceElementMap(firstButtonMapWithAction.id, ReInput.mapping.GetAction(actionStrs[currentAction]).id, Pole.Positive, controllerPollingInfo.elementIdentifierId, ControllerElementType.Button, AxisRange.Positive, false);
				MidGame.controllerMaps[playerIndex].SetJoystickMap(joystick.hardwareTypeGuid, ReInput.mapping.GetAction(actionStrs[currentAction]).id, controllerPollingInfo.elementIdentifierId, controllerPollingInfo.elementIdentifierName);
			}
			else
			{
				controllerMap.CreateElementMap(ReInput.mapping.GetAction(actionStrs[currentAction]).id, Pole.Positive, controllerPollingInfo.elementIdentifierId, ControllerElementType.Button, AxisRange.Positive, false);
				MidGame.controllerMaps[playerIndex].AddJoystickMap(joystick.hardwareTypeGuid, ReInput.mapping.GetAction(actionStrs[currentAction]).id, controllerPollingInfo.elementIdentifierId, controllerPollingInfo.elementIdentifierName);
			}
			ResetNames();
			currentAction = -1;
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
		PigGameBase.fontDrawer.Scale(1f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("MENU_CONTROL_REMAP_PADS");
		PigGameObj.scrapDrawVec1.set(0.2f * CalnoLioBase.GameWidth, 0.5f * CalnoLioBase.GameHeight);
		// Centres the title on a point at 20% of the width and half the height.
		PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		if (functionIndex < QUIT_BUTTON)
		{
			// Reset and every remap row do nothing while the player at playerIndex has no
			// joystick.
			if (ReInput.players.GetPlayer(playerIndex).controllers.joystickCount <= 0)
			{
				return;
			}
			if (functionIndex == RESET_DEFAULTS_BUTTON)
			{
				ReInput.players.GetPlayer(playerIndex).controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
				// Reloads Rewired's joystick defaults, then resets the mirror for the first
				// joystick's hardware type.
				MidGame.controllerMaps[playerIndex].LoadJoysickDefaults(ReInput.players.GetPlayer(playerIndex).controllers.Joysticks[0].hardwareTypeGuid);
				ResetNames();
			}
			else
			{
				if (currentAction != -1)
				{
					return;
				}
				// A capture starts only if some player with a joystick pressed "Confirm" this
				// update, so a row chosen by other input starts none; the lowest such player index
				// becomes pollingIndex.
				for (int i = 0; i < ReInput.players.playerCount; i++)
				{
					if (ReInput.players.GetPlayer(i).controllers.joystickCount > 0 && ReInput.players.GetPlayer(i).GetButtonDown("Confirm"))
					{
						currentAction = functionIndex - REMAP_BOOST_BUTTON;
						remapButton[currentAction].setNameAppend(remapStrs[currentAction], new string[1] { ": " });
						first = true;
						pollingIndex = i;
						break;
					}
				}
			}
		}
		else if (functionIndex == QUIT_BUTTON && currentAction == -1)
		{
			setSubMenuDoShutdown(parentMenu);
		}
	}

	static MenuOptionsControlRemapPad()
	{
		// Parallel lists: row i shows remapStrs[i] and binds the action named actionStrs[i], and
		// actionStrs is public for use by other code.
		remapStrs = new string[4] { "GAME_ACTION_BOOST", "GAME_ACTION_DONT_SUCK", "GAME_ACTION_BARF", "GAME_ACTION_ZOOM" };
		List<string> list = new List<string>();
		list.Add("Boost");
		list.Add("Slow");
		list.Add("Barf");
		list.Add("Zoom");
		actionStrs = list;
	}
}
