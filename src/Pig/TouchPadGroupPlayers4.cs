/*
 * Four-player touch layout with one pad per quadrant: index 0 bottom-left, 1 bottom-right, 2
 * top-left and 3 top-right. Each pad is loaded before its hotspot is set, because SetHotspotActive
 * overwrites the draw position that LoadContent chose. Update and Draw run pad1 to pad4 in order,
 * so pad4 draws last. Touch events go to every pad, and ClearTouches clears all four.
 */
using UnityEngine;


namespace Pig
{
	public sealed class TouchPadGroupPlayers4 : TouchPadGroupLayout
	{
		TouchGamePad pad1;
		TouchGamePad pad2;
		TouchGamePad pad3;
		TouchGamePad pad4;

		public TouchPadGroupPlayers4(MenuBase _parentMenu) : base(_parentMenu)
		{
		}
		
		public override void LoadContent()
		{
			base.LoadContent();
			
			pad1 = new TouchGamePad(this);
			pad1.LoadContent();
			
			pad1.SetHotspotActive(TouchGamePad.HOTSPOT_BOTTOM_LEFT);
			pad1.PlayerIndex(0);
			
			pad2 = new TouchGamePad(this);
			pad2.LoadContent();
			
			pad2.SetHotspotActive(TouchGamePad.HOTSPOT_BOTTOM_RIGHT);
			pad2.PlayerIndex(1);

			pad3 = new TouchGamePad(this);
			pad3.LoadContent();
			
			pad3.SetHotspotActive(TouchGamePad.HOTSPOT_TOP_LEFT);
			pad3.PlayerIndex(2);

			pad4 = new TouchGamePad(this);
			pad4.LoadContent();
			
			pad4.SetHotspotActive(TouchGamePad.HOTSPOT_TOP_RIGHT);
			pad4.PlayerIndex(3);
		}
		
		public override void Update(FrameTime frameTime)
		{
			base.Update(frameTime);
			
			pad1.Update(frameTime);
			pad2.Update(frameTime);
			pad3.Update(frameTime);
			pad4.Update(frameTime);
		}
		
		public override void Draw()
		{
			base.Draw();
			
			pad1.Draw();
			pad2.Draw();
			pad3.Draw();
			pad4.Draw();
		}
		
		/// <summary>
		/// Each pad claims a touch only if it starts inside its own quadrant, and the other pads
		/// ignore it. The pads' answers are discarded and false is returned, so the caller never
		/// sees this event as consumed.
		/// </summary>
		public override bool touchDown (int screenX, int screenY, int pointer, int button)
		{
			if(pad1.touchDown(screenX, screenY, pointer, button))
			{
				
			}
			if(pad2.touchDown(screenX, screenY, pointer, button))
			{
				
			}
			if(pad3.touchDown(screenX, screenY, pointer, button))
			{
				
			}
			if(pad4.touchDown(screenX, screenY, pointer, button))
			{
				
			}
			return false;
		}
		
		/// <summary>
		/// A release goes to all four pads. A pad that never mapped this pointer finds -1 and skips
		/// it.
		/// </summary>
		public override bool touchUp (int screenX, int screenY, int pointer, int button)
		{
			if(pad1.touchUp(screenX, screenY, pointer, button))
			{
				
			}
			if(pad2.touchUp(screenX, screenY, pointer, button))
			{
				
			}
			if(pad3.touchUp(screenX, screenY, pointer, button))
			{
				
			}
			if(pad4.touchUp(screenX, screenY, pointer, button))
			{
				
			}
			return false;
		}
		
		/// <summary>
		/// Drags reach every pad, but each forwards them only while the finger is inside its
		/// quadrant and holds one of its slots.
		/// </summary>
		public override bool touchDragged (int screenX, int screenY, int pointer)
		{
			if(pad1.touchDragged(screenX, screenY, pointer))
			{
				
			}
			if(pad2.touchDragged(screenX, screenY, pointer))
			{
				
			}
			if(pad3.touchDragged(screenX, screenY, pointer))
			{
				
			}
			if(pad4.touchDragged(screenX, screenY, pointer))
			{
				
			}
			return false;
		}

		/// <summary>
		/// Clears all four pads, so no slot stays held in any quadrant.
		/// </summary>
		public override void ClearTouches()
		{
			pad1.ClearTouches();
			pad2.ClearTouches();
			pad3.ClearTouches();
			pad4.ClearTouches();
		}
	}
}
