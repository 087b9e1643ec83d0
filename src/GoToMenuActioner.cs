/*
 * Closes the current menu and switches to targetMenu, which setTarget can change after
 * construction; activate always returns false.
 */
using UnityEngine;

public sealed class GoToMenuActioner : ButtonActioner
{
	MenuBase targetMenu;

	public GoToMenuActioner(MenuBase _targetMenu)
	{
		targetMenu = _targetMenu;
	}

	public void setTarget(MenuBase _targetMenu)
	{
		targetMenu = _targetMenu;
	}

	public override bool IsMenuActioner()
	{
		return true;
	}

	public override bool activate()
	{
		// A parent button's menu takes precedence over the actioner's own parentMenu.
		if(parentButton != null)
		{
			parentButton.parentMenu.setSubMenuDoShutdown(targetMenu);
		}
		else if(parentMenu != null)
		{
			parentMenu.setSubMenuDoShutdown(targetMenu);
		}
		return false;
	}
}
