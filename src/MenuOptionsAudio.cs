/*
 * Builds an audio options screen with music, sound effect and barf sound effect volumes, each
 * shown as a horizontal scroll button backed by MidGame.staticMidGame. This menu treats every
 * volume as an integer step from 0 to 10, which the labels show times ten as a percentage.
 * LoadContent creates and labels the buttons and ConnectButtons orders and links them.
 * callFunction reads the current step, moves it by one with wrap-around, stores it through the
 * matching SetXVolumeFromMenu call and relabels the button, while resetMenu rereads all three
 * steps. SetState and MenuUpdate keep the yellow back area covering the game screen in states 250
 * and 100.
 */
using UnityEngine;

public sealed class MenuOptionsAudio : PigMenu
{
	/// <summary>
	/// Disables transition and background sprite and asks for a yellow center box placed by
	/// SetState and MenuUpdate rather than automatically.
	/// </summary>
	public MenuOptionsAudio()
	{
		doesTransition = false;
		drawBackgroundSprite = false;
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		centerBoxAutoPos = false;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		// Buttons stack with no horizontal gap and buttonSpacing vertically, starting from the
		// horizontal center and 400 units above the vertical center.
		buttonManager.setSpacing(0f, buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400);
		setButtonManager(buttonManager);
		// The left actioner carries the _LEFT index and both right actioners carry the increase
		// index.
		musicVolumeButton = new PigGameButtonScrollH(
			this,
			musicStr,
			new FontDrawer(MidGame.talkFont),
			new GenericButtonActioner(MUSIC_BUTTON_LEFT),
			new GenericButtonActioner(MUSIC_BUTTON),
			new GenericButtonActioner(MUSIC_BUTTON),
			0
		);
		// A stored step of 7 shows as 70%.
		musicVolumeButton.setNameAppend(musicStr, " " + MidGame.staticMidGame.GetShowMusicVol() * 10 + "%");
		musicVolumeButton.LoadContent();
		SFXVolumeButton = new PigGameButtonScrollH(
			this,
			sfxStr,
			new FontDrawer(MidGame.talkFont),
			new GenericButtonActioner(SFX_BUTTON_LEFT),
			new GenericButtonActioner(SFX_BUTTON),
			new GenericButtonActioner(SFX_BUTTON),
			0
		);
		SFXVolumeButton.setNameAppend(sfxStr, " " + MidGame.staticMidGame.GetShowSFXVol() * 10 + "%");
		SFXVolumeButton.LoadContent();
		BarfSFXVolumeButton = new PigGameButtonScrollH(
			this,
			sfxStr,
			new FontDrawer(MidGame.talkFont),
			new GenericButtonActioner(BARF_SFX_BUTTON_LEFT),
			new GenericButtonActioner(BARF_SFX_BUTTON),
			new GenericButtonActioner(BARF_SFX_BUTTON),
			0
		);
		BarfSFXVolumeButton.setNameAppend(barfSfxStr, " " + MidGame.staticMidGame.GetShowBarfSFXVol() * 10 + "%");
		BarfSFXVolumeButton.LoadContent();
		backButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(parentMenu), 0);
		// Connection runs only once all button fields exist, since ConnectButtons uses each of
		// them.
		ConnectButtons();
	}

	/// <summary>
	/// Add order sets the vertical order: music, sound effects, barf sound effects, then back.
	/// ConnectButtonsExtra runs on the three scroll buttons after vertical linking, and music is
	/// set as the first button.
	/// </summary>
	public void ConnectButtons()
	{
		addButton(musicVolumeButton);
		addButton(SFXVolumeButton);
		addButton(BarfSFXVolumeButton);
		addButton(backButton);
		LinkAllButtonsVertically();
		musicVolumeButton.ConnectButtonsExtra();
		SFXVolumeButton.ConnectButtonsExtra();
		BarfSFXVolumeButton.ConnectButtonsExtra();
		SetBackButton(backButton);
		SetFirstButton(musicVolumeButton);
		MakeButtonsWide();
	}

	/// <summary>
	/// Rebuilds all three volume labels from the stored steps, matches the layout width to
	/// MidGame's width, and restores lastButton as the selection when set.
	/// </summary>
	public override void resetMenu()
	{
		base.resetMenu();
		musicVolumeButton.setNameAppend(musicStr, " " + MidGame.staticMidGame.GetShowMusicVol() * 10 + "%");
		SFXVolumeButton.setNameAppend(sfxStr, " " + MidGame.staticMidGame.GetShowSFXVol() * 10 + "%");
		BarfSFXVolumeButton.setNameAppend(barfSfxStr, " " + MidGame.staticMidGame.GetShowBarfSFXVol() * 10 + "%");
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());

		if (lastButton != null)
		{
			setCurrentButton(lastButton);
		}
	}

	/// <summary>
	/// Repeats the back area targets every frame in states 100 and 250 so the box keeps its full
	/// screen size there.
	/// </summary>
	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		switch (currentState)
		{
			case 100:
			case 250:
				MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
				break;
		}
	}

	/// <summary>
	/// The cast throws for any non-GenericButtonActioner. In every case, going below 0 wraps to 10
	/// and going above 10 wraps to 0: step 10 pressed right becomes 0 and shows 0%, and step 0
	/// pressed left becomes 10 and shows 100%.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		switch (((GenericButtonActioner)actioner).functionIndex)
		{
			case SFX_BUTTON_LEFT:
			{
				int volume = MidGame.staticMidGame.GetShowSFXVol();
				volume--;
				if (volume < 0)
				{
					volume = 10;
				}
				// The new step is stored first and the label is built from the same local value,
				// so both show one number.
				MidGame.staticMidGame.SetSFXVolumeFromMenu(volume);
				SFXVolumeButton.setNameAppend(sfxStr, " " + volume * 10 + "%");
				break;
			}
			case SFX_BUTTON:
			{
				int volume = MidGame.staticMidGame.GetShowSFXVol();
				volume++;
				if (volume > 10)
				{
					volume = 0;
				}
				MidGame.staticMidGame.SetSFXVolumeFromMenu(volume);
				SFXVolumeButton.setNameAppend(sfxStr, " " + volume * 10 + "%");
				break;
			}
			case BARF_SFX_BUTTON_LEFT:
			{
				int volume = MidGame.staticMidGame.GetShowBarfSFXVol();
				volume--;
				if (volume < 0)
				{
					volume = 10;
				}
				MidGame.staticMidGame.SetBarfSFXVolumeFromMenu(volume);
				BarfSFXVolumeButton.setNameAppend(barfSfxStr, " " + volume * 10 + "%");
				break;
			}
			case BARF_SFX_BUTTON:
			{
				int volume = MidGame.staticMidGame.GetShowBarfSFXVol();
				volume++;
				if (volume > 10)
				{
					volume = 0;
				}
				MidGame.staticMidGame.SetBarfSFXVolumeFromMenu(volume);
				BarfSFXVolumeButton.setNameAppend(barfSfxStr, " " + volume * 10 + "%");
				break;
			}
			case MUSIC_BUTTON_LEFT:
			{
				int volume = MidGame.staticMidGame.GetShowMusicVol();
				volume--;
				if (volume < 0)
				{
					volume = 10;
				}
				MidGame.staticMidGame.SetMusicVolumeFromMenu(volume);
				musicVolumeButton.setNameAppend(musicStr, " " + volume * 10 + "%");
				break;
			}
			case MUSIC_BUTTON:
			{
				int volume = MidGame.staticMidGame.GetShowMusicVol();
				volume++;
				if (volume > 10)
				{
					volume = 0;
				}
				MidGame.staticMidGame.SetMusicVolumeFromMenu(volume);
				musicVolumeButton.setNameAppend(musicStr, " " + volume * 10 + "%");
				break;
			}
		}
	}

	/// <summary>
	/// Only state 250 repositions the back area here; MenuUpdate also covers state 100.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (currentState)
		{
			case 250:
				MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
				break;
		}
	}

	/// <summary>
	/// Created in LoadContent; callFunction and resetMenu use them and would throw on null before
	/// it.
	/// </summary>
	private PigGameButtonScrollH musicVolumeButton;


	private PigGameButtonScrollH SFXVolumeButton;


	private PigGameButtonScrollH BarfSFXVolumeButton;


	private PigGameButtonSmall backButton;


	/// <summary>
	/// Function indexes matched in callFunction: the _LEFT values decrease a volume and the others
	/// increase it.
	/// </summary>
	private const int MUSIC_BUTTON = 1;


	private const int SFX_BUTTON = 2;


	private const int BARF_SFX_BUTTON = 3;


	private const int MUSIC_BUTTON_LEFT = 21;


	private const int SFX_BUTTON_LEFT = 22;


	private const int BARF_SFX_BUTTON_LEFT = 23;


	private const int QUIT_BUTTON = 50;


	private static string musicStr = "MENU_OPTIONS_AUDIO_0_MUSIC";


	private static string sfxStr = "MENU_OPTIONS_AUDIO_1_SOUND";


	private static string barfSfxStr = "OPTION_BARF_VOLUME_TEXT";
}
