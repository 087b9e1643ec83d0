/*
 * Places pooled floor decorations in two tile shapes. StaticLoad must run before launching: it
 * builds the sprite set once, creates a 500-instance game pool and editor pool once, and marks
 * every instance deleted on every call. LaunchObj gives the first deleted instance that the level
 * accepts through GetNewFloorObj to Launch, which sets the position, the collision rectangle and
 * the animation index. DrawFirst adds the tile as a quad to a mesh.
 */
using System.IO;

public sealed class DecorationTileTubeStation : DecorationTile
{
	private static SpriteAnimationSet spriteAnimSet;
	
	public float playSpeed = 1.0f;

	public const int objMax = 500;
	private static DecorationTileTubeStation[] objList;
	private static DecorationTileTubeStation[] objListGame;
	private static DecorationTileTubeStation[] objListEditor;

	public DecorationTileTubeStation ()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 20;
		hitHeightHalf = 20;
		
		worldType = 2;
	}

	public override void SetState (int newState)
	{
		currentState = newState;
		currentStateTime = 0;
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null) {
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",21, 32, 32);

			int size = 32;
			int x = 10;
			int y = 0;
			
			// Animations 0 and 1 are adjacent 32 by 32 cells, at columns 10 and 11 of row 0.
			spriteAnimSet.InitAnimData(0, true, size, size, new Point(x, y), 1);
			x++;
			
			spriteAnimSet.InitAnimData(1, true, size, size, new Point(x, y), 1);
			x++;
		}

		if (objListGame == null) {
			//need kqDeleted to be default true
			objListGame = new DecorationTileTubeStation [objMax];
			for (int i = 0; i < objListGame.Length; i++) {
				objListGame[i] = new DecorationTileTubeStation ();
				objListGame[i].LoadContent ();
			}
			
			objListEditor = new DecorationTileTubeStation[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new DecorationTileTubeStation();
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
	/// This is a first-fit search in the editor or game pool. It returns null when no deleted
	/// instance is accepted by the level.
	/// </summary>
	public static DecorationTileTubeStation LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted () && MidGame.CurrentLevel().GetNewFloorObj(objList[i]) >= 0) {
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
	public static DecorationTileTubeStation LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted () && MidGame.CurrentLevel().GetNewFloorObj(objList[i]) >= 0) {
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
		// The collision rectangle is built around the spawn point from the half sizes of 20.
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		kq = newShapeType;
		
		currentAnimation = NewAnimationFull(spriteAnimSet, kq, animTimePerFrame, playSpeed);
	}

	public override void DrawFirst (solnoroMesh sprite)
	{
		// y is flipped against GameHeight, and the angle is passed as 360 - angle in radians. For
		// example, an angle of 90 becomes 270 degrees.
		sprite.AddQuad (currentAnimation.GetCurrentRect (), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians (360 - angle));
	}
}
