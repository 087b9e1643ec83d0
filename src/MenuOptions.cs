/*
 * Options menu that owns one sub-menu per section (controls, video, audio, general, accessibility,
 * debug, credits) and a button that opens each, plus a back button that saves options and returns
 * to the parent. Sub-menus are created with this menu as their parent: credits in the
 * PreLoadContent coroutine and the rest in LoadContent, so PreLoadContent has to finish first.
 * ConnectButtons fills and links the button list, and resetMenu rebuilds it after reading
 * MidGame.allowDebug. Typing the unlock characters enables the debug button at runtime.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public sealed class MenuOptions : PigMenu
{
	private PigGameButtonSmall generalButton;
	private PigGameButtonSmall controlsButton;
	private PigGameButton videoButton;
	private PigGameButton audioButton;
	private PigGameButtonSmall accessButton;
	private PigGameButtonSmall debugMenuButton;
	private PigGameButton backButton;
	private PigGameButton creditsButton;

	private static string generalStr = "MENU_OPTIONS_BASE_0_GENERAL";
	private static string accessStr = "MENU_ACCESSIBILITY_NAME";
	private static string controlsStr = "MENU_OPTIONS_BASE_1_CONTROLS_";
	private static string videoStr = "MENU_OPTIONS_BASE_2_VIDEO";
	private static string audioStr = "MENU_OPTIONS_BASE_3_AUDIO";
	private static string creditsStr = "MENU_OPTIONS_BASE_4_CREDITS";
	private static string debugStr = "MENU_OPTIONS_BASE_5_DEBUG";
	private static string saveStr = "MENU_OPTIONS_BASE_9_SAVE";


	public static string backStr = "MENU_OPTIONS_BASE_BACK";
	public static string nextStr = "MENU_OPTIONS_BASE_NEXT";
	public static string stationStr = "MENU_OPTIONS_BASE_STATION";
	public static string clamStr = "MENU_OPTIONS_BASE_CLAM";
	public static string levelStr = "MENU_OPTIONS_BASE_LEVEL";
	public static string pageStr = "MENU_OPTIONS_BASE_PAGE";

	private MenuOptionsControl controlsMenu;
	private MenuOptionsAudio audioMenu;
	private MenuOptionsGeneral generalMenu;
	private MenuOptionsAccessibility accessMenu;
	private MenuOptionsVideo videoMenu;
	private MenuOptionsDebug debugMenu;
	private MenuCredits creditsMenu;

	/// <summary>
	/// Decides whether ConnectButtons adds the debug button. It starts true, is refreshed from
	/// MidGame.allowDebug in resetMenu, and is set by ProcessUnlock.
	/// </summary>
	private bool debugPossible = true;

	/// <summary>
	/// Number of unlock keystrokes matched so far; keys that match nothing leave it unchanged.
	/// </summary>
	private int unlockCount;
	private string unlockStr = "debug";
	private string unlockChars;

	private const int CONTROLS_BUTTON = 1;
	private const int VIDEO_BUTTON = 2;
	private const int AUDIO_BUTTON = 3;
	private const int QUIT_BUTTON = 6;

	private GoToMenuActioner backActioner;

	public MenuOptions()
		: base()
	{
		drawRunningGame = true;
		updateGame = true;

		unlockChars = unlockStr;

		doesTransition = false;

		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		centerBoxAutoPos = false;

		drawBackgroundSprite = false;
	}

	/// <summary>
	/// Creates and loads the credits menu here, so creditsMenu exists before LoadContent builds
	/// creditsButton around it.
	/// </summary>
	public override IEnumerator PreLoadContent()
	{
		yield return base.PreLoadContent();
		creditsMenu = new MenuCredits();
		yield return creditsMenu.PreLoadContent();
		creditsMenu.setParentMenu(this);
		creditsMenu.LoadContent();
	}

	public override void LoadContent()
	{
		base.LoadContent();

		// Each sub-menu gets setParentMenu before its LoadContent. This class needs the same
		// order, because its LoadContent builds backActioner from parentMenu.
		controlsMenu = new MenuOptionsControl();
		controlsMenu.setParentMenu(this);
		controlsMenu.LoadContent();

		videoMenu = new MenuOptionsVideo();
		videoMenu.setParentMenu(this);
		videoMenu.LoadContent();

		audioMenu = new MenuOptionsAudio();
		audioMenu.setParentMenu(this);
		audioMenu.LoadContent();

		generalMenu = new MenuOptionsGeneral();
		generalMenu.setParentMenu(this);
		generalMenu.LoadContent();

		accessMenu = new MenuOptionsAccessibility();
		accessMenu.setParentMenu(this);
		accessMenu.LoadContent();

		debugMenu = new MenuOptionsDebug();
		debugMenu.setParentMenu(this);
		debugMenu.LoadContent();

		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, buttonSpacing);
		// The column is anchored at the horizontal centre, 400 above the vertical centre; for
		// 1920x1080 that is 960, 140.
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400);
		setButtonManager(buttonManager);

		controlsButton = new PigGameButtonSmall(this, controlsStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(controlsMenu));
		videoButton = new PigGameButtonSmall(this, videoStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(videoMenu));
		audioButton = new PigGameButtonSmall(this, audioStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(audioMenu));
		generalButton = new PigGameButtonSmall(this, generalStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(generalMenu));
		accessButton = new PigGameButtonSmall(this, accessStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(accessMenu));
		creditsButton = new PigGameButtonSmall(this, creditsStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(creditsMenu));
		debugMenuButton = new PigGameButtonSmall(this, debugStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(debugMenu));
        
        // Only the back button carries a GenericButtonActioner, with index QUIT_BUTTON, which
        // callFunction checks. The other buttons open their sub-menus through GoToMenuActioner.
        backButton = new PigGameButtonSmall(this, backStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(QUIT_BUTTON));

		// backActioner returns to parentMenu as it is when LoadContent runs, so setParentMenu must
		// come first.
		backActioner = new GoToMenuActioner(parentMenu);
		backActioner.setMenu(this);

        ConnectButtons();
	}

	/// <summary>
	/// Fills buttonList in display order and links it vertically, with general first and back as
	/// the back button. All four parent and platform branches add the same buttons in the same
	/// order, and debug is included only when debugPossible is true. resetMenu clears buttonList
	/// and buttonManager before calling this.
	/// </summary>
	public void ConnectButtons()
    {
		// lastButton is saved before the rebuild. The selection returns to it when it is still
		// active, and it is written back at the end, replacing whatever the calls in between left
		// there.
		ButtonBase oldLastButton = lastButton;

		if (parentMenu == MidGame.staticMidGame.startGameMenu.frontMenu)
		{
			if (MidGame.IsDesktopPC())
			{
				addButton(generalButton);
				addButton(controlsButton);
				addButton(videoButton);
				addButton(audioButton);
				addButton(accessButton);
				addButton(creditsButton);
				if (debugPossible)
				{
					addButton(debugMenuButton);
				}
				addButton(backButton);

				LinkAllButtonsVertically();
				SetBackButton(backButton);
				SetFirstButton(generalButton);
			}
			else
			{
				addButton(generalButton);
				addButton(controlsButton);
				addButton(videoButton);
				addButton(audioButton);
				addButton(accessButton);
				addButton(creditsButton);
				if (debugPossible)
				{
					addButton(debugMenuButton);
				}
				addButton(backButton);

				LinkAllButtonsVertically();
				SetBackButton(backButton);
				SetFirstButton(generalButton);
			}
		}
		else
		{
			if (MidGame.IsDesktopPC())
			{
				addButton(generalButton);
				addButton(controlsButton);
				addButton(videoButton);
				addButton(audioButton);
				addButton(accessButton);
				addButton(creditsButton);
				if (debugPossible)
				{
					addButton(debugMenuButton);
				}
				addButton(backButton);

				LinkAllButtonsVertically();
				SetBackButton(backButton);
				SetFirstButton(generalButton);
			}
			else
			{
				addButton(generalButton);
				addButton(controlsButton);
				addButton(videoButton);
				addButton(audioButton);
				addButton(accessButton);
				addButton(creditsButton);
				if (debugPossible)
				{
					addButton(debugMenuButton);
				}
				addButton(backButton);

				LinkAllButtonsVertically();
				SetBackButton(backButton);
				SetFirstButton(generalButton);
			}
		}

		MakeButtonsWide();
		SnapToFirstButton();

		this.setCurrentButton(null);
		if (oldLastButton != null && oldLastButton.active)
		{
			this.setCurrentButton(oldLastButton);
		}
		lastButton = oldLastButton;
	}

	public override void resetMenu()
	{
		base.resetMenu();

		// debugPossible is refreshed from MidGame.allowDebug before the rebuild, so a change to
		// that flag takes effect on the next reset.
		debugPossible = MidGame.allowDebug;

		buttonList.Clear();
		buttonManager.reset();

		ConnectButtons();

		// Layout width follows the running MidGame's width.
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());

		if (lastButton != null)
		{
			setCurrentButton(lastButton);
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		// While fading in or active, keeps retargeting the yellow back area to the full screen,
		// centred: for a 1920x1080 game that is position 960,540 and size 1920x1080.
		if(currentState == MenuStartGame.STATE_ACTIVE || currentState == MenuStartGame.STATE_FADE_IN)
        {
			MidGame.backAreaYellow.SetTargetPos(((float)CalnoLioBase.GameWidth) * 0.5f, ((float)CalnoLioBase.GameHeight) * 0.5f);
			MidGame.backAreaYellow.SetTargetSize(((float)CalnoLioBase.GameWidth) * 1f, ((float)CalnoLioBase.GameHeight) * 1f);
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
	}

	public override void callFunction(ButtonActioner actioner)
	{
		// The actioner is cast directly, so it must be a GenericButtonActioner. SaveOptionsData
		// runs before backActioner moves to the parent menu.
		if (((GenericButtonActioner)actioner).functionIndex == QUIT_BUTTON)
		{
			MidGame.staticMidGame.SaveOptionsData();
			backActioner.activate();
		}
	}

	/// <summary>
	/// A character advances unlockCount by one when it equals any character from position
	/// unlockCount to the end, not only the one at that position. For example, with five
	/// characters, pressing the last character five times reaches the full count. Once the count
	/// equals the length, further keys are ignored. If debug was off, it is then enabled globally
	/// and the menu is rebuilt, so the debug button appears and all buttons are activated.
	/// </summary>
	private void ProcessUnlock(char keycode)
	{
		if (unlockCount < unlockChars.Length)
		{
			for (int i = unlockCount; i < unlockChars.Length; i++)
			{
				if (unlockChars[i] == keycode)
				{
					unlockCount++;
					break;
				}
			}

			if (unlockCount == unlockChars.Length)
			{
				if (!debugPossible)
				{
					debugPossible = true;
					MidGame.allowDebug = true;
					resetMenu();
					SetAllButtonsActive();
                }
			}
		}
	}

	/// <summary>
	/// Every typed character feeds the unlock check before normal handling, and the base result is
	/// returned.
	/// </summary>
	public override bool keyTyped(char keycode)
	{
		ProcessUnlock(keycode);
		return base.keyTyped(keycode);
	}
}
