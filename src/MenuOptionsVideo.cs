/*
 * Builds the video options menu. It mixes settings held by Unity (fullscreen, resolution, monitor
 * and vsync) with static MidGame flags and option indices. callFunction applies each change;
 * screen changes are checked a frame later by coroutines started on PigEatBallGame.staticThis,
 * which then refresh the labels. The chosen monitor is saved to PlayerPrefs and compared with the
 * value read on the first resetMenu, and MenuDraw shows a restart notice while the two differ. The
 * resolution button steps through a deduplicated copy of Screen.resolutions and keeps trying later
 * entries if the screen does not reach the chosen size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public sealed class MenuOptionsVideo : PigMenu
	{
		private static string fullscreenStr = "MENU_OPTIONS_VIDEO_00_FULLSCREEN";
		private static string resolutionStr = "MENU_OPTIONS_VIDEO_00_RESOLUTION";
		private static string monitorStr = "MENU_OPTIONS_VIDEO_00_MONITOR";
		private static string vsyncStr = "MENU_OPTIONS_VIDEO_02_VSYNC";
		private static string shadersStr = "MENU_OPTIONS_VIDEO_01_SHADERS";
		private static string showHudStr = "MENU_OPTIONS_VIDEO_03_HUD";
		private static string particleStr = "MENU_OPTIONS_VIDEO_050_PARTICLES";
		private static string baconStr = "OPTION_BACON_BITS";
		/// <summary>
		/// Labels indexed by MidGame.particleOption. callFunction wraps that index at
		/// PARTICLE_OPTION_MAX inclusive, so that value must be below this array's four entries.
		/// </summary>
		private static string[] particleOptionsStr = new string[]{"MENU_OPTIONS_VIDEO_051_FEW", "MENU_OPTIONS_VIDEO_052_SOME", "MENU_OPTIONS_VIDEO_053_LOTS",
			"MENU_OPTIONS_VIDEO_054_ZILLION"};
		private static string barfStr = "MENU_OPTIONS_VIDEO_060_BARF";
		/// <summary>
		/// Labels indexed by MidGame.barfOption; BARF_OPTION_MAX must stay below this array's three
		/// entries.
		/// </summary>
		private static string[] barfOptionsStr = new string[]{"MENU_OPTIONS_VIDEO_061_LEAST", "MENU_OPTIONS_VIDEO_062_SOME", "MENU_OPTIONS_VIDEO_063_BARFFEST"};

		private static string restartStr = "MENU_OPTIONS_RESTART";

		private PigGameButtonSmall fullscreenButton;
		private PigGameButtonSmall resolutionButton;
		private PigGameButtonSmall monitorButton;
		private PigGameButtonSmall vsyncButton;
		private PigGameButtonSmall shadersButton;
		private PigGameButtonSmall showHudButton;
		private PigGameButtonScrollH particleOptionButton;
		private PigGameButtonScrollH barfOptionButton;
		private PigGameButtonSmall baconButton;
		private PigGameButtonSmall backButton;

		/// <summary>
		/// Function indices carried by each GenericButtonActioner and matched in callFunction.
		/// </summary>
		private const int FULLSCREEN_BUTTON = 1;
		private const int RESOLUTION_BUTTON = 2;
		private const int MONITOR_BUTTON = 3;
		private const int VSYNC_BUTTON = 4;
		private const int SHADERS_BUTTON = 5;
		private const int HUD_BUTTON = 6;
		private const int PARTICLE_OPTION_BUTTON = 8;
		private const int BARF_OPTION_BUTTON = 9;
		private const int PARTICLE_OPTION_BUTTON_LEFT = 28;
		private const int BARF_OPTION_BUTTON_LEFT = 29;
		private const int BACON_OPTION = 30;

		private const int QUIT_BUTTON = 50;

		public MenuOptionsVideo()
		{
			doesTransition = false;

			drawBackgroundSprite = false;

			centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;

			centerBoxAutoPos = false;
		}

		/// <summary>
		/// When the menu enters the init state, this places the yellow back area immediately,
		/// without waiting for the next MenuUpdate.
		/// </summary>
		public override void SetState(int newState)
		{
			base.SetState(newState);

			if(currentState == PigMenu.stateInit)
			{
				MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
			}
		}

		public override void LoadContent()
		{
			base.LoadContent();

			buttonManager = new ButtonPositionManager(this);
			buttonManager.setSpacing(0, buttonSpacing);
			// This list starts 500 pixels above centre; it holds ten buttons.
			buttonManager.DrawOffset().set((CalnoLioBase.GameWidth / 2), (CalnoLioBase.GameHeight / 2) - 500);
			setButtonManager(buttonManager);

			fullscreenButton = new PigGameButtonSmall(this, fullscreenStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(FULLSCREEN_BUTTON, 0), 0);

			resolutionButton = new PigGameButtonSmall(this, resolutionStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(RESOLUTION_BUTTON, 0), 0);

			monitorButton = new PigGameButtonSmall(this, monitorStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(MONITOR_BUTTON, 0), 0);

			vsyncButton = new PigGameButtonSmall(this, vsyncStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(VSYNC_BUTTON, 0), 0);
			vsyncButton.leftRightStickToggle = true;

			shadersButton = new PigGameButtonSmall(this, shadersStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(SHADERS_BUTTON, 0), 0);
			shadersButton.setNameAppend(shadersStr, new string[]{" " + MidGame.shadersOn});
			shadersButton.leftRightStickToggle = true;

			showHudButton = new PigGameButtonSmall(this, showHudStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(HUD_BUTTON, 0), 0);
			showHudButton.setNameAppend(showHudStr, new string[]{" " + MidGame.showHUDcapture});
			showHudButton.leftRightStickToggle = true;

			baconButton = new PigGameButtonSmall(this, baconStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(BACON_OPTION, 0), 0);
			baconButton.setNameAppend(baconStr, new string[]{" " + MidGame.showBaconBits});
			baconButton.leftRightStickToggle = true;

			// Right arrow and press share PARTICLE_OPTION_BUTTON, so a press steps forward.
			particleOptionButton = new PigGameButtonScrollH(this, particleStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(PARTICLE_OPTION_BUTTON_LEFT, 0),
				new GenericButtonActioner(PARTICLE_OPTION_BUTTON, 0),
				new GenericButtonActioner(PARTICLE_OPTION_BUTTON, 0), 0);
			particleOptionButton.setNameAppend(particleStr, new string[]{" ", particleOptionsStr[MidGame.particleOption]});
			particleOptionButton.LoadContent();

			barfOptionButton = new PigGameButtonScrollH(this, barfStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(BARF_OPTION_BUTTON_LEFT, 0),
				new GenericButtonActioner(BARF_OPTION_BUTTON, 0),
				new GenericButtonActioner(BARF_OPTION_BUTTON, 0), 0);
			barfOptionButton.setNameAppend(barfStr, new string[]{" ", barfOptionsStr[MidGame.barfOption]});
			barfOptionButton.LoadContent();

			backButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(parentMenu), 0);

			ConnectButtons();
		}

		/// <summary>
		/// -1 means "not read yet". The first resetMenu loads both monitor fields from PlayerPrefs,
		/// and afterwards only MONITOR_BUTTON changes currentMonitor.
		/// </summary>
		private int startMonitor = -1;
		private int currentMonitor = -1;
		/// <summary>
		/// Filled and searched by RESOLUTION_BUTTON, then read by WaitForResolution; currentRes
		/// indexes this list.
		/// </summary>
		private List<Resolution> resolutions = new List<Resolution>();
		private int currentRes = -1;

		public void ConnectButtons()
		{
			addButton(fullscreenButton);
			addButton(resolutionButton);
			addButton(monitorButton);
			addButton(vsyncButton);
			addButton(shadersButton);
			addButton(showHudButton);
			addButton(baconButton);
			addButton(particleOptionButton);
			addButton(barfOptionButton);
			addButton(backButton);

			LinkAllButtonsVertically();

			particleOptionButton.ConnectButtonsExtra();
			barfOptionButton.ConnectButtonsExtra();

			SetBackButton(backButton);
			// SetFirstButton is called twice, and fullscreenButton is the one passed last.
			SetFirstButton(backButton);
			SetFirstButton(fullscreenButton);

			MakeButtonsWide();
		}

		public override void resetMenu()
		{
			base.resetMenu();

			// Only the first reset reads the saved monitor, so later resets keep comparing against
			// the value from that first reset.
			if(startMonitor == -1)
			{
				startMonitor = currentMonitor = PlayerPrefs.GetInt("UnitySelectMonitor");
			}

			fullscreenButton.setNameAppend(fullscreenStr, new string[]{" " + Screen.fullScreen});

			resolutionButton.setNameAppend(resolutionStr, new string[]{" " + Screen.width + " x " + Screen.height});

			// The saved index is zero-based and is shown one-based, so 0 displays as "1".
			monitorButton.setNameAppend(monitorStr, new string[]{" " + (PlayerPrefs.GetInt("UnitySelectMonitor") + 1)});

			// A vSyncCount of 0 shows "False"; any other count shows "True".
			vsyncButton.setNameAppend(vsyncStr, new string[]{" " + !(QualitySettings.vSyncCount == 0)});

			shadersButton.setNameAppend(shadersStr, new string[]{" " + MidGame.shadersOn});
			showHudButton.setNameAppend(showHudStr, new string[]{" " + MidGame.showHUDcapture});
			baconButton.setNameAppend(baconStr, new string[]{" " + MidGame.showBaconBits});
			particleOptionButton.setNameAppend(particleStr, new string[]{" ", particleOptionsStr[MidGame.particleOption]});
			barfOptionButton.setNameAppend(barfStr, new string[]{" ", barfOptionsStr[MidGame.barfOption]});

			buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());

			if(lastButton != null)
			{
				setCurrentButton(lastButton);
			}
		}

		public override void MenuUpdate(FrameTime frameTime)
		{
			base.MenuUpdate(frameTime);

			if(currentState == PigMenu.stateInit || currentState == PigMenu.stateIdle)
			{
				MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
			}
		}
		
		public override void MenuDraw()
		{
			base.MenuDraw();

			// The restart notice is drawn level with the monitor button and shifted right by half
			// the button width plus half the text width, using font 3 scaled to 0.7.
			if(currentMonitor != startMonitor)
			{
				PigGameObj.scrapDrawVec1.set(monitorButton.DrawPos());
				FontDrawer restartText = MidGame.staticMidGame.getFont(3);
				restartText.Scale(0.7f);
				restartText.Clear();
				restartText.AppendLocal(restartStr);
				restartText.drawString(PigGameObj.scrapDrawVec1.x + (monitorButton.getWidth() * 0.5f) + (restartText.getWidth() * 0.5f), PigGameObj.scrapDrawVec1.y,
					1, 0.95f, 0.95f, 1, 1, 1);
			}
		}

		/// <summary>
		/// Unlocks the cursor and waits one frame, then confines it again. It re-reads fullscreen
		/// state and screen size after that frame, so the labels reflect the toggle.
		/// </summary>
		private IEnumerator WaitForFullscreen()
		{
			UnityEngine.Cursor.lockState = CursorLockMode.None;
			yield return null;
			UnityEngine.Cursor.lockState = CursorLockMode.Confined;

			fullscreenButton.setNameAppend(fullscreenStr, new string[]{" " + Screen.fullScreen});

			resolutionButton.setNameAppend(resolutionStr, new string[]{" " + Screen.width + " x " + Screen.height});
		}

		/// <summary>
		/// After one frame, while the screen size differs from the chosen entry, this sets the next
		/// entry and waits another frame. Because tries starts at 1, at most resolutions.Count
		/// sizes are attempted: with three entries, the chosen one and two more. The label then
		/// shows the actual size.
		/// </summary>
		private IEnumerator WaitForResolution()
		{
			UnityEngine.Cursor.lockState = CursorLockMode.None;
			yield return null;
			int tries = 1;
			while(Screen.width != resolutions[currentRes].width || Screen.height != resolutions[currentRes].height)
			{
				if(tries >= resolutions.Count)
				{
					break;
				}
				currentRes = (currentRes + 1) % resolutions.Count;

				Screen.SetResolution(resolutions[currentRes].width, resolutions[currentRes].height, Screen.fullScreen);
				tries++;
				yield return null;
			}
			UnityEngine.Cursor.lockState = CursorLockMode.Confined;

			resolutionButton.setNameAppend(resolutionStr, new string[]{" " + Screen.width + " x " + Screen.height});
		}

		/// <summary>
		/// Copies Screen.resolutions and skips an entry whose width and height match the entry kept
		/// just before it. Sizes repeated back to back appear once; only adjacent repeats are
		/// dropped.
		/// </summary>
		private void UpdateResolutions()
		{
			resolutions.Clear();
			for(int c = 0; c < Screen.resolutions.Length; c++)
			{
				// add only if it's not the same as the last one
				if(resolutions.Count != 0)
				{
					if(resolutions[resolutions.Count - 1].width == Screen.resolutions[c].width)
					{
						if(resolutions[resolutions.Count - 1].height == Screen.resolutions[c].height)
						{
							continue;
						}
					}
				}

				resolutions.Add(Screen.resolutions[c]);
			}
		}
		
		public override void callFunction(ButtonActioner actioner)
		{
			switch(((GenericButtonActioner)actioner).functionIndex)
			{
				case FULLSCREEN_BUTTON:
				{
					MidGame.staticMidGame.ToggleFullscreen();
					PigEatBallGame.staticThis.StartCoroutine(WaitForFullscreen());
				}
				break;

				case RESOLUTION_BUTTON:
				{
					// The search needs the list ordered by width, then height. It finds an exact
					// match, or the entry before the first larger one, then steps forward one.
					// With 1280x720, 1920x1080 and 2560x1440, a screen at 1920x1080 moves to
					// 2560x1440, and one at 1600x900 moves to 1920x1080.
					currentRes = -1;
					UpdateResolutions();

					for(int c = 0; c < resolutions.Count; c++)
					{
						if(Screen.width == resolutions[c].width)
						{
							if(Screen.height == resolutions[c].height)
							{
								currentRes = c;
								break;
							}
							else if(Screen.height < resolutions[c].height)
							{
								currentRes = c - 1;
								break;
							}
						}
						else if(Screen.width < resolutions[c].width)
						{
							currentRes = c - 1;
							break;
						}
					}
					// If no entry is larger, currentRes stays -1 and becomes 0, the smallest size.
					// From the last entry it wraps to 0 as well.
					currentRes = (currentRes + 1) % resolutions.Count;
					Screen.SetResolution(resolutions[currentRes].width, resolutions[currentRes].height, Screen.fullScreen);
					PigEatBallGame.staticThis.StartCoroutine(WaitForResolution());
				}
				break;

				case MONITOR_BUTTON:
				{
					// Cycles through the connected displays and saves the choice immediately;
					// MenuDraw shows the restart notice once it differs from startMonitor.
					currentMonitor = (currentMonitor + 1) % Display.displays.Length;
					PlayerPrefs.SetInt("UnitySelectMonitor", currentMonitor);
					monitorButton.setNameAppend(monitorStr, new string[]{" " + (currentMonitor + 1)});
				}
				break;

				case VSYNC_BUTTON:
				{
					// Alternates between 0 and 1; a starting count of 2 becomes 1.
					QualitySettings.vSyncCount = (QualitySettings.vSyncCount + 1) % 2;
					vsyncButton.setNameAppend(vsyncStr, new string[]{" " + !(QualitySettings.vSyncCount == 0)});
				}
				break;

				case SHADERS_BUTTON:
				{
					// ToggleShaders receives the new value, and the label reads MidGame.shadersOn
					// back afterwards.
					MidGame.staticMidGame.ToggleShaders(!MidGame.shadersOn);
					shadersButton.setNameAppend(shadersStr, new string[]{" " + MidGame.shadersOn});
				}
				break;

				case HUD_BUTTON:
				{
					MidGame.showHUDcapture = !MidGame.showHUDcapture;
					showHudButton.setNameAppend(showHudStr, new string[]{" " + MidGame.showHUDcapture});
				}
				break;

				case BACON_OPTION:
				{
					MidGame.showBaconBits = !MidGame.showBaconBits;
					baconButton.setNameAppend(baconStr, new string[]{" " + MidGame.showBaconBits});
				}
				break;

				case PARTICLE_OPTION_BUTTON_LEFT:
				{
					// Both option scrollers wrap inclusively between 0 and their MAX constant.
					MidGame.particleOption--;
					if(MidGame.particleOption < 0)
					{
						MidGame.particleOption = MidGame.PARTICLE_OPTION_MAX;
					}
					particleOptionButton.setNameAppend(particleStr, new string[]{" ", particleOptionsStr[MidGame.particleOption]});
				}
				break;

				case PARTICLE_OPTION_BUTTON:
				{
					MidGame.particleOption++;
					if(MidGame.particleOption > MidGame.PARTICLE_OPTION_MAX)
					{
						MidGame.particleOption = 0;
					}
					particleOptionButton.setNameAppend(particleStr, new string[]{" ", particleOptionsStr[MidGame.particleOption]});
				}
				break;

				case BARF_OPTION_BUTTON_LEFT:
				{
					MidGame.barfOption--;
					if(MidGame.barfOption < 0)
					{
						MidGame.barfOption = MidGame.BARF_OPTION_MAX;
					}
					barfOptionButton.setNameAppend(barfStr, new string[]{" ", barfOptionsStr[MidGame.barfOption]});
				}
				break;

				case BARF_OPTION_BUTTON:
				{
					MidGame.barfOption++;
					if(MidGame.barfOption > MidGame.BARF_OPTION_MAX)
					{
						MidGame.barfOption = 0;
					}
					barfOptionButton.setNameAppend(barfStr, new string[]{" ", barfOptionsStr[MidGame.barfOption]});
				}
				break;
			}
		}
	}
