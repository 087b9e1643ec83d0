/*
 * Runs the level editor's scene layer over the live game: a grid-snapped block cursor, a timed
 * hover that pins a ring of pop-up buttons around an editable object, and edge arrows that scroll
 * the camera. MenuUpdate drives each frame: the base update, the player start marker, UpdateHover,
 * the pop-up buttons, then edge scrolling, and finally a clamp of the camera to the level extents.
 * UpdateHover owns hoverObj, hoverTime and hoverX/hoverY, and the draw methods and callFunction
 * read that state, so the pop-ups act on whatever object UpdateHover last pinned. Pointer events
 * go to the select tool when the middle button is involved and otherwise to the first toggled-on
 * tool. A left-button release first tries the pop-ups.
 */
using UnityEngine;

sealed public class EditorSceneMenu : EditorMenuBase
{
	/// <summary>
	/// Keeps the game updating and drawing beneath this menu with no background sprite, and
	/// publishes the instance through staticThis.
	/// </summary>
	public EditorSceneMenu ()
	{
		updateGame = true;
		drawRunningGame = true;
		drawBackgroundSprite = false;

		staticThis = this;
	}

	public override void LoadContent ()
	{
		base.LoadContent();


		// yellowBox is the single-block cursor, and it is also stamped repeatedly for the flood
		// preview; its alpha of 0.3 lets the level show through.
		yellowBox = new HudSprite ("data/sprites.png", 320, 0, 32, 32);
		yellowBox.LoadContent ();
		yellowBox.origin = new Vec2( 0.5f, 0.5f );
		yellowBox.Scale( boxScale );
		yellowBox.SetColor( 1f, 1f, 1f, 0.3f );

		// yellowBoxSurround is the frame around the cursor cell; DrawBlockSurroundCursor rescales
		// it on every draw, so this scale of 2 lasts only until the first draw.
		yellowBoxSurround = new HudSprite ("data/sprites.png", 288, 480, 32, 32);
		yellowBoxSurround.LoadContent ();
		yellowBoxSurround.origin = new Vec2( 0.5f, 0.5f );
		yellowBoxSurround.Scale( 2 );


		// Mouse illustration drawn with the pad-input notice in MenuDraw, centred horizontally at
		// three quarters of the screen height.
		mouseArt = new HudSprite("data/menuart.png", 736, 1600, 48, 64);
		mouseArt.origin.set( 0.5f );
		mouseArt.Scale( 3 );
		mouseArt.pos.set( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.75f );

		mouseArt.LoadContent ();


		buttonManager = new ButtonPositionManager (this);
		buttonManager.setSpacing (0, PigMenu.buttonSpacing);
		buttonManager.DrawOffset ().set (0, 0);
		buttonManager.setAlignment (5);
		setButtonManager (buttonManager);


		// hoverButtonExpand (60) is both the thickness of the edge arrow bands and their inset
		// from the border: the right arrow sits at x = 1620 - 60 = 1560 and the down arrow at y =
		// 1080 - 60 = 1020.
		float arrowButtonSize = hoverButtonExpand;

		// Each arrow carries a scroll direction (scrollXDir/scrollYDir) that MenuUpdate multiplies
		// by the camera speed, plus a key that scrolls the same way while held.
		arrowRightButton = new EditorButtonArrowSimple (PigGameBase.mainSpriteImage, this, "", new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (ARROW_RIGHT_BUTTON, 0), 0, KeyCode.RightArrow, -1);
		arrowRightButton.buttonGraphic = new SpriteObj( PigGameButton.defaultBackTexture, "editor camera arrow button side" );
		arrowRightButton.buttonGraphic.origin.set( 0.5f, 0.5f );
		arrowRightButton.SetForceSize( arrowButtonSize, 880 ); 
		arrowRightButton.AllowManualDrawOffset ();
		arrowRightButton.DrawOffset( 1620 - arrowButtonSize, CalnoLioBase.GameHeight * 0.5f + 100 );
		arrowRightButton.scrollXDir = 1f;


		arrowLeftButton = new EditorButtonArrowSimple (PigGameBase.mainSpriteImage, this, "", new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (ARROW_LEFT_BUTTON, 0), 0, KeyCode.LeftArrow, -1);
		arrowLeftButton.buttonGraphic = new SpriteObj( PigGameButton.defaultBackTexture, "editor camera arrow button side" );
		arrowLeftButton.buttonGraphic.origin.set( 0.5f, 0.5f );
		arrowLeftButton.SetForceSize( 100, 880);
		arrowLeftButton.AllowManualDrawOffset ();
		arrowLeftButton.DrawOffset( arrowButtonSize, CalnoLioBase.GameHeight * 0.5f + 100  );
		arrowLeftButton.xDirection = -1;
		arrowLeftButton.scrollXDir = -1f;


		arrowDownButton = new EditorButtonArrowSimple (PigGameBase.mainSpriteImage, this, "", new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (ARROW_DOWN_BUTTON, 0), 0, KeyCode.DownArrow, -1);
		arrowDownButton.buttonGraphic = new SpriteObj( PigGameButton.defaultBackTexture, "editor camera arrow button top");
		arrowDownButton.buttonGraphic.origin.set( 0.5f, 0.5f );
		arrowDownButton.SetForceSize(1620, arrowButtonSize); 
		arrowDownButton.AllowManualDrawOffset ();
		arrowDownButton.DrawOffset( 1620 * 0.5f, 1080 - arrowButtonSize );
		arrowDownButton.scrollYDir = 1f;
		arrowDownButton.yDirection = -1f;


		arrowUpButton = new EditorButtonArrowSimple (PigGameBase.mainSpriteImage, this, "", new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (ARROW_UP_BUTTON, 0), 0, KeyCode.UpArrow, -1);
		arrowUpButton.buttonGraphic = new SpriteObj( PigGameButton.defaultBackTexture, "editor camera arrow button top" );
		arrowUpButton.buttonGraphic.origin.set( 0.5f, 0.5f );
		arrowUpButton.SetForceSize(1620, arrowButtonSize); 
		arrowUpButton.AllowManualDrawOffset ();
		arrowUpButton.DrawOffset( 1620 * 0.5f, 200 + arrowButtonSize ); 
		arrowUpButton.scrollYDir = -1f;



		// The four pop-up buttons share a 2.2× graphic and a 10×10 forced size; ConnectButtons
		// parks them and UpdateHover moves them next to the pinned object.
		float scaleButton = 2.2f;
		float buttonPad = 10;

		rotateButton = new EditorButtonSimple( PigGameBase.mainSpriteImage, this, 
			"", 
			new FontDrawer( MidGame.talkFont ), new GenericButtonActioner(ROTATE_BUTTON, 0), 0, 0, -1); 
		rotateButton.buttonGraphic = new SpriteObj( PigGameButton.defaultBackTexture, "editor rotate button" );
		rotateButton.buttonGraphic.origin.set( 0.5f, 0.5f );
		rotateButton.buttonGraphic.Scale( scaleButton );
		rotateButton.SetGraphicsOffset( 0, -10);
		rotateButton.SetTextOffset( 0, 20);
		rotateButton.SetForceSize( buttonPad, buttonPad );
		rotateButton.AllowManualDrawOffset();
		rotateButton.textOnlyFocus = true;
		rotateButton.isUISetting = false;

		cycleButton = new EditorButtonSimple( PigGameBase.mainSpriteImage, this, 
			"", 
			new FontDrawer( MidGame.talkFont ), new GenericButtonActioner(CYCLE_BUTTON, 0), 0, 0, -1);
		cycleButton.buttonGraphic = new SpriteObj( PigGameButton.defaultBackTexture, "editor cycle button" );
		cycleButton.buttonGraphic.origin.set( 0.5f, 0.5f );
		cycleButton.buttonGraphic.Scale( scaleButton );
		cycleButton.SetGraphicsOffset( 0, -10);
		cycleButton.SetTextOffset( 0, 20);
		cycleButton.SetForceSize( buttonPad, buttonPad );
		cycleButton.AllowManualDrawOffset();
		cycleButton.textOnlyFocus = true;
		cycleButton.isUISetting = false;


		increaseButton = new EditorButtonSimple( PigGameBase.mainSpriteImage, this, 
			"", 
			new FontDrawer( MidGame.talkFont ), new GenericButtonActioner(INCREASE_BUTTON, 0), 0, 0, -1);
		increaseButton.buttonGraphic = new SpriteObj( PigGameButton.defaultBackTexture, "editor more button" );
		increaseButton.buttonGraphic.origin.set( 0.5f, 0.5f );
		increaseButton.buttonGraphic.Scale( scaleButton );
		increaseButton.SetGraphicsOffset( 0, -10);
		increaseButton.SetTextOffset( 0, 0);
		increaseButton.SetForceSize( buttonPad, buttonPad );
		increaseButton.AllowManualDrawOffset();
		increaseButton.textOnlyFocus = true;
		increaseButton.isUISetting = false;


		// setOnButton starts labelled Off; UpdateHover rewrites the label to ON or Off from the
		// pinned object's toggle on each frame it is shown.
		setOnButton = new EditorButtonSimple( PigGameBase.mainSpriteImage, this, 
			"Off", 
			new FontDrawer( MidGame.talkFont ), new GenericButtonActioner(SET_ON_BUTTON, 0), 0, 0, -1);
		setOnButton.buttonGraphic = new SpriteObj( PigGameButton.defaultBackTexture, "editor set on button" );
		setOnButton.buttonGraphic.origin.set( 0.5f, 0.5f );
		setOnButton.buttonGraphic.Scale( scaleButton );
		setOnButton.SetGraphicsOffset( 0, -10);
		setOnButton.SetTextOffset( 0, 0);
		setOnButton.SetForceSize( buttonPad, buttonPad );
		setOnButton.AllowManualDrawOffset();
		setOnButton.isUISetting = false;

		// popUpButtons is the fixed set walked by select, HoverMenuHasFocus, ClearHoverObj and
		// UpdateHover; its order decides which button select triggers when several have focus.
		popUpButtons = new EditorButtonSimple[] { 
			rotateButton, cycleButton, increaseButton, setOnButton
		};



		// playerStartSimple is static, so only the first LoadContent creates and launches it. It
		// is launched at the mean of the four arrow offsets: x = (810 + 810 + 60 + 1560) / 4 =
		// 810, and y is the mean of the up, down and two side heights.
		if( playerStartSimple == null )
		{
			playerStartSimple = new EditorPlayerStartSimple();
			playerStartSimple.LoadContent();

			PigGameObj.scrapVec1.set( arrowUpButton.DrawOffset() );
			PigGameObj.scrapVec1.add( arrowDownButton.DrawOffset() );
			PigGameObj.scrapVec1.add( arrowLeftButton.DrawOffset() );
			PigGameObj.scrapVec1.add( arrowRightButton.DrawOffset() );
			PigGameObj.scrapVec1.multiply( 0.25f );
			playerStartSimple.Launch( PigGameObj.scrapVec1 );
		}


		// arrowButtons is indexed by the ARROW_* constants (right 0, left 1, down 2, up 3);
		// ConnectButtons and MenuUpdate loop over it and skip null slots.
		arrowButtons[ARROW_UP_BUTTON] = arrowUpButton;

		arrowButtons[ARROW_LEFT_BUTTON] = arrowLeftButton;
		arrowButtons[ARROW_RIGHT_BUTTON] = arrowRightButton;

		arrowButtons[ARROW_DOWN_BUTTON] = arrowDownButton;



		// Must come after the array is filled, since ConnectButtons registers and resets the
		// arrows through arrowButtons.
		ConnectButtons ();
	}



