/*
 * Gives three players one quadrant each: index 0 bottom-left, 1 bottom-right and 2 top-left. No
 * pad covers the top-right quadrant, so touches there reach nothing. Each pad is created, loaded
 * and then given its hotspot and player index, in that order, because SetHotspotActive moves the
 * draw position that LoadContent set. Update, Draw, touches and ClearTouches go to all three pads
 * in turn. Touch results are ignored and false is returned.
 */
using UnityEngine;

namespace Pig
{
	public sealed class TouchPadGroupPlayers3 : TouchPadGroupLayout
	{
		TouchGamePad pad1;
		TouchGamePad pad2;
		TouchGamePad pad3;
		
		public TouchPadGroupPlayers3(MenuBase _parentMenu) : base(_parentMenu)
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
		}
		
		public override void Update(FrameTime frameTime)
		{
			base.Update(frameTime);
			
			pad1.Update(frameTime);
			pad2.Update(frameTime);
			pad3.Update(frameTime);
		}
		
		public override void Draw()
		{
			base.Draw();
			
			pad1.Draw();
			pad2.Draw();
			pad3.Draw();
		}
		
		/// <summary>
		/// Each pad tests the touch against its own quadrant and keeps its own slot table. The same
		/// pointer id can therefore hold a slot in one pad while the other pads' tables are
		/// unchanged.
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
			return false;
		}
		
		/// <summary>
		/// A release is offered to all three pads; pads with -1 stored for this pointer do nothing.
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
			return false;
		}
		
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
			return false;
		}

		/// <summary>
		/// Resets the slot tables and buttons of every pad.
		/// </summary>
		public override void ClearTouches()
		{
			pad1.ClearTouches();
			pad2.ClearTouches();
			pad3.ClearTouches();
		}
	}
}
