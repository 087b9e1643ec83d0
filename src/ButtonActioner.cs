using System;

/// <summary>
/// Action run by a menu button; subclasses say whether they are menu or generic actioners through
/// the flags below.
/// </summary>
public abstract class ButtonActioner {

	/// <summary>
	/// Called on mouse down action
	/// </summary>
	/// <returns>
	/// Boolean value defining if the ButtonActioner should be called AFTER mouse up
	/// </returns>
	public abstract bool activate();

	public ButtonBase parentButton;
	public MenuBase parentMenu;
	
	public virtual void setButton(ButtonBase newButton) {
        parentButton = newButton;
    }
	
	public virtual void setMenu(MenuBase newMenu) {
        parentMenu = newMenu;
    }
	
	public virtual bool IsMenuActioner() {
		return false;
	}

	public virtual bool IsGenericActioner()
	{
		return false;
	}
	
}