	/// <summary>
	/// Rebuilds the button list from scratch. The pop-ups are parked at screen centre until
	/// UpdateHover places them. The arrows join the list only while arrowsMoveCamera is set, but
	/// every non-null arrow is reset to unhovered, inactive and 2× graphics either way.
	/// </summary>
	public void ConnectButtons ()
	{
		resetButtonList();




		addButton (rotateButton);
		rotateButton.DrawOffset ( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);

		addButton (cycleButton);
		cycleButton.DrawOffset ( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);

		addButton (increaseButton);
		increaseButton.DrawOffset ( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);

		addButton (setOnButton);
		setOnButton.DrawOffset ( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);



		int i;
		for( i = 0; i < arrowButtons.Length; i++ )
			if( arrowButtons[i] != null )
		{
			if( arrowsMoveCamera )
			{
				addButton (arrowButtons[i]);
			}

			arrowButtons[i].cursorOnIt = false;
			arrowButtons[i].active = false;
			arrowButtons[i].graphicsScaleX = 2;
			arrowButtons[i].graphicsScaleY = 2;
		}

	}



	/// <summary>
	/// Besides the base reset, drops any pinned object and the hover timer. Setting hoverX/hoverY
	/// to -1000 means that, unless the snapped cursor lands exactly on that cell, the next
	/// UpdateHover treats the cursor as having moved.
	/// </summary>
	override public void resetMenu ()
	{
		base.resetMenu ();
		hoverObj = null;
		hoverTime = 0;
		hoverX = -1000;
		hoverY = -1000;
		ConnectButtons ();
	}



