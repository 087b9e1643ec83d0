/*
 * A text button whose label is written into a FontDrawer and whose hot spot is resized to the
 * measured text each time the label is set. Draw records the frame through the base class and then
 * draws the text at the draw position.
 */
using UnityEngine;

public class GenericButton : ButtonBase
{
	protected FontDrawer fontDrawer;
	protected string name;

	public GenericButton(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner) : base(_parentMenu, actioner)
	{
		fontDrawer = _fontDrawer;

		name = text;

		// Clearing the drawer before appending means a FontDrawer shared between buttons holds
		// only the text set last.
		fontDrawer.Clear();
		fontDrawer.AppendLocal(name);

		hotSpot.setSize((int)fontDrawer.getWidth(), (int)fontDrawer.getHeight());
	}

	public void setFontDrawer(FontDrawer _fontDrawer)
	{
		// The hot spot is not re-measured here; it keeps the size measured from the previous
		// drawer until a name is set.
		this.fontDrawer = _fontDrawer;
	}

	public FontDrawer getFontDrawer()
	{
		return fontDrawer;
	}

	public override void Draw()
	{
		base.Draw ();
		fontDrawer.drawString(drawPos.x, drawPos.y);
	}

	public override string getName()
	{
		return this.name;
	}

	public virtual void setName(string str)
	{
		name = str;

		fontDrawer.Clear();
		fontDrawer.AppendLocal(str);

		hotSpot.setSize((int)fontDrawer.getWidth(), (int)fontDrawer.getHeight());
	}

	public virtual void setNameAppend(string str, params string[] otherStr)
	{
		// Only the first string is kept as the name that getName returns, while the drawn text
		// joins all the strings.
		name = str;

		fontDrawer.Clear();
		fontDrawer.AppendLocal(str);
		for(int i = 0; i < otherStr.Length; i++)
		{
			fontDrawer.AppendLocal(otherStr[i]);
		}

		hotSpot.setSize((int)fontDrawer.getWidth(), (int)fontDrawer.getHeight());
	}

	public override bool keyDown (KeyCode keycode)
	{
		return false;
	}

	public override bool keyTyped (char arg0)
	{
		return false;
	}

	public override bool keyUp (KeyCode keycode)
	{
		return false;
	}

	public override bool mouseMoved (int arg0, int arg1)
	{
		return false;
	}

	public override bool scrolled (int arg0, bool keyboardUsed)
	{
		return false;
	}

	public override bool touchDown (int arg0, int arg1, int arg2, int arg3)
	{
		return false;
	}

	public override bool touchDragged (int arg0, int arg1, int arg2)
	{
		return false;
	}

	public override bool touchUp (int arg0, int arg1, int arg2, int arg3)
	{
		return false;
	}
}
