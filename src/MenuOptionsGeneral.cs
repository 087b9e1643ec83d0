/*
 * Builds the general options menu: a vertical list of buttons whose labels show the current value
 * of a global setting and whose presses change that setting. LoadContent creates each button with
 * an actioner carrying a function index. ConnectButtons registers the buttons in display order and
 * links navigation, and callFunction maps the index back to the setting to change. The settings
 * live in static fields of MidGame and PigSymbol and in the I2 localization manager, so resetMenu
 * re-reads them whenever the menu is reset, and each change rewrites its label at once. Scroll
 * buttons wrap their index at both ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public sealed class MenuOptionsGeneral : PigMenu
	{
		/// <summary>
		/// Localization keys for the button captions; setNameAppend pairs each key with the value
		/// text shown after it.
		/// </summary>
		private static string playerIconStr = "MENU_OPTIONS_GENERAL_0_EASY_VIEW";
		private static string languageStr = "MENU_OPTIONS_GENERAL_1_LANGUAGE";
		private static string easyModeStr = "WIN_SCREEN_EASY_MODE_BUTTON";
		private static string gameplaySpeedStr = "MENU_OPTIONS_GENERAL_3_SPEED";
		private static string botsStr = "MENU_OPTIONS_GENERAL_4_BOTS";
		private static string cameraShakeStr = "OPTION_CAMERA_SHAKE_TEXT";
		private static string promptsStr = "OPTION_BUTTON_PROMPTS";
		private static string showLessStr = "MENU_OPTIONS_VIDEO_04_BUTTONS";

		private PigGameButtonScrollH symbolSizeButton;
		private PigGameButtonSmall SFXButton;
		private PigGameButtonScrollH languageButton;
		private PigGameButtonSmall easyModeButton;
		private PigGameButtonSmall cameraShakeButton;
		private PigGameButtonSmall botsActiveButton;
		private PigGameButtonScrollH gameplaySpeedButton;
		private PigGameButtonSmall showPromptsButton;
		private PigGameButtonSmall showLessButton;
		private PigGameButtonSmall backButton;

		/// <summary>
		/// Function indices carried by each GenericButtonActioner and matched in callFunction; they
		/// only need to be distinct within this menu.
		/// </summary>
		private const int EASY_MODE_BUTTON = 2;
		private const int GAMEPLAY_SPEED_BUTTON = 1;
		private const int LANGUAGE_BUTTON = 4;
		private const int BOTS_ACTIVE_BUTTON = 5;
		private const int PLAYER_ICON_BUTTON = 3;
		private const int SHOW_LESS_BUTTON = 6;
		private const int CAMERA_SHAKE_BUTTON = 7;

		private const int GAMEPLAY_SPEED_BUTTON_LEFT = 101;
		private const int PLAYER_ICON_BUTTON_LEFT = 102;
		private const int SHOW_PROMPTS_BUTTON = 103;
		private const int LANGUAGE_BUTTON_LEFT = 104;

		private const int QUIT_BUTTON = 311;

		/// <summary>
		/// Sub-menu opened by easyModeButton, created and loaded by this menu in LoadContent.
		/// </summary>
		private MenuOptionsEasyMode easyModeMenu;

		/// <summary>
		/// Cleared on every resetMenu.
		/// </summary>
		private bool progressErased;

		/// <summary>
		/// Sets PigMenu flags before LoadContent runs. The centre box is not auto-positioned
		/// because MenuUpdate steers the shared yellow back area itself.
		/// </summary>
		public MenuOptionsGeneral()
		{
			doesTransition = false;

			centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;

			centerBoxAutoPos = false;

			drawBackgroundSprite = false;
		}

		public override void LoadContent()
		{
			base.LoadContent();

			// easyModeMenu must exist before easyModeButton is built, since its GoToMenuActioner
			// is handed this instance; it receives this menu as parent before its own LoadContent
			// runs.
			easyModeMenu = new MenuOptionsEasyMode();
			easyModeMenu.setParentMenu(this);
			easyModeMenu.LoadContent();

			buttonManager = new ButtonPositionManager(this);
			buttonManager.setSpacing(0, buttonSpacing);
			// Buttons are laid out from the horizontal centre, starting 400 pixels above the
			// vertical centre.
			buttonManager.DrawOffset().set((CalnoLioBase.GameWidth / 2), (CalnoLioBase.GameHeight / 2) - 400);
			setButtonManager(buttonManager);

			// A scroll button takes three actioners: left arrow, right arrow and plain press.
			// Right and press share PLAYER_ICON_BUTTON, so a press steps forward like the right
			// arrow.
			symbolSizeButton = new PigGameButtonScrollH(this, playerIconStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(PLAYER_ICON_BUTTON_LEFT, 0),
				new GenericButtonActioner(PLAYER_ICON_BUTTON, 0),
				new GenericButtonActioner(PLAYER_ICON_BUTTON, 0),
				0);
			// The label is the key followed by the name at the current symbol size index.
			symbolSizeButton.setNameAppend(playerIconStr, new string[]{" ", PigSymbol.symbolExtraSizeNames[PigSymbol.symbolExtraSizeIndex]});
			symbolSizeButton.LoadContent();

			// The language list is cached once here; resetMenu and callFunction index into this
			// list.
			allLanguages = I2.Loc.LocalizationManager.GetAllLanguages(true);
			languageButton = new PigGameButtonScrollH(this, languageStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(LANGUAGE_BUTTON_LEFT, 0),
				new GenericButtonActioner(LANGUAGE_BUTTON, 0),
				new GenericButtonActioner(LANGUAGE_BUTTON, 0),
				0);
			languageButton.setNameAppend(languageStr, new string[]{" " + I2.Loc.LocalizationManager.CurrentLanguage});
			languageButton.LoadContent();

			easyModeButton = new PigGameButtonSmall(this, easyModeStr, new FontDrawer(MidGame.talkFont),
				new GoToMenuActioner(easyModeMenu), 0);

			cameraShakeButton = new PigGameButtonSmall(this, cameraShakeStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(CAMERA_SHAKE_BUTTON, 0), 0);
			cameraShakeButton.setNameAppend(cameraShakeStr, new string[]{" " + MidGame.cameraShakeActive});
			cameraShakeButton.leftRightStickToggle = true;

			showPromptsButton = new PigGameButtonSmall(this, promptsStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(SHOW_PROMPTS_BUTTON, 0), 0);
			showPromptsButton.setNameAppend(promptsStr, new string[]{" " + MidGame.showButtonPrompts});
			showPromptsButton.leftRightStickToggle = true;

			botsActiveButton = new PigGameButtonSmall(this, botsStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(BOTS_ACTIVE_BUTTON, 0), 0);
			botsActiveButton.setNameAppend(botsStr, new string[]{" " + MidGame.botsActive});
			botsActiveButton.leftRightStickToggle = true;

			gameplaySpeedButton = new PigGameButtonScrollH(this, gameplaySpeedStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(GAMEPLAY_SPEED_BUTTON_LEFT, 0),
				new GenericButtonActioner(GAMEPLAY_SPEED_BUTTON, 0),
				new GenericButtonActioner(GAMEPLAY_SPEED_BUTTON, 0),
				0);
			// The speed multiplier is shown as a percentage: a value of 1.5 becomes "150%".
			gameplaySpeedButton.setNameAppend(gameplaySpeedStr, new string[]{" " + (MidGame.staticMidGame.GetShowGameplaySpeed() * 100) + "%"});
			gameplaySpeedButton.LoadContent();

			showLessButton = new PigGameButtonSmall(this, showLessStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(SHOW_LESS_BUTTON, 0), 0);
			showLessButton.setNameAppend(showLessStr, new string[]{" " + MidGame.captureVideoSpecial});
			showLessButton.leftRightStickToggle = true;

			// parentMenu is read at this point, so it has to be set before LoadContent is called.
			backButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(parentMenu), 0);

			ConnectButtons();
		}

		/// <summary>
		/// The add order fixes the top-to-bottom order. LinkAllButtonsVertically must run after
		/// every addButton, and each scroll button's ConnectButtonsExtra runs after that linking.
		/// </summary>
		public void ConnectButtons()
		{
			addButton(easyModeButton);
			addButton(gameplaySpeedButton);
			addButton(languageButton);
			addButton(cameraShakeButton);
			addButton(botsActiveButton);
			addButton(symbolSizeButton);
			addButton(showPromptsButton);
			addButton(showLessButton);
			addButton(backButton);

			LinkAllButtonsVertically();

			gameplaySpeedButton.ConnectButtonsExtra();
			languageButton.ConnectButtonsExtra();
			symbolSizeButton.ConnectButtonsExtra();

			SetBackButton(backButton);
			SetFirstButton(easyModeButton);

			MakeButtonsWide();
		}

		/// <summary>
		/// While the menu is initializing or idle, this runs every frame and pulls the shared
		/// yellow back area toward the screen centre at full screen size.
		/// </summary>
		public override void MenuUpdate(FrameTime frameTime)
		{
			base.MenuUpdate(frameTime);

			if(currentState == PigMenu.stateInit || currentState == PigMenu.stateIdle)
			{
				MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
			}
		}

		/// <summary>
		/// The cached language list and the position of the current language in it.
		/// </summary>
		private List<string> allLanguages;
		private int languageIndex = 0;
		/// <summary>
		/// Rebuilds every label from the global settings, so values changed elsewhere while the
		/// menu was away are shown correctly. It then resets the width and restores the previously
		/// selected button.
		/// </summary>
		public override void resetMenu()
		{
			base.resetMenu();

			progressErased = false;

			botsActiveButton.setNameAppend(botsStr, new string[]{" " + MidGame.botsActive});
			cameraShakeButton.setNameAppend(cameraShakeStr, new string[]{" " + MidGame.cameraShakeActive});
			showPromptsButton.setNameAppend(promptsStr, new string[]{" " + MidGame.showButtonPrompts});
			languageButton.setNameAppend(languageStr, new string[]{" " + I2.Loc.LocalizationManager.CurrentLanguage});
			gameplaySpeedButton.setNameAppend(gameplaySpeedStr, new string[]{" " + (MidGame.staticMidGame.GetShowGameplaySpeed() * 100) + "%"});
			symbolSizeButton.setNameAppend(playerIconStr, new string[]{" ", PigSymbol.symbolExtraSizeNames[PigSymbol.symbolExtraSizeIndex]});
			showLessButton.setNameAppend(showLessStr, new string[]{" " + MidGame.captureVideoSpecial});

			buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
			// IndexOf gives -1 when the current language is not in the list. The right step then
			// lands on 0, and the left step wraps to the last entry.
			languageIndex = allLanguages.IndexOf(I2.Loc.LocalizationManager.CurrentLanguage);

			if(lastButton != null)
			{
				setCurrentButton(lastButton);
			}
		}

		public override void callFunction(ButtonActioner actioner)
		{
			// Assumes every actioner routed here is a GenericButtonActioner; indices with no case
			// do nothing.
			switch(((GenericButtonActioner)actioner).functionIndex)
			{
				case LANGUAGE_BUTTON_LEFT:
				{
					// Steps back with wrap-around: with three languages, index 0 goes to 2.
					languageIndex--;
					if(languageIndex < 0)
					{
						languageIndex = allLanguages.Count - 1;
					}
					I2.Loc.LocalizationManager.CurrentLanguage = allLanguages[languageIndex];
					languageButton.setNameAppend(languageStr, new string[]{" " + I2.Loc.LocalizationManager.CurrentLanguage});
				}
				break;

				case LANGUAGE_BUTTON:
				{
					// The modulo wraps forward: with three languages, index 2 goes to 0.
					languageIndex = (languageIndex + 1) % allLanguages.Count;
					I2.Loc.LocalizationManager.CurrentLanguage = allLanguages[languageIndex];
					languageButton.setNameAppend(languageStr, new string[]{" " + I2.Loc.LocalizationManager.CurrentLanguage});
				}
				break;

				case PLAYER_ICON_BUTTON_LEFT:
				{
					// Wraps over the length of symbolExtraSize, but the label reads
					// symbolExtraSizeNames, so that array must be at least as long.
					int size = PigSymbol.symbolExtraSizeIndex;
					size--;
					if(size < 0)
					{
						size = PigSymbol.symbolExtraSize.Length - 1;
					}
					PigSymbol.symbolExtraSizeIndex = size;
					symbolSizeButton.setNameAppend(playerIconStr, new string[]{" ", PigSymbol.symbolExtraSizeNames[PigSymbol.symbolExtraSizeIndex]});
				}
				break;

				case PLAYER_ICON_BUTTON:
				{
					int size = PigSymbol.symbolExtraSizeIndex;
					size++;
					if(size >= PigSymbol.symbolExtraSize.Length)
					{
						size = 0;
					}
					PigSymbol.symbolExtraSizeIndex = size;
					symbolSizeButton.setNameAppend(playerIconStr, new string[]{" ", PigSymbol.symbolExtraSizeNames[PigSymbol.symbolExtraSizeIndex]});
				}
				break;

				case GAMEPLAY_SPEED_BUTTON_LEFT:
				{
					// Changes the index, and UpdateGameplaySpeed applies it before the label reads
					// the shown speed back.
					MidGame.staticMidGame.gameplaySpeedIndex--;
					if(MidGame.staticMidGame.gameplaySpeedIndex < 0)
					{
						MidGame.staticMidGame.gameplaySpeedIndex = MidGame.gameplaySpeeds.Length - 1;
					}
					MidGame.staticMidGame.UpdateGameplaySpeed();
					gameplaySpeedButton.setNameAppend(gameplaySpeedStr, new string[]{" " + (MidGame.staticMidGame.GetShowGameplaySpeed() * 100) + "%"});
				}
				break;

				case GAMEPLAY_SPEED_BUTTON:
				{
					MidGame.staticMidGame.gameplaySpeedIndex++;
					if(MidGame.staticMidGame.gameplaySpeedIndex >= MidGame.gameplaySpeeds.Length)
					{
						MidGame.staticMidGame.gameplaySpeedIndex = 0;
					}
					MidGame.staticMidGame.UpdateGameplaySpeed();
					gameplaySpeedButton.setNameAppend(gameplaySpeedStr, new string[]{" " + (MidGame.staticMidGame.GetShowGameplaySpeed() * 100) + "%"});
				}
				break;

				case BOTS_ACTIVE_BUTTON:
				{
					// Each toggle flips its static flag and shows the bool as "True" or "False".
					MidGame.botsActive = !MidGame.botsActive;
					botsActiveButton.setNameAppend(botsStr, new string[]{" " + MidGame.botsActive});
				}
				break;

				case CAMERA_SHAKE_BUTTON:
				{
					MidGame.cameraShakeActive = !MidGame.cameraShakeActive;
					cameraShakeButton.setNameAppend(cameraShakeStr, new string[]{" " + MidGame.cameraShakeActive});
				}
				break;

				case SHOW_PROMPTS_BUTTON:
				{
					MidGame.showButtonPrompts = !MidGame.showButtonPrompts;
					showPromptsButton.setNameAppend(promptsStr, new string[]{" " + MidGame.showButtonPrompts});
				}
				break;

				case SHOW_LESS_BUTTON:
				{
					MidGame.captureVideoSpecial = !MidGame.captureVideoSpecial;
					showLessButton.setNameAppend(showLessStr, new string[]{" " + MidGame.captureVideoSpecial});
				}
				break;
			}
		}
	}