	/// <summary>
	/// ORs HasFocus across the pop-ups, so this is true if any one has focus and false when there
	/// are none.
	/// </summary>
	public bool HoverMenuHasFocus()
	{
		bool result = false;
		int i;
		for( i = 0; i < popUpButtons.Length; i++ )
		{
			result |= popUpButtons[ i ].HasFocus();
		}
		return result;
	}

	/// <summary>
	/// Empties the hover state from outside UpdateHover. It clears focus, plays the NextObject cue
	/// only if an object was pinned during simple editing, resets the timer and the cell, and hides
	/// every pop-up.
	/// </summary>
	public void ClearHoverObj()
	{
		focusButton = null;
		if( hoverObj != null && MidGame.staticMidGame.editorActiveSimple )
			PigGameObj.PlaySoundLevelEditor( EditorSounds.NextObject );

		hoverObj = null;
		hoverTime = 0;
		hoverX = -1000;
		hoverY = -1000;

		for( int i = 0; i < popUpButtons.Length; i++ )
		{
			popUpButtons[ i ].active = false;
		}
	}

	/// <summary>
	/// Advances the hover state once per frame. A pinned object is kept while the cursor stays
	/// within 128 units of it. Otherwise the cursor's snapped cell must stay put, and an object
	/// there with at least one pop-up edit accrues hover time until hoverTimeMax pins it. Each path
	/// that drops a pinned object during simple editing plays a sound cue.
	/// </summary>
	private void UpdateHover( float timestep )
	{
		// Records whether an object was pinned on entry, before the checks below can clear it. The
		// acquisition cue and outsideTurnNewOnCheck then fire only when hovering starts from
		// nothing.
		bool hoverObjActive = hoverObj != null;


		float mouseX = InputUpdater.getX();
		float mouseY = MidGame.GetInputY();

		// Converts the mouse to world space through the inverse camera transform. scrapDrawVec1
		// keeps the unrounded world point for the 128-unit test, while mouseX/mouseY are truncated
		// for grid snapping.
		PigGameObj.scrapDrawVec1.set( mouseX, mouseY );
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2( PigGameObj.scrapDrawVec1 );
		mouseX = (int)PigGameObj.scrapDrawVec1.x;
		mouseY = (int)PigGameObj.scrapDrawVec1.y;


		// With nothing pinned, being outside simple editing or in dropper or eraser mode zeroes
		// the timer every frame, so it cannot accumulate across frames in those modes.
		if( hoverObj == null )
		{
			if( !MidGame.staticMidGame.editorActiveSimple
				|| MidGame.editorDropperMode
				|| MidGame.editorEraserMode )
			{
				hoverTime = 0;
			}
		}
			
		// Under pad input these checks and the early return are skipped, and the final block hides
		// the pop-ups.
		if( hoverObj != null
			&& !MidGame.MainPlayerUsingPadInput() )
		{
			if( hoverObj != null && hoverObj.Deleted() )
			{
				if( MidGame.staticMidGame.editorActiveSimple )
					PigGameObj.PlaySoundLevelEditor( EditorSounds.PreviousObject );
				hoverObj = null;
			}

			if( hoverObj != null )
			{
				// Drops the pin when its gameplay object is missing or deleted; this also keeps
				// gameplayRefObj non-null for the capability reads below.
				if( hoverObj.gameplayRefObj == null ||
					hoverObj.gameplayRefObj.Deleted() )
				{
					if( MidGame.staticMidGame.editorActiveSimple )
						PigGameObj.PlaySoundLevelEditor( EditorSounds.PreviousObject );
					hoverObj = null;
				}
			}

			if( hoverObj != null )
			{
				if( !MidGame.staticMidGame.editorActiveSimple
					|| MidGame.editorDropperMode
					|| MidGame.editorEraserMode )
				{
					if( MidGame.staticMidGame.editorActiveSimple )
						PigGameObj.PlaySoundLevelEditor( EditorSounds.PreviousObject );
					hoverObj = null;
				}
			}

			if( hoverObj != null )
			{
				// Each pop-up is shown only if the pinned object's gameplay object allows that
				// edit.
				rotateButton.active = hoverObj.gameplayRefObj.editorCanRotate;
				cycleButton.active = hoverObj.gameplayRefObj.editorCanCycle;
				increaseButton.active = hoverObj.gameplayRefObj.editorCanIncrease;
				setOnButton.active = hoverObj.gameplayRefObj.editorCanSetOn;

				if( setOnButton.active )
				{
					if( hoverObj.EditorGetOnToggle() )
						setOnButton.setName( "ON" );
					else
						setOnButton.setName( "Off" );
				}



				// Keeps the pin while the cursor is near. The pop-ups sit about 85 units from the
				// centre (sqrt(60² + 60²)), inside the 128 radius, so the cursor can reach them
				// without losing the hover. The return skips grid snapping and the final pop-up
				// hiding.
				if( PigGameObj.scrapDrawVec1.distance( hoverObj.pos ) < 128 )
				{
					return;
				}
			}
		}





		// Uses the placed object's grid when there is one, else the editor grid; PrepBlockPos
		// makes the same choice, so the drawn cursor and the tested cell agree.
		float gridSize = MidGame.gridSize;
		float gridSizeAdd = 0;
		if( MidGame.objToPlace != null )
		{
			gridSize = MidGame.objToPlace.gridSize;
			gridSizeAdd = MidGame.objToPlace.gridSizeAdd;
		}

		float xTest = PigGameObj.FloatSnapToGrid( mouseX, gridSize, gridSizeAdd );
		float yTest = PigGameObj.FloatSnapToGrid( mouseY, gridSize, gridSizeAdd );

		// A new cell restarts the hover: the timer resets and any pin is dropped, so a hover
		// completes only while the cursor rests on one cell.
		if( xTest != hoverX || yTest != hoverY )
		{
			hoverX = (int)xTest;
			hoverY = (int)yTest;

			hoverTime = 0;
			if( hoverObj != null && MidGame.staticMidGame.editorActiveSimple )
				PigGameObj.PlaySoundLevelEditor( EditorSounds.PreviousObject );

			hoverObj = null;

		}
		else
		{
			// Only the top-layer deletable object at the snapped cell is a candidate.
			EditObj targetObj = MidGame.editorLevelObj.objList.RecurseFindMatchPosTopLayerCanDelete( null, xTest, yTest );

			if( targetObj != null 
				&& targetObj.gameplayRefObj.canDeleteInEditor )
			{
				// Time accrues only for objects that offer at least one pop-up edit; for others
				// the timer keeps its value.
				if( targetObj.gameplayRefObj.editorCanRotate
					|| targetObj.gameplayRefObj.editorCanCycle
					|| targetObj.gameplayRefObj.editorCanIncrease
					|| targetObj.gameplayRefObj.editorCanSetOn
					)
				{
					hoverTime += timestep;
				}

				// Reaching hoverTimeMax pins the object and places each pop-up at its position
				// plus its fixed offset, e.g. rotate at (x + 60, y - 60).
				if( hoverTime >= hoverTimeMax )
				{
					if( !hoverObjActive )
					{
						if( MidGame.staticMidGame.editorActiveSimple )
							PigGameObj.PlaySoundLevelEditor( EditorSounds.NextObject );

						MidGame.staticMidGame.editorToolMenu.outsideTurnNewOnCheck ();
					}

					hoverObj = targetObj;

					rotateButton.DrawOffset( hoverObj.pos.x + rotateOffset.x, hoverObj.pos.y + rotateOffset.y );
					cycleButton.DrawOffset( hoverObj.pos.x + cycleOffset.x, hoverObj.pos.y + cycleOffset.y );
					increaseButton.DrawOffset( hoverObj.pos.x + increaseOffset.x, hoverObj.pos.y + increaseOffset.y );
					setOnButton.DrawOffset( hoverObj.pos.x + setOnOffset.x, hoverObj.pos.y + setOnOffset.y );

				}
				else
				{
					// Still below the limit, so nothing is pinned yet.
					if( hoverObj != null && MidGame.staticMidGame.editorActiveSimple )
						PigGameObj.PlaySoundLevelEditor( EditorSounds.NextObject );
	
					hoverObj = null;

				}
			}
			else
			{
				// No candidate under the cursor, so the timer and the pin are both cleared.
				if( hoverObj != null && MidGame.staticMidGame.editorActiveSimple ) 
					PigGameObj.PlaySoundLevelEditor( EditorSounds.NextObject );
				
				hoverTime = 0;
				hoverObj = null;
			}

		}

		// Checks deletion again because the grid branch may have just pinned an object without
		// testing it.
		if( hoverObj != null && hoverObj.Deleted() )
		{
			if( hoverObj != null && MidGame.staticMidGame.editorActiveSimple )
				PigGameObj.PlaySoundLevelEditor( EditorSounds.NextObject );

			hoverObj = null;
		}



		// Pop-ups stay hidden whenever nothing is pinned or the pad is in use.
		if( hoverObj == null
			|| MidGame.MainPlayerUsingPadInput() )
		{
			for( int i = 0; i < popUpButtons.Length; i++ )
			{
				popUpButtons[ i ].active = false;
			}
		}
	}
		

