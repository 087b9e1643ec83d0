/*
 * Runs the per-frame update and draw loop and each frame chooses between the current menu and the
 * game. The constructor registers the instance with BaseObj and creates the static InputHandler
 * with this object as its first processor. While a menu is set, getProcessor sends input to the
 * menu. While asyncLoading is set, Update and Draw skip game work. Draw always ends by snapping
 * the tk2d camera to a pixel-aligned position taken from PigGameBase.camera2D. The empty virtual
 * GameUpdate, GameDraw, DrawCursor and FinalDraw are the hooks for derived classes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class CalnoLioBase : JamInputProcessor
{
	// Game
	protected bool debugging;

	// Screen Size vars
	// Player slots of a game (MidGame.playerList, controlTypePlayer).
	public const int MAX_PLAYERS = 4;
	public static int GameWidth = 1920;
	public static int GameHeight = 1080;

	// Resources
	public static Intelligence idiot = new Intelligence();

	// InputHandler object for passing input
	protected static InputHandler inputHandler;

	// Length of the window's widht and height
	protected float width;
	protected float height;
	
	public FrameTime frameTime = new FrameTime();
	public static bool debugUpdateAnims = true;
	


	// Random
	public static System.Random Rand = new System.Random();

	// Cursor for drawing and update method
	public bool drawCursor = true;
	public bool snapMenuCursorToMouse = true;
	
	public static int frameDrawnCount = 0;
	
	public static bool asyncLoading = false;
	public static bool updateMenuDuringLoad = false;
	protected float asyncLoadingMessageY = 200.0f;
	
	private bool contentLoaded;
	
	private FontDrawer fontDrawer;

	public Dictionary<int, FontDrawer> fontList = new Dictionary<int, FontDrawer>();
	protected Vec2 focalPoint = new Vec2();
	
	protected List<GameObj> mainCollList = new List<GameObj>();
	
	public Vector3 worldPixelUnit;
	
	public tk2dCamera cam;
	public Camera cam2;
	public tk2dCamera camUI;
	public Camera camUI2;

	public CalnoLioBase()
	{
		Debug.Log("CalnoLioBase constructor start");
		
		BaseObj.setGame(this);
		init();
		
		Debug.Log("CalnoLioBase constructor finished");
	} // End CalnoLioBase()

	public void addFont(int fontKey, FontDrawer _fontDrawer)
	{
		// Dictionary.Add throws on a key already present, and getFont throws KeyNotFoundException
		// for a key that was never added.
		fontList.Add(fontKey, _fontDrawer);
	}
	public FontDrawer getFont(int fontNumber){
		return (fontList[fontNumber]);
	}

	public float getWidth() { return width; }
	public float getHeight() { return height; }

	public void init()
	{
		// The handler is static, so each new game replaces it, and this game becomes the first
		// entry on its processor stack.
		inputHandler = new InputHandler(this);
	}

	public static InputHandler getInputHandler() { return inputHandler; }

	// LoadContent
	public virtual void LoadContent(){
		contentLoaded = true;
	}

	public Vector3 GetPixelPerfectPos(Vec2 pos, float z)
	{
		// Shifts by half the screen, flips Y and rounds each axis to a whole number of world pixel
		// units. With GameWidth 1920, GameHeight 1080, unit (1,1) and pos (10,40), the result is
		// (970,500,z). Mathf.RoundToInt sends halves to even, so with unit 2, x 960.5 gives 480*2.
		return new Vector3(Mathf.RoundToInt((GameWidth/2.0f + pos.x) / worldPixelUnit.x) * worldPixelUnit.x, Mathf.RoundToInt((-GameHeight/2.0f + GameHeight - pos.y)/worldPixelUnit.y)*worldPixelUnit.y, z);
	}

	// getCurrentMenu
	protected MenuBase currentMenu;
	public MenuBase getCurrentMenu() { return currentMenu; }

	// setCurrentMenu
	public virtual void setCurrentMenu(MenuBase _menu) {
		currentMenu = _menu;
		// Passing null leaves menus, so inMenus is false and Update and Draw run the game
		// directly.
		if (_menu != null) {
			currentMenu.resetMenu();
		}
	}


	// Update
	private float fps;
	public virtual void Update() 
	{
		frameTime.Update();
		// While a load runs, the game never updates, and the menu updates only when
		// updateMenuDuringLoad is set.
		if(!asyncLoading)
		{		
			MenuUpdate();
			// Game logic runs when no menu is open or the menu or a child asks for it, and not once
			// the menu has started a load (its thread is still building the level).
			if(!asyncLoading && (currentMenu == null || currentMenu.updateGame || currentMenu.AnyChildUpdateGame()))
			{
				GameUpdate();
			}
		}
		else
		{
			if(updateMenuDuringLoad)
			{
				MenuUpdate();
			}
		}
	}

	public virtual void MenuUpdate()
	{
		if(currentMenu != null)
		{
			currentMenu.Update(frameTime);
		}
	}
	
	public virtual void GameUpdate(){}

	// DrawCursor
	public virtual void DrawCursor() {

	}

	// Draw

	public void Draw()
	{
		DrawUtil.Calc();

		BatchQuad.Clear();

		frameDrawnCount++;
		if(!asyncLoading)
		{
			if(currentMenu != null)
			{
				// With debugging on, exceptions from menu or game drawing propagate. Otherwise
				// they are swallowed, so FinalDraw and the camera update still run.
				if(debugging)
				{
					if(currentMenu.drawRunningGame || currentMenu.AnyChildDrawGame())
					{
						GameDraw();
					}
					MenuDraw();
				}
				else
				{
					try
					{
						if(currentMenu.drawRunningGame || currentMenu.AnyChildDrawGame())
						{
							GameDraw();
						}
						MenuDraw();
					}
					catch(Exception e)
					{
						
					}
				}
			} // Draw the current menu
			else
			{
				GameDraw();
			}
			// Draw the cursor point above all else
			if (drawCursor) {
				DrawCursor();
			}
		}
		
		// FinalDraw and the camera update run even during an async load.
		FinalDraw();
		
		BatchQuad.FinishCleanup();
		cam.transform.position = GetPixelPerfectPos(PigGameBase.camera2D.pos, -1000.0f);
		cam.ZoomFactor = PigGameBase.camera2D.Zoom();
	}

	public virtual void GameDraw()
	{
		
	}

	public virtual void MenuDraw()
	{
		currentMenu.Draw();
	}
	
	public virtual void FinalDraw() {

	}

	public bool inMenus() {
		return	(currentMenu != null);
	}

	public GameObj LineRectHitInternal(Vec2 start, Vec2 end, GameObj tester) 
	{
		return LineRectHitInternal(start, end, tester, null);
	}

	public GameObj LineRectHitInternal(Vec2 start, Vec2 end, GameObj tester, Intelligence intelligence) 
	{
		// Returns the first object in list order whose collision rect the segment crosses. It
		// skips the tester, objects without collRect, and objects whose intelligence is the same
		// reference as the one given. Null is returned when nothing is hit.
		for (int i = 0; i < mainCollList. Count; i++) {
			
			GameObj obj = (GameObj) (mainCollList[i]);

			if (tester!=obj && obj.collRect != null){
				
				if(obj.getIntelligence() != intelligence)
				{
				
					if (CollHelp.LineRectHitInternal(start, end, obj.collRect.extentPts)==true){
						return obj;
					}
				}
			}
		} // End for.
		// No valid hits
		return null;
	}
	
	public void waitForDraw(){
	
	}
	
	// getPaused
	private bool mPaused;
	public bool getPaused() { return mPaused; }
	
	// pause
	public void pause() {

	}

	// UpdateMouseToMenuCursor
	public void UpdateMouseToMenuCursor()
	{
		// Stops snapping the menu cursor to the mouse until mouseMoved or touchUp sets the flag
		// again. It then moves the mouse to the menu cursor, truncating to ints.
		snapMenuCursorToMouse = false;
		if(inMenus())
		{
			InputUpdater.setCursorPosition((int)MenuBase.cursor.pos.x, (int)MenuBase.cursor.pos.y);
		}
	}
	// Sets the position of the menu cursor to the mouse cursor. 
	public void UpdateMenuCursorToMouse(Vec2 mouseCursorPos)
	{
		if(inMenus())
		{
			currentMenu.setCursorPosition(mouseCursorPos.x, mouseCursorPos.y);
		}
	}


	// Called when focus switches
	public void setFocus (bool hasFocus){
	
	}

	// Keyboard input
	public virtual bool keyDown(KeyCode keycode) { return false; }
	public virtual bool keyUp(KeyCode keycode) { return false; }
	public virtual bool keyTyped(char character) { return false; }
	// Mouse and touch input
	public virtual bool touchDown(int screenX, int screenY, int pointer, int button) { return false; }
	public virtual bool touchUp(int screenX, int screenY, int pointer, int button) { 
		if (inMenus()) {
			currentMenu.getActiveMenu().touchUp(screenX, screenY, pointer, button);
			snapMenuCursorToMouse = true;
		}
		return false; 
	}
	public virtual bool touchDragged(int screenX, int screenY, int pointer) { return false; }
	public virtual bool mouseMoved(int screenX, int screenY) {
		snapMenuCursorToMouse = true;
		return false;
	}
	public virtual bool scrolled(int amount, bool keyboardUsed) { return false; }
	public virtual JamInputProcessor getProcessor() { 
		// While a menu is set, InputHandler sends this entry's input to the active menu's
		// processor, so the input overrides here only see input when no menu is open.
		if (currentMenu != null) {
		return currentMenu.getActiveMenu().getProcessor();
		} else {
			return this;
		}
	}
}
