/*
 * An abstract menu button that owns a rectangular hot spot, a position that follows a parent
 * button, up to four neighbour links for directional navigation, focus and toggle flags, and an
 * optional ButtonActioner that runs when the button is selected. updatePosition walks up the
 * parentButton chain, so a child's draw position is its parent's position plus its own offset and
 * transition adjustment, and the hot spot is moved to match. Cursor enter and exit change focus
 * and, when useInputHandler is set, report it to the global input handler. onSelect checks the
 * button's state and the parent menu before calling onSelectUsed and then the actioner. The
 * input-processor callbacks all return false here and are meant to be overridden.
 */
using UnityEngine;
using Rewired;

public abstract class ButtonBase : BaseObj, JamInputProcessor
{
	public MenuBase parentMenu;
	public ButtonBase parentButton;
	/// <summary>
	/// Set through setButtonActioner so that the actioner is also handed this button; it stays null
	/// when the single-argument constructor is used, and onSelect then does nothing beyond
	/// onSelectUsed.
	/// </summary>
	protected ButtonActioner buttonActioner;

	/// <summary>
	/// Indices into nextButtons; UP and DOWN are aliases for NEXT_UP and NEXT_DOWN.
	/// </summary>
	public const int NEXT_DOWN = 0;
	public const int NEXT_LEFT = 1;
	public const int NEXT_RIGHT = 2;
	public const int NEXT_UP = 3;
	public const int UP = NEXT_UP;
	public const int DOWN = NEXT_DOWN;

	protected bool hasFocus = false;
	public bool manualDraw = false;
	public bool isToggledOn = false;
	public bool toggleAvailable = false;
	public bool isErrorOn = false;
	/// <summary>
	/// Holds CalnoLioBase.frameDrawnCount from the most recent Draw call.
	/// </summary>
	public int frameDrawnLast = 0;

	protected Vec2 drawPos = new Vec2();
	protected Vec2 drawOffset = new Vec2();
	protected Vec2 transitionPos = new Vec2(0,0);
	protected Rectangle hotSpot = new Rectangle(0,0,200,25);
	protected Vec2 targetPos = new Vec2();
	/// <summary>
	/// One slot per NEXT_ constant, so only directions 0 to 3 are stored.
	/// </summary>
	protected ButtonBase[] nextButtons = new ButtonBase[4];

	public bool acceptsMouseInput = true;

	public bool greyedOut = false;
	public bool touchedDown = false;
	public bool usesTouchedDownForFocus = false;
	protected bool useInputHandler = true;

	public bool active = true;
	public bool leftRightStickToggle = false;

	public enum PovDirection
	{
		center = 0,
		north = 1,
		south = 2,
		east = 3,
		west = 4,
		northEast = 5,
		southEast = 6,
		northWest = 7,
		southWest = 8
	}

	public ButtonBase(MenuBase _parentMenu, ButtonActioner actioner)
	{
		this.parentMenu = _parentMenu;
		setButtonActioner(actioner);
	}

	public ButtonBase(MenuBase _parentMenu)
	{
		this.parentMenu = _parentMenu;
	}

	public virtual void SetActivateSound(int newSoundIndex)
	{

	}

	public MenuBase GetParentMenu()
	{
		return parentMenu;
	}

	public ButtonActioner getButtonActioner()
	{
		return buttonActioner;
	}

	public void setButtonActioner(ButtonActioner _actioner)
	{
		this.buttonActioner = _actioner;
		_actioner.setButton(this);
	}

	public virtual void removeButton()
	{
	}

	/// <summary>
	/// Scans the slots in the order down, left, right, up and returns the first link that is set,
	/// or null when all four are empty.
	/// </summary>
	public ButtonBase getNextButton()
	{
		for(int i = 0; i < nextButtons.Length; i++)
		{
			if(nextButtons[i] != null)
			{
				return nextButtons[i];
			}

		}
		return null;
	}

	public virtual string getName()
	{
		return string.Empty;
	}

	public ButtonBase getNextButton(int direction)
	{
		// Directions outside 0 to 3 return null instead of throwing.
		if(direction < nextButtons.Length && direction > -1)
			return nextButtons[direction];
		return null;
	}

	public float getWidth()
	{
		return hotSpot.width;
	}

	public float getHeight()
	{
		return hotSpot.height;
	}

	public virtual void ToggleThis()
	{
		if(toggleAvailable)
			isToggledOn = !isToggledOn;
	}

	public void ToggleSet(bool value)
	{
		// Has no effect unless toggleAvailable is set.
		if(toggleAvailable && isToggledOn != value)
			isToggledOn = value;
	}

	public void setNextButton(int direction, ButtonBase button)
	{
		// Out-of-range directions are silently ignored.
		if(direction < nextButtons.Length && direction > -1)
			nextButtons[direction] = button;
	}

