/// <summary>
/// Runs a solid wall block that players attach to while they are inside a circle around it. After
/// Launch puts it in the idle state, Update calls RunCollision each time the 500-unit
/// damageTestTimer fires. RunCollision scans the player list. The gate stays idle while any live,
/// collidable player has it as activeGate or accepts it through SetNewZapGate; otherwise it
/// switches off. Draw emits a ring of sparkles every 200 units at activeRadius. The radius comes
/// from level data or the editor, with zero falling back to MAX_RANGE. RunJumping hands a player a
/// jump aimed at the gate's centre.
/// </summary>
public sealed class WallZapGate : WallBlock
{
	protected static int ANIMS_IDLE = 0;

	protected static int ANIMS_OFF = 1;

	private const int STATE_IDLE = 0;

	private const int STATE_OFF = 1;

	private const float MAX_RANGE = 10.0f;

	private static SpriteAnimationSet spriteAnimSet;

	private Player[] pList;

	public const int EDITOR_ATTACK_RADIUS = 8;

	private float activeRadius;

	private static int nextAnimFrame = 0;

	public float playSpeed = 0.5f;

	private DelayTimer damageTestTimer = new DelayTimer(500);

	private DelayTimer circleDrawTimer = new DelayTimer(200);

	private float slideSpeed = 0.3f;

	private static string[] editorNames = { "Active Radius (in Blocks)" };

