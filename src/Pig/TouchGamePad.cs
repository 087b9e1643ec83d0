/*
 * Turns raw touch events into input for one player's boost button and direction pad, limited to a
 * rectangular screen region. A touch that starts inside the region takes the first free slot in a
 * 16-entry table. Both buttons see that slot number instead of the platform's pointer id, so the
 * first finger on this pad is slot 0. touchUp frees the slot and ClearTouches frees every slot.
 * LoadContent must run before any touch call or ClearTouches, because it creates both buttons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pig
{
	public sealed class TouchGamePad : ButtonBase
	{
		/// <summary>
		/// Region codes for SetHotspotActive; each one picks the whole screen, one half or one
		/// quadrant.
		/// </summary>
		public const int HOTSPOT_FULLSCREEN = 0;
		public const int HOTSPOT_BOTTOM_HALF = 1;
		public const int HOTSPOT_TOP_HALF = 2;
		public const int HOTSPOT_BOTTOM_RIGHT = 3;
		public const int HOTSPOT_BOTTOM_LEFT = 4;
		public const int HOTSPOT_TOP_RIGHT = 5;
		public const int HOTSPOT_TOP_LEFT = 6;

		private TouchPadGroupLayout parentLayout;
		public Cursor cursor;

		/// <summary>
		/// Update and Draw walk this list, but touch events go straight to boostButton and
		/// dpadButton. Clearing the list therefore stops the buttons being updated and drawn while
		/// they still receive touches.
		/// </summary>
		protected List<ButtonBase> buttonList = new List<ButtonBase>();

		public TouchButtonBoost boostButton;
		public TouchButtonDPad dpadButton;

		public int sizeBufferEdges = 0;
		public int sizeBufferButton = 130;
		public int sizeBufferButtonSmallScreen = 150;

		public const float buttonAlpha = 0.4f;

		public int playerIndex = 0;

		public int touchValidCount = 0;
		/// <summary>
		/// Indexed by slot; true while a finger holds that slot.
		/// </summary>
		public bool[] touchValid = new bool[16];
		/// <summary>
		/// Indexed by the platform pointer id; holds the slot given to that pointer, or -1 when it
		/// has none.
		/// </summary>
		public int[] touchId = new int[16];
		/// <summary>
		/// The platform pointer id that holds slot 0, or -1 while slot 0 is free.
		/// </summary>
		public int realTouchPointerDPad = -1;


		/// <summary>
		/// useInputHandler is turned off below, and the layout groups call the touch methods of
		/// this pad directly.
		/// </summary>
		public TouchGamePad(TouchPadGroupLayout _parentLayout) : base((MenuBase)null)
		{
			parentLayout = _parentLayout;

			if(cursor == null)
			{
				cursor = new Cursor();
			}

			useInputHandler = false;
		}

		public override void LoadContent()
		{
			base.LoadContent ();

			// The small-screen margin replaces the default 130 on every load. The placement below
			// and the group layouts that read sizeBufferButton therefore all use 150.
			sizeBufferButton = sizeBufferButtonSmallScreen;

			// Centres the pad horizontally, sizeBufferButton above the bottom edge; in a 1280x720
			// game area that is (640, 570).
			DrawOffset().set(CalnoLioBase.GameWidth/2, CalnoLioBase.GameHeight - sizeBufferButton);

			boostButton = new TouchButtonBoost(this, new GenericButtonActioner(0, 0), 0);
			boostButton.LoadContent();
			buttonList.Add(boostButton);
			boostButton.backgroundBox.Alpha(buttonAlpha);

			dpadButton = new TouchButtonDPad(this, new GenericButtonActioner(0, 0), 0);
			dpadButton.LoadContent();
			buttonList.Add(dpadButton);
			boostButton.backgroundBox.Alpha(buttonAlpha);

			// Frees every slot and unmaps every pointer, so the first touch gets slot 0.
			for(int i = 0; i < touchValid.Length; i++)
			{
				touchValid[i] = false;
				touchId[i] = -1;
			}
			
		}

		public void PlayerIndex(int newPlayerIndex)
		{
			playerIndex = newPlayerIndex;
		}

		public void SetHotspotActive(int hotspotArea)
		{
			// In a 1280x720 game area, HOTSPOT_BOTTOM_RIGHT gives x 640, y 360, width 640, height
			// 360. An unknown code leaves the rectangle as it was, but the draw position is still
			// moved to its corner below.
			switch(hotspotArea)
			{
				case HOTSPOT_FULLSCREEN:
					hotSpot.x = 0;
					hotSpot.y = 0;
					hotSpot.width = CalnoLioBase.GameWidth;
					hotSpot.height = CalnoLioBase.GameHeight;
					break;
				case HOTSPOT_BOTTOM_HALF:
					hotSpot.x = 0;
					hotSpot.y = (int)(CalnoLioBase.GameHeight * 0.5f);
					hotSpot.width = CalnoLioBase.GameWidth;
					hotSpot.height = (int)(CalnoLioBase.GameHeight * 0.5f);
					break;
				case HOTSPOT_BOTTOM_LEFT:
					hotSpot.x = 0;
					hotSpot.y = (int)(CalnoLioBase.GameHeight * 0.5f);
					hotSpot.width = (int)(CalnoLioBase.GameWidth * 0.5f);
					hotSpot.height = (int)(CalnoLioBase.GameHeight * 0.5f);
					break;
				case HOTSPOT_BOTTOM_RIGHT:
					hotSpot.x = (int)(CalnoLioBase.GameWidth * 0.5f);
					hotSpot.y = (int)(CalnoLioBase.GameHeight * 0.5f);
					hotSpot.width = (int)(CalnoLioBase.GameWidth * 0.5f);
					hotSpot.height = (int)(CalnoLioBase.GameHeight * 0.5f);
					break;
				case HOTSPOT_TOP_HALF:
					hotSpot.x = 0;
					hotSpot.y = 0;
					hotSpot.width = CalnoLioBase.GameWidth;
					hotSpot.height = (int)(CalnoLioBase.GameHeight * 0.5f);
					break;
				case HOTSPOT_TOP_LEFT:
					hotSpot.x = 0;
					hotSpot.y = 0;
					hotSpot.width = (int)(CalnoLioBase.GameWidth * 0.5f);
					hotSpot.height = (int)(CalnoLioBase.GameHeight * 0.5f);
					break;
				case HOTSPOT_TOP_RIGHT:
					hotSpot.x = (int)(CalnoLioBase.GameWidth * 0.5f);
					hotSpot.y = 0;
					hotSpot.width = (int)(CalnoLioBase.GameWidth * 0.5f);
					hotSpot.height = (int)(CalnoLioBase.GameHeight * 0.5f);
					break;
			}
			drawPos.set(hotSpot.x, hotSpot.y);
			drawOffset.set(hotSpot.x, hotSpot.y);
		}

		public void resetButtonList()
		{
			buttonList.Clear();
		}

		public override void Update(FrameTime frameTime)
		{
			updateButtonList (frameTime);
		}

		public override void Draw()
		{
			drawButtonList ();
		}

		public void drawButtonList()
		{
			for(int i = 0; i < buttonList.Count; i++)
			{
				buttonList[i].Draw();
			}
		}

		public void updateButtonList(FrameTime frameTime)
		{
			for(int i = 0; i < buttonList.Count; i++)
			{
				buttonList[i].Update(frameTime);
			}
		}

		//InputHandling
		public override bool keyDown(KeyCode keycode)
		{
			return false;
		}
		
		public override bool keyUp(KeyCode keycode)
		{
			return false;
		}
		
		public override bool keyTyped (char character)
		{
			return false;
		}
		
		public override bool touchDown (int screenX, int screenY, int pointer, int button) 
		{
			bool consumed = false;
			
			
			cursor.SetPos (screenX, screenY);

			// Only touches that start inside the hotspot are taken. A finger landing elsewhere
			// gets no slot, so this pad ignores its drags and its release.
			if(cursorInside(cursor.pos.x, cursor.pos.y))
			{
				// Claims the lowest free slot. For example, pointer 3 arriving first gets slot 0,
				// and pointer 5 arriving next gets slot 1.
				for(int i = 0; i < touchValid.Length; i++)
				{
					if(!touchValid[i])
					{
						touchValid[i] = true; 
						touchId[pointer] = i;
						break;
					}
				}

				if(touchId[pointer] == 0)
				{
					realTouchPointerDPad = pointer;
				}

				// Both buttons get the event, and consumed becomes true if either one takes it.
				if(boostButton.touchDown(screenX, screenY, touchId[pointer], button))
				{
					consumed = true;
				}

				if(dpadButton.touchDown(screenX, screenY, touchId[pointer], button))
				{
					consumed = true;
				}
			}
			
			return consumed;
		}
		
		/// <summary>
		/// There is no hotspot test here, so a finger that started inside is still released when it
		/// lifts outside the region.
		/// </summary>
		public override bool touchUp (int screenX, int screenY, int pointer, int button) 
		{
			bool consumed = false;
			
			cursor.SetPos (screenX, screenY);
	
			if(pointer != -1)
			{
				if(touchId[pointer] != -1)
				{

					if(touchValid[touchId[pointer]])
					{
						if(boostButton.touchUp(screenX, screenY, touchId[pointer], button))
						{
							consumed = true;
						}

						if(dpadButton.touchUp(screenX, screenY, touchId[pointer], button))
						{
							consumed = true;
						}
					}

					// Clears the record of which real pointer owns slot 0.
					if(touchId[pointer] == 0)
					{
						realTouchPointerDPad = -1;
					}

					// Frees the slot and unmaps the pointer, so a later touch can reuse the slot
					// number.
					touchValid[touchId[pointer]] = false;
					touchId[pointer] = -1;
				}
				
			}
			
			return consumed;
		}
		
		public override bool touchDragged (int screenX, int screenY, int pointer) 
		{
			bool consumed = false;
			
			cursor.SetPos (screenX, screenY);

			// Drags outside the hotspot are not forwarded, but the slot stays held until touchUp.
			if(cursorInside(cursor.pos.x, cursor.pos.y))
			{

				if(pointer != -1)
				{

					if(touchId[pointer] != -1)
					{
						if(touchValid[touchId[pointer]])
						{
							if(boostButton.touchDragged(screenX, screenY, touchId[pointer]))
							{
								consumed = true;
							}

							if(dpadButton.touchDragged(screenX, screenY, touchId[pointer]))
							{
								consumed = true;
							}

							
						}
					}
				}
			}
			return consumed;
		}
		
		public override bool mouseMoved (int screenX, int screenY) 
		{
			return false;
		}
		
		public override bool scrolled (int amount, bool keyboardUsed) 
		{
			return false;
		}

		/// <summary>
		/// Makes the pad, both buttons and every slot drop all current touches at once.
		/// </summary>
		public void ClearTouches()
		{
			onCursorExit();

			realTouchPointerDPad = -1;
			dpadButton.onCursorExit();
			boostButton.onCursorExit();

			for(int i = 0; i < touchValid.Length; i++)
			{
				touchValid[i] = false;
			}
			for(int i = 0; i < touchId.Length; i++)
			{
				touchId[i] = -1;
			}
		}
	}
}