	/// <summary>
	/// Clears only the navigation links; parent, position and focus are left as they are.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < nextButtons.Length; i++)
		{
			nextButtons[i] = null;
		}
	}

	public Vec2 DrawPos()
	{
		return drawPos;
	}

	public virtual void updatePosition()
	{
		//if the parent button has a draw position, draw relative to it
		//there is also a transition position adjustment. set this to 0 if things get funky
		if(parentButton != null)
		{
			// The parent is refreshed first, so one call recomputes every ancestor. For example, a
			// parent at (100,50) with offset (10,25) and zero transition gives (110,75).
			parentButton.updatePosition();
			drawPos.set(parentButton.DrawPos());
			drawPos.add(drawOffset);
			drawPos.add(transitionPos);
		}
		else
		{
			drawPos.set(drawOffset);
			drawPos.add(transitionPos);
		}
		// The casts truncate the fractional part, so the hot spot can lag the draw position by up
		// to one pixel.
		hotSpot.setPos((int)drawPos.x, (int)drawPos.y);
	}

	public Vec2 DrawOffset()
	{
		return drawOffset;
	}

	public void DrawOffset(Vec2 newPos)
	{
		// Unlike the float overload, this one does not call updatePosition, so drawPos keeps its
		// old value until the next update.
		drawOffset.set(newPos);
	}

	public void DrawOffset(float newX, float newY)
	{
		drawOffset.set(newX, newY);
		updatePosition();
	}

	public void AllowManualDrawOffset()
	{
		// With no parent, updatePosition treats drawOffset as an absolute position, and a
		// ButtonPositionManager stops laying this button out.
		parentButton = null;
	}

	public override void Draw()
	{
		frameDrawnLast = CalnoLioBase.frameDrawnCount;
	}

	public override void Update(FrameTime frameTime)
	{
		currentStateTime += frameTime.GetStep();
	}

	public virtual void onCursorEnter()
	{
		if(this.active && acceptsMouseInput)
		{
			hasFocus = true;
			if(useInputHandler)
			{
				// The input handler is told only when useInputHandler is set; otherwise focus
				// stays local to this button.
				CalnoLioBase.getInputHandler().giveFocus(this);
			}
		}
	}

	public virtual void onCursorExit()
	{
		if(this.active && acceptsMouseInput)
		{
			hasFocus = false;
			if(useInputHandler)
			{
				CalnoLioBase.getInputHandler().removeFocus(this);
			}
		}
	}

	public virtual bool HasFocus()
	{
		return hasFocus;
	}

	public bool cursorInside(float x, float y)
	{
		return hotSpot.inside(x, y);
	}

	private Vec2 targetPosRet = new Vec2();
	/// <summary>
	/// Returns the hot spot's centre, for example (100,12.5) for the default 200x25 rectangle at
	/// the origin. The same Vec2 instance is reused, so the next call overwrites a result a caller
	/// still holds.
	/// </summary>
	public Vec2 getTargetPos()
	{
		targetPosRet.set(hotSpot.x, hotSpot.y);
		targetPos.set(hotSpot.width/2f, hotSpot.height/2f);
		targetPosRet.add(targetPos);
		return targetPosRet;
	}

	public virtual void onSelectUsed()
	{

	}

	public virtual bool onSelect()
	{
		// A button that is inactive, greyed out or whose menu refuses input returns true without
		// running anything.
		if(this.active && !greyedOut && parentMenu.CanUseMenus())
		{
			onSelectUsed();
			if(buttonActioner != null)
				return buttonActioner.activate();
		}
		return true;
	}

	public void setParentButton(ButtonBase newParent)
	{
		parentButton = newParent;
	}

	// JamInputProcessor methods

	public bool povMoved (Rewired.Joystick arg0, int arg1, PovDirection povDirection)
	{
		return false;
	}

	public JamInputProcessor getProcessor ()
	{
		return (JamInputProcessor) this;
	}

	public void setFocus (bool newFocus)
	{
		// Changes the flag directly, without notifying the input handler as onCursorEnter and
		// onCursorExit do.
		hasFocus = newFocus;
	}

	public virtual bool keyDown (KeyCode keycode)
	{
		return false;
	}

	public virtual bool keyTyped (char character)
	{
		return false;
	}

	public virtual bool keyUp (KeyCode keycode)
	{
		return false;
	}

	public virtual bool touchDown (int screenX, int screenY, int pointer, int button)
	{
		return false;
	}

	public virtual bool touchUp (int screenX, int screenY, int pointer, int button)
	{
		return false;
	}

	public virtual bool touchDragged (int screenX, int screenY, int pointer)
	{
		return false;
	}

	public virtual bool mouseMoved (int screenX, int screenY)
	{
		return false;
	}

	public virtual bool scrolled (int amount, bool keyboardUsed)
	{
		return false;
	}
}
