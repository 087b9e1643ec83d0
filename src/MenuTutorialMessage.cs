/*
 * Runs a single shared tutorial popup that shows one line of text in a talk box over the running
 * game. Callers load it once with StaticLoad and then fill the box in one of two ways.
 * FindNewMessage picks a controller or mouse text for low indices and a general text otherwise.
 * BuildNoteMessage assembles directions to a note. Both skip the talk box's text progression so
 * the whole text shows at once, and the Done action closes the popup when it is the current menu.
 */
using UnityEngine;

public sealed class MenuTutorialMessage : PigMenu
{
	public static float drawBoxPercentYDefault = .9f;
	public static float drawBoxPercentYHigh = .7f;
	/// <summary>
	/// Read on every MenuUpdate, so changing it moves an open box on the next frame; it starts
	/// equal to drawBoxPercentYDefault.
	/// </summary>
	public static float drawBoxPercentY = .9f;

	/// <summary>
	/// Indices into allMessages: 45 selects the Tutorial_All_45 key and 53 selects FULL_GAME_1.
	/// </summary>
	public static int ALL_PEARLS_MESSAGE = 45;
	public static int HIDDEN_NOTE_MESSAGE = 100;
	public static int FULL_GAME_MESSAGE_INDEX = 53;

	/// <summary>
	/// 55 entries. Indices 0 to 19 are empty because FindNewMessage takes those indices from the
	/// control tables. From 20 to 48 each index equals the key's number, and named keys fill 49 to
	/// 54.
	/// </summary>
	public static string[] allMessages = new string[]{	string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty,
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										string.Empty, 
																										//Puzzle message 1 index 20:
																										"Tutorial_All_20", 
																										"Tutorial_All_21", 
																										//Grey index 22-24:
																										"Tutorial_All_22", 
																										"Tutorial_All_23", 
																										"Tutorial_All_24", 
																										//Blue index 25-26:
																										"Tutorial_All_25", 
																										"Tutorial_All_26", 
																										//Red index 27-28
																										"Tutorial_All_27", 
																										"Tutorial_All_28", 
																										//Secret stuff and all power 29-31:
																										"Tutorial_All_29", 
																										"Tutorial_All_30", 
																										"Tutorial_All_31", 
																										//Basement and final: 32-37:
																										"Tutorial_All_32", 
																										"Tutorial_All_33", 
																										"Tutorial_All_34", 
																										"Tutorial_All_35", 
																										"Tutorial_All_36", 
																										"Tutorial_All_37", 
																										//Goal direction: 38-44:
																										"Tutorial_All_38", 
																										"Tutorial_All_39", 
																										"Tutorial_All_40", 
																										"Tutorial_All_41", 
																										"Tutorial_All_42", 
																										"Tutorial_All_43", 
																										"Tutorial_All_44",
					"Tutorial_All_45","Tutorial_All_46","Tutorial_All_47","Tutorial_All_48",
					"TUTORIAL_BACK_BUTTON_RESTART",
"TUTORIAL_DISGUISES_HELP",
"TUTORIAL_POWERUP_HELP",
"DISGUISES_UNBEATABLE_TEXT",
"FULL_GAME_1",
"TUTORIAL_DISGUISE_QUICK_KEY"
	};

	/// <summary>
	/// 20 entries matching messagesMouse index for index: keys for 0 to 13, then empty text for 14
	/// to 19.
	/// </summary>
	private static string[] messagesControllerXbox = new string[]{	"Tutorial_Controls_0",
								"Tutorial_Controls_1",
								"Tutorial_Controls_2",
								"Tutorial_Controls_3",
								"Tutorial_Controls_4",
								"Tutorial_Controls_5",
								"Tutorial_Controls_6",
								"Tutorial_Controls_7",
								"Tutorial_Controls_8",
								"Tutorial_Controls_9",
								"Tutorial_Controls_10",
								"Tutorial_Controls_11",
								"Tutorial_Controls_12",
								"Tutorial_Controls_13",
								string.Empty,
								string.Empty,
								string.Empty,
								string.Empty,
								string.Empty,
								string.Empty};

	public static string[] messagesMouse = new string[]{		"Tutorial_Mouse_0",
								"Tutorial_Mouse_1",
								"Tutorial_Mouse_2",
								"Tutorial_Mouse_3",
								"Tutorial_Mouse_4",
								"Tutorial_Mouse_5",
								"Tutorial_Mouse_6",
								"Tutorial_Mouse_7",
								"Tutorial_Mouse_8",
								"Tutorial_Mouse_9",
								"Tutorial_Mouse_10",
								"Tutorial_Mouse_11",
								"Tutorial_Mouse_12",
								"Tutorial_Mouse_13",
								string.Empty,
								string.Empty,
								string.Empty,
								string.Empty,
								string.Empty,
								string.Empty,
								};

	PigGameButton doneButton;
	public PigGameTalkBox talkBox;

	const int DONE_BUTTON = 12;

	private int messageIndex = 0;

	public static MenuTutorialMessage thisMenu;

