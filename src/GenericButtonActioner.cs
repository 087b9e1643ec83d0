/*
 * An actioner that carries a function index and a pass-through index and hands itself to the
 * owning menu's callFunction, so the menu decides what the button does from those indices.
 */
using UnityEngine;

public class GenericButtonActioner : ButtonActioner
{
	public int functionIndex = 0;
	public int passThroughIndex = 0;

	public GenericButtonActioner(int _function, int _passThrough = 0)
	{
		functionIndex = _function;
		passThroughIndex = _passThrough;
	}
	//temporary constructor that can have a parent button
	public GenericButtonActioner(int _function, int _passThrough, ButtonBase parent)
	{
		functionIndex = _function;
		passThroughIndex = _passThrough;
		// Sets the parent button directly, without the button's setButtonActioner.
		parentButton = parent;
	}

	public override bool IsGenericActioner()
	{
		return true;
	}

	public override bool activate()
	{
		if(parentButton != null)
		{
			// The parent button is toggled before the menu runs the function.
			parentButton.ToggleThis();
			parentButton.parentMenu.callFunction(this);
		}
		else if(parentMenu != null)
		{
			parentMenu.callFunction(this);
		}
		// Returns true whether or not a button or menu was found.
		return true;
	}
}
