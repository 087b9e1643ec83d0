/*
 * Runs the level editor's main menu: it builds the New, Save, Load, Exit, file-name, message and
 * help buttons, a file-list box and a help expander, and routes their actioner ids through
 * callFunction. A save or load request only arms a countdown. UpdateSaveLoad, called from
 * MenuUpdate, shows a progress message on the first update and does the actual work on the next
 * one. The save, load and file-box inputs share one level name, which save, load and
 * SetNewFileNameAll copy between them. LoadContent must run before anything else, because every
 * other method dereferences the buttons it creates.
 */
using System;
using System.IO;
using UnityEngine;

public sealed class EditorMenuMain : EditorMenuBase
{
	/// <summary>
	/// Each constant is both a slot in mainButtons and the function id given to that slot's
	/// GenericButtonActioner. For example, Save sits in slot 1 with actioner id 1. Slots 6, 9 and
	/// 10 are not filled by LoadContent, which is why ConnectButtons checks them for null.
	/// </summary>
	public const int NEW_BUTTON = 0;

	public const int SAVE_BUTTON = 1;

	public const int LOAD_BUTTON = 2;

	public const int EXIT_BUTTON = 3;

	public const int FILE_NAME = 4;

	public const int CONVERT_OLD_BUTTON = 5;

	public const int CONVERT_OLD_MAP_BUTTON = 6;

	public const int MESSAGE_TEXT = 7;

	public const int HELP_MESSAGE = 8;

	public const int FULLSCREEN_BUTTON = 9;

	public const int NO_BUTTON = 10;

	public const int BUTTON_MAX = 11;

	/// <summary>
	/// This is the actioner id of the file-list box itself; callFunction treats ids above 20 as its
	/// entries.
	/// </summary>
	public const int LOAD_BUTTON_NEW = 20;

	/// <summary>
	/// This equals BUTTON_MAX, so help ids start after the main button ids: the help button uses 11
	/// and its child uses 12.
	/// </summary>
	private const int HELP_BUTTON = 11;

	private const int HELP_MAX = 2;

	private EditorMenuConfirm newLevConfirmMenu;

	public EditorButtonInput saveInputButton;

	public EditorButtonInput loadInputButton;

	public EditorButtonLoad FileBoxInputButton;

	private EditorButtonBase[] helpButton = new EditorButtonBase[2];

	public string currentLevelName = string.Empty;

	private static Uri URIToOpen = new Uri("http://tutorials.example/editor-help");

	public EditorButtonBase[] mainButtons = new EditorButtonBase[11];

	private EditorButtonInput convertOldLevelButton;

	private string fileStrText = "File: ";

	/// <summary>
	/// saveRequiredState and loadRequiredState count down from 2, one step per UpdateSaveLoad. New
	/// requests are accepted only while both are 0, so a save and a load never run together.
	/// </summary>
	private const int SAVE_REQUIRED_STATE_START = 2;

	private int saveRequiredState;

	private const int LOAD_REQUIRED_STATE_START = 2;

	private int loadRequiredState;

	/// <summary>
	/// This actioner is reused for exit requests from the back button; its functionIndex is set to
	/// 3 before each use.
	/// </summary>
	private GenericButtonActioner scrapActioner = new GenericButtonActioner(3, 0);

	/// <summary>
	/// Timers are reduced by frameTime.GetStep(). A plain NewMessage lasts 2000 units, progress
	/// messages 150 and save results 1000.
	/// </summary>
	private static float messageTime = 2000f;

	/// <summary>
	/// Starting at 10 lets MenuUpdate place the placeholder message by the cursor and deactivate it
	/// once those first 10 units have run out.
	/// </summary>
	public float messageTimer = 10f;

	/// <summary>
	/// NewHelpMessage sets helpMessageTimer to twice this value, 10000. The alternate text replaces
	/// the help text once the timer drops below 5000, and the default help returns at 0.
	/// </summary>
	private static float helpTime = 5000f;

	private float helpMessageTimer;

	private static string LevelDir = "levels" + Path.DirectorySeparatorChar;

	public static string levelDir;

	public EditorMenuMain()
	{
		updateGame = true;
		drawRunningGame = true;
		drawBackgroundSprite = false;
		// The relative "levels" folder is resolved against the current working directory when the
		// menu is constructed. Each new instance overwrites the static levelDir.
		levelDir = Path.GetFullPath(LevelDir);
	}