	/// <summary>
	/// Keeps the game drawn behind the popup and turns on the dimmed background.
	/// </summary>
	public MenuTutorialMessage()
	{
		drawRunningGame = true;
		drawBackgroundSprite = true;
	}

	/// <summary>
	/// Creates and loads thisMenu on the first call only, so thisMenu stays null until then.
	/// </summary>
	public static void StaticLoad()
	{
		if(thisMenu == null)
		{
			thisMenu = new MenuTutorialMessage();
			thisMenu.LoadContent();
		}
	}

	/// <summary>
	/// The Done button and the talk box both carry the DONE_BUTTON action, so confirming either one
	/// reaches the same close branch in callFunction. The talk box is positioned once here, then
	/// moved on every update.
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();

		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth/2, CalnoLioBase.GameHeight/2 + 200);
		setButtonManager(buttonManager);

		doneButton = new PigGameButton(this, "Done", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DONE_BUTTON), 0);

		firstButton = doneButton;

		talkBox = new PigGameTalkBox(this, "TEXT", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(DONE_BUTTON), 0);
		talkBox.updatePosition();
		startButtonSelects = false;
	}

	/// <summary>
	/// Positive nextX reads as right, and zero or negative as left with the sign dropped; positive
	/// nextY reads as down, and zero or negative as up. For example, nextX -3 and nextY 2 give
	/// start, 3, left, add, 2, down, each part localised and joined by spaces. nextX 0 with nextY 5
	/// still reports 0 to the left. When both are zero, notesMessageVague is passed to setName
	/// unchanged.
	/// </summary>
	public void BuildNoteMessage(int nextX, int nextY)
	{
		if(nextX != 0 || nextY != 0)
		{
			string modMessage = I2.Loc.ScriptLocalization.Get(TalkingHead.notesMessagePartStart);

			if(nextX > 0)
			{
				modMessage += " " + nextX + " " + I2.Loc.ScriptLocalization.Get(TalkingHead.notesMessagePartRight);
			}
			else
			{
				modMessage += " " + -nextX + " " + I2.Loc.ScriptLocalization.Get(TalkingHead.notesMessagePartLeft);
			}

			modMessage += " " + I2.Loc.ScriptLocalization.Get(TalkingHead.notesMessagePartAdd);

			if(nextY > 0)
			{
				modMessage += " " + nextY + " " + I2.Loc.ScriptLocalization.Get(TalkingHead.notesMessagePartDown);
			}
			else
			{
				modMessage += " " + -nextY + " " + I2.Loc.ScriptLocalization.Get(TalkingHead.notesMessagePartUp);
			}

			talkBox.setName(modMessage);
		}
		else
		{
			talkBox.setName(TalkingHead.notesMessageVague);
		}

		SkipTalkProgression();
	}

	/// <summary>
	/// Indices below 20, the control tables' length, take their text from those tables. Styles 3 to
	/// 10 use the controller table and styles 0 to 2 use the mouse table; any other style leaves
	/// the box text unchanged. Indices 14 to 19 give empty text. From 20 up, allMessages is used,
	/// so 53 shows FULL_GAME_1; the index must lie between 0 and 54.
	/// </summary>
	public void FindNewMessage(int newMessageIndex)
	{
		messageIndex = newMessageIndex;

		int controllerStyle = MidGame.controlTypePlayer[MidGame.controlTypeMainPlayer];

		if(messageIndex < messagesControllerXbox.Length)
		{
			switch(controllerStyle)
			{
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
					talkBox.setName(messagesControllerXbox[messageIndex]);
					break;
				case 1:
					talkBox.setName(messagesMouse[messageIndex]);
					break;
				case 0:
					talkBox.setName(messagesMouse[messageIndex]);
					break;
				case 2:
					talkBox.setName(messagesMouse[messageIndex]);
					break;
			}
		}
		else
		{
			talkBox.setName(allMessages[messageIndex]);
		}
		SkipTalkProgression();
	}

	public void SkipTalkProgression()
	{
		talkBox.SkipTalkProgression();
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		talkBox.DrawOffset(CalnoLioBase.GameWidth/2, CalnoLioBase.GameHeight*drawBoxPercentY);
		talkBox.Update(frameTime);
	}

	/// <summary>
	/// Tints the background sprite black at 70% opacity to dim the game. Afterwards only alpha is
	/// put back to 1, so the colour channels stay at zero.
	/// </summary>
	public override void MenuDrawBackground()
	{
		if(drawBackgroundSprite)
		{
			backSprite.color.r = 0;
			backSprite.color.g = 0;
			backSprite.color.b = 0;
			backSprite.color.a = .7f;
			backSprite.Draw();
			backSprite.color.a = 1;
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
		talkBox.Draw();
	}

	/// <summary>
	/// Closes only when this is the current menu, so a Done that arrives while another menu is
	/// current changes nothing.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		switch(((GenericButtonActioner)actioner).functionIndex)
		{
		case DONE_BUTTON:
			if(MidGame.staticMidGame.getCurrentMenu() == this)
			{
				MidGame.staticMidGame.setCurrentMenu(null);
			}
			break;
		}
	}
}
