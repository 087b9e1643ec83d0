/*
 * Places pooled wall decorations such as thrones, candles, chairs, tables and statues, all drawn
 * from one shared sprite sheet. StaticLoad must run before any LaunchObj call, because it builds
 * the shared animation set and the two 500-instance pools (game and editor), which are null until
 * then. Each call to StaticLoad also marks every pooled instance deleted, which frees them all.
 * LaunchObj takes the first deleted instance that the current level accepts through GetNewWallObj,
 * and Launch gives it a shape, an animation, a cell size and an origin. Update advances the
 * two-frame animation and makes on-screen candles emit particles on a timer.
 */
using UnityEngine;
using System.IO;

public sealed class DecorationTileCake : WallBlock
{
	/// <summary>
	/// Shared by every instance. It is built once in StaticLoad and read by Launch, which takes
	/// each piece's animation from it by shape index.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	/// <summary>
	/// These indices select animations in spriteAnimSet and are also the shape types passed to
	/// Launch and switched on in Update. ANIMS_MAX (20) is the count that sizes the set and sets
	/// animUpMax.
	/// </summary>
	public const int ANIMS_FLOWER1 = 0;
	public const int ANIMS_FLOWER2 = 1;
	public const int ANIMS_KING_THRONE = 2;
	public const int ANIMS_SMALL_THRONE = 3;
	public const int ANIMS_CANDLE1 = 4;
	public const int ANIMS_CANDLE2 = 5;
	public const int ANIMS_CHAIR1=6;
	public const int ANIMS_CHAIR2 = 7;
	public const int ANIMS_TABLE1=8;
	public const int ANIMS_TABLE2=9;
	public const int ANIMS_TABLE3=10;
	public const int ANIMS_SCONCE1=11;
	public const int ANIMS_BLINDS1=12;
	public const int ANIMS_STATUE1=13;
	public const int ANIMS_TABLE4=14;
	public const int ANIMS_SCONCE2 = 15;
	public const int ANIMS_DEAN_TABLE=16;
	public const int ANIMS_PEARLS_BAD1=17;
	public const int ANIMS_PEARLS_BAD2=18;
	public const int ANIMS_DEAN_ANGRY=19;
    public const int ANIMS_MAX = 20;

	/// <summary>
	/// This is the shape index stored by Launch. Update switches on it, so only the angry and
	/// candle shapes do any per-frame work.
	/// </summary>
	private int shapeType;

	public float playSpeed = 1.0f;

	public const int objMax = 500;
	/// <summary>
	/// This is only a working reference to whichever pool was last selected. The two arrays below
	/// own the instances.
	/// </summary>
	private static DecorationTileCake[] objList;
	private static DecorationTileCake[] objListGame;
	private static DecorationTileCake[] objListEditor;

	/// <summary>
	/// Only candles use this timer. It advances by the scaled frame step, and each time it becomes
	/// ready it is reset and one particle is launched.
	/// </summary>
	DelayTimer candleTimer = new DelayTimer(60);

	public DecorationTileCake ()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 20;
		hitHeightHalf = 20;

		worldType = 3;
		// Decorations start with collision turned off.
		CollOn (false);

