/*
 * Places pooled sushi-boat crossbeam decorations in two shapes, horizontal and vertical.
 * StaticLoad must run first: it builds the two-animation sprite set once, creates a 500-instance
 * game pool and editor pool once, and marks every instance deleted on every call. LaunchObj gives
 * the first deleted instance that the level accepts through GetNewDecorObj to Launch, which sets
 * its position and animation. Draw renders it through the camera.
 */
using System.IO;

public sealed class DecorationTileSushiBoat : DecorationTile
{
	private static SpriteAnimationSet spriteAnimSet;
	
	public const int ANIMS_CROSSBEAM_HORIZ=0;
	public const int ANIMS_CROSSBEAM_VERT=1;
	public const int ANIMS_MAX=2;
	
	private int shapeType;
	
	public float playSpeed = 1.0f;
	
	public const int objMax = 500;
	private static DecorationTileSushiBoat[] objList;
	private static DecorationTileSushiBoat[] objListGame;
	private static DecorationTileSushiBoat[] objListEditor;

	public DecorationTileSushiBoat ()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 20;
		hitHeightHalf = 20;

		worldType = 4;
		CollOn (false);
	}

	public override void SetState (int newState)
	{
		currentState = newState;
		currentStateTime = 0;
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null) {
			// The set is sized with the literal 2, which equals ANIMS_MAX.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",2, 32, 32);
			
			int size = 32;
			int sizeScale = 32;
			
			// The beams start at pixel (928, 192), which is 29*32 by 6*32.
			int xTexStart = 29*size;
			int yTexStart = 6*size;

			//sushi boat crossbeam horizontal
			int tileWidth = sizeScale*2;
			// Both beams are 64 by 16 (sizeScale*2 by sizeScale/2).
			int tileHeight = sizeScale/2;			
			// The horizontal beam is read half a cell lower, at y = 192 + 16 = 208, while the
			// vertical beam is read at 192.
			spriteAnimSet.InitAnimData(ANIMS_CROSSBEAM_HORIZ, true, new Point(xTexStart, yTexStart+size/2), 1, tileWidth, tileHeight);
	
			//sushi boat crossbeam vert
			tileWidth = sizeScale*2;
			tileHeight = sizeScale/2;			
			spriteAnimSet.InitAnimData(ANIMS_CROSSBEAM_VERT, true, new Point(xTexStart, yTexStart), 1, tileWidth, tileHeight);
		}

		if (objListGame == null) {
			//need kqDeleted to be default true
			objListGame = new DecorationTileSushiBoat [objMax];
			for (int i = 0; i < objListGame.Length; i++) {
				objListGame[i] = new DecorationTileSushiBoat ();
				objListGame[i].LoadContent ();
			}
			
			objListEditor = new DecorationTileSushiBoat[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new DecorationTileSushiBoat();
				objListEditor[i].LoadContent();
			}
		}
		
		// Every pooled instance is freed each time StaticLoad runs.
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
	/// This is a first-fit search in the editor or game pool. It skips deleted instances that the
	/// level refuses and returns null when none is accepted.
	/// </summary>
	public static DecorationTileSushiBoat LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted () && MidGame.CurrentLevel().GetNewDecorObj(objList[i]) >= 0) {
				objList[i].Launch (spawnPos, newShapeType);
				return objList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Level loading always uses the game pool. LoadLevelData must supply pos and loadAnimIndex
	/// before Launch reads them.
	/// </summary>
	public static DecorationTileSushiBoat LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted () && MidGame.CurrentLevel().GetNewDecorObj(objList[i]) >= 0) {
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch (objList[i].pos, objList[i].loadAnimIndex);
				return objList[i];
			}
		}
		return null;
	}
	
	public void Launch(Vec2 spawnPos, int newShapeType)
	{
		Spawn ();
		pos.set (spawnPos);
		
		shapeType = newShapeType;
		
		// The shape index must be 0 or 1, because the set holds only two animations.
		currentAnimation = NewAnimationFull(spriteAnimSet, shapeType, animTimePerFrame, playSpeed);

	}
	
	public override void Draw ()
	{
		DrawSpriteAnimationCamera (0, currentAnimation);
	}
}
