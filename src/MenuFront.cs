using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using I2.Loc;
using Rewired;
using UnityEngine;

public sealed class MenuFront : PigMenu
{
	private PigGameButton demoButton;

	private PigGameButtonFront adventureButton;

	private PigGameButtonFront mpDemoButton;

	private PigGameButtonFront levelEditorButton;

	private PigGameButton optionsButton;

	private PigGameButton customLevelsButton;

	private PigGameButton challengeLevelButton;

	private PigGameButton quitButton;

	private EditorButtonInput levelFileButton;

	private EditorButtonInput levelMapFileButton;

	private PigGameButton emailButton;

	private PigGameButton wishlistButton;

	private PigGameButton figButton;

	private PigGameButton discordButton;

	/// <summary>
	/// Function indices stored in each GenericButtonActioner and matched in callFunction and in the
	/// demo hint switch of MenuDraw; which of these a button carries is what decides its behaviour.
	/// </summary>
	private const int PLAY_BUTTON = 1;

	private const int DEMO_BUTTON = 2;

	private const int MULTI_BUTTON = 3;

	private const int OPTIONS_BUTTON = 4;

	private const int LEVEL_EDITOR_BUTTON = 5;

	private const int QUIT_BUTTON = 6;

	private const int LEVEL_BUTTON = 7;

	private const int LEVEL_MAP_BUTTON = 8;

	private const int ADVENTURE_BUTTON = 9;

	private const int MAGFEST_SPECIAL_LEVEL = 10;

	private const int CUSTOM_BUTTON = 11;

	private const int MP_BUTTON = 12;

	private const int EMAIL_BUTTON = 13;

	private const int WISHLIST_BUTTON = 14;

	private const int FIG_BUTTON = 15;

	private const int DISCORD_BUTTON = 16;

	private SpriteObj buildSprite;

	private SpriteObj mpDemoSprite;

	private SpriteObj figSpriteArt;

	private SpriteObj emailSpriteArt;

	private SpriteObj steamSpriteArt;

	private SpriteObj itchSpriteArt;

	private SpriteObj discordSpriteArt;

	private SpriteObj customLevelsSpriteArt;

	private SpriteObj optionsSpriteArt;

	private SpriteObj exitSpriteArt;

	private SpriteObj soloSprite;

	private MenuDifficulty difficultyMenu;

	private MenuOptions optionsMenu;

	private MenuSoloStart soloStartMenu;

	private MenuNewGameAdventure gameAdventureMenu;

	private MenuCustomLevels customLevelsMenu;

	private MenuCustomLevels mpLevelsMenu;

	private MenuLevelPlaylist levelPlaylistMenu;

	private MenuMPWorlds mpMenuNew;

	private MenuMPLevelSelect mpMenu;

	private MenuMPExplainer mpExplainerMenu;

	private MenuBase lastMenu;

	private MenuFeaturedLevels menuFeaturedLevels;

	private MenuCustomLevelCode customLevelCodeMenu;

	/// <summary>
	/// Actioners that open a child menu; each starts with a default menu set in LoadContent, and
	/// the Show methods replace that menu with the caller's before activating.
	/// </summary>
	private ButtonActioner mpLevelSearchActioner;

	private ButtonActioner levelSearchActioner;

	private ButtonActioner levelCodeActioner;

	private ButtonActioner playlistActioner;

	private ButtonActioner mpActioner;

	/// <summary>
	/// Update ticks left during which key events are still held for a focused file-name button;
	/// each key routed to focusButton refills it to focusWaitFrames, and MenuUpdate counts it down
	/// and clears focusButton once it reaches zero.
	/// </summary>
	private int focusWait;

	private static int focusWaitFrames = 5;

	private bool file1Exists;

	private bool file2Exists;

	private bool file3Exists;

	/// <summary>
	/// Menu state used for the black fade after choosing adventure with no valid save slot;
	/// MenuUpdate advances it and MenuDraw darkens the screen by its progress.
	/// </summary>
	private const int STATE_SCREEN_FADE = 102;

	/// <summary>
	/// Fade length in the units returned by FrameTime.GetStep; resetMenu sets it to 500 every time
	/// the menu opens, so this starting value is replaced before any fade can run.
	/// </summary>
	private float screenFadeTime = 1000f;

	private float screenFadeTimer;

	private bool introDone;

	private LevelObj menuLevel;

	/// <summary>
	/// Count of unlockChars matched so far by ProcessUnlock; it only grows, and nothing in this
	/// class resets it.
	/// </summary>
	private int unlockCount;

	/// <summary>
	/// Target sequence for ProcessUnlock, read from the localization table in the constructor, so
	/// it follows the language active at construction.
	/// </summary>
	private char[] unlockChars;

	private string copyrightStr = "COPYRIGHT_TEXT";

	private LevelObj[] tempDebugObjs;

	private LevelObj tempDebugLevelObj;

	private float goalBackHeightPerc = 0.4f;

	private FontDrawer fDrawerVer;

	private FontDrawer fDrawerCopy;

	/// <summary>
	/// Selects the demo layout in ConnectButtons; resetMenu derives it from the gdcDemo and
	/// releaseDemo flags, and the debug button pair in MenuUpdate can flip it at runtime.
	/// </summary>
	private bool showGdcDemo;

	/// <summary>
	/// Localization keys for the two lines of demo hint text; MenuDraw indexes both arrays with the
	/// same hintLine, so entries at equal positions form one hint, and both hold six entries to
	/// cover hint indices 0 to 5.
	/// </summary>
	private string[] demoText1 = new string[6] { "DEMO_TEXT1", "DEMO_TEXT2", "DEMO_TEXT3", "FULL_GAME_1", "DEMO_TEXT5", "DEMO_TEXT6" };

	private string[] demoText2 = new string[6] { "DEMO_TEXT1_SECOND_LINE", "DEMO_TEXT2_SECOND_LINE", "DEMO_TEXT3_SECOND_LINE", "DEMO_TEXT4_SECOND_LINE", "DEMO_TEXT5_SECOND_LINE", "DEMO_TEXT6_SECOND_LINE" };

	private string releaseDateText = string.Empty;

	private string mouseStr = "MOUSE_REQUIRED";

	private string unlockStr = "UNLOCK_TEXT";

	private string partyDemoStr = "FOR MAGFEST VERSUS!";