	/// <summary>
	/// The order matters. UpdateHover runs before the pop-ups update, so their active flags and
	/// positions are current. Edge scrolling runs only when nothing is pinned, and the camera clamp
	/// comes last.
	/// </summary>
	override public void MenuUpdate(FrameTime frameTime)
	{
		float timestep = frameTime.GetStep();


		base.MenuUpdate (frameTime);

		playerStartSimple.Update ( frameTime );



		UpdateHover( timestep );




		// Syncs the menu cursor with the raw mouse so the pop-up focus checks see this frame's
		// position.
		setCursorPositionExternal( InputUpdater.getX(), InputUpdater.getY() );


		int i;


		for( i = 0; i < popUpButtons.Length; i++ )
		{
			popUpButtons[ i ].CheckButtonFocus();
			popUpButtons[ i ].Update( frameTime );
		}




		// Edge scrolling needs the plain editing state: no main menu sub-state, simple editing on,
		// the mouse outside both side menus, and neither left nor right button held, so clicks and
		// drags never pan the camera.
		if( arrowsMoveCamera
			 && hoverObj == null )
		{
			if( EditorMenuMainSimple.staticThis.SubStateNone() 
			    && MidGame.staticMidGame.editorActiveSimple 
			    && !MidGame.staticMidGame.MouseInsideSimpleMainMenu()
			    && !MidGame.staticMidGame.MouseInsideSimpleToolsMenu()
			    && !Input.GetMouseButton( 1 ) 
			    && !Input.GetMouseButton( 0 ) 
			    )
			{

				setCursorPositionExternal(InputUpdater.getX(), InputUpdater.getY());

				// The arrows slide along their edges to follow the cursor, the side arrows taking
				// its y and the top and bottom arrows its x. cursorInside then effectively tests
				// whether the cursor is in that edge band.
				PigGameObj.PrepScrapDrawVecs_MouseToScreenPosEditor( cursor.Pos() );
				arrowLeftButton.DrawOffset( arrowLeftButton.DrawOffset().x, PigGameObj.scrapDrawVec1.y );
				arrowRightButton.DrawOffset( arrowRightButton.DrawOffset().x, PigGameObj.scrapDrawVec1.y );
				arrowUpButton.DrawOffset( PigGameObj.scrapDrawVec1.x, arrowUpButton.DrawOffset().y );
				arrowDownButton.DrawOffset( PigGameObj.scrapDrawVec1.x, arrowDownButton.DrawOffset().y );

				// Speed scales with the frame step: for a step of 16, the camera moves 0.6 × 16 =
				// 9.6 units per frame along each hovered direction.
				float cameraSpeed = 0.6f * frameTime.GetStep();

				for( i = 0; i < arrowButtons.Length; i++  )
				if( arrowButtons[ i ] != null )
				{
					arrowButtons[i].active = true;
					if( arrowButtons[i].cursorInside( PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y ) )
					{
						arrowButtons[i].cursorOnIt = true;
					}
					else
					{
						arrowButtons[i].cursorOnIt = false;
					}

					// Holding the arrow's key scrolls as if the cursor were on it.
					if( Input.GetKey( arrowButtons[i].activeKey ) )
					{
						arrowButtons[i].cursorOnIt = true;	
					}

					// Each hovered arrow adds its own offset, so where two bands overlap at a
					// corner the camera pans on both axes.
					if( arrowButtons[i].cursorOnIt )
					{
						PigGameObj.scrapVec1.set( PigGameBase.camera2D.pos );
						PigGameObj.scrapVec1.x += arrowButtons[i].scrollXDir * cameraSpeed;
						PigGameObj.scrapVec1.y += arrowButtons[i].scrollYDir * cameraSpeed;

						PigGameBase.camera2D.Pos( PigGameObj.scrapVec1 );
					}

				}


				// The active flags are then replaced by the camera's reach flags. The pan above is
				// already applied, and the clamp after this block limits it.
				arrowLeftButton.active = Camera2D.editorCanGoLeft;
				arrowRightButton.active = Camera2D.editorCanGoRight;
				arrowUpButton.active = Camera2D.editorCanGoUp;
				arrowDownButton.active = Camera2D.editorCanGoDown;
			}
			else
			{
				// Outside the plain editing state every arrow is hidden.
				for( i = 0; i < arrowButtons.Length; i++  )
				if( arrowButtons[ i ] != null )
					arrowButtons[ i ].active = false;


			}
		}


		// The clamp runs every frame, whether or not this menu panned.
		PigGameBase.camera2D.ClampInEditor( MidGame.editorLevelObj.levelExtentsMin, MidGame.editorLevelObj.levelExtentsMax );
	}


