/*
 * A sealed container button that stacks its child buttons vertically relative to its own position.
 * Adding a child makes the manager its parentButton, so the child's updatePosition builds on the
 * manager's draw position. Update refreshes the manager's own position, then, while the layout is
 * marked expired, writes each child's draw offset for the chosen alignment and moves down by
 * spacingY plus that child's height. Adding or removing children marks the layout expired.
 */
using UnityEngine;
using System.Collections.Generic;

//simple class to allow easier movement of a set of buttons
public sealed class ButtonPositionManager : ButtonBase
{
	protected List<ButtonBase> buttonList = new List<ButtonBase>();

	public const int ALIGN_LEFT = 0;
	public const int ALIGN_RIGHT = 1;
	public const int ALIGN_CENTER = 2;
	public const int ALIGN_LEFT_CENTER = 3;
	public const int ALIGN_RIGHT_CENTER = 4;
	public const int ALIGN_MANUAL = 5;

	public int alignment = ALIGN_LEFT;
	float spacingX = 0;
	float spacingY = 0;
	protected float width = 0;

	/// <summary>
	/// Starts true so that the first Update lays out the children; it is cleared once a layout pass
	/// finishes.
	/// </summary>
	protected bool expired = true;

	public ButtonPositionManager(MenuBase _parentMenu) : base(_parentMenu, new NullActioner())
	{
		transitionPos.set(0, 0);
	}

	public void setAlignment(int newAlignment)
	{
		alignment = newAlignment;
	}

	public void setWidth(float _width)
	{
		width = _width;
	}

	public void setSpacing(float newSpacingY)
	{
		spacingY = newSpacingY;
	}

	public void setSpacing(float newSpacingX, float newSpacingY)
	{
		this.spacingX = newSpacingY;
		this.spacingY = newSpacingY;
	}

	public void addButton(ButtonBase button)
	{
		buttonList.Add(button);
		expired = true;
		// Attaches the child for position purposes; its drawOffset then becomes relative to this
		// manager.
		button.setParentButton(this);
	}

	public void addButtonToStart(ButtonBase button)
	{
		buttonList.Insert(0, button);
		expired = true;
		button.setParentButton(this);
	}

	public void removeButton(ButtonBase button)
	{
		buttonList.Remove(button);
		expired = true;
		// Detaches the child only if no other container has claimed it since.
		if(button.parentButton == this)
			button.setParentButton(null);
	}

	public void reset()
	{
		for(int i = 0; i < buttonList.Count; i++)
		{
			// Children lose their navigation links but keep this manager as their parentButton.
			buttonList[i].Reset();
		}
		buttonList.Clear();
	}

	Vec2 lastDrawPos = new Vec2();
	public override void Update(FrameTime frameTime)
	{
		lastDrawPos.set(drawPos);
		updatePosition();
		if(drawPos.equalTo(lastDrawPos))
			expired = true;

		//needed to center all options
		float longestWidth = 0;
		// For ALIGN_LEFT_CENTER all children share one x based on the widest one. For example,
		// with width 300 and children 120 and 180 wide, each child goes to x = 60.
		if(alignment == ALIGN_LEFT_CENTER)
		{
			for(int i = 0; i < buttonList.Count; i++)
			{
				if(buttonList[i].getWidth() > longestWidth)
					longestWidth = buttonList[i].getWidth();
			}
		}

		if(expired)
		{
			float x = 0;
			float y = 0;
			for(int i = 0; i < buttonList.Count; i++)
			{
				ButtonBase button = buttonList[i];
				switch(alignment)
				{
				case ALIGN_CENTER:
					// Centres each child on its own width: with width 300, a 200-wide child goes
					// to x = 50.
					if(button.parentButton == this)
						button.DrawOffset().set((width-button.getWidth())/2, y);
					break;
				case ALIGN_LEFT_CENTER:
					if(button.parentButton == this)
						button.DrawOffset().set((width-longestWidth)/2, y);
					break;
				case ALIGN_MANUAL:
					break;
				default:
					// The remaining alignment values place children at x, which stays 0 in this
					// loop.
					if(button.parentButton == this)
						button.DrawOffset().set(x, y);
						break;
				}
				// Inactive children and children with another parent do not advance y, so the next
				// child takes their row. With spacingY 10 and 25-high children, the rows fall at y
				// = 0, 35 and 70.
				if(button.active && button.parentButton == this)
					y += (float)(spacingY+button.getHeight());
				// Runs for every listed child, including those parented elsewhere.
				button.updatePosition();
			}
			expired = false;
		}
	}

	public override bool keyDown (KeyCode keycode)
	{
		return false;
	}

	public override bool keyUp (KeyCode keycode)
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
}
