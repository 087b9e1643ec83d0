/*
 * Splits the screen between two players: player index 0 gets the bottom half and index 1 the top
 * half, each with its own TouchGamePad. Every touch event goes to both pads. Each pad keeps its
 * own slot table and acts only on touches that began inside its half. The pads' answers are
 * ignored and false is always returned.
 */
using UnityEngine;


namespace Pig
{
	public sealed class TouchPadGroupPlayers2 : TouchPadGroupLayout
	{
		TouchGamePad pad1;
		TouchGamePad pad2;

		public TouchPadGroupPlayers2(MenuBase _parentMenu) : base(_parentMenu)
		{
		}
		
		public override void LoadContent()
		{
			base.LoadContent();

			pad1 = new TouchGamePad(this);
			pad1.LoadContent();

			// Set after LoadContent, because SetHotspotActive overwrites the draw position that
			// LoadContent chose.
			pad1.SetHotspotActive(TouchGamePad.HOTSPOT_BOTTOM_HALF);
			pad1.PlayerIndex(0);

			pad2 = new TouchGamePad(this);
			pad2.LoadContent();
			
			pad2.SetHotspotActive(TouchGamePad.HOTSPOT_TOP_HALF);
			pad2.PlayerIndex(1);
		}
		
		public override void Update(FrameTime frameTime)
		{
			base.Update(frameTime);

			pad1.Update(frameTime);
			pad2.Update(frameTime);
		}
		
		public override void Draw()
		{
			base.Draw();
			
			pad1.Draw();
			pad2.Draw();
		}

		public override bool touchDown (int screenX, int screenY, int pointer, int button)
		{
			if(pad1.touchDown(screenX, screenY, pointer, button))
			{
				
			}
			if(pad2.touchDown(screenX, screenY, pointer, button))
			{
				
			}

			return false;
		}
		
		/// <summary>
		/// A release goes to both pads. A pad that never mapped this pointer finds -1 in its table
		/// and skips it.
		/// </summary>
		public override bool touchUp (int screenX, int screenY, int pointer, int button)
		{
			if(pad1.touchUp(screenX, screenY, pointer, button))
			{
				
			}
			if(pad2.touchUp(screenX, screenY, pointer, button))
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
			return false;
		}

		public override void ClearTouches()
		{
			pad1.ClearTouches();
			pad2.ClearTouches();
		}
		
	}
}
