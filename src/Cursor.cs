/*
 * Holds a screen position for controller focus in the menus; gotoNextButton moves it to the centre
 * of the current button's first linked neighbour.
 */
using UnityEngine;

//class to handle controller focus in the main menus
public sealed class Cursor
{
	public Vec2 pos = new Vec2();
	protected ButtonBase currentButton;

	public Cursor()
	{
	}

	public Vec2 Pos()
	{
		return pos;
	}

	public void SetPos(float newX, float newY)
	{
		pos.set(newX, newY);
	}

	public void SetPos(float newFloat)
	{
		pos.set(newFloat);
	}

	public void SetPos(Vec2 newVec)
	{
		pos.set(newVec);
	}

	public void gotoNextButton()
	{
		pos.set(currentButton.getNextButton().getTargetPos());
	}
}
