using System;
using System.Collections.Generic;

/// <summary>
/// Older multiplayer level select: the loaded multiplayer world map keeps running and being drawn
/// under it, and its players pick levels by walking to the map's level nodes, which register here
/// as the map launches them. The menu itself only holds the back button to the menu that opened
/// it.
/// </summary>
public sealed class MenuMPLevelSelect : PigMenu
{
	private static List<MapTouchLevelNode> mpLevelNodes = new List<MapTouchLevelNode>();

	private PigGameButton backButton;

	public MenuMPLevelSelect()
	{
		backSpriteAlpha = 0f;
	}

	/// <summary>
	/// Forgets the nodes of the previous map, before a new one is built.
	/// </summary>
	public static void ResetMPLevelNodes()
	{
		mpLevelNodes.Clear();
	}

	public static void AddNewMPLevelNode(MapTouchLevelNode node)
	{
		if (!mpLevelNodes.Contains(node))
		{
			mpLevelNodes.Add(node);
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth * 0.2f, CalnoLioBase.GameHeight * 0.85f);
		setButtonManager(buttonManager);
		backButton = new PigGameButton(this, "Button_Back", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(parentMenu));
		addButton(backButton);
		SetBackButton(backButton);
		SetFirstButton(backButton);
	}
}
