/*
 * Holds up to 50 menus in a fixed array, loading each one's content as it is added and then
 * updating, resetting and drawing them in the order they were added.
 */
using UnityEngine;

public sealed class MenuList
{
	public void AddMenus()
	{
		this.exitSessionScreen = new ExitSessionScreen();
		this.AddMenu(this.exitSessionScreen);
	}

	public void AddMenu(MenuObj newMenu)
	{
		this.menuList[this.menuListCurr] = newMenu;
		newMenu.LoadContent();
		this.menuListCurr++;
	}

	public void ResetAll()
	{
		for (int i = 0; i < this.menuListCurr; i++)
		{
			this.menuList[i].ResetOff();
		}
	}

	public void UpdateAll(FrameTime frameTime)
	{
		for (int i = 0; i < this.menuListCurr; i++)
		{
			this.menuList[i].Update(frameTime);
		}
	}

	public void DrawAll()
	{
		for (int i = 0; i < this.menuListCurr; i++)
		{
			// A menu is drawn only when its DrawOn reports true.
			if (this.menuList[i].DrawOn())
			{
				this.menuList[i].Draw();
			}
		}
	}

	private MenuObj[] menuList = new MenuObj[50];

	public int menuListCurr;

	public ExitSessionScreen exitSessionScreen;
}
