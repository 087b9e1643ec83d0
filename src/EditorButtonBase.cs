/*
 * Provides an editor button that also acts as a row in an outliner tree. Buttons are linked as
 * siblings (nextInLine/prevInLine) and as parent and first child (parentInLine/childInLine), and
 * these links mirror the same links on the EditObj each button stands for. Update sizes two
 * nine-part backgrounds around the text. A root row flagged isNewButton re-lays its whole tree
 * each frame through updateTree, which uses one shared static cursor to place rows and shows only
 * rows whose ancestors are open. Toggling a row selects its object, or, in reparent mode, moves
 * selected objects, splicing object links and button links together. scrolled shifts the tree in
 * steps of 40.
 */
using System;
using UnityEngine;

public class EditorButtonBase : GenericButton
{
	
	/// <summary>
	/// Drawn while the button is toggled on, tinted red first when isErrorOn is set; its rectangle
	/// becomes the hotspot while the button has focus.
	/// </summary>
	protected NinePartSprite backgroundBox;

	
	/// <summary>
	/// Drawn while the button is not toggled on, and drawn again 6 units higher as a white outline
	/// while focused; its rectangle becomes the hotspot without focus.
	/// </summary>
	protected NinePartSprite backgroundBoxOff;

	
	/// <summary>
	/// When focused or toggled, true draws the name with drawStringBig and a 2,2 offset, false with
	/// drawString and a 2,0 offset.
	/// </summary>
	public bool outlinedShadowName = true;

	
	public bool isSelected;

	
	/// <summary>
	/// Makes updatePosition skip the base placement, and makes a root row with children copy
	/// expanderTreePos and re-lay its tree in Update.
	/// </summary>
	public bool isNewButton;

	
	/// <summary>
	/// Marks rows whose clicks take the outliner path in ToggleThis: reparent mode and clearing of
	/// other selections.
	/// </summary>
	public bool isOutliner;

	
	/// <summary>
	/// When set, updateExpander keeps this row's toggle and its expander's toggle equal, with
	/// whichever changed since the last call winning.
	/// </summary>
	public bool clickExpanderParentExpands;

	
	public bool hasHotKey;

	
	public string activeKeyStr;

	
	public string helpMessage;

	
	public string helpMessageAlt;

	
	/// <summary>
	/// The expander is drawn this far to the left of its row's drawPos.
	/// </summary>
	private static float expanderXOfs = 25f;

	
	/// <summary>
	/// The hotspot is moved right by this amount and widened by the same amount.
	/// </summary>
	private static int expanderClickXOfs = 12;

	
	/// <summary>
	/// Expander labels; ToggleThis also compares a button's name against both to tell expander
	/// buttons from rows.
	/// </summary>
	private static string ExpanderClosed = "++";

	
	private static string ExpanderOpen = "--";

	
	public FontDrawer hotKeyDrawer;

	
	/// <summary>
	/// Toggle state seen at the end of the last updateExpander call, used there to detect which of
	/// row or expander changed.
	/// </summary>
	public bool oldToggledOn;

	
	public EditorButtonBase nextInLine;

	
	public EditorButtonBase prevInLine;

	
	public EditorButtonBase childInLine;

	
	public EditorButtonBase parentInLine;

	
	/// <summary>
	/// Created by InitExpander only for rows that have children; its toggle decides whether
	/// children are laid out and drawn.
	/// </summary>
	public EditorButtonBase Expander;

	
	/// <summary>
	/// The editor object this row stands for; its type (EditObjList, EditorLayerObj or another
	/// object) picks the branch taken in ToggleThis and ReparentObjectsInEditor.
	/// </summary>
	public EditObj parentObj;

	
	public int inputType = 6;

	
	/// <summary>
	/// Scroll position of a root row's tree; Update copies it into drawPos and the layout cursor,
	/// so children start from it while the root row itself stays at expanderTreeOriginPos.
	/// </summary>
	public Vec2 expanderTreePos = new Vec2(0f);

	
	/// <summary>
	/// Fixed spot where updateTree places a root row; the mouse scroll band is measured from its x.
	/// </summary>
	public Vec2 expanderTreeOriginPos = new Vec2(0f);

	
	public bool exclusiveToggle = true;

	
	public bool stealsFocus;

	
	public bool drawsNameOnCursor = true;

	
	public bool drawScrollLines = true;

	
	/// <summary>
	/// Value put into BatchQuad.isUI while drawing; when true, rows whose y lies outside 0 to
	/// GameHeight are culled.
	/// </summary>
	public bool isUISetting = true;

	
	private float buttonTextScale = 0.95f;

	
	public static float solnoro_Red = 0.9372549f;

	
	public static float solnoro_Green = 0.9137255f;

	
	public static float solnoro_Blue = 0.26666668f;

	
	public static float redBright_Red = 0.5647059f;

	
	public static float redBright_Green = 0.07058824f;

	
	public static float redBright_Blue = 0.16470589f;

	
	protected EditObj workingLayer;

	
	protected EditObj workingObj;

	
	protected bool updateWaitBoolean;

	
	/// <summary>
	/// When true, both backgrounds cover the whole game area and BackButtonDraw draws nothing.
	/// </summary>
	private bool fullScreen;

	
	public KeyCode activeKey;

	
	public KeyCode activeKeyAlt;

	
	/// <summary>
	/// Wheel delta collected by scrolled and added to expanderTreePos.y at the end of updateTree,
	/// then cleared.
	/// </summary>
	protected float scrollAddY;

	
	public static solnoroSpriteCollectionData defaultBackTexture;

	
	protected int toolButtonEnum = -1;

	
	/// <summary>
	/// Set during RecurseReparentObjectsInEditor once a selected non-layer object is seen, so later
	/// layers are not moved; ToggleThis clears it afterwards.
	/// </summary>
	protected bool reparentingObjs;

	
	/// <summary>
	/// Forced width; zero means the text width is used instead.
	/// </summary>
	protected float kr;

	
	/// <summary>
	/// Forced height; zero means the text height is used instead.
	/// </summary>
	protected float ks;

	
	/// <summary>
	/// Width used for laying out the background: the text width from Init, or kr when kr is
	/// nonzero.
	/// </summary>
	protected float kt;

	
	/// <summary>
	/// Height used for laying out the background: the text height from Init, or ks when ks is
	/// nonzero.
	/// </summary>
	protected float ku;

	
	public const float EXPANDER_BUTTON_WIDTH = 150f;

	
	public const float NEGATIVE_X_OFFSET = -40f;

	
	public const float SCROLL_OFFSET = -40f;

	
	public const float LOCK_POS_OFFSET = 40f;

	
	/// <summary>
	/// Shared layout cursor: every updateTree call reads it for its position and advances it, so
	/// only one tree layout can run at a time and callers must seed it first.
	/// </summary>
	private static Vec2 buttonScrapVec1 = new Vec2(0f);

	
	/// <summary>
	/// Vertical step between visible rows; hidden rows take no step.
	/// </summary>
	private static float buttonTreeAddY = 35f;

	
	/// <summary>
	/// Horizontal indent added for each level of children.
	/// </summary>
	private static float buttonTreeAddX = 10f;

	
	public int paddingX = 1;

	
	public int paddingY = 1;

	
	/// <summary>
	/// Extra scale from 0 to 0.15 that makes the toggled-on background pulse.
	/// </summary>
	protected float pulseScale;

	
	/// <summary>
	/// Stores the hot key and tool number before calling the virtual Init, so an override of Init
	/// can already read them.
	/// </summary>
	public EditorButtonBase(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color = 0, KeyCode newKey = KeyCode.None, int buttonNumber = -1) : base(_parentMenu, text, _fontDrawer, actioner)
	{
		this.activeKey = newKey;
		this.toolButtonEnum = buttonNumber;
		this.Init(newTexture, _parentMenu, text, _fontDrawer, actioner, color);
		this.isErrorOn = false;
	}

	
	public EditorButtonBase(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) : base(_parentMenu, text, _fontDrawer, actioner)
	{
		this.Init(EditorButtonBase.defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
	}

	
	/// <summary>
	/// Builds both backgrounds from the texture, sizes each to the text plus 5, and widens the
	/// hotspot by padding on both sides, so paddingX 1 adds 2 to its width. It then caches the text
	/// size in kt and ku.
	/// </summary>
	public virtual void Init(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
	{
		this.backgroundBox = getBackgroundObject(newTexture, Color.white);
		this.backgroundBoxOff = getBackgroundObjectOff(newTexture, Color.white);
		this.setColor(color);
		this.backgroundBox.setSize(fontDrawer.getWidth() + 5f, fontDrawer.getHeight() + 5f);
		this.backgroundBoxOff.setSize(fontDrawer.getWidth() + 5f, fontDrawer.getHeight() + 5f);
		this.fontDrawer.SetColor(0.9f, 0.9f, 0.9f);
		this.hotSpot.width += 2 * this.paddingX;
		this.hotSpot.height += 2 * this.paddingY;
		this.kt = this.fontDrawer.getWidth();
		this.ku = this.fontDrawer.getHeight();
	}

	
	/// <summary>
	/// Only deactivates the button; its links in the tree are left as they are.
	/// </summary>
	public override void removeButton()
	{
		this.active = false;
	}

	
	public virtual void SetButtonName(string newName)
	{
	}

	
	/// <summary>
	/// Makes an expander only for a row that has children and none yet. It is registered with the
	/// same menu and marked as an outliner so its clicks reach ToggleThis. A root row also takes
	/// the given spot as both scroll position and origin. The expander is then shown with the
	/// closed label.
	/// </summary>
	public void InitExpander(float newTreeX, float newTreeY)
	{
		if (this.childInLine != null && this.Expander == null)
		{
			this.Expander = new EditorButtonBase(PigGameBase.mainSpriteImage, this.parentMenu, EditorButtonBase.ExpanderClosed, new FontDrawer(MidGame.spriteFontEditor), new EditorButtonActioner(0, 0), 0, KeyCode.None, -1);
			this.Expander.toggleAvailable = true;
			this.Expander.parentMenu.addButton(this.Expander);
			this.Expander.isOutliner = true;
			if (this.parentInLine == null)
			{
				this.expanderTreePos.set(newTreeX, newTreeY);
				this.expanderTreeOriginPos.set(newTreeX, newTreeY);
				this.DrawOffset(newTreeX, newTreeY);
			}
		}
		this.Expander.active = true;
		this.Expander.setName(EditorButtonBase.ExpanderClosed);
	}

	
	/// <summary>
	/// A zero argument keeps the cached size; for example SetForceSize(120, 0) forces width 120 and
	/// keeps the text height.
	/// </summary>
	public void SetForceSize(float newX, float newY)
	{
		this.kr = newX;
		this.ks = newY;
		if (this.kr != 0f)
		{
			this.kt = this.kr;
		}
		if (this.ks != 0f)
		{
			this.ku = this.ks;
		}
	}

	
	public void setColor(int color)
	{
	}

	
	/// <summary>
	/// Gives the key text its own drawer in a reddish grey; Draw places it right of the name.
	/// </summary>
	public void setHotKey(string hotKeyStr)
	{
		this.hasHotKey = true;
		this.activeKeyStr = hotKeyStr;
		this.hotKeyDrawer = new FontDrawer(MidGame.spriteFontEditor);
		this.hotKeyDrawer.SetColor(0.7f, 0.5f, 0.5f);
		this.hotKeyDrawer.Clear();
		this.hotKeyDrawer.Append(this.activeKeyStr);
	}

	
	/// <summary>
	/// Flips this row's expander; if the parent is collapsed it opens it and re-lays the parent's
	/// rows from this row's position, then scrolls the root tree so this row lands at y 290.
	/// </summary>
	public void ToggleOpenExpander()
	{
		if (this.Expander != null)
		{
			this.Expander.ToggleThis();
			if (!this.parentInLine.Expander.isToggledOn)
			{
				this.parentInLine.Expander.ToggleThis();
				this.parentInLine.updateExpander(MidGame.staticMidGame.frameTime);
				EditorButtonBase.buttonScrapVec1.set(this.drawPos);
				this.parentInLine.updateTree(MidGame.staticMidGame.frameTime, MidGame.editorLevelObj.objList.editObjButton.Expander.isToggledOn);
			}
			// For example a row at y 500 gives a shift of 210, so the root's expanderTreePos.y
			// drops by 210.
			float scrollShift = this.DrawPos().y - 290f;
			MidGame.editorLevelObj.objList.editObjButton.expanderTreePos.y = MidGame.editorLevelObj.objList.editObjButton.expanderTreePos.y - scrollShift;
		}
	}

	
	/// <summary>
	/// Converts the screen cursor into camera space before the hit test, so the test matches
	/// buttons drawn through the camera.
	/// </summary>
	public void CheckButtonFocus()
	{
		MenuBase.setCursorPositionExternal(InputUpdater.getX(), InputUpdater.getY());
		PigGameObj.PrepScrapDrawVecsCameraPosInverse(MenuBase.cursor.Pos());
		if (this.cursorInside(PigGameObj.scrapDrawVecCam.x, PigGameObj.scrapDrawVecCam.y))
		{
			this.onCursorEnter();
		}
		else
		{
			this.onCursorExit();
		}
	}

	
	/// <summary>
	/// Space, with no menu button focused and on a list row, opens the root and the selected item's
	/// parent, re-lays that part of the tree, and scrolls the item to y 290.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		if (this.parentObj is EditObjList && MidGame.staticMidGame.focusButtonFromMenus == null && Input.GetKey(KeyCode.Space))
		{
			if (!MidGame.editorLevelObj.objList.editObjButton.Expander.isToggledOn)
			{
				MidGame.editorLevelObj.objList.editObjButton.Expander.ToggleThis();
				MidGame.editorLevelObj.objList.editObjButton.updateExpander(frameTime);
			}
			// A selected object is scrolled to first; if there is none, the selected layer is
			// used.
			this.workingLayer = MidGame.editorLevelObj.objList.getSelectedLayerWithSelectedObj();
			this.workingObj = MidGame.editorLevelObj.objList.getSelectedObj(this.workingLayer);
			if (this.workingObj != null)
			{
				if (!this.workingObj.editObjButton.parentInLine.Expander.isToggledOn)
				{
					this.workingObj.editObjButton.parentInLine.Expander.ToggleThis();
					this.workingObj.editObjButton.parentInLine.updateExpander(frameTime);
					this.workingObj.editObjButton.parentInLine.updateTree(frameTime, MidGame.editorLevelObj.objList.editObjButton.Expander.isToggledOn);
				}
				float scrollShift = this.workingObj.editObjButton.drawPos.y - 290f;
				MidGame.editorLevelObj.objList.editObjButton.expanderTreePos.y = MidGame.editorLevelObj.objList.editObjButton.expanderTreePos.y - scrollShift;
			}
			else if (this.workingLayer != null)
			{
				if (!this.workingLayer.editObjButton.parentInLine.Expander.isToggledOn)
				{
					this.workingLayer.editObjButton.parentInLine.Expander.ToggleThis();
					this.workingLayer.editObjButton.parentInLine.updateExpander(frameTime);
					this.workingLayer.editObjButton.parentInLine.updateTree(frameTime, MidGame.editorLevelObj.objList.editObjButton.Expander.isToggledOn);
				}
				float scrollShift = this.workingLayer.editObjButton.drawPos.y - 290f;
				MidGame.editorLevelObj.objList.editObjButton.expanderTreePos.y = MidGame.editorLevelObj.objList.editObjButton.expanderTreePos.y - scrollShift;
			}
		}
		if (this.active)
		{
			base.Update(frameTime);
			this.fontDrawer.scale.set(this.buttonTextScale);
			if (this.kr != 0f)
			{
				this.kt = this.kr;
			}
			else
			{
				this.fontDrawer.getWidth();
			}
			if (this.ks != 0f)
			{
				this.ku = this.ks;
			}
			else
			{
				this.fontDrawer.getHeight();
			}
			float textWidth = this.kt;
			float textHeight = this.ku;
			if (this.fullScreen)
			{
				this.backgroundBox.pos.set(0f);
				this.backgroundBox.setSize(CalnoLioBase.GameWidth, CalnoLioBase.GameHeight);
				this.backgroundBoxOff.pos.set(0f);
				this.backgroundBoxOff.setSize(CalnoLioBase.GameWidth, CalnoLioBase.GameHeight);
			}
			else
			{
				this.backgroundBox.SetColor(0.5f, 0.5f, 0.5f, 1f);
				// |cos(t/1000) * 0.15| swings between 0 and 0.15, so the on background is 1.05 to
				// 1.2 times wider than the off background.
				this.pulseScale = Mathf.Abs(Mathf.Cos(this.currentStateTime / 1000f) * 0.15f);
				float pulseFactor = 1.05f + this.pulseScale;
				this.backgroundBox.setSize((textWidth + (float)(this.paddingX * 2)) * pulseFactor, textHeight + (float)(this.paddingY * 2));
				// Centres the box on the text; with text width 100, padding 1 and factor 1.05 the
				// box is 107.1 wide and starts 3.55 left of drawPos.x.
				this.backgroundBox.Pos(this.drawPos.x + (textWidth - this.backgroundBox.getWidth()) * 0.5f, this.drawPos.y + (textHeight - this.backgroundBox.getHeight()) * 0.5f);
				this.backgroundBoxOff.SetColor(1f, 1f, 1f, 1f);
				this.backgroundBoxOff.setSize(textWidth + (float)(this.paddingX * 2), textHeight + (float)(this.paddingY * 2));
				this.backgroundBoxOff.Pos(this.drawPos.x + (textWidth - this.backgroundBoxOff.getWidth()) * 0.5f, this.drawPos.y + (textHeight - this.backgroundBoxOff.getHeight()) * 0.5f);
			}
			if (this.hasHotKey)
			{
				this.hotKeyDrawer.Update(frameTime);
			}
			// Only a root row with children and isNewButton drives layout; the cursor is seeded
			// from the scroll position before the walk.
			if (this.parentInLine == null && this.childInLine != null && this.isNewButton)
			{
				this.drawPos.set(this.expanderTreePos);
				EditorButtonBase.buttonScrapVec1.set(drawPos);
				this.updateTree(frameTime, true);
			}
		}
		// A focus-stealing button takes menu focus when it has no expander, its expander is open,
		// or it already has focus.
		if (this.Expander == null || this.Expander.isToggledOn || this.hasFocus)
		{
			if (this.stealsFocus)
			{
				this.parentMenu.focusButton = this;
			}
		}
	}

	
	/// <summary>
	/// Puts the expander 25 units left of the row. The object-list root is forced open and keeps
	/// the open label. Other rows may sync toggles, then get the label that matches the expander's
	/// state.
	/// </summary>
	public void updateExpander(FrameTime frameTime)
	{
		this.Expander.DrawOffset(this.drawPos.x - EditorButtonBase.expanderXOfs, this.drawPos.y);
		if (this.parentObj is EditObjList)
		{
			this.Expander.ToggleSet(true);
			this.Expander.setName(ExpanderOpen);
			return;
		}
		if (this.clickExpanderParentExpands)
		{
			// If the row's toggle changed since the last call the expander follows it; otherwise
			// the row follows the expander.
			if (this.oldToggledOn != this.isToggledOn)
			{
				this.Expander.ToggleSet(this.isToggledOn);
			}
			else
			{
				this.ToggleSet(this.Expander.isToggledOn);
			}
		}
		if (this.Expander.isToggledOn)
		{
			if (this.Expander.name.CompareTo(EditorButtonBase.ExpanderClosed) == 0)
			{
				this.Expander.setName(EditorButtonBase.ExpanderOpen);
			}
		}
		else if (!this.Expander.isToggledOn && this.Expander.name.CompareTo(EditorButtonBase.ExpanderOpen) == 0)
		{
			this.Expander.setName(EditorButtonBase.ExpanderClosed);
		}
		// Saved last so the next call can tell which of the two toggles changed.
		this.oldToggledOn = this.isToggledOn;
		this.Expander.oldToggledOn = this.Expander.isToggledOn;
	}

	
	/// <summary>
	/// Places this row and, depth first, its children and then its siblings, from the shared
	/// cursor. Only rows reached with toggledOn true take space and stay active. Starting from
	/// (75,250), an open root's first child lands at (85,285) and that child's open child at
	/// (95,320). The child's next sibling then comes after the whole open subtree, at (85,355).
	/// </summary>
	public void updateTree(FrameTime frameTime, bool toggledOn)
	{
		if (this.parentInLine == null)
		{
			this.drawPos.set(this.expanderTreeOriginPos);
		}
		else
		{
			this.drawPos.set(EditorButtonBase.buttonScrapVec1);
		}
		if (this.Expander != null)
		{
			this.updateExpander(frameTime);
		}
		if (toggledOn)
		{
			// Collapsed rows do not advance the cursor, so the next visible row moves up into
			// their place.
			EditorButtonBase.buttonScrapVec1.y = EditorButtonBase.buttonScrapVec1.y + EditorButtonBase.buttonTreeAddY;
		}
		if (this.childInLine != null)
		{
			// The indent is removed after the children, so siblings line up with this row.
			EditorButtonBase.buttonScrapVec1.x = EditorButtonBase.buttonScrapVec1.x + EditorButtonBase.buttonTreeAddX;
			// Children are laid out as visible only when this row is visible and its expander is
			// open.
			this.childInLine.updateTree(frameTime, this.Expander.isToggledOn && toggledOn);
			EditorButtonBase.buttonScrapVec1.x = EditorButtonBase.buttonScrapVec1.x - EditorButtonBase.buttonTreeAddX;
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.updateTree(frameTime, toggledOn);
		}
		this.expanderTreePos.y = this.expanderTreePos.y + this.scrollAddY;
		this.scrollAddY = 0f;
		if (toggledOn && this.parentInLine != null)
		{
			// The root is skipped here because its own Update is what started this walk.
			this.Update(frameTime);
		}
		if (this.Expander != null)
		{
			this.Expander.active = toggledOn;
		}
		this.active = toggledOn;
	}

	
	/// <summary>
	/// The hotspot follows the on box while focused and the off box otherwise. Both subtract the on
	/// box's border width and add the 12-unit shift and widening.
	/// </summary>
	public override void updatePosition()
	{
		if (!this.isNewButton)
		{
			base.updatePosition();
		}
		if (this.hasFocus)
		{
			this.hotSpot.x = (int)(this.backgroundBox.pos.x - this.backgroundBox.getBorderWidth() + (float)EditorButtonBase.expanderClickXOfs);
			this.hotSpot.y = (int)(this.backgroundBox.pos.y - this.backgroundBox.getBorderWidth());
			this.hotSpot.width = (int)this.backgroundBox.getWidth() + EditorButtonBase.expanderClickXOfs;
			this.hotSpot.height = (int)this.backgroundBox.getHeight();
		}
		else
		{
			this.hotSpot.x = (int)(this.backgroundBoxOff.pos.x - this.backgroundBox.getBorderWidth() + (float)EditorButtonBase.expanderClickXOfs);
			this.hotSpot.y = (int)(this.backgroundBoxOff.pos.y - this.backgroundBox.getBorderWidth());
			this.hotSpot.width = (int)this.backgroundBoxOff.getWidth() + EditorButtonBase.expanderClickXOfs;
			this.hotSpot.height = (int)this.backgroundBoxOff.getHeight();
		}
	}

	
	/// <summary>
	/// Draws children, only when this row itself is toggled on, then siblings, then this row last.
	/// </summary>
	public void drawTree()
	{
		if (this.childInLine != null && this.isToggledOn)
		{
			this.childInLine.drawTree();
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.drawTree();
		}
		this.Draw();
	}

	
	/// <summary>
	/// While the expander is open, draws the children. A root with drawScrollLines off and the
	/// mouse in the scroll band also gets two white lines from y 0 to 1080, at x-40 and 150 units
	/// further right. It also adds a mouse-wheel message.
	/// </summary>
	public void PreDraw()
	{
		if (this.Expander != null && this.Expander.active && this.Expander.isToggledOn)
		{
			if (this.childInLine != null)
			{
				this.childInLine.drawTree();
			}
			if (this.parentInLine == null && this.Expander.isToggledOn && this.MouseInsideExpanderScrollWidth() && !this.drawScrollLines)
			{
				PigGameObj.scrapDrawVec1.set(this.drawPos.x + -40f, 0f);
				PigGameObj.scrapDrawVec2.set(this.drawPos.x + -40f, 1080f);
				PigGameBase.debugDrawUI.DrawScreenLine(PigGameObj.scrapDrawVec1, PigGameObj.scrapDrawVec2, 1f, 1f, 1f);
				PigGameObj.scrapDrawVec1.set(this.drawPos.x + -40f + 150f, 0f);
				PigGameObj.scrapDrawVec2.set(this.drawPos.x + -40f + 150f, 1080f);
				PigGameBase.debugDrawUI.DrawScreenLine(PigGameObj.scrapDrawVec1, PigGameObj.scrapDrawVec2, 1f, 1f, 1f);
				MidGame.staticMidGame.MouseWheelMessageAdd();
			}
		}
	}

	
	/// <summary>
	/// The red error box is drawn first, so the on or off box drawn next lies over it.
	/// </summary>
	public virtual void BackButtonDraw()
	{
		if (!this.fullScreen)
		{
			if (this.isErrorOn)
			{
				this.backgroundBox.SetColor(1f, 0f, 0f);
				this.backgroundBox.Draw();
			}
			if (this.isToggledOn)
			{
				float shade = 0.6f;
				this.backgroundBox.SetColor(shade, shade, shade);
				this.backgroundBox.Draw();
			}
			else
			{
				this.backgroundBoxOff.Draw();
			}
			if (this.hasFocus)
			{
				float outlineShade = 1f;
				float outlineLift = 6f;
				// Moved up 6 for the outline and moved back afterwards, so updatePosition still
				// reads the unshifted position.
				this.backgroundBoxOff.Pos(this.backgroundBoxOff.pos.x, this.backgroundBoxOff.pos.y - outlineLift);
				this.backgroundBoxOff.SetColor(outlineShade, outlineShade, outlineShade);
				this.backgroundBoxOff.Draw();
				this.backgroundBoxOff.Pos(this.backgroundBoxOff.pos.x, this.backgroundBoxOff.pos.y + outlineLift);
			}
		}
	}

	
	/// <summary>
	/// Focused or toggled rows draw at full alpha, in blue or green tints for hidden objects or
	/// objects with hidden children. Other rows draw only when their parent is open: blue or green
	/// tints, or white at 0.7 alpha.
	/// </summary>
	public virtual void DrawText()
	{
		if (this.hasFocus || this.isToggledOn)
		{
			this.fontDrawer.SetColor(1f, 1f, 1f, 1f);
			if (this.parentObj != null && this.parentObj.isHidden)
			{
				this.fontDrawer.drawStringBig(this.drawPos.x, this.drawPos.y, 0.4f, 0.4f, 1f, 0f, 0f);
			}
			else if (this.parentObj != null && this.parentObj.childrenHidden)
			{
				this.fontDrawer.drawStringBig(this.drawPos.x, this.drawPos.y, 0.4f, 1f, 0.4f, 0f, 0f);
			}
			else if (this.outlinedShadowName)
			{
				this.fontDrawer.drawStringBig(this.drawPos.x, this.drawPos.y, 1f, 1f, 1f, 2f, 2f);
			}
			else
			{
				this.fontDrawer.drawString(this.drawPos.x, this.drawPos.y, 1f, 1f, 1f, 2f, 0f);
			}
		}
		else if (this.parentInLine == null || this.parentInLine.Expander == null || this.parentInLine.Expander.isToggledOn)
		{
			if (this.parentObj != null && this.parentObj.isHidden)
			{
				this.fontDrawer.SetColor(0.4f, 0.4f, 1f, 1f);
			}
			else if (this.parentObj != null && this.parentObj.childrenHidden)
			{
				this.fontDrawer.SetColor(0.4f, 1f, 0.4f, 1f);
			}
			else
			{
				this.fontDrawer.SetColor(1f, 1f, 1f, 0.7f);
			}
			this.fontDrawer.drawString(this.drawPos.x, this.drawPos.y);
		}
	}

	
	public override void Draw()
	{
		// The previous isUI value is put back at the end, so batches drawn after this button keep
		// their own mode.
		bool wasUI = BatchQuad.isUI;
		BatchQuad.isUI = this.isUISetting;
		if ((!this.isUISetting || (this.drawPos.y >= 0f && this.drawPos.y <= CalnoLioBase.GameHeight)) && this.active && (this.parentInLine == null || this.parentInLine.Expander == null || this.parentInLine.Expander.isToggledOn))
		{
			if (this.parentInLine != null)
			{
				// A row that its parent's menu no longer holds is switched off here and skips its
				// background and text.
				this.active = this.parentInLine.GetParentMenu().ContainsButton(this);
			}
			if (this.Expander != null)
			{
				if (this.childInLine != null)
				{
					this.childInLine.drawTree();
				}
				this.Expander.Draw();
			}
			if (this.active && (this.Expander == null || this.Expander.active))
			{
				this.BackButtonDraw();
				this.DrawText();
			}
			if (this.hasHotKey)
			{
				// The hot key sits just right of the name and half a line higher.
				this.hotKeyDrawer.drawString(this.DrawOffset().x + this.fontDrawer.getWidth(), this.DrawOffset().y - this.fontDrawer.getHeight() * 0.5f, 0.7f, 0.5f, 0.5f, 1f, 2f);
			}
		}
		BatchQuad.isUI = wasUI;
	}

	
	public MenuBase getParentMenu()
	{
		return this.parentMenu;
	}

	
	/// <summary>
	/// Walks the object tree children first, then siblings, then the object itself, moving each
	/// selected object other than this row's own object under this row's object. Once a selected
	/// non-layer object has been seen, layers met later are not moved.
	/// </summary>
	public void RecurseReparentObjectsInEditor(EditObj reparentObj)
	{
		if (reparentObj != null)
		{
			if (reparentObj.childInLine != null)
			{
				this.RecurseReparentObjectsInEditor(reparentObj.childInLine);
			}
			if (reparentObj.nextInLine != null)
			{
				this.RecurseReparentObjectsInEditor(reparentObj.nextInLine);
			}
			if (reparentObj.getIsSelected() && !(reparentObj is EditorLayerObj))
			{
				this.reparentingObjs = true;
			}
			if (reparentObj is EditorLayerObj && this.reparentingObjs)
			{
				return;
			}
			if (reparentObj.getIsSelected() && this.parentObj != reparentObj)
			{
				this.ReparentObjectsInEditor(reparentObj);
			}
		}
	}

	
	/// <summary>
	/// Moves one object and its button next to or under this row's object, updating the EditObj
	/// links and the button links in step. A layer becomes the first child of the list, or the next
	/// sibling of a target layer. A non-layer becomes the first child of a target layer, or the
	/// next sibling of a target object under that object's parent.
	/// </summary>
	public void ReparentObjectsInEditor(EditObj reparentObj)
	{
		if (reparentObj is EditorLayerObj)
		{
			if (this.parentObj is EditObjList || this.parentObj is EditorLayerObj)
			{
				// Detaches the layer from the list's first-child slot when it is there;
				// removeFromList below handles the sibling links.
				this.removalForChild(MidGame.editorLevelObj.objList, reparentObj);
			}
			if (this.parentObj is EditObjList && this.parentObj.childInLine != reparentObj)
			{
				this.removeFromList(reparentObj);
				if (this.parentObj.childInLine != null)
				{
					this.parentObj.childInLine.prevInLine = reparentObj;
					this.childInLine.prevInLine = reparentObj.editObjButton;
				}
				reparentObj.nextInLine = this.parentObj.childInLine;
				reparentObj.editObjButton.nextInLine = this.childInLine;
				this.parentObj.childInLine = reparentObj;
				this.childInLine = reparentObj.editObjButton;
				reparentObj.prevInLine = null;
				reparentObj.editObjButton.prevInLine = null;
				reparentObj.parentInLine = this.parentObj;
				reparentObj.editObjButton.parentInLine = this;
				return;
			}
			if (this.parentObj is EditorLayerObj)
			{
				// A layer with no siblings at all cannot be unlinked, so the move stops here.
				if (!this.removeFromList(reparentObj))
				{
					return;
				}
				if (this.parentObj.nextInLine != null)
				{
					this.parentObj.nextInLine.prevInLine = reparentObj;
					this.nextInLine.prevInLine = reparentObj.editObjButton;
				}
				reparentObj.nextInLine = this.parentObj.nextInLine;
				reparentObj.editObjButton.nextInLine = this.nextInLine;
				this.parentObj.nextInLine = reparentObj;
				this.nextInLine = reparentObj.editObjButton;
				reparentObj.prevInLine = this.parentObj;
				reparentObj.editObjButton.prevInLine = this;
				return;
			}
			if (this.parentObj != null)
			{
				return;
			}
		}
		else
		{
			if (this.parentObj is EditObjList)
			{
				return;
			}
			// A hidden object leaves its old parent's hidden count; at zero that parent no longer
			// shows children as hidden.
			if (reparentObj.isHidden)
			{
				reparentObj.parentInLine.numChildrenHidden--;
				if (reparentObj.parentInLine.numChildrenHidden == 0)
				{
					reparentObj.parentInLine.childrenHidden = false;
				}
			}
			this.workingLayer = reparentObj.parentInLine;
			this.removalForChild(this.workingLayer, reparentObj);
			if (this.parentObj is EditorLayerObj && this.parentObj.childInLine != reparentObj)
			{
				this.removeFromList(reparentObj);
				if (this.parentObj.childInLine != null)
				{
					this.parentObj.childInLine.prevInLine = reparentObj;
					this.childInLine.prevInLine = reparentObj.editObjButton;
				}
				reparentObj.nextInLine = this.parentObj.childInLine;
				reparentObj.editObjButton.nextInLine = this.childInLine;
				this.parentObj.childInLine = reparentObj;
				this.childInLine = reparentObj.editObjButton;
				reparentObj.prevInLine = null;
				reparentObj.editObjButton.prevInLine = null;
				reparentObj.parentInLine = this.parentObj;
				reparentObj.editObjButton.parentInLine = this;
			}
			else if (this.parentObj != null)
			{
				this.removeFromList(reparentObj);
				if (this.parentObj.nextInLine != null)
				{
					this.parentObj.nextInLine.prevInLine = reparentObj;
					this.nextInLine.prevInLine = reparentObj.editObjButton;
				}
				reparentObj.nextInLine = this.parentObj.nextInLine;
				reparentObj.editObjButton.nextInLine = this.nextInLine;
				this.parentObj.nextInLine = reparentObj;
				this.nextInLine = reparentObj.editObjButton;
				reparentObj.prevInLine = this.parentObj;
				reparentObj.editObjButton.prevInLine = this;
				reparentObj.parentInLine = this.parentObj.parentInLine;
				reparentObj.editObjButton.parentInLine = this.parentInLine;
			}
			else if (this.parentObj is EditObjList)
			{
				return;
			}
			// An old layer left with no children loses its expander button.
			if (this.workingLayer.childInLine == null)
			{
				this.cleanUpExpander(this.workingLayer, false);
			}
			// The target layer gets an expander if it lacks one; InitExpander creates one only
			// when none exists.
			if (this.parentObj is EditorLayerObj && reparentObj.nextInLine == null)
			{
				this.cleanUpExpander(this.parentObj, true);
			}
			// The hidden count moves over to the new parent.
			if (reparentObj.isHidden)
			{
				reparentObj.parentInLine.numChildrenHidden++;
				reparentObj.parentInLine.childrenHidden = true;
			}
		}
	}

	
	/// <summary>
	/// In reparent mode, set by tool tracker slot 18, a click on an outliner row without the middle
	/// mouse button turns that mode off and moves the selection here. Otherwise a plain click on an
	/// outliner row clears other selections. It then toggles and mirrors the result onto the
	/// object.
	/// </summary>
	public override void ToggleThis()
	{
		if (MidGame.staticMidGame != null && MidGame.staticMidGame.toolButtonTracker[18].toolButton.isToggledOn && this.isOutliner && !Input.GetMouseButton(2))
		{
			MidGame.staticMidGame.toolButtonTracker[18].toolButton.ToggleSet(false);
			this.RecurseReparentObjectsInEditor(MidGame.editorLevelObj.objList.childInLine);
			this.reparentingObjs = false;
			return;
		}
		bool addToSelection = !CalnoLioBase.asyncLoading && Input.GetKey(KeyCode.LeftShift);
		// Without Shift, clicking a layer clears every selection; clicking an object clears only
		// objects, so layer selections stay.
		if (!addToSelection && this.isOutliner && this.name.CompareTo(EditorButtonBase.ExpanderClosed) != 0 && this.name.CompareTo(EditorButtonBase.ExpanderOpen) != 0)
		{
			if (!this.parentObj.isLayerObj && !(this.parentObj is EditObjList))
			{
				MidGame.firstObjectSelected = this.parentObj;
			}
			MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
			if (this.parentObj.isLayerObj)
			{
				this.RecurseUnToggle(MidGame.editorLevelObj.objList.editObjButton, false);
			}
			else
			{
				this.RecurseUnToggle(MidGame.editorLevelObj.objList.editObjButton, true);
			}
		}
		base.ToggleThis();
		if (this.parentObj != null)
		{
			this.parentObj.setIsSelected(this.isToggledOn);
			if (!this.parentObj.isLayerObj && !(this.parentObj is EditObjList) && this.isToggledOn)
			{
				// Selecting an object also selects the layer it belongs to.
				this.parentObj.parentInLine.setIsSelected(true);
			}
			if (this.parentObj.getIsSelected())
			{
				MidGame.firstObjectSelected = this.parentObj;
				MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
			}
		}
	}

	
	/// <summary>
	/// true ensures the object's button has an expander at (75,250); false removes its expander
	/// from the menu.
	/// </summary>
	public void cleanUpExpander(EditObj objToFix, bool addExpander)
	{
		if (addExpander)
		{
			objToFix.editObjButton.InitExpander(75f, 250f);
		}
		else
		{
			objToFix.editObjButton.getParentMenu().removeButton(objToFix.editObjButton.Expander);
		}
	}

	
	/// <summary>
	/// Acts only when the removed object is the layer's first child: the next sibling, or null,
	/// moves into that slot and loses its previous link.
	/// </summary>
	public void removalForChild(EditObj removedLayer, EditObj removedObj)
	{
		if (removedLayer.childInLine == removedObj)
		{
			removedLayer.childInLine = removedObj.nextInLine;
			removedLayer.editObjButton.childInLine = removedObj.editObjButton.nextInLine;
			if (removedLayer.childInLine != null)
			{
				removedLayer.childInLine.prevInLine = null;
				if (removedLayer.editObjButton.childInLine != null)
				{
					removedLayer.editObjButton.childInLine.prevInLine = null;
				}
			}
		}
	}

	
	/// <summary>
	/// Joins the removed object's neighbours around it in both object and button lists. It returns
	/// false when the object has neither neighbour. The removed object's own links are left for the
	/// caller to overwrite.
	/// </summary>
	public bool removeFromList(EditObj removedObj)
	{
		if (removedObj.nextInLine != null && removedObj.prevInLine != null)
		{
			removedObj.nextInLine.prevInLine = removedObj.prevInLine;
			removedObj.prevInLine.nextInLine = removedObj.nextInLine;
			removedObj.editObjButton.nextInLine.prevInLine = removedObj.editObjButton.prevInLine;
			removedObj.editObjButton.prevInLine.nextInLine = removedObj.editObjButton.nextInLine;
		}
		else if (removedObj.nextInLine != null && removedObj.prevInLine == null)
		{
			removedObj.nextInLine.prevInLine = removedObj.prevInLine;
			removedObj.editObjButton.nextInLine.prevInLine = removedObj.editObjButton.prevInLine;
		}
		else if (removedObj.nextInLine == null && removedObj.prevInLine != null)
		{
			removedObj.prevInLine.nextInLine = removedObj.nextInLine;
			removedObj.editObjButton.prevInLine.nextInLine = removedObj.editObjButton.nextInLine;
		}
		else
		{
			return false;
		}
		return true;
	}

	
	/// <summary>
	/// Post-order walk from the given button that deselects every row's object except this row's
	/// own; with isObj true, layer objects keep their selection.
	/// </summary>
	public void RecurseUnToggle(EditorButtonBase editButton, bool isObj)
	{
		if (editButton.childInLine != null)
		{
			this.RecurseUnToggle(editButton.childInLine, isObj);
		}
		if (editButton.nextInLine != null)
		{
			this.RecurseUnToggle(editButton.nextInLine, isObj);
		}
		if (editButton != this && editButton.parentObj != null)
		{
			if (isObj && editButton.parentObj.isLayerObj)
			{
				return;
			}
			editButton.parentObj.setIsSelected(false);
		}
	}

	
	/// <summary>
	/// Builds the on background from the nine named pieces of the texture, with "whitebox" as the
	/// centre.
	/// </summary>
	public static NinePartSprite getBackgroundObject(solnoroSpriteCollectionData newTexture, Color color)
	{
		SpriteObjNew spriteObjNew = new SpriteObjNew(newTexture, "whitebox");
		return new NinePartSprite(new SpriteObjNew(newTexture, "left side button"), new SpriteObjNew(newTexture, "top side button"), new SpriteObjNew(newTexture, "right side button"), new SpriteObjNew(newTexture, "bottom side button"), new SpriteObjNew(newTexture, "top left button corner"), new SpriteObjNew(newTexture, "top right button corner"), new SpriteObjNew(newTexture, "bottom right button corner"), new SpriteObjNew(newTexture, "bottom left button corner"), spriteObjNew);
	}

	
	/// <summary>
	/// Builds the off background from the nine "off" pieces, with "dark center off" as the centre.
	/// </summary>
	public static NinePartSprite getBackgroundObjectOff(solnoroSpriteCollectionData newTexture, Color color)
	{
		SpriteObjNew spriteObjNew = new SpriteObjNew(newTexture, "dark center off");
		return new NinePartSprite(new SpriteObjNew(newTexture, "left side button off"), new SpriteObjNew(newTexture, "top side button off"), new SpriteObjNew(newTexture, "right side button off"), new SpriteObjNew(newTexture, "bottom side button off"), new SpriteObjNew(newTexture, "top left button corner off"), new SpriteObjNew(newTexture, "top right button corner off"), new SpriteObjNew(newTexture, "bottom right button corner off"), new SpriteObjNew(newTexture, "bottom left button corner off"), spriteObjNew);
	}

	
	/// <summary>
	/// Only in the editor, either key fires the actioner; it returns false in every case.
	/// </summary>
	public override bool keyDown(KeyCode arg0)
	{
		if (!PigGameBase.editorActive)
		{
			return false;
		}
		if (arg0 == this.activeKey || arg0 == this.activeKeyAlt)
		{
			this.buttonActioner.activate();
		}
		return false;
	}

	
	/// <summary>
	/// True when mouse input is accepted and x lies strictly inside 40 left of the origin to 110
	/// right of it; with origin x 75 that is 35 &lt; x &lt; 185.
	/// </summary>
	public bool MouseInsideExpanderScrollWidth()
	{
		if (this.acceptsMouseInput)
		{
			float x = InputUpdater.getX();
			if (x > this.expanderTreeOriginPos.x + -40f && x < this.expanderTreeOriginPos.x + -40f + 150f)
			{
				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Scrolls an open tree when the mouse is in the band or the keyboard is used. Each step adds
	/// -40 times arg0 to scrollAddY, applied on the next layout. The edges are clamped first: the
	/// last row, or the last row under an open last child, may not rise to drawPos.y + 40 or less.
	/// The first child may not reach drawPos.y + 40 or more. Any overshoot is corrected at once.
	/// </summary>
	public override bool scrolled(int arg0, bool keyboardUsed)
	{
		if (this.Expander != null && this.Expander.active)
		{
			bool bottomReached = false;
			bool topReached = false;
			bool collapsed = false;
			float correction = 0f;
			if (this.MouseInsideExpanderScrollWidth() || keyboardUsed)
			{
				if (!this.Expander.isToggledOn)
				{
					return false;
				}
				if (this.childInLine != null)
				{
					if (this.childInLine.getLastButton().childInLine != null)
					{
						if (this.childInLine.getLastButton().Expander != null && this.childInLine.getLastButton().Expander.isToggledOn)
						{
							if (this.childInLine.getLastButton().childInLine.getLastButton().drawPos.y <= this.drawPos.y + 40f)
							{
								bottomReached = true;
								correction = this.drawPos.y + 40f - this.childInLine.getLastButton().childInLine.getLastButton().drawPos.y;
								this.expanderTreePos.y = this.expanderTreePos.y + correction;
							}
						}
						else if (this.childInLine.getLastButton().drawPos.y <= this.drawPos.y + 40f)
						{
							bottomReached = true;
							correction = this.drawPos.y + 40f - this.childInLine.getLastButton().drawPos.y;
							this.expanderTreePos.y = this.expanderTreePos.y + correction;
						}
					}
					else if (this.childInLine.getLastButton().drawPos.y <= this.drawPos.y + 40f)
					{
						bottomReached = true;
						correction = this.drawPos.y + 40f - this.childInLine.getLastButton().drawPos.y;
						this.expanderTreePos.y = this.expanderTreePos.y + correction;
					}
				}
				if (this.childInLine != null && this.childInLine.drawPos.y >= this.drawPos.y + 40f)
				{
					topReached = true;
					correction = this.drawPos.y + 40f - this.childInLine.drawPos.y;
					this.expanderTreePos.y = this.expanderTreePos.y + correction;
				}
				if (!this.Expander.isToggledOn)
				{
					collapsed = true;
				}
				// At the bottom limit positive steps are dropped, at the top limit negative ones;
				// the event still counts as handled.
				if ((bottomReached && arg0 > 0) || (topReached && arg0 < 0) || collapsed)
				{
					return true;
				}
				this.scrollAddY += -40f * (float)arg0;
				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Follows nextInLine to the last sibling; a button with no next sibling returns itself.
	/// </summary>
	public EditorButtonBase getLastButton()
	{
		if (this.nextInLine == null)
		{
			return this;
		}
		return this.nextInLine.getLastButton();
	}
}
