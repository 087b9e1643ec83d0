/// <summary>
/// Two button actions. One does nothing and returns false. The other switches the menu it belongs
/// to off, then either has the parent menu return from its submenu or clears the game's current
/// menu when no parent exists.
/// </summary>
public sealed class NullActioner : ButtonActioner 
{
	public override bool activate ( ) 
	{
		return false;
	}
}

public sealed class ReturnToMenuActioner : ButtonActioner 
{
	public override bool activate ( ) 
	{
		// The button's own menu is used in preference to the actioner's parentMenu field.
		if ( parentButton != null ) 
		{
			parentButton.parentMenu.SetState ( MenuBase.STATE_OFF );
			if ( parentButton.parentMenu.getParentMenu ( ) != null ) 
			{
				parentButton.parentMenu.getParentMenu ( ).returnFromSubMenu ( );
			}
			else
			{
				MidGame.staticMidGame.setCurrentMenu ( null );
			}
		}
		else if ( parentMenu != null ) 
		{
			parentMenu.SetState ( MenuBase.STATE_OFF );
			if ( parentMenu.getParentMenu ( ) != null ) 
			{
				parentMenu.getParentMenu ( ).returnFromSubMenu ( );
			}
			else
			{
				MidGame.staticMidGame.setCurrentMenu ( null );
			}
		}
		return false;
	}
}