	/// <summary>
	/// Leaves the cursor's world position in the shared scrapDrawVecCam, truncated to whole units
	/// and, when snapToGrid is on, snapped with the same grid choice as UpdateHover. Callers read
	/// it straight away, before other code reuses the scratch vector.
	/// </summary>
	void PrepBlockPos()
	{
		PigGameObj.PrepScrapDrawVecsCameraPosInverseNoRes( MidGame.mouseCursor.pos );
		float mouseX = (int)PigGameObj.scrapDrawVecCam.x;
		float mouseY = (int)PigGameObj.scrapDrawVecCam.y;


		if( MidGame.snapToGrid )
		{
			float gridSize = MidGame.gridSize;
			float gridSizeAdd = 0;
			if( MidGame.objToPlace != null )
			{
				gridSize = MidGame.objToPlace.gridSize;
				gridSizeAdd = MidGame.objToPlace.gridSizeAdd;
			}

			mouseX = PigGameObj.FloatSnapToGrid( mouseX, gridSize, gridSizeAdd );
			mouseY = PigGameObj.FloatSnapToGrid( mouseY, gridSize, gridSizeAdd );
		}


		PigGameObj.scrapDrawVecCam.set( mouseX, mouseY );
	}

	const float hoverButtonExpand = 60;

	/// <summary>
	/// Draws the frame around the cursor cell, growing with hover progress: 2.4× when idle, 3.4×
	/// while the timer runs, and 7× recentred on the object once it is pinned. Nothing is drawn at
	/// a non-positive x or y, nor, during simple editing, beyond the level's final max extents.
	/// </summary>
	public void DrawBlockSurroundCursor()
	{
		PrepBlockPos();

		yellowBoxSurround.pos.x = PigGameObj.scrapDrawVecCam.x;
		yellowBoxSurround.pos.y = PigGameObj.scrapDrawVecCam.y;


		bool outsideTest = yellowBoxSurround.pos.x > EditorLevelObj.levelExtentsMaxFinal.x
			|| yellowBoxSurround.pos.y > EditorLevelObj.levelExtentsMaxFinal.y;
		
		if( !MidGame.staticMidGame.editorActiveSimple ) outsideTest = false;
		

		if( yellowBoxSurround.pos.x > 0
			&& yellowBoxSurround.pos.y > 0 
			&& !outsideTest )
		{
			if( hoverObj != null )
			{
				yellowBoxSurround.pos.set( hoverObj.pos );
				yellowBoxSurround.Scale( boxScaleSurroundHover );
			}
			else if( hoverTime > 0 )
			{
				yellowBoxSurround.Scale( boxScaleSurroundHoverReady );
			}
			else
			{
				yellowBoxSurround.Scale( boxScaleSurround );
			}

			yellowBoxSurround.Draw();

			// For a gameplay object of class type 11, the name from BallSpawner.GetBallString,
			// keyed by its animation index, is drawn centred 160 units above the frame.
			if( hoverObj != null 
				&& hoverObj.gameplayRefObj.classType == 11 )
			{
				MidGame.fontDrawerTalk.Clear();
				string ballName = BallSpawner.GetBallString( hoverObj.gameplayRefObj.GetAnimIndex() );
				MidGame.fontDrawerTalk.AppendLocal( ballName );

				MidGame.fontDrawerTalk.drawString( 
					yellowBoxSurround.pos.x - ( MidGame.fontDrawerTalk.getWidth() * 0.5f ),
					yellowBoxSurround.pos.y - 160,
					1f, 1f, 1,
					PigGameButton.redBright_Red,
					PigGameButton.redBright_Green,
					PigGameButton.redBright_Blue,
					PigGameButton.redBright_Red,
					PigGameButton.redBright_Green,
					PigGameButton.redBright_Blue,
					PigGameButton.solnoro_Red,
					PigGameButton.solnoro_Green,
					PigGameButton.solnoro_Blue,
					2,
					MenuCharTalkBasic.charTalkShadow );
			}
		}

	}