	/// <summary>
	/// Sprite, collection and placeholder texture that show the platform user's picture beside
	/// their name; MenuDraw swaps the collection's texture when it no longer matches the platform
	/// picture.
	/// </summary>
	private SpriteObjNew userPicSprite;

	private solnoroSpriteCollectionData userPicCollection;

	private Texture2D defaultUserPic;

	private int maxDebugAmount = 100;

	public MenuFront()
	{
		// The base menu keeps the running game drawn and updated behind it; the base background
		// sprite and automatic centre-box placement are turned off, and resetMenu sets the yellow
		// back area's position and size itself.
		base.drawRunningGame = true;
		base.updateGame = true;
		unlockChars = ScriptLocalization.Get(unlockStr).ToCharArray();
		drawBackgroundSprite = false;
		centerBoxAutoPos = false;
	}

	/// <summary>
	/// Coroutine that creates child menus in sequence, yielding on each one's PreLoadContent so its
	/// assets exist before setParentMenu and LoadContent run on it. optionsMenu and mpExplainerMenu
	/// are only preloaded here; their parent and LoadContent are set later in LoadContent.
	/// </summary>
	public override IEnumerator PreLoadContent()
	{
		yield return base.PreLoadContent();
		mpLevelsMenu = new MenuCustomLevels("SearchMpUI", MenuCustomLevels.OFFICIAL_SOURCE);
		yield return mpLevelsMenu.PreLoadContent();
		mpLevelsMenu.setParentMenu(this);
		mpLevelsMenu.LoadContent();
		levelPlaylistMenu = new MenuLevelPlaylist();
		yield return levelPlaylistMenu.PreLoadContent();
		levelPlaylistMenu.setParentMenu(this);
		levelPlaylistMenu.LoadContent();
		mpMenuNew = new MenuMPWorlds();
		yield return mpMenuNew.PreLoadContent();
		mpMenuNew.setParentMenu(this);
		mpMenuNew.LoadContent();
		optionsMenu = new MenuOptions();
		yield return optionsMenu.PreLoadContent();
		mpExplainerMenu = new MenuMPExplainer();
		yield return mpExplainerMenu.PreLoadContent();
		menuFeaturedLevels = new MenuFeaturedLevels();
		yield return menuFeaturedLevels.PreLoadContent();
		menuFeaturedLevels.setParentMenu(this);
		menuFeaturedLevels.LoadContent();
		customLevelsMenu = new MenuCustomLevels("SearchUI", MenuCustomLevels.CUSTOM_SOURCE);
		yield return customLevelsMenu.PreLoadContent();
		customLevelsMenu.setParentMenu(this);
		customLevelsMenu.LoadContent();
		customLevelCodeMenu = new MenuCustomLevelCode();
		yield return customLevelCodeMenu.PreLoadContent();
		customLevelCodeMenu.setParentMenu(this);
		customLevelCodeMenu.LoadContent();
		// A 64 by 64 placeholder texture backs the user picture collection until MenuDraw finds a
		// platform picture to put in its place.
		defaultUserPic = new Texture2D(64, 64, TextureFormat.RGB24, mipChain: false);
		userPicCollection = GLTexture.CreateSpriteCollection(defaultUserPic, "UserPic");
		userPicSprite = new SpriteObjNew(userPicCollection, 0.5f, 0.5f);
	}

