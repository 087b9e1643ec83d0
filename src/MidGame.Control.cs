/*
 * Runs the per-frame input and update loop for the game. MenuUpdate calls UpdateControls first. On
 * desktop or Ouya, UpdateControls runs AssignControlToPadList, which clears leftover pointer axes
 * and, through PickInputDesktopSingle, moves player 0 to whichever pad, mouse or keyboard was last
 * active. UpdateControlsPlayer then turns pointer or touch positions into Move/Aim axis values on
 * each Rewired player's first custom controller. The shared controlTypePlayer array holds each
 * slot's device as a ControlType value, with pads encoded as Joystick plus the pad index.
 * GameUpdate advances camera, map or level, effects and debug chords, and the small Action/Button
 * helpers read named Rewired buttons.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Rewired;
using System;

public sealed partial class MidGame : PigGameBase
{

	/// <summary>
	/// Controls are refreshed before any menu reads input, and the editor takes over completely
	/// when active. With a menu open, the three background areas advance on the game frameTime
	/// while the menu uses menuFrameTime. Without a menu, only editor-only levels get the in-game
	/// edit menu, and not while the win screen is up.
	/// </summary>
	public override void MenuUpdate()
	{
		UpdateControls();
		if (editorActive)
		{
			EditorMenuUpdate();
			return;
		}
		if (currentMenu != null)
		{
			backAreaYellow.Update(frameTime);
			backAreaPink.Update(frameTime);
			backAreaRed.Update(frameTime);
			
			currentMenu.Update(menuFrameTime);
			// The menu clock is updated after the menu has used it, and only while a menu is open.
			menuFrameTime.Update();
		}
		else
		{
			if (EditorOnlyLevel() && !winScreen.MenuActive())
			{
				editMenuInGame.Update(menuFrameTime);
			}
		}
		
		fxMenuLists.Update(menuFrameTime);
		// Input is cleared again after every menu has consumed it. UpdateControls also clears it
		// at its start.
		ClearControllerInput();
	}
	

	void UpdateSinglePlayerCoopControls()
	{
		
	}

	public void StartSinglePlayerCoop()
	{
		
	}

	/// <summary>
	/// Clearing the flag re-enables automatic device switching in AssignControlToPadList and stops
	/// the coop camera bracketing in UpdatePlayers. The second player is removed only when a level
	/// is loaded.
	/// </summary>
	public void EndSinglePlayerCoop()
	{
		singlePlayerCoopActive = false;
		if (currentLevel != null)
		{
			currentLevel.RemoveSinglePlayerCoop2();
		}
	}

	/// <summary>
	/// controllerInputPerformedIndex encodes the device: 0 or more is a pad id stored as Joystick +
	/// id (pad 3 gives Joystick+3), -2 is keyboard and -1 is mouse. Each branch writes only when
	/// the slot's value changes, so repeated calls for the same device skip UpdateControlType.
	/// Under Ouya every call sets plain Joystick, whatever index is passed.
	/// </summary>
	public void PickInputDesktopSingle(int pickIndex,int controllerInputPerformedIndex)
	{
		if (EnvironmentAdapter.ouyaRunning)
		{
			//desktop only joystick controls
			controlTypePlayer[pickIndex] = (int)ControlType.Joystick;
			UpdateControlType(pickIndex);
			mouseAwake = false;
		}
		else
		{
			if (controllerInputPerformedIndex > -1 && controlTypePlayer[pickIndex] != (int)ControlType.Joystick + controllerInputPerformedIndex)
			{
				controlTypePlayer[pickIndex] = (int)ControlType.Joystick + controllerInputPerformedIndex;
				UpdateControlType(pickIndex);
				mouseAwake = false;
			}
			else if (controllerInputPerformedIndex == -2 && controlTypePlayer[pickIndex] != (int)ControlType.Keyboard)
			{
				controlTypePlayer[pickIndex] = (int)ControlType.Keyboard;
				UpdateControlType(pickIndex);
				mouseAwake = false;
			}
			else if (controllerInputPerformedIndex == -1 && controlTypePlayer[pickIndex] != (int)ControlType.Mouse)
			{
				mouseAwake = true;
				if (detectControlsDynamically)
				{
					// The mouse branch changes slot 0 regardless of pickIndex, and only when
					// detectControlsDynamically is set. Otherwise it just wakes the pointer.
					SwapToMouseKeyboard(0);
				}
			}
		}
	}
	/// <summary>
	/// Unlike PickInputDesktopSingle, this writes Mouse unconditionally and always calls
	/// UpdateControlType.
	/// </summary>
	public void SwapToMouseKeyboard(int pickIndex)
	{
		controlTypePlayer[pickIndex] = (int)ControlType.Mouse;
		UpdateControlType(pickIndex);
		mouseAwake = true;
	}

	/// <summary>
	/// First, every axis on each Rewired player's first custom controller is zeroed. Pointer values
	/// written by UpdateControlsPlayer in the previous frame would otherwise persist, and
	/// UpdateControls calls this before it writes fresh ones.
	/// </summary>
	void AssignControlToPadList()
	{
		int i;
		for(i=0; i < ReInput.players.playerCount; i++)
		{
			if(ReInput.players.GetPlayer(i).controllers.customControllerCount > 0)
            {
                // The custom controller is cast to ControllerWithAxes only to read its axisCount.
                for(int a=0; a < (((Rewired.ControllerWithAxes)ReInput.players.GetPlayer(i).controllers.CustomControllers[0]).axisCount); a++)
                {
                    ReInput.players.GetPlayer(i).controllers.CustomControllers[0].ClearAxisValue(a);
                }
            }
		}
		// Auto-switching happens only outside single-player coop and when player 0's control
		// setting is auto.
		if (!singlePlayerCoopActive && controlSettingPlayer[0] == MenuBase.CONTROL_TYPE_AUTO)
		{
			bool switchActive = false;
			// Pads 0 to 7 are probed. Each active pad calls PickInputDesktopSingle in turn, so the
			// last active pad in that range ends up on player 0.
			for (i = 0; i < 8; i++)
			{
				Joystick pad = ReInput.controllers.GetJoystick(i);
				if (pad != null && pad.Axes2D.Count > 0)
				{
					// A pad counts as active if its first 2D axis has magnitude over 0.5 or any
					// button is held. A stick at (0.4, 0.4) has magnitude about 0.57 and counts,
					// while (0.3, 0.3) at about 0.42 does not.
					if (pad.Axes2D[0].value.magnitude > 0.5f ||
						pad.GetAnyButton())
					{
						if (gdcDemo || PigEatBallGame.Platform.CanSwitch(i))
						{
							bool switchPlayer = false;
							// Slots from 1 up are searched for one already bound to this pad.
							// Outside a multiplayer level that slot takes player 0's old device, a
							// swap. If player 0 was on a non-pad type (below Joystick), the slot
							// gets Joystick+8, which matches none of the pads 0 to 7 probed here.
							for (int j=1; j < controlTypePlayer.Length; j++)
							{
								if (controlTypePlayer[j] == (int)ControlType.Joystick + i)
								{
									if (CurrentLevel() == null || !CurrentLevel().MultiplayerActive())
									{
										if (controlTypePlayer[0] < (int)ControlType.Joystick)
										{
											controlTypePlayer[j] = (int)ControlType.Joystick + 8;
										}
										else
										{
											controlTypePlayer[j] = controlTypePlayer[0];
										}
										UpdateControlType(j);
									}
									switchPlayer = true;
									break;
								}
							}
							// Player 0 takes the pad unless another slot owns it while multiplayer
							// is running. switchActive then blocks the mouse and keyboard fallback
							// for this frame.
							if (!switchPlayer || CurrentLevel() == null || !CurrentLevel().MultiplayerActive())
							{
								PickInputDesktopSingle(0, i);
								switchActive = true;
							}
						}
					}
				}
			}
			if (!switchActive)
			{
				// switchCheck is set when some other slot uses a non-pad type. In that case,
				// during multiplayer, player 0 does not grab the mouse or keyboard.
				bool switchCheck = false;
				for (int j = 1; j < controlTypePlayer.Length; j++)
				{
					if (controlTypePlayer[j] < (int)ControlType.Joystick)
					{
						switchCheck = true;
						break;
					}
				}
				if (!switchCheck || CurrentLevel() == null || !CurrentLevel().MultiplayerActive())
				{
					// Mouse activity, a left button held or movement, is checked before the
					// keyboard, so the mouse wins when both happen in one frame.
					bool switchMouse = Input.GetMouseButton(0) || InputUpdater.MouseMoved();
					if (switchMouse)
					{
						PickInputDesktopSingle(0, -1);
					}
					else
					{
						if (ReInput.controllers.Keyboard != null)
						{
							bool switchKey = ReInput.controllers.Keyboard.GetAnyButton();
							if (switchKey)
							{
								PickInputDesktopSingle(0, -2);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// difficultyPlatformMod follows the main player's device. A non-Ouya tablet with Mouse gets
	/// the touch value, a pad gets the controller value, and everything else gets the mouse value.
	/// </summary>
	public void UpdateControls()
	{
		ClearControllerInput();
		if (controlTypePlayer[controlTypeMainPlayer] == (int)ControlType.Mouse &&
			!EnvironmentAdapter.ouyaRunning && IsTablet())
		{
			difficultyPlatformMod = difficultyPlatformModTouch;
		}
		else if (MainPlayerUsingPadInput())
		{
			difficultyPlatformMod = difficultyPlatformModController;
		}
		else
		{
			difficultyPlatformMod = difficultyPlatformModMouse;
		}
		int i ;
		
		// Automatic device detection runs only on desktop PC or Ouya.
		if (IsDesktopPC() || EnvironmentAdapter.ouyaRunning)
		{
			AssignControlToPadList();
		}
		// On non-Ouya Android tablets, every slot is forced to Mouse on every call, overriding any
		// detection done above.
		if (IsAndroidTablet() && !EnvironmentAdapter.ouyaRunning)
		{
			snapMenuCursorToMouse = true;
			SwapToMouseKeyboard(0);
			//force player inputs to mouse
			for (i=0; i < controlTypePlayer.Length; i++)
			{
				controlTypePlayer[i] = (int)ControlType.Mouse;
				UpdateControlType(i);
			}
		}
		// On the world map only slot 0 is driven, and only once mapPlayerNew exists. Elsewhere,
		// Rewired player i drives playerList[i] and controlTypePlayer[i], so both arrays need at
		// least ReInput.players.playerCount entries.
		if (mapActive == MidGame.MAP_STATUS.WORLD)
		{
			int mapPlayerIndex = 0;
			if (mapPlayerNew != null)
			{
				controlTypePlayer[mapPlayerIndex] = UpdateControlsPlayer(mapPlayerIndex, ReInput.players.GetPlayer(mapPlayerIndex), mapPlayerNew, controlTypePlayer[mapPlayerIndex]);
			}
		}
		else
		{
            for (i = 0; i < ReInput.players.playerCount; i++)
			{
				controlTypePlayer[i] = UpdateControlsPlayer(i, ReInput.players.GetPlayer(i), playerList[i], controlTypePlayer[i]);
			}
		}
	}

	/// <summary>
	/// Every path returns controlTypePlayerIndex unchanged. The real work is the Move/Aim values
	/// written to the Rewired player's first custom controller, which AssignControlToPadList zeroes
	/// at the start of the next frame.
	/// </summary>
	int UpdateControlsPlayer(int index,Rewired.Player playerPad,Player player,int controlTypePlayerIndex)
	{
		// Slots bound to one of the eight pads (Joystick through CONTROLLER_7) keep their own input,
		// so pointer logic never writes to their axes.
		if (controlTypePlayerIndex >= (int)ControlType.Joystick && controlTypePlayerIndex <= (int)ControlType.CONTROLLER_7)
		{
			return controlTypePlayerIndex;
		}
		if (EnvironmentAdapter.ouyaRunning)
		{
			return controlTypePlayerIndex;
		}
		bool mousePressed = Input.GetMouseButton(0);
		bool touchActive = false;
		if (!IsDesktopPC())
		{
			touchActive = Input.touchCount > 0;
		}
		// A mouse press alone only keeps mouseAwake true. Only an active touch, checked off
		// desktop, can set it from false.
		if ((mousePressed && mouseAwake) || touchActive)
		{
			mouseAwake = true;
		}
		
		if (mouseDestinationControls)
		{
			
			
			if(!dpadTouchControls)
			{
				// The pointer is mapped from screen to world space. It is moved to be relative to
				// the screen centre, divided by camera zoom and by the dead-zone mods, re-centred,
				// and then offset by the camera position. For example, with GameWidth 1280,
				// pointer x 840, zoom 2 and deadZoneWidthMod 1: (840 - 640) / 2 = 100, plus 640
				// gives 740, plus camera2D.pos.x.
				PigGameObj.scrapVec1.x = InputUpdater.getX();
				PigGameObj.scrapVec1.y = GetInputY();
				PigGameObj.scrapVec1.x -= GameWidth * 0.5f;
				PigGameObj.scrapVec1.y -= GameHeight * 0.5f;
				PigGameObj.scrapVec1.x /= camera2D.Zoom();
				PigGameObj.scrapVec1.y /= camera2D.Zoom();
				
				PigGameObj.scrapVec1.x /= deadZoneWidthMod;
				PigGameObj.scrapVec1.y /= deadZoneHeightMod;
				 
				PigGameObj.scrapVec1.x += GameWidth * 0.5f;
				
				PigGameObj.scrapVec1.y += GameHeight * 0.5f;
				float destX = PigGameObj.scrapVec1.x;
				float destY = PigGameObj.scrapVec1.y;
				
				destX += camera2D.pos.x;
				destY += camera2D.pos.y;
				
				// Subtracting the player's position turns the world point into a direction vector
				// from the player to the pointer.
				float finalDestX = destX - player.pos.x;
				float finalDestY = destY - player.pos.y;
				
				PigGameObj.scrapVec1.x = finalDestX;
				PigGameObj.scrapVec1.y = finalDestY;
				
				
				 
				if (!PigGameObj.scrapVec1.isZero())
				{
					
					 
					 
					// The length is shaped in bands that assume touchMinDist < touchMinRotateDist
					// < touchMinMoveSlowDist. Below the first band the vector becomes zero. In the
					// next band it is a unit vector scaled to Player.stickMagRotateThresholdUse.
					// In the slow band it is scaled linearly, so with touchMinMoveSlowDist 200 a
					// length of 100 gives 0.5. Beyond that it is a unit vector.
					float tempLen = PigGameObj.scrapVec1.length();
					
					if (tempLen > touchMinDist)
					{
						if (tempLen < touchMinRotateDist)
						{
							PigGameObj.scrapVec1.normalize();
							PigGameObj.scrapVec1.multiply(Player.stickMagRotateThresholdUse);
						}
						else if (tempLen < touchMinMoveSlowDist)
						{
							PigGameObj.scrapVec1.multiply(1f / touchMinMoveSlowDist);
						}
						else
						{
							PigGameObj.scrapVec1.normalize();
						}
					}
					else
					{
						PigGameObj.scrapVec1.set(0);
					}
				}
				// For Mouse, a held keyboard d-pad overrides the pointer. The pointer vector is
				// written only when the d-pad is idle and the mouse has moved since the d-pad was
				// last used. Pressing the d-pad resets mouseWasUsed, so the mouse has to move
				// again before it takes back control.
				if (controlTypePlayerIndex == (int)ControlType.Mouse)
				{
					float vecX = ActionMoveAxisX(index);
					float vecY = ActionMoveAxisY(index);
					if (!mouseWasUsed && InputUpdater.MouseMoved())
					{
						mouseWasUsed = true;
					}
					if (vecX == 0f && vecY == 0f && mouseWasUsed)
					{
						// Move and Aim get the same vector, so the player faces where it travels.
						playerPad.controllers.CustomControllers[0].SetAxisValue("MoveX", PigGameObj.scrapVec1.x);
						playerPad.controllers.CustomControllers[0].SetAxisValue("MoveY", PigGameObj.scrapVec1.y);
						playerPad.controllers.CustomControllers[0].SetAxisValue("AimX", PigGameObj.scrapVec1.x);
						playerPad.controllers.CustomControllers[0].SetAxisValue("AimY", PigGameObj.scrapVec1.y);
					}
					else
					{
						mouseWasUsed = false;
						mouseCursor.UpdateMouseToPlayer();
					}
				}
				else if (controlTypePlayerIndex == (int)ControlType.Touch)
				{
					// Touch uses the same d-pad override, but with no movement latch.
					float vecX = ActionMoveAxisX(index);
					float vecY = ActionMoveAxisY(index);
					if (vecX == 0f && vecY == 0f)
					{
						playerPad.controllers.CustomControllers[0].SetAxisValue("MoveX", PigGameObj.scrapVec1.x);
						playerPad.controllers.CustomControllers[0].SetAxisValue("MoveY", PigGameObj.scrapVec1.y);
						playerPad.controllers.CustomControllers[0].SetAxisValue("AimX", PigGameObj.scrapVec1.x);
						playerPad.controllers.CustomControllers[0].SetAxisValue("AimY", PigGameObj.scrapVec1.y);
					}
					else
					{
						mouseCursor.UpdateMouseToPlayer();
					}
				}
			}
		}
		else if (LevelGameplayRunning())
		{
			// Outside destination mode, input is taken from the pointer delta, and only while
			// level gameplay runs. Direct mode puts the raw delta straight onto player.touchMove,
			// bypassing Rewired, and keeps a copy in oldTouchPos.
			if (directMoveControls)
			{
				float deltaX = InputUpdater.getDeltaX();
				float deltaY = InputUpdater.getDeltaY();
				player.touchMove.set(deltaX,deltaY);
				oldTouchPos.set(deltaX,deltaY);
			}
			else
			{
				// Otherwise the delta is normalised to a unit direction. Aim is always written
				// when the delta is non-zero, but Move is written only when the type test passes.
				PigGameObj.scrapVec1.set(InputUpdater.getDeltaX(),InputUpdater.getDeltaY());
				if (!PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					if (controlTypePlayerIndex == (int)ControlType.Mouse || controlTypePlayerIndex >= (int)ControlType.Joystick && controlTypePlayerIndex >= (int)ControlType.CONTROLLER_7)
					{
						playerPad.controllers.CustomControllers[0].SetAxisValue("MoveX", PigGameObj.scrapVec1.x);
						playerPad.controllers.CustomControllers[0].SetAxisValue("MoveY", PigGameObj.scrapVec1.y);
					}
					playerPad.controllers.CustomControllers[0].SetAxisValue("AimX", PigGameObj.scrapVec1.x);
					playerPad.controllers.CustomControllers[0].SetAxisValue("AimY", PigGameObj.scrapVec1.y);
				}
			}
		}

		return controlTypePlayerIndex;
	}
	void SpecialControls()
	{
		// The counter drops every call. After a toggle it is set to 2, so a held Ctrl+Win+C chord
		// reaches 0 and toggles again every second call.
		colorBlindSymbolsKeyDown--;
		if (colorBlindSymbolsKeyDown <= 0 &&
			Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftWindows)
			&& Input.GetKey(KeyCode.C))
		{
			colorBlindSymbols = !colorBlindSymbols;
			if (CurrentLevel() != null)
			{
				// Ball animations are reset so the symbol change shows at once.
				CurrentLevel().ResetBallAnims();
			}
			colorBlindSymbolsKeyDown = 2;
		}
		// Holding L, P and 0 together turns on debug for the rest of the session. Nothing in this
		// method turns it back off.
		if (Input.GetKey(KeyCode.L) && Input.GetKey(KeyCode.P) && Input.GetKey(KeyCode.Alpha0))
		{
			secretDebugCodeOn = true;
			allowDebug = true;
			Debug.Log("DEBUG MODE set to ON");
		}
		// Every debug key below needs allowDebug and secretDebugCodeOn, and only runs on desktop
		// PC.
		if (!allowDebug)
		{
			return;
		}
		if (secretDebugCodeOn)
        {
            if (IsDesktopPC())
            {
                // Tab logs each slot's control type and remap every frame it is held.
                // pigControllerRemap must be at least as long as controlTypePlayer.
                if (Input.GetKey(KeyCode.Tab))
                {
                    Debug.Log("Debug Print START\n");
                    string dateStandard = "yyyy/MM/dd HH:mm:ss";
                    DateTime theDate = DateTime.Now;
                    Debug.Log("Crash " + theDate.ToString(dateStandard));

                    Debug.Log("Date/Time:\n");
                    Debug.Log(theDate.ToString(dateStandard) + "\n");
                    for (int i = 0; i < controlTypePlayer.Length; i++)
                    {
                        Debug.Log("controlTypePlayer[" + i + "] = " + controlTypePlayer[i] + "\n");
                        Debug.Log("pigControllerRemap[" + i + "] = " + pigControllerRemap[i] + "\n");
                    }
                    Debug.Log("Debug Print END\n");
                }
                // The keys form one else-if chain, so only the first held key in this order is
                // handled. Toggles fire only when debugOldKey is None, which is reset by the final
                // else once no listed key is held, so holding a key acts once.
                if (Input.GetKey(KeyCode.J))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        showDebugInput = !showDebugInput;
                        Debug.Log("showDebugInput: " + showDebugInput);
                    }
                    debugOldKey = KeyCode.J;
                }
                else if (Input.GetKey(KeyCode.K))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        debugDoCollision = !debugDoCollision;
                        Debug.Log("debugDoCollision: " + debugDoCollision);
                    }
                    debugOldKey = KeyCode.K;
                }
                else if (Input.GetKey(KeyCode.I))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        debugDoGameActionUpdate = !debugDoGameActionUpdate;
                        Debug.Log("debugDoGameActionUpdate: " + debugDoGameActionUpdate);
                    }
                    debugOldKey = KeyCode.I;
                }
                else if (Input.GetKey(KeyCode.O))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        debugDoGameDraw = !debugDoGameDraw;
                        Debug.Log("debugDoGameDraw: " + debugDoGameDraw);
                    }
                    debugOldKey = KeyCode.O;
                }
                else if (Input.GetKey(KeyCode.U))
                {
                    // This cycles the camera through pillbugs, and needs a current level. Starting
                    // from -1 with a list count of 3, plain presses give 0, 1, 2 and then stop
                    // following (index -1). With Shift, the first press jumps to the last index,
                    // 2, then counts down to 0, and the next press stops following.
                    if (debugOldKey == KeyCode.None)
                    {
                        followCameraPillbugs = true;
                        bool createdNew = (followPillbugIndex == -1);
                        if (!followCameraPillbugs)
                        {
                            followPillbugIndex = -1;
                        }
                        else
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                followPillbugIndex--;
                            }
                            else
                            {
                                followPillbugIndex++;
                            }
                            int listCount = CurrentLevel().pillBugListCurr;
                            if (followPillbugIndex < 0)
                            {
                                if (createdNew)
                                {
                                    followPillbugIndex = listCount - 1;
                                }
                                else
                                {
                                    followPillbugIndex = -1;
                                    followCameraPillbugs = false;
                                }
                            }
                            if (followPillbugIndex >= listCount)
                            {
                                followPillbugIndex = -1;
                                followCameraPillbugs = false;
                            }
                        }
                        Debug.Log("followPillbug: " + followCameraPillbugs + " index " + followPillbugIndex);
                    }
                    debugOldKey = KeyCode.O;
                }
                else if (Input.GetKey(KeyCode.T))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        // A newly detached camera starts at the current player's position.
                        followCameraDetached = !followCameraDetached;
                        if (followCameraDetached)
                        {
                            detachedCameraPos.set(CurrentPlayer().pos);
                        }
                        Debug.Log("followCameraDetached: " + followCameraDetached);
                    }
                    debugOldKey = KeyCode.O;
                }
                else if (Input.GetKey(KeyCode.Y))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        // This is the same cycling as the pillbug key, over the level's ball list.
                        followCameraBall = true;
                        bool createdNew = (followBallIndex == -1);
                        if (!followCameraBall)
                        {
                            followBallIndex = -1;
                        }
                        else
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                followBallIndex--;
                            }
                            else
                            {
                                followBallIndex++;
                            }
                            int listCount = CurrentLevel().ballListCurr;
                            if (followBallIndex < 0)
                            {
                                if (createdNew)
                                {
                                    followBallIndex = listCount - 1;
                                }
                                else
                                {
                                    followBallIndex = -1;
                                    followCameraBall = false;
                                }
                            }
                            if (followBallIndex >= listCount)
                            {
                                followBallIndex = -1;
                                followCameraBall = false;
                            }
                        }
                        Debug.Log("followBall: " + followCameraBall + " index " + followBallIndex);
                    }
                    debugOldKey = KeyCode.O;
                }
                else if (Input.GetKey(KeyCode.M))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        // Both the game clock and the menu clock toggle single-step together.
                        frameTime.SingleStepToggle(true);
                        menuFrameTime.SingleStepToggle(true);
                        Debug.Log("debug Single Step Mode: " + frameTime.GetSingleStepMode());
                    }
                    debugOldKey = KeyCode.M;
                }
                else if (Input.GetKey(KeyCode.G))
                {
                    // There is no edge check, so the face is set on every frame the key is held.
                    // LeftShift gives cry, RightShift gives happy, and no shift gives angry.
                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        CurrentPlayer().SetFaceCry();
                    }
                    else if (Input.GetKey(KeyCode.RightShift))
                    {
                        CurrentPlayer().SetFaceHappy();
                    }
                    else
                    {
                        CurrentPlayer().SetFaceAngry();
                    }
                    debugOldKey = KeyCode.G;
                }
                else if (Input.GetKey(KeyCode.Equals))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        // Single-step is turned off, then the speed cycles 1, 2, 3, 1, and any
                        // value below 1 jumps to 1. Because the tests are exact compares, a value
                        // such as 1.5 stays unchanged. The map clock copies the result.
                        frameTime.SingleStepToggle(false);
                        menuFrameTime.SingleStepToggle(false);
                        if (frameTime.debugSpeedMod < 1f)
                        {
                            frameTime.debugSpeedMod = 1f;
                        }
                        else if (frameTime.debugSpeedMod == 1f)
                        {
                            frameTime.debugSpeedMod = 2f;
                        }
                        else if (frameTime.debugSpeedMod == 2f)
                        {
                            frameTime.debugSpeedMod = 3f;
                        }
                        else if (frameTime.debugSpeedMod == 3f)
                        {
                            frameTime.debugSpeedMod = 1f;
                        }
                        mapFrameTime.debugSpeedMod = frameTime.debugSpeedMod;
                    }
                    debugOldKey = KeyCode.Equals;
                }
                else if (Input.GetKey(KeyCode.Minus))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        // This is the mirror of the Equals key: 1, 0.5, 0.1, 1, and any value
                        // above 1 drops to 1.
                        frameTime.SingleStepToggle(false);
                        menuFrameTime.SingleStepToggle(false);
                        if (frameTime.debugSpeedMod > 1f)
                        {
                            frameTime.debugSpeedMod = 1f;
                        }
                        else if (frameTime.debugSpeedMod == 1f)
                        {
                            frameTime.debugSpeedMod = 0.5f;
                        }
                        else if (frameTime.debugSpeedMod == 0.5f)
                        {
                            frameTime.debugSpeedMod = 0.1f;
                        }
                        else if (frameTime.debugSpeedMod == 0.1f)
                        {
                            frameTime.debugSpeedMod = 1f;
                        }
                        mapFrameTime.debugSpeedMod = frameTime.debugSpeedMod;
                    }
                    debugOldKey = KeyCode.Minus;
                }
                else if (Input.GetKey(KeyCode.N))
                {
                    if (debugOldKey == KeyCode.None)
                    {
                        // Zoom cycles 2, 1.5, 1, 0.75, 0.5, 2. A value below 0.5 is left as it is,
                        // but it is still forced onto the camera.
                        if (debugCameraZoom >= 2f)
                        {
                            debugCameraZoom = 1.5f;
                        }
                        else if (debugCameraZoom >= 1.5f)
                        {
                            debugCameraZoom = 1f;
                        }
                        else if (debugCameraZoom >= 1f)
                        {
                            debugCameraZoom = 0.75f;
                        }
                        else if (debugCameraZoom >= 0.75f)
                        {
                            debugCameraZoom = 0.5f;
                        }
                        else if (debugCameraZoom >= 0.5f)
                        {
                            debugCameraZoom = 2f;
                        }
                        camera2D.ZoomForce(debugCameraZoom);
                    }
                    debugOldKey = KeyCode.N;
                }
                else
                {
                    // When no listed key is held, the edge state resets so the next press can
                    // fire.
                    debugOldKey = KeyCode.None;
                }
            }
        }
	}

	/// <summary>
	/// In coop, the camera's follow position is bracketed around the player updates. Only
	/// non-deleted players active in the level are updated, and the largest DistToCamera among them
	/// drives the vignette effect.
	/// </summary>
	void UpdatePlayers(FrameTime frameTime)
	{
		UpdateSinglePlayerCoopControls();
		if (singlePlayerCoopActive)
		{
			camera2D.StartFollowPosCoop();
		}
		float maxDistToCamera = 0;
		for (int i = 0; i < playerList.Length; i++)
		{
			if (!playerList[i].Deleted() && playerList[i].activeInLevel)
			{
				playerList[i].Update(frameTime);
				float playerDist = playerList[i].DistToCamera();
				if (playerDist > maxDistToCamera)
				{
					maxDistToCamera = playerDist;
				}
			}
		}
		if (singlePlayerCoopActive)
		{
			camera2D.EndFollowPosCoop();
		}
		
		if (debugvignetteShaderOn)
		{
			// The distance is clamped to half the screen width and used as t = dist / half. With
			// GameWidth 1280 and a distance of 320, t = 0.5. Aberration then lerps halfway to 0
			// and intensity to 0.6 times its maximum.
			float gameWidthCenter = GameWidth * 0.5f;
			
			if (maxDistToCamera > gameWidthCenter)
			{
				maxDistToCamera = gameWidthCenter;
			}
			float aberration = Mathf.Lerp(VignetteAndChromaticAberration.staticThis.chromaticAberrationDefault, 0f,maxDistToCamera / gameWidthCenter);
        	float intensity = Mathf.Lerp(VignetteAndChromaticAberration.staticThis.intensityMax, VignetteAndChromaticAberration.staticThis.intensityMax * 0.2f, maxDistToCamera / gameWidthCenter);
        	VignetteAndChromaticAberration.staticThis.chromaticAberration = aberration;
        	VignetteAndChromaticAberration.staticThis.intensity = intensity;
		}
	}

	/// <summary>
	/// This only applies in single player, and it only raises the wait, never shortens it. Each
	/// frame adds 16 time units, so 3 frames gives 48. GameUpdate freezes while both counters stay
	/// positive.
	/// </summary>
	public void SetWaitFrames(int numFrames)
	{
		if (singlePlayer && numFrames > waitFrames)
		{
			waitFrames = numFrames;
			waitTimeFrames = waitFrames * 16f;
		}
	}

	public override void GameUpdate()
	{

        // Play time accumulates before any early return, so it counts during editing and wait
        // frames too. At most one minute is added per call, and the overflow is kept: a remainder
        // of 59.99 plus 0.02 becomes 0.01 with one more minute.
        playerProgress.playTimeSecRemainder += Time.deltaTime;
        if (playerProgress.playTimeSecRemainder >= 60f)
        {
            playerProgress.playTimeSecRemainder -= 60f;
            playerProgress.playTimeMinutes++;
        }
        isLevelGameplayRunning = CheckLevelGameplayRunning();
		if (editorActive)
		{
			EditorGameUpdate();
			return;
		}
		
		// A wait freeze skips everything below, including base.GameUpdate, the pause checks and
		// saving.
		if (waitFrames > 0 && waitTimeFrames > 0f)
		{
			waitFrames -= 1;
			waitTimeFrames -= frameTime.GetStep();
			return;
		}
		interLevelLoadStateTime += frameTime.GetStep();
		if (debugvignetteShaderOn)
        {
            VignetteAndChromaticAberration.staticThis.ResetValues();
        }
        gameWidthResolutionMod = 1f;
        gameHeightResolutionMod = 1f;
        if (CurrentLevel() != null)
		{
			// singlePlayer is refreshed from the level here, and SetWaitFrames depends on it.
			singlePlayer = !CurrentLevel().MultiplayerActive();
		}
		
		editorActive = false;
		
		SpecialControls();
        // The map clock advances only here, and drives the camera on the world map.
        if (mapActive == MidGame.MAP_STATUS.WORLD && currentMapNew != null)
        {
            mapFrameTime.Update();
            camera2D.Update(mapFrameTime);
        }
        else
        {
            camera2D.Update(frameTime);
        }
		if (contentLoaded)
		{

			bool requiredTouchCheck = false;
			// The touch pad HUD updates only with d-pad touch controls and at least one slot on
			// Mouse or Touch.
			for (int i=0; i < controlTypePlayer.Length; i++)
			{
				if (controlTypePlayer[i] == (int)ControlType.Mouse ||
					controlTypePlayer[i] == (int)ControlType.Touch)
				{
					requiredTouchCheck = true;
				}
			}
			if (dpadTouchControls && requiredTouchCheck)
			{
				if (mapActive == MidGame.MAP_STATUS.LEVEL)
				{
					
					hudObj.TouchPadUpdate(frameTime);
				}
				else
				{
					hudObj.TouchPadUpdate(frameTime);
				}
			}
			
			if (menuLevelActive)
			{
				if (currentLevelMenu != null)
				{
					currentLevelMenu.Update(frameTime);
				}
				if (currentLevelMenu != null)
				{
					// PostUpdate runs after Update and only if the menu is still set.
					currentLevelMenu.PostUpdate(frameTime);
				}
				
			}
			else
			{
				if (mapActive == MidGame.MAP_STATUS.WORLD)
				{
					if (currentMapNew != null && mapPlayerNew != null)
					{

						
						// The barf timer grows by the map step only while isPillbugBarfing is set.
						// The flag is cleared each frame, so it must be set again every frame to
						// keep counting, and one frame without it resets both timers.
						if (isPillbugBarfing && staticMidGame.SinglePlayerNotEditor())
						{
							if (pillbugBarfingTimer > lastPillbugBarfingTimer + 1000f)
							{
								lastPillbugBarfingTimer = pillbugBarfingTimer;
							}
							pillbugBarfingTimer += mapFrameTime.GetStep();
							
							
							EventsManager.TriggerStatEvent(EventName.PBBarffest,pillbugBarfingTimer);
							isPillbugBarfing = false;
						}
						else
						{
							pillbugBarfingTimer = 0f;
							lastPillbugBarfingTimer = 0f;
						}
						
						// The update order is map player, map, then HUD. During async loading, the
						// call returns before CPU control is cleared, PostUpdate runs and every
						// later step in this method.
						mapPlayerNew.Update(mapFrameTime);
						
						currentMapNew.Update(mapFrameTime);
						mapHudObj.Update(mapFrameTime);
						if (asyncLoading)
						{
							return;
						}
						mapPlayerNew.SetCPUControlled(false);
						
						currentMapNew.PostUpdate(frameTime);
					}
				}
				else
				{
					
					if (debugDoGameActionUpdate)
					{
						
						UpdatePlayers(frameTime);
						if (currentLevel != null)
						{
							if (isPillbugBarfing && staticMidGame.SinglePlayerNotEditor())
							{
								if (pillbugBarfingTimer > lastPillbugBarfingTimer + 10000f)
								{
									lastPillbugBarfingTimer = pillbugBarfingTimer;
								}
								pillbugBarfingTimer += frameTime.GetStep();
								
								EventsManager.TriggerStatEvent(EventName.PBBarffest,pillbugBarfingTimer);
								isPillbugBarfing = false;
							}
							else
							{
								pillbugBarfingTimer = 0f;
								lastPillbugBarfingTimer = 0f;
							}
							
							currentLevel.Update(frameTime);
						}
						if (GetCurrentGameMode() != null)
						{
							hudObj.Update(frameTime);
							
						}
						
						if (currentLevel != null)
						{
							
							currentLevel.PostUpdate(frameTime);
						}
						
						
					}
					
				}
				if (debugDoGameActionUpdate)
				{
					
					if (currentMapNew != null && currentMapNew.ghostingOn)
					{
						
						if (mapActive == MidGame.MAP_STATUS.WORLD && currentMapNew != null)
						{
							mapFrameTime.UpdateSpeedModMedal(0.1f);
							fxSparkLists.Update(mapFrameTime);
							mapFrameTime.UpdateSpeedModMedal(1f);
						}
						
					}
					else if (currentLevel != null && currentLevel.ghostingOn)
					{
						// While ghosting, sparks run at a 0.1 speed modifier, which is then
						// restored to 1.
						frameTime.UpdateSpeedModMedal(0.1f);
						fxSparkLists.Update(frameTime);
						frameTime.UpdateSpeedModMedal(1f);
					}
					else
					{
						if (mapActive == MidGame.MAP_STATUS.WORLD && currentMapNew != null)
						{
							fxSparkLists.Update(mapFrameTime);
						}
						else
						{
							fxSparkLists.Update(frameTime);
						}
					}
						
					
				}
				if (readyToExitCurrentSession)
				{
					// The session exits only after this frame's updates have run.
					ExitCurrentSession();
				}
			}
			
			if (storySuperHelper != null)
			{
				
				storySuperHelper.Update(frameTime);
				if (storySuperHelper.Deleted())
				{
					// The helper is dropped once it reports itself deleted.
					storySuperHelper = null;
				}
			}
		}
		
		base.GameUpdate();
		
		if (contentLoaded)
		{
			CheckForGamePause();
			CheckForMenuPearl();
			CheckForMenuDisguises();
			CheckForScreenshot();
		}
		// Saving is attempted only on the world map.
		if (mapActive == MidGame.MAP_STATUS.WORLD)
		{
			SaveGameDataIfNeeded();
		}
	}

	/// <summary>
	/// This returns true while waiting for sign-in, for player 0, or in the multiplayer campaign,
	/// and false otherwise.
	/// </summary>
	public bool IsValidPlayer(int i)
	{
		if (waitingForSignIn)
		{
			return true;
		}
		if (i == 0)
		{
			return true;
		}
		if (gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
		{
			return true;
		}
		
		return false;
	}

	public bool MenuConfirmPressed()
	{
		// This reads the held state, not a press edge, and only for player 0.
		return ReInput.players.GetPlayer(0).GetButton("Confirm");
	}
	
	public bool MenuBackupPressed(int j)
	{
		return ReInput.players.GetPlayer(j).GetButton("Backup");
	}
	

	public bool ButtonBackupWasPressed()
	{
		// GetButtonDown reports a fresh press, and only players that pass IsValidPlayer are
		// checked.
		for (int i = 0; i < ReInput.players.playerCount; i++)
		{
			if (!(!IsValidPlayer(i)))
			{
				if (ReInput.players.GetPlayer(i).GetButtonDown("Backup"))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The result is digital: right wins when both directions are held. UpdateControlsPlayer uses
	/// it to let the d-pad override the pointer.
	/// </summary>
	public float ActionMoveAxisX(int index)
	{
		if (ReInput.players.GetPlayer(index).GetButton("DpadRight"))
		{
			return 1f;
		}
		else if (ReInput.players.GetPlayer(index).GetButton("DpadLeft"))
		{
			return -1f;
		}
		else
		{
			return 0f;
		}
	}

	public float ActionMoveAxisY(int index)
	{
		if (ReInput.players.GetPlayer(index).GetButton("DpadUp"))
		{
			return 1f;
		}
		else if (ReInput.players.GetPlayer(index).GetButton("DpadDown"))
		{
			return -1f;
		}
		else
		{
			return 0f;
		}
	}

	public bool ActionBoostPressed(int j)
	{
		return ReInput.players.GetPlayer(j).GetButton("Boost");
	}

	public bool ActionZoomPressed(int j)
	{
		return ReInput.players.GetPlayer(j).GetButton("Zoom");
	}
	public bool ActionMouthClosedPressed(int j)
	{
		return ReInput.players.GetPlayer(j).GetButton("Slow");
	}
	public bool ActionBarfPressed(int j)
	{
		return ReInput.players.GetPlayer(j).GetButton("Barf");
	}

	/// <summary>
	/// This returns true while any Rewired player holds "Backup", via MenuBackupPressed, with no
	/// IsValidPlayer filter.
	/// </summary>
	public bool ButtonAPressed()
	{
		for (int i = 0; i < Rewired.ReInput.players.playerCount; i++)
		{
			if (MenuBackupPressed(i))
			{
				return true;
			}
		}
		return false;
	}

	public bool ButtonStartPressed()
	{
		// This is the held state of "Start" for any player that passes IsValidPlayer.
		for (int i = 0; i < ReInput.players.playerCount; i++)
		{
			if (!(!IsValidPlayer(i)))
			{
				if (ReInput.players.GetPlayer(i).GetButton("Start"))
				{
					return true;
				}
			}
		}
		return false;
	}

	
	
}
