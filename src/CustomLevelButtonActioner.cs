/*
 * A generic actioner that toggles its button and then routes itself to the ScrollUnityPigMenu's
 * custom-level handler instead of the menu's ordinary callFunction.
 */
using UnityEngine;

public sealed class CustomLevelButtonActioner : GenericButtonActioner
{
	public CustomLevelButtonActioner(int _function, int _passThrough = 0) : base(_function, _passThrough)
	{
	}

	public CustomLevelButtonActioner(int _function, int _passThrough, ButtonBase parent) : base(_function, _passThrough, parent)
	{
	}

	public override bool activate()
	{
		if(parentButton != null)
		{
			// The toggle runs before the menu handler, so the handler sees the new toggle state.
			parentButton.ToggleThis();
			(parentButton.parentMenu as ScrollUnityPigMenu).callFunctionCustomLevel(this);
		}
		else if(parentMenu != null)
		{
			(parentMenu as ScrollUnityPigMenu).callFunctionCustomLevel(this);
		}
		return true;
	}
}