	/// <summary>
	/// Relies on PreLoadContent having completed: the search, code, playlist and explainer
	/// actioners and optionsButton reference menus created there, and would be built around null
	/// menus otherwise.
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();
		difficultyMenu = new MenuDifficulty();
		difficultyMenu.setParentMenu(this);
		difficultyMenu.LoadContent();
		optionsMenu.setParentMenu(this);
		optionsMenu.LoadContent();
		soloStartMenu = new MenuSoloStart();
		soloStartMenu.setParentMenu(this);
		soloStartMenu.LoadContent();
		gameAdventureMenu = new MenuNewGameAdventure();
		gameAdventureMenu.setParentMenu(this);
		gameAdventureMenu.LoadContent();
		MenuMPWorldSelect.LoadStatic();
		mpMenu = new MenuMPLevelSelect();
		mpMenu.setParentMenu(this);
		mpMenu.LoadContent();
		mpExplainerMenu.setParentMenu(this);
		mpExplainerMenu.LoadContent();
		// The search and code actioners default to the playlist menu here; ShowLevelSearch,
		// ShowMpLevelSearch and ShowLevelCode replace that with the calling menu on every use.
		mpLevelSearchActioner = new GoToMenuActioner(mpLevelsMenu);
		mpLevelSearchActioner.setMenu(levelPlaylistMenu);
		levelSearchActioner = new GoToMenuActioner(customLevelsMenu);
		levelSearchActioner.setMenu(levelPlaylistMenu);
		levelCodeActioner = new GoToMenuActioner(customLevelCodeMenu);
		levelCodeActioner.setMenu(levelPlaylistMenu);
		playlistActioner = new GoToMenuActioner(levelPlaylistMenu);
		playlistActioner.setMenu(this);
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		// Shared by the small icon buttons: each icon is drawn 60 units above its label at double
		// size, and figButton's icon sits a further 16 units higher.
		float iconYOffset = -60f;
		float iconScale = 2f;
		setButtonManager(buttonManager);
		// The three large front buttons get raised name and shine offsets to line up with their
		// menu art, then are switched to drawing only that art.
		adventureButton = new PigGameButtonFront("Adventure", this, "Button_Filter_Adventure", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(ADVENTURE_BUTTON));
		adventureButton.buttonOffsets[PigGameButtonFront.BOFFSET_NAME].set(0f, -50f);
		adventureButton.buttonOffsets[PigGameButtonFront.BOFFSET_NAME2].set(0f, -50f);
		adventureButton.buttonOffsets[PigGameButtonFront.BOFFSET_SHINE].set(0f, -100f);
		adventureButton.buttonOffsets[PigGameButtonFront.BOFFSET_SHINE_FRONT].set(0f, -100f);
		addButton(adventureButton);
		soloSprite = new MenuSpriteWorldSelect("data/menuart.png", "soloButton");
		adventureButton.buttonGraphic = soloSprite;
		adventureButton.SetGraphicOnly();
		mpDemoButton = new PigGameButtonFront("Party", this, "Button_Filter_Party", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(MP_BUTTON));
		mpActioner = new GoToMenuActioner(mpExplainerMenu);
		mpActioner.setMenu(this);
		mpDemoButton.buttonOffsets[PigGameButtonFront.BOFFSET_NAME].set(0f, -50f);
		mpDemoButton.buttonOffsets[PigGameButtonFront.BOFFSET_NAME2].set(0f, -50f);
		mpDemoButton.buttonOffsets[PigGameButtonFront.BOFFSET_SHINE].set(0f, -100f);
		mpDemoButton.buttonOffsets[PigGameButtonFront.BOFFSET_SHINE_FRONT].set(0f, -100f);
		addButton(mpDemoButton);
		mpDemoSprite = new MenuSpriteWorldSelect("data/menuart.png", "partyButton");
		mpDemoButton.buttonGraphic = mpDemoSprite;
		mpDemoButton.SetGraphicOnly();
		levelEditorButton = new PigGameButtonFront("Build", this, "BUILD_TEXT", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(LEVEL_EDITOR_BUTTON));
		levelEditorButton.buttonOffsets[PigGameButtonFront.BOFFSET_NAME].set(0f, -35f);
		levelEditorButton.buttonOffsets[PigGameButtonFront.BOFFSET_NAME2].set(0f, -35f);
		levelEditorButton.buttonOffsets[PigGameButtonFront.BOFFSET_SHINE].set(0f, -100f);
		levelEditorButton.buttonOffsets[PigGameButtonFront.BOFFSET_SHINE_FRONT].set(0f, -100f);
		buildSprite = new MenuSpriteWorldSelect("data/menuart.png", "Build_main");
		levelEditorButton.buttonGraphic = buildSprite;
		levelEditorButton.SetGraphicOnly();
		addButton(levelEditorButton);
		optionsButton = new PigGameButton(this, "MENU_FRONT_OPTIONS", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(optionsMenu));
		optionsSpriteArt = new SpriteObj("data/playeranims.png", "optionsButtonFront");
		optionsButton.buttonGraphic = optionsSpriteArt;
		optionsButton.buttonGraphicYOffset = iconYOffset;
		optionsButton.buttonGraphic.Scale(iconScale);
		optionsButton.graphicAdditive = false;
		addButton(optionsButton);
		customLevelsButton = new PigGameButton(this, "MENU_FRONT_USER_LEVELS", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(CUSTOM_BUTTON));
		customLevelsSpriteArt = new SpriteObj("data/playeranims.png", "customLevelsButtonFront");
		customLevelsButton.buttonGraphic = customLevelsSpriteArt;
		customLevelsButton.buttonGraphicYOffset = iconYOffset;
		customLevelsButton.buttonGraphic.Scale(iconScale);
		customLevelsButton.graphicAdditive = false;
		addButton(customLevelsButton);
		// Added here, but ConnectButtons clears the list on every reset and re-adds this button
		// only when MidGame.magFestDemo is set.
		challengeLevelButton = new PigGameButton(this, "MAGFest Single", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(MAGFEST_SPECIAL_LEVEL));
		addButton(challengeLevelButton);
		demoButton = new PigGameButton(this, "MENU_FRONT_DEMO", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DEMO_BUTTON));
		addButton(demoButton);
		quitButton = new PigGameButton(this, "MENU_FRONT_EXIT_GAME", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON));
		exitSpriteArt = new SpriteObj("data/playeranims.png", "quitButtonFront");
		quitButton.buttonGraphic = exitSpriteArt;
		quitButton.buttonGraphicYOffset = iconYOffset;
		quitButton.buttonGraphic.Scale(iconScale);
		quitButton.graphicAdditive = false;
		addButton(quitButton);
		// The two file-name input buttons are not added to the button list; MenuUpdate makes
		// whichever is toggled on the focus button, and callFunction reads the file name each
		// holds when loading a test level or world.
		levelFileButton = new EditorButtonInput(PigGameBase.mainSpriteImage, this, "MENU_FRONT_TEST_LEVEL", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(LEVEL_BUTTON));
		levelFileButton.fileExt = PigGameBase.levelFileExt;
		levelMapFileButton = new EditorButtonInput(PigGameBase.mainSpriteImage, this, "MENU_FRONT_TEST_WORLD", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(LEVEL_MAP_BUTTON));
		levelMapFileButton.fileExt = PigGameBase.levelFileExt;
		emailButton = new PigGameButton(this, "MENU_FRONT_EMAIL_LIST", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(EMAIL_BUTTON));
		emailSpriteArt = new SpriteObj("data/menuart.png", "emailButton");
		emailButton.buttonGraphic = emailSpriteArt;
		emailButton.buttonGraphicYOffset = iconYOffset;
		emailButton.buttonGraphic.Scale(iconScale);
		emailButton.graphicAdditive = false;
		addButton(emailButton);
		wishlistButton = new PigGameButton(this, "FULL_GAME_3", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(14));
		steamSpriteArt = new SpriteObj("data/menuart.png", "steamButton");
		wishlistButton.buttonGraphic = steamSpriteArt;
		wishlistButton.buttonGraphicYOffset = iconYOffset;
		wishlistButton.buttonGraphic.Scale(iconScale);
		wishlistButton.graphicAdditive = false;
		addButton(wishlistButton);
		figButton = new PigGameButton(this, "MENU_FRONT_FIG_CAMPAIGN", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(FIG_BUTTON));
		figSpriteArt = new SpriteObj("data/menuart.png", "figButton");
		figButton.buttonGraphic = figSpriteArt;
		figButton.buttonGraphicYOffset = iconYOffset - 16f;
		figButton.buttonGraphic.Scale(iconScale);
		figButton.graphicAdditive = false;
		addButton(figButton);
		discordButton = new PigGameButton(this, "Discord", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DISCORD_BUTTON));
		discordSpriteArt = new SpriteObj("data/playeranims.png", "discordButton");
		discordButton.buttonGraphic = discordSpriteArt;
		discordButton.buttonGraphicYOffset = iconYOffset;
		discordButton.buttonGraphic.Scale(iconScale);
		discordButton.graphicAdditive = false;
		addButton(discordButton);
		// These vertical links and the first-button choice hold only until resetMenu calls
		// ConnectButtons, which clears the list and builds the links for the active layout.
		LinkAllButtonsVertically();
		// If adventureButton is greyed out at this point, focus starts on the party button
		// instead; ProcessUnlock clears greyedOut once the whole unlock sequence has been typed.
		if (adventureButton.greyedOut)
		{
			SetFirstButton(mpDemoButton);
		}
		else
		{
			SetFirstButton(adventureButton);
		}
		fDrawerVer = new FontDrawer(MidGame.talkFont);
		fDrawerVer.Scale(0.6f);
		fDrawerVer.SetColor(1f, 0.5f, 0.6f, 0.8f);
		fDrawerVer.Clear();
		fDrawerVer.AppendFormatLocal("v. {0} - {1}", PigEatBallGame.VersionInfo.fullVersion, MidGame.staticMidGame.saveVersion);
		fDrawerCopy = new FontDrawer(MidGame.talkFont);
		fDrawerCopy.Scale(0.6f);
		fDrawerCopy.SetColor(1f, 0.5f, 0.6f, 0.8f);
		fDrawerCopy.Clear();
		fDrawerCopy.AppendLocal(copyrightStr);
	}

	/// <summary>
	/// Rebuilds the button list and directional links for one of three layouts: MidGame.paxDemo,
	/// showGdcDemo, or the full menu. Matching the draw offsets, direction 0 leads to the lower
	/// row, 3 back up, 2 to the right and 1 to the left; addButtonHorizontalChain takes the middle
	/// button, then its left and right neighbours. Every button offset is relative to the manager's
	/// draw offset set first.
	/// </summary>
	private void ConnectButtons()
	{
		// Vertical anchor for all button offsets: half the screen height for gdcDemo, 35 percent
		// for releaseDemo and 45 percent otherwise, so on a 1080-high screen these are 540, 378
		// and 486.
		if (MidGame.staticMidGame.gdcDemo)
		{
			buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, (float)CalnoLioBase.GameHeight * 0.5f);
		}
		else if (MidGame.staticMidGame.releaseDemo)
		{
			buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, (float)CalnoLioBase.GameHeight * 0.35f);
		}
		else
		{
			buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, (float)CalnoLioBase.GameHeight * 0.45f);
		}
		buttonManager.alignment = 5;
		resetButtonList();
		if (MidGame.paxDemo)
		{
			addButton(adventureButton);
			addButton(mpDemoButton);
			addButtonHorizontalChain(adventureButton, null, mpDemoButton);
			addButton(optionsButton);
			addButton(quitButton);
			ConnectTwoButtons(adventureButton, optionsButton, 0, 3);
			ConnectTwoButtons(optionsButton, quitButton, 0, 3);
			mpDemoButton.setNextButton(0, optionsButton);
			mpDemoButton.setNextButton(3, quitButton);
			adventureButton.setNextButton(3, quitButton);
			quitButton.setNextButton(0, adventureButton);
			float sideX = (float)CalnoLioBase.GameWidth * 0.15f;
			// The top row sits at 100 minus a tenth of the screen height, so for a height of 1080
			// it is at -8, just above the anchor; options and quit share a row at a fifth of the
			// height below it.
			float rowY = (0f - (float)CalnoLioBase.GameHeight) * 0.1f + 100f;
			adventureButton.DrawOffset(0f - sideX, rowY);
			mpDemoButton.DrawOffset(sideX, rowY);
			float y = (float)CalnoLioBase.GameHeight * 0.2f;
			optionsButton.DrawOffset(0f, y);
			quitButton.DrawOffset(0.5f * (float)CalnoLioBase.GameWidth - 150f, y);
			SetFirstButton(adventureButton);
			SnapToFirstButton();
		}
		else if (showGdcDemo)
		{
			(adventureButton.getButtonActioner() as GenericButtonActioner).functionIndex = DEMO_BUTTON;
			// The adventure button's actioner was just switched to DEMO_BUTTON; the full layout
			// switches it back to ADVENTURE_BUTTON, because one button object serves both layouts
			// and keeps whichever index was set last.
			addButton(adventureButton);
			addButton(mpDemoButton);
			ConnectTwoButtons(adventureButton, mpDemoButton, 2, 1);
			float sideX = (float)CalnoLioBase.GameWidth * 0.15f;
			float rowY = 0f;
			adventureButton.DrawOffset(0f - sideX, rowY);
			mpDemoButton.DrawOffset(sideX, rowY);
			SetFirstButton(adventureButton);
			SnapToFirstButton();
			bool twoLinkButtons = true;
			if (twoLinkButtons)
			{
				// With the mailing list setting on, the email and wishlist buttons form a second
				// row at 30 percent of the height, each linked down from the main button above it
				// and sideways to the other.
				if (PigEatBallGame.staticThis.gameSettings.showMailingList)
				{
					addButton(emailButton);
					adventureButton.setNextButton(0, emailButton);
					emailButton.setNextButton(3, adventureButton);
					addButton(wishlistButton);
					mpDemoButton.setNextButton(0, wishlistButton);
					wishlistButton.setNextButton(3, mpDemoButton);
					wishlistButton.setNextButton(1, emailButton);
					emailButton.setNextButton(2, wishlistButton);
					sideX = (float)CalnoLioBase.GameWidth * 0.15f;
					float linkRowY = (float)CalnoLioBase.GameHeight * 0.3f;
					emailButton.DrawOffset(0f - sideX, linkRowY);
					wishlistButton.DrawOffset(sideX, linkRowY);
				}
			}
			else if (PigEatBallGame.staticThis.gameSettings.showMailingList)
			{
				addButton(emailButton);
				adventureButton.setNextButton(0, emailButton);
				emailButton.setNextButton(3, adventureButton);
				addButton(wishlistButton);
				wishlistButton.setNextButton(3, adventureButton);
				addButton(figButton);
				mpDemoButton.setNextButton(0, figButton);
				figButton.setNextButton(3, mpDemoButton);
				addButtonHorizontalChain(wishlistButton, emailButton, figButton);
				sideX = (float)CalnoLioBase.GameWidth * 0.25f;
				float linkRowY = (float)CalnoLioBase.GameHeight * 0.3f;
				emailButton.DrawOffset(0f - sideX, linkRowY);
				wishlistButton.DrawOffset(0f, linkRowY);
				figButton.DrawOffset(sideX, linkRowY);
			}
			if (!showGdcDemo)
			{
				quitButton.setName("MENU_FRONT_EXIT_GAME");
				addButton(quitButton);
				if (twoLinkButtons)
				{
					wishlistButton.setNextButton(0, quitButton);
					quitButton.setNextButton(3, wishlistButton);
				}
				else
				{
					quitButton.setNextButton(3, figButton);
					figButton.setNextButton(0, quitButton);
				}
				quitButton.DrawOffset(0.44f * (float)CalnoLioBase.GameWidth - 150f, (float)CalnoLioBase.GameHeight * 0.44f);
			}
		}
		else
		{
			(adventureButton.getButtonActioner() as GenericButtonActioner).functionIndex = ADVENTURE_BUTTON;
			// The adventure button's actioner is reset to ADVENTURE_BUTTON because the demo layout
			// may have left it on DEMO_BUTTON.
			addButton(levelEditorButton);
			addButton(adventureButton);
			addButton(mpDemoButton);
			addButtonHorizontalChain(adventureButton, levelEditorButton, mpDemoButton);
			addButton(optionsButton);
			optionsButton.setNextButton(3, adventureButton);
			adventureButton.setNextButton(0, optionsButton);
			// challengeLevelButton joins the list only under MidGame.magFestDemo, and is then
			// linked to the right of optionsButton; its draw offset is set whether or not it was
			// added.
			if (MidGame.magFestDemo)
			{
				addButton(challengeLevelButton);
			}
			addButton(customLevelsButton);
			levelEditorButton.setNextButton(0, customLevelsButton);
			customLevelsButton.setNextButton(3, levelEditorButton);
			// In this layout quit is labelled with MENU_FRONT_EXIT rather than the
			// MENU_FRONT_EXIT_GAME key it was built with, so names are reassigned on each rebuild.
			discordButton.setName("Discord");
			addButton(discordButton);
			quitButton.setName("MENU_FRONT_EXIT");
			addButton(quitButton);
			mpDemoButton.setNextButton(0, discordButton);
			discordButton.setNextButton(3, mpDemoButton);
			addButtonHorizontalChain(optionsButton, customLevelsButton, discordButton);
			if (MidGame.magFestDemo)
			{
				ConnectTwoButtons(optionsButton, challengeLevelButton, 2, 1);
			}
			// quitButton sits below and to the right of discordButton, so it is reached from
			// discord by moving either right or down and returns by moving left or up.
			discordButton.setNextButton(2, quitButton);
			quitButton.setNextButton(1, discordButton);
			discordButton.setNextButton(0, quitButton);
			quitButton.setNextButton(3, discordButton);
			// With sideX a quarter of the width, the top row reads editor, adventure, party from
			// left to right and the lower row custom levels, options, discord; quit is 200 units
			// further right and 160 lower than discord.
			float sideX = (float)CalnoLioBase.GameWidth * 0.25f;
			float rowY = (0f - (float)CalnoLioBase.GameHeight) * 0.1f + 100f;
			adventureButton.DrawOffset(0f, rowY);
			levelEditorButton.DrawOffset(0f - sideX, rowY);
			mpDemoButton.DrawOffset(sideX, rowY);
			float bottomRowY = (float)CalnoLioBase.GameHeight * 0.3f;
			quitButton.DrawOffset(sideX + 200f, bottomRowY + 160f);
			discordButton.DrawOffset(sideX, bottomRowY);
			optionsButton.DrawOffset(0f, bottomRowY);
			customLevelsButton.DrawOffset(0f - sideX, bottomRowY);
			challengeLevelButton.DrawOffset(400f, bottomRowY);
			if (MidGame.magFestDemo)
			{
				SetFirstButton(mpDemoButton);
			}
			else
			{
				SetFirstButton(adventureButton);
			}
			SnapToFirstButton();
		}
	}

	/// <summary>
	/// Runs each time the menu opens: clears editor mode, recomputes showGdcDemo before
	/// ConnectButtons so the layout matches the current demo flags, resets campaign and launch type
	/// to a single-player game, restarts fade timing, unpauses the three frame timers and moves the
	/// yellow back area to a centred box of 80 by 70 percent of the screen.
	/// </summary>
	public override void resetMenu()
	{
		PigGameBase.editorActive = false;
		base.resetMenu();
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		showGdcDemo = MidGame.staticMidGame.gdcDemo || MidGame.staticMidGame.releaseDemo;
		ConnectButtons();
		MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.SINGLE_PLAYER;
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
		MidGame.singlePlayerCoopActive = false;
		screenFadeTimer = 0f;
		screenFadeTime = 500f;
		MidGame.staticMidGame.menuFrameTime.Unpause();
		MidGame.staticMidGame.frameTime.Unpause();
		MidGame.staticMidGame.mapFrameTime.Unpause();
		MidGame.backAreaYellow.SetTargetPos(0.5f * (float)CalnoLioBase.GameWidth, 0.5f * (float)CalnoLioBase.GameHeight);
		MidGame.backAreaYellow.SetTargetSize((float)CalnoLioBase.GameWidth * 0.8f, (float)CalnoLioBase.GameHeight * 0.7f);
		MidGame.backAreaYellow.SetTargetAlpha(1f);
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		EventsManager.TriggerGenericEvent(EventName.Gameplay_MenuOpened, new Dictionary<string, object>
		{
			{ "mode", "MainMenu" }
		});
	}

	public void SetNewGamePicker()
	{
	}

	public void SetNewGameAdventure()
	{
		setSubMenu(gameAdventureMenu);
	}

	public MenuFeaturedLevels GetFeaturedLevelsMenu()
	{
		return menuFeaturedLevels;
	}

	public MenuCustomLevels GetCustomLevelsMenu()
	{
		return customLevelsMenu;
	}

	/// <summary>
	/// Reaches through the featured levels menu, so PreLoadContent must have created that menu
	/// first.
	/// </summary>
	public MenuChallengeLevelProgress GetChallengeMenu()
	{
		return menuFeaturedLevels.challengeLevelProgressMenu;
	}

	public MenuLevelPlaylist GetPlaylistMenu()
	{
		return levelPlaylistMenu;
	}

	/// <summary>
	/// Holds the playlist menu after ShowPlaylist and the caller's menu after StartPlaylist; it
	/// stays null until one of them runs.
	/// </summary>
	public MenuBase GetLastMenu()
	{
		return lastMenu;
	}

	public PigMenu GetMPMenu()
	{
		return mpMenu;
	}

	/// <summary>
	/// Order matters: the fade state returns before base.MenuUpdate so buttons get no update during
	/// the fade, and the file buttons are checked after it so a toggle made in this update takes
	/// focus at once.
	/// </summary>
	public override void MenuUpdate(FrameTime frameTime)
	{
		// In non-release builds, pressing both debug buttons on the same frame flips between the
		// demo and full layouts and makes every button active again.
		if (!MidGame.releaseBuild && ReInput.players.GetPlayer(0).GetButtonDown("DebugLeft") && ReInput.players.GetPlayer(0).GetButtonDown("DebugRight"))
		{
			showGdcDemo = !showGdcDemo;
			ConnectButtons();
			SetAllButtonsActive();
		}
		if (currentState == STATE_ACTIVE)
		{
			MidGame.staticMidGame.StopControllerVibration();
		}
		if (currentState == STATE_SCREEN_FADE)
		{
			// Once accumulated time reaches screenFadeTime, 500 after resetMenu, this menu
			// switches off and the solo start menu opens; at 250 the overlay drawn in MenuDraw is
			// half opaque.
			float step = frameTime.GetStep();
			currentStateTime += step;
			if (currentStateTime >= screenFadeTime)
			{
				SetState(STATE_OFF);
				setSubMenu(soloStartMenu);
			}
			return;
		}
		// When the countdown has run out, focus is dropped so keys reach the normal button
		// handling again; otherwise one tick is consumed.
		if (focusWait <= 0)
		{
			focusButton = null;
		}
		else
		{
			focusWait--;
		}
		base.MenuUpdate(frameTime);
		// levelMapFileButton is checked second, so if both file buttons are toggled on it takes
		// the focus.
		if (levelFileButton != null && levelMapFileButton != null)
		{
			if (levelFileButton.isToggledOn)
			{
				focusButton = levelFileButton;
			}
			if (levelMapFileButton.isToggledOn)
			{
				focusButton = levelMapFileButton;
			}
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
		PigGameObj.scrapDrawVec1.set((float)(CalnoLioBase.GameWidth / 2) - 400f, 130f);
		PigGameObj.scrapDrawVec1.set(270f, CalnoLioBase.GameHeight - 90);
		fDrawerVer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - fDrawerVer.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		PigGameObj.scrapDrawVec1.y += 42f;
		fDrawerCopy.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - fDrawerCopy.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		FontDrawer font = MidGame.staticMidGame.getFont(3);
		font.Scale(0.7f);
		PigGameObj.scrapDrawVec1.y += 40f;
		if (currentState == STATE_SCREEN_FADE)
		{
			// Overlay alpha is elapsed fade time over screenFadeTime, rising from 0 to 1 as the
			// fade reaches its end.
			backSprite.SetColor(0f, 0f, 0f, currentStateTime / screenFadeTime);
			backSprite.Draw();
		}
		// While the editor button has focus, the mouse-required notice is drawn 120 units below
		// the button's centre.
		if (levelEditorButton.HasFocus())
		{
			PigGameObj.scrapDrawVec1.set(levelEditorButton.DrawPos());
			PigGameObj.scrapDrawVec1.y += 120f;
			font.SetColor(1f, 0.5f, 0.6f, 0.8f);
			font.Clear();
			font.AppendLocal(mouseStr);
			font.drawString(PigGameObj.scrapDrawVec1.x - font.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - font.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		}
		if (MidGame.magFestDemo && mpDemoButton.HasFocus())
		{
			PigGameObj.scrapDrawVec1.set(mpDemoButton.DrawPos());
			PigGameObj.scrapDrawVec1.y += 120f;
			font.SetColor(1f, 0.5f, 0.6f, 0.8f);
			font.Clear();
			font.Scale(1.2f);
			font.AppendLocal(partyDemoStr);
			font.drawString(PigGameObj.scrapDrawVec1.x - font.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - font.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		}
		if (MidGame.staticMidGame.releaseDemo || MidGame.staticMidGame.gdcDemo)
		{
			// Defaults to 0, and file buttons and unlisted indices keep 0; each case picks the
			// same row in both demoText arrays, so the party button, index 12, shows the second
			// entry of each.
			int hintLine = 0;
			if (currentButton != null)
			{
				switch (((GenericButtonActioner)currentButton.getButtonActioner()).functionIndex)
				{
				case LEVEL_BUTTON:
					break;
				case LEVEL_MAP_BUTTON:
					break;
				case ADVENTURE_BUTTON:
					hintLine = 0;
					break;
				case MP_BUTTON:
					hintLine = 1;
					break;
				case EMAIL_BUTTON:
					hintLine = 2;
					break;
				case 14:
					hintLine = 3;
					break;
				case FIG_BUTTON:
					hintLine = 4;
					break;
				case QUIT_BUTTON:
					hintLine = 5;
					break;
				}
			}
			float scaleX = 0.8f;
			// The two hint lines are centred horizontally, 200 and 150 units above the bottom of
			// the screen.
			float hintY = CalnoLioBase.GameHeight - 200;
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth / 2, hintY);
			font.SetColor(1f, 0.5f, 0.6f, 0.8f);
			font.Clear();
			font.Scale(scaleX);
			font.AppendLocal(demoText1[hintLine]);
			font.drawString(PigGameObj.scrapDrawVec1.x - font.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - font.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 3f, 8f);
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth / 2, hintY + 50f);
			font.SetColor(1f, 0.5f, 0.6f, 0.8f);
			font.Clear();
			font.Scale(scaleX);
			font.AppendLocal(demoText2[hintLine]);
			font.drawString(PigGameObj.scrapDrawVec1.x - font.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - font.getHeight() * 0.5f, 1f, 0.8f, 0.8f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 3f, 8f);
		}
		else
		{
			float scaleX = 0.8f;
			float releaseDateY = CalnoLioBase.GameHeight - 180;
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth / 2, releaseDateY);
			font.SetColor(1f, 0.5f, 0.6f, 0.8f);
			font.Clear();
			font.Scale(scaleX);
			font.AppendLocal(releaseDateText);
			font.drawString(PigGameObj.scrapDrawVec1.x - font.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - font.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 3f, 8f);
		}
		if (!string.IsNullOrEmpty(PigEatBallGame.Platform.UserName))
		{
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth / 2, 175f);
			font.SetColor(1f, 0.5f, 0.6f, 0.8f);
			font.Clear();
			font.Scale(0.8f);
			font.AppendLocal(PigEatBallGame.Platform.UserName);
			font.drawString(PigGameObj.scrapDrawVec1.x - font.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - font.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 3f, 8f);
			// Runs only when the collection's texture differs by reference from the platform
			// picture; a null platform picture falls back to the placeholder. The scale maps the
			// source size to 64 units, so a 184-wide picture gets an x scale of 64/184, about
			// 0.35.
			if (userPicCollection.textures[0] != PigEatBallGame.Platform.UserPic)
			{
				if (PigEatBallGame.Platform.UserPic != null)
				{
					GLTexture.SetCollectionTexture(userPicCollection, PigEatBallGame.Platform.UserPic);
				}
				else
				{
					GLTexture.SetCollectionTexture(userPicCollection, defaultUserPic);
				}
				userPicSprite.setTexture(userPicCollection);
				userPicSprite.scale.set(64f / (float)userPicSprite.SourceRec().width, 64f / (float)userPicSprite.SourceRec().height);
			}
			// The picture is placed 64 units left of the name's left edge, at the same height as
			// the name.
			userPicSprite.pos.set(CalnoLioBase.GameWidth / 2 - font.getWidth() * 0.5f - 64f, 175f);
			userPicSprite.Draw();
		}
	}

	/// <summary>
	/// Static entry used for every game start here: marks all four players CPU-controlled, hands
	/// the first functionNumber back to human control, starts that many players in the HUD and
	/// begins the main game with the given callback. For functionNumber 1, player 0 is human and
	/// players 1 to 3 are CPU.
	/// </summary>
	public static void StartGame(int functionNumber, bool startDemo, bool confirmMapLoads, MidGame.OnFinishBeginningLoad callback)
	{
		MidGame.staticMidGame.SetFullScreenDark(0f);
		MidGame.staticMidGame.SkillLevel(0);
		for (int i = 0; i < 4; i++)
		{
			MidGame.staticMidGame.playerList[i].SetCPUControlled(newCPU: true);
		}
		for (int j = 0; j < functionNumber; j++)
		{
			MidGame.staticMidGame.playerList[j].SetCPUControlled(newCPU: false);
		}
		MidGame.hudObj.StartPlayers(functionNumber);
		MidGame.staticMidGame.BeginMainGame(startDemo, confirmMapLoads, callback);
	}

	/// <summary>
	/// Dispatches on the actioner's function index, which requires a GenericButtonActioner;
	/// publishTest is cleared before every index is handled.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		MidGame.staticMidGame.publishTest = false;
		switch (functionIndex)
		{
		case ADVENTURE_BUTTON:
		{
			// Proceeds only when ShowControllerSelect returns true; with none of the three save
			// slots holding a valid preview it starts the fade that leads to the solo start menu,
			// otherwise it opens the adventure menu.
			if (MidGame.staticMidGame.ShowControllerSelect(forceShow: false))
			{
				if (!PlayerProgress.previewDatas[0].loadValid && !PlayerProgress.previewDatas[1].loadValid && !PlayerProgress.previewDatas[2].loadValid)
				{
					SetState(STATE_SCREEN_FADE);
					EventsManager.TriggerGenericEvent(EventName.Gameplay_MenuOpened, new Dictionary<string, object>
					{
						{ "mode", "Adventure" }
					});
				}
				else
				{
					setSubMenuDoShutdown(gameAdventureMenu);
				}
			}
			break;
		}
		case DEMO_BUTTON:
			MidGame.testLoadUsed = false;
			MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
			StartGame(1, startDemo: true, confirmMapLoads: true, null);
			EventsManager.TriggerGenericEvent(EventName.Gameplay_MenuOpened, new Dictionary<string, object>
			{
				{ "mode", "Demo" }
			});
			break;
		// Starts the same single-player demo as DEMO_BUTTON, without sending a menu event.
		case MULTI_BUTTON:
			MidGame.testLoadUsed = false;
			MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
			StartGame(1, startDemo: true, confirmMapLoads: true, null);
			break;
		case MP_BUTTON:
			MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.MULTIPLAYER;
			MidGame.staticMidGame.ShowControllerSelect(forceShow: false);
			// In releaseDemo, party play skips the explainer and starts the first world's level
			// list as a playlist with this menu as its parent.
			if (MidGame.staticMidGame.releaseDemo)
			{
				StartPlaylist(mpMenuNew.GetWorldLevel(0), this);
			}
			else
			{
				mpActioner.activate();
			}
			EventsManager.TriggerGenericEvent(EventName.Gameplay_MenuOpened, new Dictionary<string, object>
			{
				{ "mode", "Party" }
			});
			break;
		case LEVEL_EDITOR_BUTTON:
			// The editor opens only when the main player's control type value is below 3; any
			// other value shows a warning popup instead.
			if (MidGame.controlTypePlayer[MidGame.controlTypeMainPlayer] < 3)
			{
				MidGame.staticMidGame.StartEditor();
				EventsManager.TriggerGenericEvent(EventName.Gameplay_MenuOpened, new Dictionary<string, object>
				{
					{ "mode", "Editor" }
				});
			}
			else
			{
				MidGame.staticMidGame.ShowPopup("Menu_Text_EditorWarning", "Button_Back", null);
			}
			break;
		case CUSTOM_BUTTON:
			setSubMenuDoShutdown(menuFeaturedLevels);
			EventsManager.TriggerGenericEvent(EventName.Gameplay_MenuOpened, new Dictionary<string, object>
			{
				{ "mode", "Custom" }
			});
			break;
		case LEVEL_BUTTON:
			// FinishLevelButton runs as the load callback, so the level file named in
			// levelFileButton is read once the beginning load finishes, whereas the world button
			// below loads its file before calling StartGame.
			StartGame(1, startDemo: false, confirmMapLoads: false, FinishLevelButton);
			break;
		case LEVEL_MAP_BUTTON:
		{
			MidGame.staticMidGame.FullStartReset();
			string mapFileName = levelMapFileButton.GetFileName();
			MidGame.staticMidGame.StartTestMapLevelFromFile(mapFileName);
			MidGame.testLoadUsed = true;
			StartGame(1, startDemo: false, confirmMapLoads: false, null);
			break;
		}
		case MAGFEST_SPECIAL_LEVEL:
			MidGame.staticMidGame.FullStartReset();
			StartGame(1, startDemo: false, confirmMapLoads: false, FinishMagfestSpecialLevel);
			break;
		// External pages open through the operating system's default handler; the email, wishlist
		// and figButton cases also report which button was pressed.
		case DISCORD_BUTTON:
			Process.Start("https://chat.example/invite");
			break;
		case EMAIL_BUTTON:
			Process.Start("https://mail.example/signup");
			EventsManager.TriggerGenericEvent(EventName.Gameplay_OpenMarketingUrl, new Dictionary<string, object>
			{
				{ "button", "email" }
			});
			break;
		case 14:
			Process.Start("https://store.example/app/game");
			EventsManager.TriggerGenericEvent(EventName.Gameplay_OpenMarketingUrl, new Dictionary<string, object>
			{
				{ "button", "wishlist" }
			});
			break;
		case FIG_BUTTON:
			Process.Start("https://crowdfund.example/campaigns/game");
			EventsManager.TriggerGenericEvent(EventName.Gameplay_OpenMarketingUrl, new Dictionary<string, object>
			{
				{ "button", "fig" }
			});
			break;
		case QUIT_BUTTON:
			// Exit is ignored while focusWait is still counting, so a key just used in a file-name
			// field cannot also quit the game.
			if (focusWait <= 0)
			{
				MidGame.readyToExitGame = true;
			}
			break;
		}
	}

	/// <summary>
	/// Load callback for LEVEL_BUTTON: replaces gameplayLevel with the result of loading the named
	/// file, marks a test load, and begins the level only if the load returned one.
	/// </summary>
	private void FinishLevelButton()
	{
		string fileName = levelFileButton.GetFileName();
		MidGame.staticMidGame.gameplayLevel = MidGame.staticMidGame.StartTestLevelFromFile(MidGame.staticMidGame.gameplayLevel, fileName, fileName);
		MidGame.testLoadUsed = true;
		if (MidGame.staticMidGame.gameplayLevel != null)
		{
			MidGame.staticMidGame.BeginFirstLevelFile(MidGame.staticMidGame.gameplayLevel, string.Empty, null);
		}
	}

	/// <summary>
	/// Same flow as FinishLevelButton, but with a fixed level file and its own display title.
	/// </summary>
	private void FinishMagfestSpecialLevel()
	{
		string levelFile = "magfest_level";
		MidGame.staticMidGame.gameplayLevel = MidGame.staticMidGame.StartTestLevelFromFile(MidGame.staticMidGame.gameplayLevel, levelFile, "MAGFest Especial");
		MidGame.testLoadUsed = true;
		if (MidGame.staticMidGame.gameplayLevel != null)
		{
			MidGame.staticMidGame.BeginFirstLevelFile(MidGame.staticMidGame.gameplayLevel, string.Empty, null);
		}
	}

	/// <summary>
	/// A focused file button gets the key and refills focusWait; with no focus button but time
	/// left, the key is consumed by returning true and never reaches the base menu; otherwise the
	/// base menu handles it.
	/// </summary>
	public override bool keyUp(KeyCode keycode)
	{
		if (focusButton != null)
		{
			focusWait = focusWaitFrames;
			return focusButton.keyUp(keycode);
		}
		if (focusWait > 0)
		{
			return true;
		}
		return base.keyUp(keycode);
	}

	public override bool keyDown(KeyCode keycode)
	{
		if (focusButton != null)
		{
			focusWait = focusWaitFrames;
			return focusButton.keyDown(keycode);
		}
		if (focusWait > 0)
		{
			return true;
		}
		return base.keyDown(keycode);
	}

	/// <summary>
	/// Advances unlockCount by one when the typed character appears anywhere from the current
	/// position to the end of the sequence, and a miss never resets it. If the sequence were A, B,
	/// C, typing C, then X, then C gives a count of 2. Reaching the full length enables the
	/// adventure button; an empty sequence returns at once and changes nothing.
	/// </summary>
	private void ProcessUnlock(char keycode)
	{
		if (unlockCount >= unlockChars.Length)
		{
			return;
		}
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
			adventureButton.greyedOut = false;
		}
	}

	/// <summary>
	/// Every typed character feeds the unlock check before routing, including characters meant for
	/// a focused file-name field.
	/// </summary>
	public override bool keyTyped(char keycode)
	{
		ProcessUnlock(keycode);
		if (focusButton != null)
		{
			focusWait = focusWaitFrames;
			return focusButton.keyTyped(keycode);
		}
		if (focusWait > 0)
		{
			return true;
		}
		return base.keyTyped(keycode);
	}

	/// <summary>
	/// Reparents the code menu and points its actioner at the calling menu before activating, so
	/// the child opens from whichever menu asked for it.
	/// </summary>
	public void ShowLevelCode(MenuBase parent)
	{
		customLevelCodeMenu.setParentMenu(parent);
		levelCodeActioner.setMenu(parent);
		levelCodeActioner.activate();
	}

	public void ShowLevelSearch(MenuBase parent)
	{
		customLevelsMenu.setParentMenu(parent);
		levelSearchActioner.setMenu(parent);
		levelSearchActioner.activate();
	}

	/// <summary>
	/// Same pattern as ShowLevelSearch, using the official multiplayer level search menu.
	/// </summary>
	public void ShowMpLevelSearch(MenuBase parent)
	{
		mpLevelsMenu.setParentMenu(parent);
		mpLevelSearchActioner.setMenu(parent);
		mpLevelSearchActioner.activate();
	}

	/// <summary>
	/// Loads the levels into the playlist menu and opens it from the caller; lastMenu then records
	/// the playlist menu.
	/// </summary>
	public void ShowPlaylist(UGCItem[] levels, MenuBase parent)
	{
		lastMenu = levelPlaylistMenu;
		levelPlaylistMenu.SetLevels(levels);
		levelPlaylistMenu.setParentMenu(parent);
		playlistActioner.setMenu(parent);
		playlistActioner.activate();
	}

	/// <summary>
	/// Skips the playlist screen: the caller's submenu is cleared and the caller switched off, the
	/// launch is set to a multiplayer game, and the playlist menu starts the levels directly, while
	/// lastMenu keeps the caller.
	/// </summary>
	public void StartPlaylist(UGCItem[] levels, MenuBase parent)
	{
		lastMenu = parent;
		parent.clearSubMenu();
		parent.SetState(STATE_OFF);
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
		MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.MULTIPLAYER;
		levelPlaylistMenu.SetLevels(levels);
		levelPlaylistMenu.StartPlaylist();
	}
}
