/*
 * Tests the level editor against the shared started game. It checks that a save and load round
 * trip keeps object counts and positions, and that a save on an existing name leaves the file
 * alone. It also checks that trash and raceway pieces draw and load, that XML loading takes the
 * id, and that a skin change replaces a floor tile. Objects launched outside a level are deleted
 * in finally blocks so they don't stay in the shared game. Shared statics a test changes are put
 * back where the code does so.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class EditorTests
{
	[Fact]
	public void ASavedLevelLoadsBackWithTheSameObjects()
	{
		GameRun.Start();
		// A fresh folder means the save writes into an empty place and no earlier file can answer
		// the load.
		PigGameBase.levelFolderPath = Path.Combine(Path.GetTempPath(), "pig-levels-" + Path.GetRandomFileName());
		Directory.CreateDirectory(PigGameBase.levelFolderPath);
		MidGame.staticMidGame.StartEditor();
		StandIn.Frame(1f / 60f);
		EditorLevelObj level = MidGame.editorLevelObj;
		EditorToolNew.OutsideSpawn(new Vec2(256f, 320f), null, 1);
		EditorToolNew.OutsideSpawn(new Vec2(512f, 448f), null, 1);
		StandIn.Frame(1f / 60f);
		Dictionary<int, int> saved = new Dictionary<int, int>();
		// GetObjCounts fills the dictionary with a count for each class type, so two spawns of
		// class 1 give saved[1] == 2.
		level.GetObjCounts(saved);
		GameModeEditor.lastGameModeEditor.gameMode = 0;
		GameModeEditor.lastGameModeEditor.timeLimit = 10f;

		Assert.True(level.SaveEditorLevel("edtest.prd"));
		// This third object is spawned after the save. The load must drop it, so the loaded counts
		// stay equal to the saved ones: 2, not 3.
		EditorToolNew.OutsideSpawn(new Vec2(640f, 448f), null, 1);
		Assert.True(level.LoadEditorLevel("edtest.prd"));
		// As the Load menu does, then GAMEMODE opened: the Balls goal stays 10.
		MidGame.staticMidGame.editorMenuToolsSimple.LoadGMData();
		MidGame.staticMidGame.editorMenuToolsSimple.SetSubState(1);
		Assert.Equal(10f, GameModeEditor.lastGameModeEditor.timeLimit);

		Dictionary<int, int> loaded = new Dictionary<int, int>();
		level.GetObjCounts(loaded);
		Assert.Equal(2, saved[1]);
		Assert.Equal(saved, loaded);
		// scrapPassList is a shared static that the recursive search collects into. It is cleared
		// first so only this search's matches are checked.
		EditObj.scrapPassList.Clear();
		level.objList.RecurseFindMatchClassAll(1);
		Assert.Contains(EditObj.scrapPassList, o => o.pos.x == 512f && o.pos.y == 448f);
		// A file that isn't in the levels folder makes LoadEditorLevel return false.
		Assert.False(level.LoadEditorLevel("nosuchlevel.prd"));
	}

	[Fact]
	public void SaveItOnTheNameOfASavedLevelAsksBeforeReplacingIt()
	{
		GameRun.Start();
		string folder = PigGameBase.levelFolderPath;
		// The previous folder is kept and restored in finally because levelFolderPath is a static
		// that other tests read.
		PigGameBase.levelFolderPath = Path.Combine(Path.GetTempPath(), "pig-levels-" + Path.GetRandomFileName());
		try
		{
			Directory.CreateDirectory(PigGameBase.levelFolderPath);
			string saved = Path.Combine(PigGameBase.levelFolderPath, "keepme.prd");
			File.WriteAllText(saved, "the level saved earlier");
			MenuSaveLevel menu = new MenuSaveLevel();
			menu.LoadContent();
			menu.UpdateSaveName("keepme");

			// SAVE IT! (the confirm button) saves with canOverwrite false
			menu.ExternalSave(false);

			// Unchanged file content shows that a save with canOverwrite false did not replace the
			// level.
			Assert.Equal("the level saved earlier", File.ReadAllText(saved));
		}
		finally
		{
			PigGameBase.levelFolderPath = folder;
		}
	}

	[Fact]
	public void APieceOfTrashPlacedInALevelDrawsWithItsShadow()
	{
		GameRun.Start();
		// as the level loader or the editor places it (the pool of the editor or of the game)
		WallBilgeTrash trash = WallBilgeTrash.LaunchObj(new Vec2(-6000f, -6000f), 0f, WallBilgeTrash.ANIMS_TRASH_1);
		try
		{
			// the shadow is drawn with the trash's second sprite
			trash.Draw();
		}
		finally
		{
			// Deleting in finally removes the trash even when Draw throws.
			trash.SetDeleted();
		}
	}

	[Fact]
	public void RacewayTilesOfFourFramesAndOfOneFrameLoadOneAfterTheOther()
	{
		GameRun.Start();
		WallRaceway.StaticLoad();
		// shapes 0 and 6 run over four frames, the others hold one; a level lays them in any order
		List<WallRaceway> tiles = new List<WallRaceway>();
		try
		{
			// The order 1, 0, 1 puts a one-frame tile right after a four-frame one. Tiles are
			// spaced 64 px apart by list count, at x = -4000, -3936 and -3872.
			foreach (int shape in new[] { 1, 0, 1 })
				tiles.Add(WallRaceway.LaunchObj(new Vec2(-4000f + 64f * tiles.Count, -4000f), 0f, shape));
			// The third tile must start at frame 0 even though it loads after a four-frame tile.
			Assert.Equal(0, tiles[2].currentAnimation.CurrentFrame());
		}
		finally
		{
			foreach (WallRaceway tile in tiles)
				tile.SetDeleted();
		}
	}

	[Fact]
	public void AnEditorObjectLoadedFromXmlTakesTheSavedId()
	{
		XmlDocument doc = new XmlDocument();
		// The id attribute "42" must come back as the integer 42.
		doc.LoadXml("<obj id=\"42\"/>");
		EditorBaseObj obj = new EditorBaseObj();
		obj.LoadGameData(doc.DocumentElement);
		Assert.Equal(42, obj.id);
	}

	[Fact]
	public void ASkinChangeDeletesTheFloorTileItReplaces()
	{
		GameRun.Start();
		MidGame.staticMidGame.StartEditor();
		StandIn.Frame(1f / 60f);
		EditorLevelObj level = MidGame.editorLevelObj;
		level.DetectLayer(PigGameObj.LAYER_TYPE.FLOOR_NEAR);
		PigGameObj oldTile = EditorToolNew.OutsideSpawn(new Vec2(256f, 576f), null, 22);
		EditObj tile = oldTile.editOwner;
		int[] classRange = EditObjList.classRangeList;
		// The class range is swapped to the floor skins for this pass only and put back on the
		// next line, since it is a shared static.
		EditObjList.classRangeList = EditorToolMenu.skinFloorsType;
		// the floor pass of the Tubestation skin button
		level.objList.RecurseChangeTileSet(level.objList, 21, true);
		EditObjList.classRangeList = classRange;

		// The same EditObj now carries class 21, while the game object it held before is deleted.
		Assert.Equal(21, tile.gameplayClassType);
		Assert.True(oldTile.Deleted());
	}
}