	/// <summary>
	/// Previews a flood pour as a bSize × bSize grid of yellowBox tiles spaced blockSizeDouble
	/// apart around the cursor. It shows only outside eraser mode, with nothing pinned, and while
	/// the flood tool pours or the object to place is a flood-fill type.
	/// </summary>
	public void DrawBlockCursorFlood()
	{
		if( !MidGame.editorEraserMode
			&& hoverObj == null 
			&& !EditorMenuToolsSimple.eraserButtonActive 
			&& ( EditorToolNewFlood.staticThis.PourIsActive()
			|| ( MidGame.objToPlace != null && MidGame.objToPlace.gameplayRefObj.editorFloodFill ) ) )
		{
			{
				PrepBlockPos();

				int bSize = EditorToolNewFlood.staticThis.blockCountWidth;
				float startPosX;
				float startPosY;

				float startX = yellowBox.pos.x = PigGameObj.scrapDrawVecCam.x;
				float startY = yellowBox.pos.y = PigGameObj.scrapDrawVecCam.y;

				// (bSize - 1) / 2 is integer division, so odd sizes centre on the cursor and even
				// sizes reach one block further toward larger x and y: bSize 3 gives offsets -1, 0
				// and +1 blocks, while bSize 4 gives -1 to +2.
				float left = startPosX = startX - (bSize-1) / 2 * PigGameObj.blockSizeDouble;
				float top = startPosY = startY - (bSize-1) / 2 * PigGameObj.blockSizeDouble;

				for( int y = 0; y < bSize; y++ )
				{
					// left is reset at the start of every row while top keeps advancing.
					left = startPosX = startX - (bSize-1) / 2 * PigGameObj.blockSizeDouble;
					for( int x = 0; x < bSize; x++ )
					{

						PigGameObj.scrapDrawVec1.set( left, top );

						yellowBox.pos.set( PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y );

						// Each tile is culled on its own, so a preview at the level border is
						// trimmed rather than hidden whole.
						bool outsideTest = yellowBox.pos.x >= EditorLevelObj.levelExtentsMaxFinal.x
							|| yellowBox.pos.y >= EditorLevelObj.levelExtentsMaxFinal.y;
						
						if( !MidGame.staticMidGame.editorActiveSimple ) outsideTest = false;
						
						if( yellowBox.pos.x > 0
							&& yellowBox.pos.y > 0 
							&& !outsideTest )
							yellowBox.Draw();

						left += PigGameObj.blockSizeDouble;

					}

					top += PigGameObj.blockSizeDouble; 
				}

			}
		}

	}

	/// <summary>
	/// Draws the single-block cursor at the snapped cursor cell, enlarged to 7× and moved onto the
	/// object when one is pinned.
	/// </summary>
	public void DrawBlockCursor()
	{
		PrepBlockPos();

		yellowBox.pos.x = PigGameObj.scrapDrawVecCam.x;
		yellowBox.pos.y = PigGameObj.scrapDrawVecCam.y;



		bool outsideTest = yellowBoxSurround.pos.x > EditorLevelObj.levelExtentsMaxFinal.x
			|| yellowBoxSurround.pos.y > EditorLevelObj.levelExtentsMaxFinal.y;
		
		if( !MidGame.staticMidGame.editorActiveSimple ) outsideTest = false;
		

		if( yellowBox.pos.x > 0
			&& yellowBox.pos.y > 0 
			&& !outsideTest )
		{
			if( hoverObj != null )
			{
				yellowBox.pos.set( hoverObj.pos );
				yellowBox.Scale( boxScaleSurroundHover );
			}
			else if( hoverTime > 0 )
			{
				yellowBoxSurround.Scale( boxScaleSurroundHoverReady );
			}
			else
			{
				yellowBox.Scale( boxScale );
			}

			yellowBox.Draw();
		
		}
	}



	/// <summary>
	/// Notice text drawn by MenuDraw while the main player uses pad input.
	/// </summary>
	private static string useMouseStr = "To play a saved level, press START on the CONTROLLER."; 
	private static string useMouseStr2 = "To build a level, use the MOUSE."; 

	/// <summary>
	/// With pad input, draws two centred notices and the mouse art with BatchQuad.isUI set, then
	/// sets it back to false so it does not carry into later drawing. Otherwise the player start
	/// marker is drawn only while no editor sub-state is open and nothing is pinned.
	/// </summary>
	override public void MenuDraw ()
	{
		base.MenuDraw ();



		if( MidGame.MainPlayerUsingPadInput() )
		{
			BatchQuad.isUI = true;
			FontDrawer fontgen = MidGame.fontDrawerTalk;
			fontgen.Clear();

			fontgen.Scale( 1 );

			fontgen.AppendLocal( useMouseStr );

			PigGameObj.scrapDrawVec1.set( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f );
			// Centring subtracts half the measured width, so the text must be appended before
			// getWidth is read.
			fontgen.drawString( PigGameObj.scrapDrawVec1.x - fontgen.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y,
				1, 1, 1,
				PigGameButton.redDark_Red,
				PigGameButton.redDark_Green,
				PigGameButton.redDark_Blue,

				PigGameButton.redDark_Red,
				PigGameButton.redDark_Green,
				PigGameButton.redDark_Blue,

				PigGameButton.redDark_Red,
				PigGameButton.redDark_Green,
				PigGameButton.redDark_Blue,

				3.0f, MenuCharTalkBasic.charTalkShadow );




			fontgen.Clear();

			fontgen.Scale( 0.9f );

			fontgen.AppendLocal( useMouseStr2 );
			// The second line sits 50 units lower at 0.9 scale.
			fontgen.drawString( PigGameObj.scrapDrawVec1.x - fontgen.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y + 50,
				PigGameButton.solnoro_Red,
				PigGameButton.solnoro_Green,
				PigGameButton.solnoro_Blue,

				PigGameButton.redDark_Red,
				PigGameButton.redDark_Green,
				PigGameButton.redDark_Blue,

				PigGameButton.redDark_Red,
				PigGameButton.redDark_Green,
				PigGameButton.redDark_Blue,

				PigGameButton.redDark_Red,
				PigGameButton.redDark_Green,
				PigGameButton.redDark_Blue,

				3.0f, MenuCharTalkBasic.charTalkShadow );

			mouseArt.Draw();
			BatchQuad.isUI = false;
		}
		else
		{
			if( EditorMenuMainSimple.staticThis.SubStateNone() && hoverObj == null )
			playerStartSimple.EditorDraw ();
		}

		
	}