	public WallZapGate()
	{
		classType = PigGameObj.CLASS_WALL_ZAP_GATE;
		cellWidth = 32;
		cellHeight = 32;
		worldType = PigGameObj.WORLD_TYPE_GENERAL;
		collFlags = EditObj.COLL_FLAG_SOLID;
		playerCanJumpAgainOnMe = false;
	}
	
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			// Built only once, because spriteAnimSet is static and shared by every gate; the idle
			// animation has 5 frames and the off animation has 1.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int playerCellSize = 64;
			spriteAnimSet.InitAnimData(ANIMS_IDLE, true, playerCellSize, playerCellSize, 32, 32, new Point(41, 8), 5);
			spriteAnimSet.InitAnimData(ANIMS_OFF, true, playerCellSize, playerCellSize, 32, 32, new Point(41, 8), 1);
		}
	}
	
	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;
		scale.set(2.0f);
		origin.set(0.5f);
		
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		
		// The hit box is set from an unscaled half-size of 16, so it is multiplied afterwards.
		// With scale 2 each half-extent becomes 32.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		Spawn();
		pos.set(spawnPos);
		angle = newAngle;
		
		// The collision rectangle is built from the angle just assigned, so Launch must set pos
		// and angle before this line.
		currentAnimation = NewAnimationFull(spriteAnimSet, ANIMS_IDLE, animTimePerFrame, playSpeed);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
		UpdateCollExtents();
		
		SetState(STATE_IDLE);
	}
	
	public static WallZapGate LaunchObj(Vec2 spawnPos, float newAngle)
	{
		WallZapGate tempObj = new WallZapGate();
		tempObj.LoadContent();
		// The gate is handed to the level first, and it is only launched when the level returns a
		// non-negative slot. A negative result returns null, and the caller gets no gate.
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(tempObj) >= 0)
		{
			tempObj.Launch(spawnPos, newAngle);
			return tempObj;
		}
		
		return null;
	}
	
	public static WallZapGate LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		WallZapGate tempObj = new WallZapGate();
		tempObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(tempObj) >= 0)
		{
			// Level data is read before Launch so that the loaded position, angle and radius are
			// the ones used to build the collision rectangle.
			tempObj.LoadLevelData(scanner, verbose);
			tempObj.Launch(tempObj.pos, tempObj.angle);
			return tempObj;
		}
		
		return null;
	}
	
	public void RunJumping(Player passedPlayer)
	{
		scrapVec1.set(pos);
		scrapVec1.subtract(passedPlayer.pos);
		// Both values come from the gate-minus-player vector. A player 256 units away gets
		// passedSpeed 256*1000/512 = 500, and the direction is normalized and scaled to 512/1000 =
		// 0.512.
		float passedSpeed = scrapVec1.length() * 1000 / 512;
		
		scrapVec1.normalize();
		scrapVec1.multiply(256 * 2 / 1000f);
		
		passedPlayer.StartJumpZapGate(pos, scrapVec1, passedSpeed);
	}
	
	public void RunCollision()
	{
		bool onPlayerGate = false;
		
		pList = MidGame.staticMidGame.playerList;
		// Null, non-collidable and deleted players are skipped. One player that is already on this
		// gate, or newly accepts it, keeps the gate idle for this pass.
		for (int i = 0; i < pList.Length; i++)
		{
			if (pList[i] != null && pList[i].CollOn() && (!pList[i].Deleted()) )
			{
				if (pList[i].activeGate == this)
				{
					onPlayerGate = true;
				}
				else if (CollHelp.CircleCircleHit(pos, PigGameObj.blockSizeDouble * activeRadius, pList[i].pos, pList[i].hitWidthHalf, true))
				{
					if (pList[i].SetNewZapGate(this))
					{
						onPlayerGate = true;
					}
				}
			}
		}
		
		// The state only changes when the result differs from the current state, so SetState,
		// which restarts the animation and currentStateTime, is not called on every pass.
		if (currentState != STATE_OFF && !onPlayerGate)
		{
			SetState(STATE_OFF);
		}
		else if (currentState != STATE_IDLE && onPlayerGate)
		{
			SetState(STATE_IDLE);
		}
	}
	
	public override bool PlayerBumped(Player bumpPlayer)
	{
		if (currentState == STATE_IDLE)
		{
		}
		else if (currentState == STATE_OFF)
		{
		}
		return true;
	}
	
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}
	
	public override void SetState(int newState)
	{
		int oldState = currentState;
		currentState = newState;
		currentStateTime = 0;
		// Collision with the block is turned off whenever a new state is entered, whether idle or
		// off.
		CollOn(false);
		switch (currentState)
		{
			case STATE_IDLE:
				PlayAnim(ANIMS_IDLE, playSpeed);
				break;
			case STATE_OFF:
				PlayAnim(ANIMS_OFF, playSpeed);
				break;
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		
		float slice = frameTime.GetStep() * lm;
		
		currentStateTime += slice;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			// When activeRadius is MAX_RANGE the circle timer is not advanced, so Draw never sees
			// it ready and no sparkle ring is emitted.
			if (activeRadius != (MAX_RANGE))
			{
				circleDrawTimer.update(slice);
			}
			
			switch (currentState)
			{
				case STATE_IDLE:
					damageTestTimer.update(slice);
					if (damageTestTimer.isReady())
					{
						damageTestTimer.reset();
						RunCollision();
					}
					break;
				case STATE_OFF:
					damageTestTimer.update(slice);
					if (damageTestTimer.isReady())
					{
						damageTestTimer.reset();
						RunCollision();
					}
					break;
			}
		}
	}
	
	public override void Draw()
	{
		base.Draw();
		if (currentState == STATE_IDLE)
		{
			if (circleDrawTimer.isReady())
			{
				circleDrawTimer.reset();
				DrawPrepSparkles();
			}
			
			// The debug circle is only drawn for a radius other than the default; idle uses colour
			// (0,1,1) and off uses (1,0,1).
			if (activeRadius != (MAX_RANGE))
			{
				PigGameBase.debugDraw.DrawCircle(pos, activeRadius * blockSizeDouble, 0, 1, 1);
			}
		}
		else if (currentState == STATE_OFF)
		{
			if (circleDrawTimer.isReady())
			{
				circleDrawTimer.reset();
				DrawPrepSparkles();
			}
			
			if (activeRadius != (MAX_RANGE))
			{
				PigGameBase.debugDraw.DrawCircle(pos, activeRadius * blockSizeDouble, 1, 0, 1);
			}
		}
	}
	
	public override void EditorDraw()
	{
		base.EditorDraw();
		PigGameBase.debugDraw.DrawCircle(pos, activeRadius * blockSizeDouble, 1, 0, 1);
	}
	
	public void DrawPrepSparkles()
	{
		int numSparkles = 64;
		
		// There are 64 sparkles spaced 360/64 = 5.625 degrees apart. The ring starts at the gate's
		// own angle, and each point sits activeRadius*blockSizeDouble from pos.
		float degreeAdd = MathHelp.toRadians(360 / (float) numSparkles);
		float tempAngle = MathHelp.toRadians(angle);
		for (int i = 0; i < numSparkles; i++)
		{
			scrapDrawVec1.set(activeRadius * blockSizeDouble, 0);
			MathHelp.RotateVector(scrapDrawVec1, tempAngle);
			scrapDrawVec1.add(pos);
			DrawSparkles(scrapDrawVec1, angle, scale.x);
			
			tempAngle += degreeAdd;
		}
	}
	
	public void DrawSparkles(Vec2 drawPos, float drawAng, float drawScale)
	{
		// The static FX pack is shared, so it is cleared and fully refilled before each
		// single-sparkle launch.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(drawPos);
		FxInfoPack.staticPack.spawnRangeX = 0;
		FxInfoPack.staticPack.spawnRangeY = 0;
		FxInfoPack.staticPack.launchAngle = drawAng;
		FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_SPARKLES;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.playSpeed = 0.5f;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = drawScale;
		FxInfoPack.staticPack.endScale = 1;
		FxInfoPack.staticPack.lifetime = 1000;
		FxChunksGeneral.LaunchGroupSpread(1);
	}
	
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int i = 0;
		
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		// The label and radius are written in the same order that LoadLevelData reads them back.
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose); i++;
		saveStr = EditObj.saveValue(saveStr, activeRadius); i++;
		
		return saveStr;
	}
	
	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		
		PigGameObj.LoadVerbose(scanner, verbose);
		activeRadius = PigGameObj.LoadFloat(scanner);
		// A stored zero means no radius was set, and it is read as MAX_RANGE (10 blocks).
		if (activeRadius == 0)
		{
			activeRadius = MAX_RANGE;
		}
	}
	
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int i = 0;
		
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], infoIndex); i++;
		PigGameObj.infoIndex++;
		
		return infoButtons;
	}
	
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Slot 8 is the same function number that InfoBoxEditValueExtra handles for the radius
		// field.
		PigGameObj.UpdateEditorBox((EditorButtonInput) infoButtons[8], activeRadius);
	}
	
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case 8:
				activeRadius = inputButton.GetFloat();
				// Zero or negative input is replaced with MAX_RANGE, and updateInfoButton is
				// flagged so the box shows the corrected value.
				if (activeRadius <= 0)
				{
					activeRadius = MAX_RANGE;
					PigGameObj.updateInfoButton = true;
				}
				break;
		}
	}
	
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		
		WallZapGate phSrc = (WallZapGate) src;
		activeRadius = phSrc.activeRadius;
	}
}
