/*
 * Closes the current menu and switches to its parent menu through setSubMenuDoShutdown; the return
 * value is always false.
 */
using UnityEngine;

public sealed class GoBackMenuActioner : ButtonActioner
{
	public GoBackMenuActioner()
	{
	}

	public override bool activate()
	{
		if(parentButton != null)
		{
			parentButton.parentMenu.setSubMenuDoShutdown(parentButton.parentMenu.getParentMenu());
		}
		else if(parentMenu != null)
		{
			parentMenu.setSubMenuDoShutdown(parentMenu.getParentMenu());
		}
		return false;
	}
}