	/// <summary>
	/// While the middle button is held, presses go to the select tool, and the button is recorded
	/// on the tool in toolButtonTracker slot 0, cast to EditorToolNew. Otherwise the first
	/// toggled-on tool handles the press and its result is returned, or false when no tool is on.
	/// </summary>
	override public bool touchDown (int screenX, int screenY, int pointer, int button)
	{
		if( Input.GetMouseButton( 2 ) )
		{
			MidGame.staticMidGame.editorToolMenu.selectTool.touchDown (screenX, screenY, pointer, button);	
			newTool = (EditorToolNew)MidGame.staticMidGame.toolButtonTracker [0];
			newTool.lastButton = button;
			return true;
		}
		else
		{
			for (int i = 0; i < MidGame.staticMidGame.toolButtonTracker.Length; i++) {
				if (MidGame.staticMidGame.toolButtonTracker [i] != null) {
					if (MidGame.staticMidGame.toolButtonTracker [i].toolButton.isToggledOn) {
						return MidGame.staticMidGame.toolButtonTracker [i].touchDown (screenX, screenY, pointer, button);		
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Routes drags the same way as touchDown, without recording a button.
	/// </summary>
	override public bool touchDragged (int screenX, int screenY, int pointer)
	{
		if( Input.GetMouseButton( 2 ) )
		{
			MidGame.staticMidGame.editorToolMenu.selectTool.touchDragged (screenX, screenY, pointer);	
			return true;
		}
		else
		{
			for (int i = 0; i < MidGame.staticMidGame.toolButtonTracker.Length; i++) {
				if (MidGame.staticMidGame.toolButtonTracker [i] != null) {
					if (MidGame.staticMidGame.toolButtonTracker [i].toolButton.isToggledOn) {
						return MidGame.staticMidGame.toolButtonTracker [i].touchDragged (screenX, screenY, pointer);		
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// A left-button release first tries the pop-ups through select and is consumed if one fired.
	/// The middle button is tested through the event's button argument rather than the held state
	/// that touchDown uses. Its release finishes the select tool's action and refreshes the info
	/// button with the selection count.
	/// </summary>
	override public bool touchUp (int screenX, int screenY, int pointer, int button)
	{
		if( button == 0 && acceptsInput )
		{
			setCursorPosition( screenX, screenY );

			bool soundPlayed = select ();

			if(soundPlayed)
			{
				return true;
			}

		}

		if( button == 2 )
		{
			MidGame.staticMidGame.editorToolMenu.selectTool.touchUp (screenX, screenY, pointer, button);	
			MidGame.staticMidGame.editorToolMenu.infoButtonSelectedUpdate ( MidGame.editorLevelObj.objList.RecurseSelectCount() ); 
			return true;
		}
		else
		{
			for (int i = 0; i < MidGame.staticMidGame.toolButtonTracker.Length; i++) {
				if (MidGame.staticMidGame.toolButtonTracker [i] != null) {
					if (MidGame.staticMidGame.toolButtonTracker [i].toolButton.isToggledOn) {
						return MidGame.staticMidGame.toolButtonTracker [i].touchUp (screenX, screenY, pointer, button);		
					}
				}
			}
		}


		return false;
	}


	/// <summary>
	/// Action indices for the pop-ups, read back in callFunction; they are kept apart from the
	/// arrow indices 0–3, which double as arrowButtons slots.
	/// </summary>
	public const int ROTATE_BUTTON = 10;
	public const int CYCLE_BUTTON = 11;
	public const int INCREASE_BUTTON = 12;
	public const int SET_ON_BUTTON = 13;




	/// <summary>
	/// Triggers the first pop-up, in popUpButtons order, that has focus and returns true. Arrows
	/// are not selected here, so false means the click was not for a pop-up.
	/// </summary>
	override public bool select ()
	{
		for( int i = 0; i < popUpButtons.Length; i++ )
		{
			if( popUpButtons[ i ].HasFocus() )
			{
				popUpButtons[ i ].onSelect();
				return true;
			}
		}

		return false;
	}







	/// <summary>
	/// Offers the scroll to each handler in turn and stops at the first that takes it: info button
	/// 0, the flood tool if toggled on, tile info list 0, then cycling the variable of
	/// objList.childInLine. The base menu gets it only if none accepts.
	/// </summary>
	override public bool scrolled (int arg0, bool keyboardUsed = false)
	{
		bool result = MidGame.staticMidGame.editorToolMenu.infoButton [0].scrolled (arg0, keyboardUsed);


		if( !result
		    && EditorToolNewFlood.staticThis.FloodToggledOn() )
		{	
			result = EditorToolNewFlood.staticThis.scrolled (arg0, keyboardUsed);
		}

		if (!result) {
			if (MidGame.staticMidGame.editorToolMenu.tileInfoList [0].scrolled (arg0, keyboardUsed)) {
				return true;
			}
			if (MidGame.editorLevelObj.objList.RecurseCycleVariable (MidGame.editorLevelObj.objList.childInLine, arg0)) {
				return true;
			}
		} else {
			return true;
		}

		return base.scrolled (arg0, keyboardUsed);
	}	

	/// <summary>
	/// Applies a pop-up action to the pinned object; each case does nothing when nothing is pinned.
	/// </summary>
	override public void callFunction (ButtonActioner actioner)
	{

		switch( ((GenericButtonActioner)actioner).functionIndex )
		{
		case ROTATE_BUTTON:
			if( hoverObj != null )
			{
				// angle is converted from degrees because AngleSet takes radians, and each press
				// adds a quarter turn: an angle of 90 becomes 180° in radians.
				hoverObj.AngleSet( 90 * PigGameObj.degToRad + PigGameObj.degToRad * hoverObj.angle );
				if( MidGame.staticMidGame.editorActiveSimple )
				{
					long id = PigGameObj.PlaySoundLevelEditor( EditorSounds.Increase );	
					// NextDouble lies in [0, 1), so the pitch falls in [0.8, 1.2).
					MidGame.soundManager.setSoundPitch( EditorSounds.Increase, id, 0.8f + (float)CalnoLioBase.Rand.NextDouble() * 0.4f );
				}
			}
			break;
		case CYCLE_BUTTON:
			if( hoverObj != null )
			{
				hoverObj.CycleAnimsEditor( 1 );
			}
			break;
		case INCREASE_BUTTON:
			if( hoverObj != null )
			{
				hoverObj.EditorIncreaseSpawnCount();

				if( MidGame.staticMidGame.editorActiveSimple )
				{
					long id = PigGameObj.PlaySoundLevelEditor( EditorSounds.Increase );	
					// The pitch follows the count after the increase, so 5 spawns plays at 0.1 × 5
					// = 0.5.
					MidGame.soundManager.setSoundPitch( EditorSounds.Increase, id, 0.1f * hoverObj.EditorGetSpawnCount() );
				}
			}
			break;
		case SET_ON_BUTTON:
			if( hoverObj != null )
			{
				// The sound is chosen from the toggle's new state.
				hoverObj.EditorSetOnToggle();

				if( MidGame.staticMidGame.editorActiveSimple )
				{
					if( hoverObj.EditorGetOnToggle() )
						PigGameObj.PlaySoundLevelEditor( EditorSounds.SwitchOn );
					else
						PigGameObj.PlaySoundLevelEditor( EditorSounds.SwitchOff );
				}
			}
			break;
		}


	}


	/// <summary>
	/// Tool that received the last middle-button press, used by touchDown to set its lastButton.
	/// </summary>
	private EditorToolNew newTool;

	/// <summary>
	/// Static, so every instance and every later LoadContent share the one marker.
	/// </summary>
	public static EditorPlayerStartSimple playerStartSimple;

	EditorButtonArrowSimple arrowRightButton;
	EditorButtonArrowSimple arrowLeftButton;
	EditorButtonArrowSimple arrowUpButton;
	EditorButtonArrowSimple arrowDownButton;

	EditorButtonSimple[] popUpButtons; 

	const int ARROW_RIGHT_BUTTON = 0;
	const int ARROW_LEFT_BUTTON = 1;
	const int ARROW_DOWN_BUTTON = 2;
	const int ARROW_UP_BUTTON = 3;	

	/// <summary>
	/// Pop-up placement relative to the pinned object's centre, one button on each diagonal, 60
	/// units out on each axis.
	/// </summary>
	Vec2 rotateOffset = new Vec2( 60, -60 );
	Vec2 cycleOffset = new Vec2( -60, -60 );
	Vec2 increaseOffset = new Vec2( -60, 60 );
	Vec2 setOnOffset = new Vec2( 60, 60 );

	EditorButtonSimple rotateButton;
	EditorButtonSimple cycleButton;
	EditorButtonSimple increaseButton;
	EditorButtonSimple setOnButton;

	/// <summary>
	/// The object the pop-ups act on; set by UpdateHover and cleared by it, ClearHoverObj and
	/// resetMenu.
	/// </summary>
	public EditObj hoverObj;

	/// <summary>
	/// Read by ConnectButtons and MenuUpdate; when false, the arrows are neither registered nor
	/// used for scrolling.
	/// </summary>
	public static bool arrowsMoveCamera = true;

	/// <summary>
	/// Accrued timestep needed before a hovered object is pinned; hoverTime is compared against it
	/// in UpdateHover.
	/// </summary>
	float hoverTimeMax = 600;
	float hoverTime;
	/// <summary>
	/// Draw scales for the two cursor sprites at each hover stage.
	/// </summary>
	float boxScale = 2;
	float boxScaleSurround = 2.4f;
	float boxScaleSurroundHoverReady = 3.4f;
	float boxScaleSurroundHover = 7f;

	private EditorButtonArrowSimple[] arrowButtons = new EditorButtonArrowSimple[4];

	/// <summary>
	/// Last snapped cursor cell, stored truncated to int; -1000 after a reset.
	/// </summary>
	int hoverX;
	int hoverY;

	float oldMouseCursorX;
	float oldMouseCursorY;

	/// <summary>
	/// Declared as PigGameObj although LoadContent builds them as HudSprite.
	/// </summary>
	PigGameObj yellowBox;
	PigGameObj yellowBoxSurround;

	HudSprite mouseArt;

	/// <summary>
	/// Set by the constructor, so it refers to the most recently constructed instance.
	/// </summary>
	public static EditorSceneMenu staticThis;

	// Editor sound ids under the names this menu plays them by (registered in MidGame.LoadOtherSounds
	// as EDITOR_*_SOUND).
	private static class EditorSounds
	{
		public const int Increase = MidGame.EDITOR_INCREASE_SOUND;
		public const int NextObject = MidGame.EDITOR_NEXT_OBJECT_SOUND;
		public const int PreviousObject = MidGame.EDITOR_PREVIOUS_OBJECT_SOUND;
		public const int SwitchOn = MidGame.EDITOR_SWITCH_ON_SOUND;
		public const int SwitchOff = MidGame.EDITOR_SWITCH_OFF_SOUND;
	}
}