	public override void LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(0f, 0f);
		buttonManager.setAlignment(5);
		setButtonManager(buttonManager);
		mainButtons[3] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Exit", new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(3, 0), 0, KeyCode.None, -1);
		mainButtons[0] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "NewLev", new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(0, 0), 0, KeyCode.None, -1);
		// Save is bound to the backquote key; case 1 of callFunction lets a save through while the
		// input is open only if the button's activeKey is held.
		mainButtons[1] = new EditorButtonInput(PigGameBase.mainSpriteImage, this, "Save", new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(1, 0), 0, KeyCode.BackQuote, 1);
		mainButtons[1].setHotKey("`");
		mainButtons[1].inputType = 0;
		mainButtons[2] = new EditorButtonInput(PigGameBase.mainSpriteImage, this, "Load", new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(2, 0), 0, KeyCode.None, -1);
		mainButtons[4] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, fileStrText, new FontDrawer(MidGame.spriteFontEditor), new NullActioner(), 0, KeyCode.None, -1);
		mainButtons[7] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Message", new FontDrawer(MidGame.spriteFontEditor), new NullActioner(), 0, KeyCode.None, -1);
		// Slot 8 keeps its default text in helpMessage, and MenuUpdate restores that text when
		// helpMessageTimer expires.
		mainButtons[8] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Message", new FontDrawer(MidGame.spriteFontEditor), new NullActioner(), 0, KeyCode.None, -1);
		mainButtons[8].drawsNameOnCursor = false;
		mainButtons[8].helpMessage = "Hold Middle mouse button to drag and select objects. Hold Shift to select multiple.";
		// ConvertOld is created and given a draw offset, but the addButton loop in ConnectButtons
		// skips slot 5.
		mainButtons[5] = new EditorButtonInput(PigGameBase.mainSpriteImage, this, "ConvertOld", new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(5, 0), 0, KeyCode.None, -1);
		helpButton[0] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Help", new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(11, 0), 0, KeyCode.None, -1);
		helpButton[0].toggleAvailable = true;
		helpButton[0].isNewButton = true;
		helpButton[0].clickExpanderParentExpands = true;
		// Builds help1 with actioner id 12 and links it as the in-line child of the Help button,
		// so expanding Help reveals it.
		for (int i = 1; i < 2; i++)
		{
			helpButton[i] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "help" + i, new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(i + 11, 0), 0, KeyCode.None, -1);
			helpButton[i].toggleAvailable = false;
			helpButton[i].isNewButton = true;
		}
		helpButton[0].childInLine = helpButton[1];
		helpButton[1].parentInLine = helpButton[0];
		// The file box uses id 20, the same id callFunction handles as the box; entry ids above 20
		// index its loadButtons.
		FileBoxInputButton = new EditorButtonLoad(PigGameBase.mainSpriteImage, this, "Load", new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(20, 0), 0, KeyCode.None, -1, levelDir, "lev", string.Empty);
		FileBoxInputButton.FileBoxInitialize(20);
		// These casts depend on slots 1 and 2 having been created as EditorButtonInput above.
		saveInputButton = (EditorButtonInput)mainButtons[1];
		saveInputButton.inputType = 0;
		loadInputButton = (EditorButtonInput)mainButtons[2];
		loadInputButton.inputType = 0;
		saveInputButton.fileExt = PigGameBase.levelFileExt;
		loadInputButton.fileExt = PigGameBase.levelFileExt;
		FileBoxInputButton.fileExt = PigGameBase.levelFileExt;
		convertOldLevelButton = (EditorButtonInput)mainButtons[5];
		convertOldLevelButton.inputType = 1;
		// The confirm menu is tied to the NewLev button; case 0 of callFunction reads its
		// confirmState.
		newLevConfirmMenu = new EditorMenuConfirm("Close Level and Start New Level?", mainButtons[0]);
		newLevConfirmMenu.setParentMenu(this);
		newLevConfirmMenu.LoadContent();
		ConnectButtons();
	}

	public void ConnectButtons()
	{
		// Adds every non-null slot except 5. Slots 4 and 7 share the offset (20, 25), but while a
		// message is showing MenuUpdate moves slot 7 to the cursor.
		for (int i = 0; i < mainButtons.Length; i++)
		{
			if (mainButtons[i] != null && i != 5)
			{
				addButton(mainButtons[i]);
			}
		}
		mainButtons[3].DrawOffset(20f, 110f);
		mainButtons[0].DrawOffset(20f, 75f);
		mainButtons[1].DrawOffset(100f, 75f);
		mainButtons[2].DrawOffset(100f, 110f);
		if (mainButtons[5] != null)
		{
			mainButtons[5].DrawOffset(100f, 150f);
		}
		if (mainButtons[6] != null)
		{
			mainButtons[6].DrawOffset(100f, 150f);
		}
		mainButtons[4].DrawOffset(20f, 25f);
		mainButtons[7].DrawOffset(20f, 25f);
		mainButtons[8].DrawOffset(10f, CalnoLioBase.GameHeight - 50);
		if (mainButtons[9] != null)
		{
			mainButtons[9].DrawOffset(100f, 145f);
		}
		addButton(FileBoxInputButton);
		// Of the file box entries, only loadButtons[1] is added to the menu directly here.
		addButton(FileBoxInputButton.loadButtons[1]);
		FileBoxInputButton.InitExpander(100f, 145f);
		for (int i = 0; i < 2; i++)
		{
			addButton(helpButton[i]);
		}
		helpButton[0].InitExpander(20f, 145f);
	}

	public override void resetMenu()
	{
		base.resetMenu();
		// Re-fits the button manager to the current game width and resets the launch type to GAME
		// on every reset.
		buttonManager.setWidth(GetCastGame<MidGame>().getWidth());
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
	}

	private void SetFileName(string newLevelName)
	{
		// Only the File and Load labels change here; the edit texts and currentLevelName are left
		// as they are.
		mainButtons[4].setName(fileStrText + newLevelName);
		loadInputButton.setName("Load: " + newLevelName);
	}

	public void SetNewFileNameAll(string newLevelName)
	{
		// Updates the current name and all three input texts, but not the Load label.
		currentLevelName = newLevelName;
		mainButtons[4].setName(fileStrText + newLevelName);
		loadInputButton.editText = currentLevelName;
		saveInputButton.editText = currentLevelName;
		FileBoxInputButton.editText = saveInputButton.editText;
	}

	public string GetFileName()
	{
		// This is the text typed into Save, which can differ from currentLevelName until a save
		// runs.
		return saveInputButton.editText;
	}

	public void NewMessage(string newMessage)
	{
		mainButtons[7].setName(newMessage);
		messageTimer = messageTime;
		mainButtons[7].active = true;
	}

	private void NewMessage(string newMessage, float mtime)
	{
		mainButtons[7].setName(newMessage);
		messageTimer = mtime;
		mainButtons[7].active = true;
	}

	public void NewHelpMessage(string newHelpMessage, string newAltMessage)
	{
		mainButtons[8].setName(newHelpMessage);
		// For example, with helpTime 5000 the timer starts at 10000, so the alternate text appears
		// halfway through.
		helpMessageTimer = helpTime * 2f;
		mainButtons[8].helpMessageAlt = newAltMessage;
		mainButtons[8].active = true;
	}

	private void UpdateSaveLoad()
	{
		// A pending save takes priority; while it counts down, the load counter is not touched.
		if (saveRequiredState > 0)
		{
			NewMessage("SAVING IN PROGRESS: " + saveInputButton.editText, 150f);
			saveRequiredState--;
			if (saveRequiredState == 0)
			{
				Debug.Log("Saving Level: " + saveInputButton.editText);
				try
				{
					if (MidGame.editorLevelObj.SaveEditorLevel(saveInputButton.editText))
					{
						SetFileName(saveInputButton.editText);
						MidGame.editorSaveActive = false;
						NewMessage("SAVED: " + saveInputButton.editText, 1000f);
					}
					else
					{
						NewMessage("SAVE FAILED: " + saveInputButton.editText, 1000f);
					}
				}
				catch (Exception e)
				{
					// After an exception the crash data is stored, and the name below is still
					// copied over.
					MidGame.SaveCrashData(e);
				}
				// This runs whether the save succeeded, failed or threw, so Load follows the name
				// that was last saved.
				currentLevelName = saveInputButton.editText;
				loadInputButton.editText = currentLevelName;
			}
		}
		else
		{
			if (loadRequiredState <= 0)
			{
				return;
			}
			NewMessage("LOADING IN PROGRESS", 150f);
			loadRequiredState--;
			if (loadRequiredState != 0)
			{
				return;
			}
			try
			{
				Debug.Log("EditorMenuMain: UpdateSaveLoad, load, file name, editText: " + loadInputButton.editText);
				if (MidGame.editorLevelObj.LoadEditorLevel(loadInputButton.editText))
				{
					SetFileName(loadInputButton.editText);
				}
				else
				{
					// A failed load clears the Load text, so currentLevelName and the Save text
					// become empty below.
					loadInputButton.editText = string.Empty;
				}
			}
			catch (Exception)
			{
				// On an exception a load warning is queued and object ids are re-derived, then the
				// selection steps still run.
				MidGame.staticMidGame.LoadWarningMessageAdd(MidGame.editorLevelObj.levelFileName);
				PigGameObj.idLevelCoordinateAfterLoad();
			}
			if (MidGame.firstObjectSelected != null)
			{
				MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
				if (!MidGame.staticMidGame.firstLevelLoad)
				{
					MidGame.staticMidGame.editorToolMenu.infoButton[0].ToggleSet(value: true);
					MidGame.staticMidGame.firstLevelLoad = true;
				}
			}
			currentLevelName = loadInputButton.editText;
			saveInputButton.editText = currentLevelName;
			// The search reports its match through EditObj.scrapPassObj, so the field is cleared
			// first. If no ground-layer match turns up, the first child in objList is selected
			// instead.
			EditObj.scrapPassObj = null;
			MidGame.editorLevelObj.objList.RecurseFindMatchClassOrName(-1, EditorLevelObj.groundMidLayer);
			if (EditObj.scrapPassObj != null)
			{
				EditObj.scrapPassObj.setIsSelected(isSelected: true);
			}
			else if (MidGame.editorLevelObj.objList.childInLine != null)
			{
				MidGame.editorLevelObj.objList.childInLine.setIsSelected(isSelected: true);
			}
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		// The dropper and eraser flags are recomputed each update: Alt enables the dropper, and
		// the right mouse button without left Ctrl enables the eraser.
		if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
		{
			MidGame.editorDropperMode = true;
		}
		else
		{
			MidGame.editorDropperMode = false;
		}
		if (Input.GetMouseButton(1) && !Input.GetKey(KeyCode.LeftControl))
		{
			MidGame.editorEraserMode = true;
		}
		else
		{
			MidGame.editorEraserMode = false;
		}
		UpdateSaveLoad();
		FileBoxInputButton.FileBoxOutsideUpdate();
		// Back is handled in priority order: tool-menu focus first, then closing the focused
		// button, then exit. Exit happens when a keyboard user presses Escape or a pad user
		// presses back without Escape. A pad user who presses Escape is switched to mouse and
		// keyboard instead.
		if (MidGame.staticMidGame.ButtonBackWasPressed())
		{
			if (EditorToolMenu.staticThis.NeedsFocus())
			{
				EditorToolMenu.staticThis.PlayerWantsToExit();
			}
			else if (focusButton != null)
			{
				focusButton.ToggleThis();
				focusButton = null;
			}
			else if (!MidGame.MainPlayerUsingPadInput() && Input.GetKey(KeyCode.Escape))
			{
				scrapActioner.functionIndex = 3;
				callFunction(scrapActioner);
			}
			else if (MidGame.MainPlayerUsingPadInput() && !Input.GetKey(KeyCode.Escape))
			{
				scrapActioner.functionIndex = 3;
				callFunction(scrapActioner);
			}
			else if (MidGame.MainPlayerUsingPadInput() && Input.GetKey(KeyCode.Escape))
			{
				MidGame.staticMidGame.SwapToMouseKeyboard(0);
			}
		}
		if (messageTimer > 0f)
		{
			// While its timer runs, the message follows the cursor at an offset of 32 pixels.
			mainButtons[7].DrawOffset(MouseCursor.GetMousePosX() + 32f, MouseCursor.GetMousePosY() + 32f);
			messageTimer -= frameTime.GetStep();
			if (messageTimer <= 0f)
			{
				mainButtons[7].active = false;
			}
		}
		if (helpMessageTimer > 0f)
		{
			helpMessageTimer -= frameTime.GetStep();
			if (helpMessageTimer < helpTime && mainButtons[8].helpMessageAlt != null)
			{
				mainButtons[8].setName(mainButtons[8].helpMessageAlt);
				mainButtons[8].helpMessageAlt = null;
			}
			if (helpMessageTimer <= 0f)
			{
				mainButtons[8].setName(mainButtons[8].helpMessage);
			}
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
	}

	public void outsideSave()
	{
		// Goes through case 1, so the same open-input and pending-request rules apply as for a
		// click on Save.
		callFunction(mainButtons[1].getButtonActioner());
	}

	public void callFunction(int functionNumber, int passThroughDat, ButtonBase passedButton)
	{
		// Only toggles the passed button on; the number and data arguments are not read.
		passedButton.ToggleSet(value: true);
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		switch (functionIndex)
		{
		case 3:
			MidGame.staticMidGame.ReadyToExitEditor();
			break;
		case 0:
			// The first press opens the confirm submenu. When confirmState is 1, the level is
			// deleted and rebuilt and all names are cleared. The state is reset to 0 in every
			// case.
			if (newLevConfirmMenu.confirmState == 0)
			{
				setSubMenu(newLevConfirmMenu);
			}
			else if (newLevConfirmMenu.confirmState == 1)
			{
				MidGame.editorLevelObj.objList.RecurseNewLevelDelete();
				PigGameObj.idLevelReset();
				MidGame.editorLevelObj = new EditorLevelObj();
				MidGame.editorLevelObj.Initialize();
				SetFileName(string.Empty);
				currentLevelName = string.Empty;
				loadInputButton.editText = currentLevelName;
				saveInputButton.editText = currentLevelName;
			}
			newLevConfirmMenu.confirmState = 0;
			break;
		case 1:
			// A save is accepted when the input is closed or its activeKey is held, and only if no
			// save or load is pending. The file box then mirrors the name.
			if (!saveInputButton.isToggledOn || Input.GetKey(saveInputButton.activeKey))
			{
				if (saveRequiredState == 0 && loadRequiredState == 0)
				{
					saveRequiredState = 2;
					FileBoxInputButton.editText = saveInputButton.editText;
				}
			}
			break;
		case 2:
			if (!loadInputButton.isToggledOn || Input.GetKey(loadInputButton.activeKey))
			{
				if (saveRequiredState == 0 && loadRequiredState == 0)
				{
					loadRequiredState = 2;
					FileBoxInputButton.editText = loadInputButton.editText;
				}
			}
			break;
		case 9:
			MidGame.staticMidGame.ToggleFullscreen();
			break;
		case 12:
			try
			{
			}
			catch (IOException ex)
			{
				Debug.LogException(ex);
			}
			break;
		case 20:
			// A load from the file box needs non-empty text and the box must be closed.
			if (!FileBoxInputButton.editText.Equals(string.Empty) && !FileBoxInputButton.isToggledOn)
			{
				loadInputButton.editText = FileBoxInputButton.editText;
				if (saveRequiredState == 0 && loadRequiredState == 0)
				{
					loadRequiredState = 2;
				}
			}
			break;
		}
		// Ids above 20 come from the file-list entries, so functionIndex - 20 indexes loadButtons; for
		// example id 23 maps to loadButtons[3]. An entry with an empty name is ignored. Id 20
		// itself is handled by the switch.
		if (functionIndex > 20 && !FileBoxInputButton.loadButtons[functionIndex - 20].getName().Equals(string.Empty))
		{
			FileBoxInputButton.editText = FileBoxInputButton.loadButtons[functionIndex - 20].getName();
			FileBoxInputButton.loadButtons[functionIndex - 20].ToggleSet(value: false);
			FileBoxInputButton.FileBoxEmpty();
			FileBoxInputButton.ToggleSet(value: false);
			loadInputButton.editText = FileBoxInputButton.editText;
			// The load request is accepted only if neither counter is pending.
			if (saveRequiredState == 0 && loadRequiredState == 0)
			{
				loadRequiredState = 2;
			}
		}
	}

	public override bool keyUp(KeyCode keycode)
	{
		// Return and Space are swallowed here and never reach the base menu.
		if (keycode == KeyCode.Return || keycode == KeyCode.Space)
		{
			return false;
		}
		return base.keyUp(keycode);
	}

	public override bool keyDown(KeyCode keycode)
	{
		if (keycode == KeyCode.Return || keycode == KeyCode.Space)
		{
			return false;
		}
		bool handled = base.keyDown(keycode);
		// Tab toggles the expander of the selected layer's edit button, but only if no button
		// already used the key.
		if (!handled && keycode == KeyCode.Tab)
		{
			EditorLayerObj selectedLayerWithSelectedObj = MidGame.editorLevelObj.objList.getSelectedLayerWithSelectedObj();
			if (selectedLayerWithSelectedObj != null && selectedLayerWithSelectedObj.editObjButton.Expander != null)
			{
				selectedLayerWithSelectedObj.editObjButton.ToggleOpenExpander();
			}
		}
		return handled;
	}
}
