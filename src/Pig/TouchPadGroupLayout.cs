/*
 * Base class for the touch layouts that hold a fixed number of player pads. Here every input
 * handler returns false and ClearTouches does nothing. Subclasses override the touch methods and
 * ClearTouches to reach their pads. useInputHandler is turned off, as it is on the pads.
 */
using UnityEngine;
namespace Pig
{
	public class TouchPadGroupLayout : ButtonBase
	{
		public TouchPadGroupLayout(MenuBase _parentMenu) : base(_parentMenu)
		{
			useInputHandler = false;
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
			return false;
		}
		
		public override bool touchUp (int screenX, int screenY, int pointer, int button) 
		{
			return false;
		}
		
		public override bool touchDragged (int screenX, int screenY, int pointer) 
		{
			return false;
		}
		
		public override bool mouseMoved (int screenX, int screenY) 
		{
			return false;
		}
		
		public override bool scrolled (int amount, bool keyboardUsed) 
		{
			return false;
		}

		public virtual void ClearTouches()
		{
		}
	}
}
