/*
 * Sets up a single-player touch layout: one pad covers the whole screen, with its direction pad
 * moved toward the left edge and its boost button toward the right edge. Update, Draw, the three
 * touch events and ClearTouches are passed on to the pad. The touch methods ignore the pad's
 * answer and always return false.
 */
using UnityEngine;


namespace Pig
{
	public sealed class TouchPadGroupPlayers1 : TouchPadGroupLayout
	{
		TouchGamePad pad1;

		public TouchPadGroupPlayers1(MenuBase _parentMenu) : base(_parentMenu)
		{
		}

		public override void LoadContent()
		{
			base.LoadContent();

			pad1 = new TouchGamePad(this);
			pad1.LoadContent();
			// These offsets use sizeBufferButton, which pad1.LoadContent has already set to 150.
			// With a 1280-wide game, the direction pad gets x offset -490 and the boost button
			// +490.
			pad1.dpadButton.DrawOffset().set(-CalnoLioBase.GameWidth/2 + pad1.sizeBufferEdges + pad1.sizeBufferButton, 0);
			pad1.dpadButton.updatePosition();
			pad1.boostButton.DrawOffset().set(CalnoLioBase.GameWidth/2 - pad1.sizeBufferEdges - pad1.sizeBufferButton, 0);
			pad1.boostButton.updatePosition();
			
			// Called after the buttons are placed; it moves the pad's own drawPos and drawOffset
			// to the screen corner (0, 0).
			pad1.SetHotspotActive(TouchGamePad.HOTSPOT_FULLSCREEN);
			pad1.PlayerIndex(0);
		}

		public override void Update(FrameTime frameTime)
		{
			base.Update(frameTime);
			pad1.Update(frameTime);
		}

		public override void Draw()
		{
			base.Draw();

			pad1.Draw();
		}

		public override bool touchDown (int screenX, int screenY, int pointer, int button)
		{
			if(pad1.touchDown(screenX, screenY, pointer, button))
			{

			}
			return false;
		}
		
		public override bool touchUp (int screenX, int screenY, int pointer, int button)
		{
			if(pad1.touchUp(screenX, screenY, pointer, button))
			{

			}
			return false;
		}
		
		public override bool touchDragged (int screenX, int screenY, int pointer)
		{
			if(pad1.touchDragged(screenX, screenY, pointer))
			{

			}
			return false;
		}

		public override void ClearTouches()
		{
			pad1.ClearTouches();
		}
	}
}