		animUpMax = ANIMS_MAX;
	}

	public override void SetState (int newState)
	{
		currentState = newState;
		currentStateTime = 0;
	}

	/// <summary>
	/// The sprite set and the pools are created only once, so repeated calls are cheap apart from
	/// the reset loops at the end. Those loops run on every call and mark all 1000 instances
	/// deleted.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null) {
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",ANIMS_MAX, 32, 32);
			
			// With size 32, the pixel offsets below work out as follows: for example, 8*size is
			// 256 and 29*size is 928.
			int size = 32;
			int animSpeed = 32;

			// The flowers sit at cells 16 and 17 of row 1.
			int i = 16;
			int yTexStart = 32;
			spriteAnimSet.InitAnimData(ANIMS_FLOWER1, true, animSpeed, animSpeed, new Point(i, 1), 1);
			i++;
			spriteAnimSet.InitAnimData(ANIMS_FLOWER2, true, animSpeed, animSpeed, new Point(i, 1), 1);
			i++;
			
			int tileWidth = 96;
			int tileHeight = 144;
			// The king throne is a single 96 by 144 frame. Launch widens its cell to 256 by 256.
			spriteAnimSet.InitAnimData(ANIMS_KING_THRONE, true, new Point(5*size, 877), 1, tileWidth, tileHeight);

			tileWidth = size*3;
			tileHeight = size*3;
			spriteAnimSet.InitAnimData(ANIMS_SMALL_THRONE, true, new Point(8*size, 29*size), 1, tileWidth, tileHeight);
			
			tileWidth = 16;
			// The candle height reuses yTexStart (32). Each candle is therefore 16 wide and 32
			// high, and the second speed argument is 64. The two candles sit in adjacent cells 60
			// and 61 of row 1.
			tileHeight = yTexStart;
			spriteAnimSet.InitAnimData(ANIMS_CANDLE1, true, animSpeed, tileHeight*2, tileWidth, tileHeight, new Point(60, 1), 1);
			spriteAnimSet.InitAnimData(ANIMS_CANDLE2, true, animSpeed, tileHeight*2, tileWidth, tileHeight, new Point(61, 1), 1);
			
			tileWidth = size*2;
			tileHeight = size*2;
			spriteAnimSet.InitAnimData(ANIMS_CHAIR1, true, new Point(2*size, 32*size), 1, tileWidth, tileHeight);
			
			tileWidth = size*2;
			tileHeight = size*2;
			spriteAnimSet.InitAnimData(ANIMS_CHAIR2, true, new Point(4*size, 32*size), 1, tileWidth, tileHeight);
			
			tileWidth = size;
			tileHeight = size*2;
			spriteAnimSet.InitAnimData(ANIMS_TABLE1, true, new Point(6*size, 32*size), 1, tileWidth, tileHeight);
			
			tileWidth = size;
			tileHeight = size*2;
			spriteAnimSet.InitAnimData(ANIMS_TABLE2, true, new Point(7*size, 32*size), 1, tileWidth, tileHeight);
			
			tileWidth = size*2;
			tileHeight = size*2;
			spriteAnimSet.InitAnimData(ANIMS_TABLE3, true, new Point(8*size, 32*size), 1, tileWidth, tileHeight);

			tileWidth = size;
			tileHeight = size;
			spriteAnimSet.InitAnimData(ANIMS_SCONCE1, true, new Point(10*size, 32*size), 1, tileWidth, tileHeight);

			tileWidth = size*2;
			tileHeight = size;
			spriteAnimSet.InitAnimData(ANIMS_BLINDS1, true, new Point(5*size, 34*size), 1, tileWidth, tileHeight);

			tileWidth = (size*2);
			tileHeight = (size*4);
			spriteAnimSet.InitAnimData(ANIMS_STATUE1, true, new Point(0*size, 36*size), 1, tileWidth, tileHeight);

			tileWidth = (size*2);
			tileHeight = size*2;
			spriteAnimSet.InitAnimData(ANIMS_TABLE4, true, new Point(2*size, 36*size), 1, tileWidth, tileHeight);

			tileWidth = (size*2);
			tileHeight = size*2;
			spriteAnimSet.InitAnimData(ANIMS_SCONCE2, true, new Point(7*size, 34*size), 1, tileWidth, tileHeight);

			tileWidth = (144);
			tileHeight = (80);
			spriteAnimSet.InitAnimData(ANIMS_DEAN_TABLE, true, new Point(2*size, 38*size), 1, tileWidth, tileHeight);

			tileWidth = (48);
			tileHeight = (32);
			spriteAnimSet.InitAnimData(ANIMS_PEARLS_BAD1, true, new Point(0, 1296), 1, tileWidth, tileHeight);

			tileWidth = (48);
			tileHeight = (32);
			spriteAnimSet.InitAnimData(ANIMS_PEARLS_BAD2, true, new Point(48, 1296), 1, tileWidth, tileHeight);

			tileWidth = (9*16);
			tileHeight = (32*2);
			// The angry piece has two frames of 144 by 64 (9*16 and 32*2). This matches the cell
			// size that Launch sets for it.
			spriteAnimSet.InitAnimData(ANIMS_DEAN_ANGRY, true, new Point(880, 1888), 2, tileWidth, tileHeight);
		}

		// Each pooled instance gets LoadContent once here, so a fresh instance starts at (600,
		// 600) with scale 2 and a centred origin.
		if (objListGame == null) {
			//need kqDeleted to be default true
			objListGame = new DecorationTileCake [objMax];
			for (int i = 0; i < objListGame.Length; i++) {
				objListGame[i] = new DecorationTileCake ();
				objListGame[i].LoadContent ();
			}
			
			objListEditor = new DecorationTileCake[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new DecorationTileCake();
				objListEditor[i].LoadContent();
			}
		}
		
		// Marking every instance deleted leaves both pools entirely free. After this, objList is
		// left pointing at the editor pool, but LaunchObj reselects it on every call.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			objList[i].SetDeleted();
		}
		
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++) {
			objList[i].SetDeleted();
		}
	}
	
	public override void LoadContent ()
	{
		pos.x = 600;
		pos.y = 600;
		scale.set(2);
		
		origin.set(0.5f);
	}

	/// <summary>
	/// This is a first-fit search. It uses the editor pool while the editor is active and the game
	/// pool otherwise. A deleted instance that the level refuses (a negative result) is skipped,
	/// and the search moves to the next one. The method returns null when no deleted instance is
	/// accepted.
	/// </summary>
	public static DecorationTileCake LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted () && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0) {
				objList[i].Launch (spawnPos, newShapeType);
				return objList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// The level-loading path always uses the game pool. LoadLevelData fills pos and loadAnimIndex,
	/// and Launch then takes its position and shape from those fields, so the read must come first.
	/// </summary>
	public static DecorationTileCake LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted () && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0) {
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch (objList[i].pos, objList[i].loadAnimIndex);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 spawnPos, int newShapeType)
	{
		// Spawn runs before the position is set. The shape index must be below ANIMS_MAX, because
		// it selects the animation from the shared set.
		Spawn ();
		pos.set (spawnPos);
		
		shapeType = newShapeType;

		currentAnimation = NewAnimationFull(spriteAnimSet, shapeType, animTimePerFrame, playSpeed);

		// Shapes that are not listed keep the 32 by 32 cell and centred origin from the
		// constructor and LoadContent. A reused pooled piece is reset to those values first, so
		// sizes set here for one shape do not carry over to another shape. The scale is left to
		// the level file or LoadContent.
		cellWidth = 32;
		cellHeight = 32;
		origin.set(0.5f);
		switch (shapeType) {
		case ANIMS_KING_THRONE:
			origin.set(0.5f, 0.8f);
			cellWidth = 256;
			cellHeight = 256;
			break;
		case ANIMS_CANDLE1:
		case ANIMS_CANDLE2:
			origin.set(0.5f, 0.75f);
			break;
		case ANIMS_DEAN_TABLE:
			cellWidth = 256;
			cellHeight = 256;
			scale.set(3);
			origin.set(0.5f, 0.2f);
			break;
		case ANIMS_PEARLS_BAD1:
			cellWidth = 48;
			cellHeight = 32;
			break;
		case ANIMS_PEARLS_BAD2:
			cellWidth = 48;
			cellHeight = 32;
			break;
		case ANIMS_DEAN_ANGRY:
			cellWidth = 144;
			cellHeight = 64;
			// This starts the angry piece's two-frame animation at speed 1. Update advances it on
			// every frame.
			PlayAnim (ANIMS_DEAN_ANGRY, 1f);
			break;
		}
	}

	public override void Update (FrameTime frameTime)
	{
		// The step is scaled by lm. Only the candle timer uses it.
		float step = frameTime.GetStep () * lm;

		switch (shapeType) {
		case ANIMS_DEAN_ANGRY:
			currentAnimation.Update(frameTime);
			break;

		case ANIMS_CANDLE1:
		case ANIMS_CANDLE2:
			// The timer advances only while the candle is on screen and no menu is open, so it
			// pauses otherwise.
			if (this.OnScreen() && !MidGame.staticMidGame.inMenus()) {
				candleTimer.update (step);
				if (candleTimer.isReady ()) {
					candleTimer.reset ();
					// The pack is a single shared instance. Clearing it first stops values left by
					// another emitter from leaking into this particle.
					FxInfoPack fi = FxInfoPack.staticPack;
					fi.Clear ();
					// The particle starts 48 units above the candle (pos.y minus 48), spread up to
					// 5 on each axis.
					PigGameObj.scrapVec1.set (this.pos);
					PigGameObj.scrapVec1.y -= 48;
					fi.startPos.set (PigGameObj.scrapVec1);
					fi.spawnRangeX = 5;
					fi.spawnRangeY = 5;
					fi.speedAdd = 0.05f;
					fi.speedMin = 0.05f;
					// The particle launches at -90 degrees, give or take 5, and shrinks from scale
					// 1.6 to 0.5 while playing looping animation 21.
					fi.velLaunchAngle = -90;
					fi.launchAngleRange = 5;
					fi.newIdleAnimIndex = 21;
					fi.newLoopingAnim = true;
					fi.spinSpeedAdd = 0;
					fi.startScale = 1.6f;
					fi.endScale = 0.5f;
					fi.newOwner = this;

					
					// This reads the pack filled above and launches one particle for each timer
					// period.
					FxChunksGeneral.LaunchGroupSpread(1);
				}
			}
			break;
		}

	}
}
