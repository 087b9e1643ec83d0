/*
 * Wraps one placed level-editor object. Each EditObj owns a live gameplay object (gameplayRefObj),
 * which SpawnByClassType builds from an integer class code. On every Update it pushes its own
 * position, scale, angle and color onto that object, and it draws the object plus selection
 * overlays in the editor. EditObjs form a tree: nextInLine and prevInLine link siblings, and
 * childInLine and parentInLine link a node to its first child; the EditObjList root holds layer
 * objects and layers hold placed objects. The Update, Draw and position-pick walks visit children,
 * then following siblings, then the node itself, so draw order and pick priority agree. Save and
 * load write and read one text record per node in pre-order, each ending with Child and Next flags
 * that tell the loader what follows. Search results come back through the shared statics
 * scrapPassObj and scrapPassList.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using com.tG.Bout3;
using Pig;

public class EditObj : EditorBaseObj
{
	/// <summary>
	/// Turns collision on, names the object by ToString() plus whatever idLevel holds when this
	/// body runs, and clears the deleted flag. SetClassType and LoadEditorData are the places that
	/// later replace this provisional name.
	/// </summary>
	public EditObj()
	{
		this.CollOn(true);
		int levelId = this.idLevel;
		this.objName = this.ToString();
		this.objName += levelId.ToString();
		this.Deleted(false);
	}

	/// <summary>
	/// Returns the shared static array itself rather than a copy, so a caller that writes into it
	/// changes every later name lookup and every name SetClassType builds.
	/// </summary>
	public static string[] GetGCNames()
	{
		return EditObj.gcNames;
	}

	/// <summary>
	/// Uses the class code directly as the index, so it must be 0–209: gcNames has one entry per
	/// placeable code, 210 in all, matching CLASS_MAX. Any other value makes the array access throw
	/// IndexOutOfRangeException. A null slot comes back as an empty string, so callers can
	/// concatenate the result without a check.
	/// </summary>
	public static string GetGCNames(int gcIndex)
	{
		string result = EditObj.gcNames[gcIndex];
		if (result == null)
		{
			result = string.Empty;
		}
		return result;
	}

	/// <summary>
	/// Returns the shared public spawnedNames array itself; writes through the result change the
	/// static table for every caller.
	/// </summary>
	public static string[] GetSpawnedNames()
	{
		return EditObj.spawnedNames;
	}

	/// <summary>
	/// Indexes spawnedNames directly, with no offset subtracted. A caller holding an 800-range code
	/// must therefore convert it to a zero-based position first. The array has 65 entries, so valid
	/// indexes are 0–64, and a null slot is turned into an empty string.
	/// </summary>
	public static string GetSpawnedNames(int spawnedIndex)
	{
		string result = EditObj.spawnedNames[spawnedIndex];
		if (result == null)
		{
			result = string.Empty;
		}
		return result;
	}

	/// <summary>
	/// Pulls transform and tint back from a gameplay object after it has read its own data;
	/// LoadEditorData calls this right after LoadLevelData. Both pos and floatPos take srcObj.pos,
	/// so the two start equal and any floatPos read from the record header is replaced. The angle
	/// is copied as a plain value and each color channel goes through the Red/Green/Blue/Alpha
	/// accessors.
	/// </summary>
	public void CopyFromGameObj(PigGameObj srcObj)
	{
		this.pos.set(srcObj.pos);
		this.floatPos.set(srcObj.pos);
		this.angle = srcObj.angle;
		this.scale.set(srcObj.scale);
		this.Red(srcObj.Red());
		this.Green(srcObj.Green());
		this.Blue(srcObj.Blue());
		this.Alpha(srcObj.Alpha());
	}

	/// <summary>
	/// Reports which world a class code belongs to by constructing a throwaway instance of that
	/// class and asking it; nothing is launched, loaded or added to the scene. The -1 start value
	/// is never returned, because every path, default included, assigns result. Codes with no case
	/// here, such as 0 or an unlisted 800-range code, get the plain PigGameObj answer.
	/// </summary>
	public static int GetWorldTypeByClass(int classToGet)
	{
		int result = -1;
		switch (classToGet)
		{
		// Cases 1 to 209 follow the placeable *_CLASS constants declared below; each block differs
		// only in the class it constructs before calling GetWorldType.
		case 1:
		{
			WallMetal wallMetal = new WallMetal();
			result = wallMetal.GetWorldType();
			break;
		}
		case 2:
		{
			WallSpaceSpikes wallSpaceSpikes = new WallSpaceSpikes();
			result = wallSpaceSpikes.GetWorldType();
			break;
		}
		case 3:
		{
			WallScreenBlock wallScreenBlock = new WallScreenBlock();
			result = wallScreenBlock.GetWorldType();
			break;
		}
		case 4:
		{
			WallRubberBlock wallRubberBlock = new WallRubberBlock();
			result = wallRubberBlock.GetWorldType();
			break;
		}
		case 5:
		{
			WallSpaceBreakBlock wallSpaceBreakBlock = new WallSpaceBreakBlock();
			result = wallSpaceBreakBlock.GetWorldType();
			break;
		}
		case 6:
		{
			WallSyrupBlock wallSyrupBlock = new WallSyrupBlock();
			result = wallSyrupBlock.GetWorldType();
			break;
		}
		case 7:
		{
			WallDoorBlock wallDoorBlock = new WallDoorBlock();
			result = wallDoorBlock.GetWorldType();
			break;
		}
		case 8:
		{
			WallBallStopBlock wallBallStopBlock = new WallBallStopBlock();
			result = wallBallStopBlock.GetWorldType();
			break;
		}
		case 9:
		{
			WallConveyor wallConveyor = new WallConveyor();
			result = wallConveyor.GetWorldType();
			break;
		}
		case 10:
		{
			EditorPlayerStart editorPlayerStart = new EditorPlayerStart();
			result = editorPlayerStart.GetWorldType();
			break;
		}
		case 11:
		{
			BallSpawner ballSpawner = new BallSpawner();
			result = ballSpawner.GetWorldType();
			break;
		}
		case 12:
		{
			GameModeEditor gameModeEditor = new GameModeEditor();
			result = gameModeEditor.GetWorldType();
			break;
		}
		case 13:
		{
			LevelNodeEditor levelNodeEditor = new LevelNodeEditor();
			result = levelNodeEditor.GetWorldType();
			break;
		}
		case 14:
		{
			WallCake wallCake = new WallCake();
			result = wallCake.GetWorldType();
			break;
		}
		case 15:
		{
			WallMetalSmall wallMetalSmall = new WallMetalSmall();
			result = wallMetalSmall.GetWorldType();
			break;
		}
		case 16:
		{
			WallTubeStation wallTubeStation = new WallTubeStation();
			result = wallTubeStation.GetWorldType();
			break;
		}
		case 17:
		{
			WallPigStopBlock wallPigStopBlock = new WallPigStopBlock();
			result = wallPigStopBlock.GetWorldType();
			break;
		}
		case 18:
		{
			WallFogBlock wallFogBlock = new WallFogBlock();
			result = wallFogBlock.GetWorldType();
			break;
		}
		case 19:
		{
			CheckpointInLevel checkpointInLevel = new CheckpointInLevel();
			result = checkpointInLevel.GetWorldType();
			break;
		}
		case 20:
		{
			FloorTilesCake floorTilesCake = new FloorTilesCake();
			result = floorTilesCake.GetWorldType();
			break;
		}
		case 21:
		{
			FloorTilesTubeStation floorTilesTubeStation = new FloorTilesTubeStation();
			result = floorTilesTubeStation.GetWorldType();
			break;
		}
		case 22:
		{
			FloorTilesTennis floorTilesTennis = new FloorTilesTennis();
			result = floorTilesTennis.GetWorldType();
			break;
		}
		case 23:
		{
			WallBigDoorCake wallBigDoorCake = new WallBigDoorCake();
			result = wallBigDoorCake.GetWorldType();
			break;
		}
		case 24:
		{
			WorldNodeEditor worldNodeEditor = new WorldNodeEditor();
			result = worldNodeEditor.GetWorldType();
			break;
		}
		case 25:
		{
			FloorTilesShadows floorTilesShadows = new FloorTilesShadows();
			result = floorTilesShadows.GetWorldType();
			break;
		}
		case 26:
		{
			EditorCakeGuardStanding editorCakeGuardStanding = new EditorCakeGuardStanding();
			result = editorCakeGuardStanding.GetWorldType();
			break;
		}
		case 27:
		{
			DecorationTileCake decorationTileCake = new DecorationTileCake();
			result = decorationTileCake.GetWorldType();
			break;
		}
		case 28:
		{
			DecorationTileSpace decorationTileSpace = new DecorationTileSpace();
			result = decorationTileSpace.GetWorldType();
			break;
		}
		case 29:
		{
			DecorationTileTubeStation decorationTileTubeStation = new DecorationTileTubeStation();
			result = decorationTileTubeStation.GetWorldType();
			break;
		}
		case 30:
		{
			CakeKingLounging cakeKingLounging = new CakeKingLounging();
			result = cakeKingLounging.GetWorldType();
			break;
		}
		case 31:
		{
			WallOutsideLevelBlock wallOutsideLevelBlock = new WallOutsideLevelBlock();
			result = wallOutsideLevelBlock.GetWorldType();
			break;
		}
		case 32:
		{
			AshleyFloating ashleyFloating = new AshleyFloating();
			result = ashleyFloating.GetWorldType();
			break;
		}
		case 33:
		{
			WorldNodeWarp worldNodeWarp = new WorldNodeWarp();
			result = worldNodeWarp.GetWorldType();
			break;
		}
		case 34:
		{
			PowerupSpawner powerupSpawner = new PowerupSpawner();
			result = powerupSpawner.GetWorldType();
			break;
		}
		case 35:
		{
			PillBugMegaWheel pillBugMegaWheel = new PillBugMegaWheel();
			result = pillBugMegaWheel.GetWorldType();
			break;
		}
		case 36:
		{
			WallTutorialMessage wallTutorialMessage = new WallTutorialMessage();
			result = wallTutorialMessage.GetWorldType();
			break;
		}
		case 37:
		{
			PillBugDriller pillBugDriller = new PillBugDriller();
			result = pillBugDriller.GetWorldType();
			break;
		}
		case 38:
		{
			WallSushi wallSushi = new WallSushi();
			result = wallSushi.GetWorldType();
			break;
		}
		case 39:
		{
			WallSushiBoat wallSushiBoat = new WallSushiBoat();
			result = wallSushiBoat.GetWorldType();
			break;
		}
		case 40:
		{
			DecorationTileSushiBoat decorationTileSushiBoat = new DecorationTileSushiBoat();
			result = decorationTileSushiBoat.GetWorldType();
			break;
		}
		case 41:
		{
			FloorTilesSushi floorTilesSushi = new FloorTilesSushi();
			result = floorTilesSushi.GetWorldType();
			break;
		}
		case 42:
		{
			WallSushiGrass wallSushiGrass = new WallSushiGrass();
			result = wallSushiGrass.GetWorldType();
			break;
		}
		case 43:
		{
			BallSpitter ballSpitter = new BallSpitter();
			result = ballSpitter.GetWorldType();
			break;
		}
		case 44:
		{
			EightBallSpitter eightBallSpitter = new EightBallSpitter();
			result = eightBallSpitter.GetWorldType();
			break;
		}
		case 45:
		{
			EightBallHole eightBallHole = new EightBallHole();
			result = eightBallHole.GetWorldType();
			break;
		}
		case 46:
		{
			SandwichPartSpitter sandwichPartSpitter = new SandwichPartSpitter();
			result = sandwichPartSpitter.GetWorldType();
			break;
		}
		case 47:
		{
			SandwichPlate sandwichPlate = new SandwichPlate();
			result = sandwichPlate.GetWorldType();
			break;
		}
		case 48:
		{
			BirdEggSpitter birdEggSpitter = new BirdEggSpitter();
			result = birdEggSpitter.GetWorldType();
			break;
		}
		case 49:
		{
			BirdNest birdNest = new BirdNest();
			result = birdNest.GetWorldType();
			break;
		}
		case 50:
		{
			WallLuckyCatBreak wallLuckyCatBreak = new WallLuckyCatBreak();
			result = wallLuckyCatBreak.GetWorldType();
			break;
		}
		case 51:
		{
			DecorationSushiLight decorationSushiLight = new DecorationSushiLight();
			result = decorationSushiLight.GetWorldType();
			break;
		}
		case 52:
		{
			WallPoolTable wallPoolTable = new WallPoolTable();
			result = wallPoolTable.GetWorldType();
			break;
		}
		case 53:
		{
			FloorTilesPoolTable floorTilesPoolTable = new FloorTilesPoolTable();
			result = floorTilesPoolTable.GetWorldType();
			break;
		}
		case 54:
		{
			DecorationBeer decorationBeer = new DecorationBeer();
			result = decorationBeer.GetWorldType();
			break;
		}
		case 55:
		{
			DeanNPC deanNPC = new DeanNPC();
			result = deanNPC.GetWorldType();
			break;
		}
		case 56:
		{
			PillBugStandingOnly pillBugStandingOnly = new PillBugStandingOnly();
			result = pillBugStandingOnly.GetWorldType();
			break;
		}
		case 57:
		{
			WallButaneTorch wallButaneTorch = new WallButaneTorch();
			result = wallButaneTorch.GetWorldType();
			break;
		}
		case 58:
		{
			WallPolarityCatBreak wallPolarityCatBreak = new WallPolarityCatBreak();
			result = wallPolarityCatBreak.GetWorldType();
			break;
		}
		case 59:
		{
			PillBugSushiChef pillBugSushiChef = new PillBugSushiChef();
			result = pillBugSushiChef.GetWorldType();
			break;
		}
		case 60:
		{
			WallWasabiBlock wallWasabiBlock = new WallWasabiBlock();
			result = wallWasabiBlock.GetWorldType();
			break;
		}
		case 61:
		{
			WallPlayingCardBlock wallPlayingCardBlock = new WallPlayingCardBlock();
			result = wallPlayingCardBlock.GetWorldType();
			break;
		}
		case 62:
		{
			WallCueBlock wallCueBlock = new WallCueBlock();
			result = wallCueBlock.GetWorldType();
			break;
		}
		case 63:
		{
			TrashCanBlock trashCanBlock = new TrashCanBlock();
			result = trashCanBlock.GetWorldType();
			break;
		}
		case 64:
		{
			WallSteinBlock wallSteinBlock = new WallSteinBlock();
			result = wallSteinBlock.GetWorldType();
			break;
		}
		case 65:
		{
			PillBugDartThrower pillBugDartThrower = new PillBugDartThrower();
			result = pillBugDartThrower.GetWorldType();
			break;
		}
		case 66:
		{
			DisguiseSpawner disguiseSpawner = new DisguiseSpawner();
			result = disguiseSpawner.GetWorldType();
			break;
		}
		case 67:
		{
			WallDartBoard wallDartBoard = new WallDartBoard();
			result = wallDartBoard.GetWorldType();
			break;
		}
		case 68:
		{
			WallUnlockTube wallUnlockTube = new WallUnlockTube();
			result = wallUnlockTube.GetWorldType();
			break;
		}
		case 69:
		{
			UnlockTubeDoor unlockTubeDoor = new UnlockTubeDoor();
			result = unlockTubeDoor.GetWorldType();
			break;
		}
		case 70:
		{
			FloorTilesUnlockTube floorTilesUnlockTube = new FloorTilesUnlockTube();
			result = floorTilesUnlockTube.GetWorldType();
			break;
		}
		case 71:
		{
			UnlockMoverGroup unlockMoverGroup = new UnlockMoverGroup();
			result = unlockMoverGroup.GetWorldType();
			break;
		}
		case 72:
		{
			UnlockMoverDoor unlockMoverDoor = new UnlockMoverDoor();
			result = unlockMoverDoor.GetWorldType();
			break;
		}
		case 73:
		{
			CheatBauble cheatBauble = new CheatBauble();
			result = cheatBauble.GetWorldType();
			break;
		}
		case 74:
		{
			WallFan wallFan = new WallFan();
			result = wallFan.GetWorldType();
			break;
		}
		case 75:
		{
			WallKitchen wallKitchen = new WallKitchen();
			result = wallKitchen.GetWorldType();
			break;
		}
		case 76:
		{
			FloorTilesKitchen floorTilesKitchen = new FloorTilesKitchen();
			result = floorTilesKitchen.GetWorldType();
			break;
		}
		case 77:
		{
			WallFryingPan wallFryingPan = new WallFryingPan();
			result = wallFryingPan.GetWorldType();
			break;
		}
		case 78:
		{
			WallJello wallJello = new WallJello();
			result = wallJello.GetWorldType();
			break;
		}
		case 79:
		{
			PillBugVacuum pillBugVacuum = new PillBugVacuum();
			result = pillBugVacuum.GetWorldType();
			break;
		}
		case 80:
		{
			DecorationBig decorationBig = new DecorationBig();
			result = decorationBig.GetWorldType();
			break;
		}
		case 81:
		{
			PillBugPieThrower pillBugPieThrower = new PillBugPieThrower();
			result = pillBugPieThrower.GetWorldType();
			break;
		}
		case 82:
		{
			PillBugOnFoot pillBugOnFoot = new PillBugOnFoot();
			result = pillBugOnFoot.GetWorldType();
			break;
		}
		case 83:
		{
			OctopusBoss octopusBoss = new OctopusBoss();
			result = octopusBoss.GetWorldType();
			break;
		}
		case 84:
		{
			OctopusBossArm octopusBossArm = new OctopusBossArm();
			result = octopusBossArm.GetWorldType();
			break;
		}
		case 85:
		{
			WallDoubleDoorBlock wallDoubleDoorBlock = new WallDoubleDoorBlock();
			result = wallDoubleDoorBlock.GetWorldType();
			break;
		}
		case 86:
		{
			BarfFountainBlock barfFountainBlock = new BarfFountainBlock();
			result = barfFountainBlock.GetWorldType();
			break;
		}
		case 87:
		{
			ShrimpNPC shrimpNPC = new ShrimpNPC();
			result = shrimpNPC.GetWorldType();
			break;
		}
		case 88:
		{
			WorldBillboard worldBillboard = new WorldBillboard();
			result = worldBillboard.GetWorldType();
			break;
		}
		case 89:
		{
			WallSpaceBigBlock wallSpaceBigBlock = new WallSpaceBigBlock();
			result = wallSpaceBigBlock.GetWorldType();
			break;
		}
		case 90:
		{
			WallSpeedStop wallSpeedStop = new WallSpeedStop();
			result = wallSpeedStop.GetWorldType();
			break;
		}
		case 91:
		{
			MobPinataObj mobPinataObj = new MobPinataObj();
			result = mobPinataObj.GetWorldType();
			break;
		}
		case 92:
		{
			TempuraShrimp tempuraShrimp = new TempuraShrimp();
			result = tempuraShrimp.GetWorldType();
			break;
		}
		case 93:
		{
			WallOilPuddle wallOilPuddle = new WallOilPuddle();
			result = wallOilPuddle.GetWorldType();
			break;
		}
		case 94:
		{
			PillBugBallerina pillBugBallerina = new PillBugBallerina();
			result = pillBugBallerina.GetWorldType();
			break;
		}
		case 95:
		{
			SrirachaBottle srirachaBottle = new SrirachaBottle();
			result = srirachaBottle.GetWorldType();
			break;
		}
		case 96:
		{
			WallBarfGoblin wallBarfGoblin = new WallBarfGoblin();
			result = wallBarfGoblin.GetWorldType();
			break;
		}
		case 98:
		{
			CakeQuestObjSpawner cakeQuestObjSpawner = new CakeQuestObjSpawner();
			result = cakeQuestObjSpawner.GetWorldType();
			break;
		}
		case 99:
		{
			PillBugCoffee pillBugCoffee = new PillBugCoffee();
			result = pillBugCoffee.GetWorldType();
			break;
		}
		case 100:
		{
			IceCubeObj iceCubeObj = new IceCubeObj();
			result = iceCubeObj.GetWorldType();
			break;
		}
		case 101:
		{
			WallAsteroidTrigger wallAsteroidTrigger = new WallAsteroidTrigger();
			result = wallAsteroidTrigger.GetWorldType();
			break;
		}
		case 102:
		{
			GravityWell gravityWell = new GravityWell();
			result = gravityWell.GetWorldType();
			break;
		}
		case 103:
		{
			BeerTap beerTap = new BeerTap();
			result = beerTap.GetWorldType();
			break;
		}
		case 104:
		{
			PillBugBully pillBugBully = new PillBugBully();
			result = pillBugBully.GetWorldType();
			break;
		}
		case 105:
		{
			WallBowlingPin wallBowlingPin = new WallBowlingPin();
			result = wallBowlingPin.GetWorldType();
			break;
		}
		case 106:
		{
			TiePearlBall tiePearlBall = new TiePearlBall();
			result = tiePearlBall.GetWorldType();
			break;
		}
		case 107:
		{
			TiePearlGoal tiePearlGoal = new TiePearlGoal();
			result = tiePearlGoal.GetWorldType();
			break;
		}
		case 108:
		{
			LederhosenBoss lederhosenBoss = new LederhosenBoss();
			result = lederhosenBoss.GetWorldType();
			break;
		}
		case 109:
		{
			LederhosenBeerTap lederhosenBeerTap = new LederhosenBeerTap();
			result = lederhosenBeerTap.GetWorldType();
			break;
		}
		case 110:
		{
			PillBugCigar pillBugCigar = new PillBugCigar();
			result = pillBugCigar.GetWorldType();
			break;
		}
		case 111:
		{
			PillBugJones pillBugJones = new PillBugJones();
			result = pillBugJones.GetWorldType();
			break;
		}
		case 112:
		{
			WallStrawBlock wallStrawBlock = new WallStrawBlock();
			result = wallStrawBlock.GetWorldType();
			break;
		}
		case 113:
		{
			WallStrawSubBlock wallStrawSubBlock = new WallStrawSubBlock();
			result = wallStrawSubBlock.GetWorldType();
			break;
		}
		case 114:
		{
			FloorTilesBarf floorTilesBarf = new FloorTilesBarf();
			result = floorTilesBarf.GetWorldType();
			break;
		}
		case 115:
		{
			TrashBall trashBall = new TrashBall();
			result = trashBall.GetWorldType();
			break;
		}
		case 116:
		{
			WallFruitBlock wallFruitBlock = new WallFruitBlock();
			result = wallFruitBlock.GetWorldType();
			break;
		}
		case 117:
		{
			PillBugGlutton pillBugGlutton = new PillBugGlutton();
			result = pillBugGlutton.GetWorldType();
			break;
		}
		case 118:
		{
			MobGourmetGoblin mobGourmetGoblin = new MobGourmetGoblin();
			result = mobGourmetGoblin.GetWorldType();
			break;
		}
		case 119:
		{
			WallBreakHayBlock wallBreakHayBlock = new WallBreakHayBlock();
			result = wallBreakHayBlock.GetWorldType();
			break;
		}
		case 120:
		{
			WallBarn wallBarn = new WallBarn();
			result = wallBarn.GetWorldType();
			break;
		}
		case 121:
		{
			FloorTilesFarmGrass floorTilesFarmGrass = new FloorTilesFarmGrass();
			result = floorTilesFarmGrass.GetWorldType();
			break;
		}
		case 122:
		{
			FloorTilesFarm floorTilesFarm = new FloorTilesFarm();
			result = floorTilesFarm.GetWorldType();
			break;
		}
		case 123:
		{
			WallSpikeConverter wallSpikeConverter = new WallSpikeConverter();
			result = wallSpikeConverter.GetWorldType();
			break;
		}
		case 124:
		{
			WallWheat wallWheat = new WallWheat();
			result = wallWheat.GetWorldType();
			break;
		}
		case 125:
		{
			WheatCutter wheatCutter = new WheatCutter();
			result = wheatCutter.GetWorldType();
			break;
		}
		case 126:
		{
			WallBrambles wallBrambles = new WallBrambles();
			result = wallBrambles.GetWorldType();
			break;
		}
		case 127:
		{
			WallAsteroidCrosshairs wallAsteroidCrosshairs = new WallAsteroidCrosshairs();
			result = wallAsteroidCrosshairs.GetWorldType();
			break;
		}
		case 128:
		{
			FloorGopherHole floorGopherHole = new FloorGopherHole();
			result = floorGopherHole.GetWorldType();
			break;
		}
		case 129:
		{
			MobGopherObj mobGopherObj = new MobGopherObj();
			result = mobGopherObj.GetWorldType();
			break;
		}
		case 130:
		{
			WallGhostBlock wallGhostBlock = new WallGhostBlock();
			result = wallGhostBlock.GetWorldType();
			break;
		}
		case 131:
		{
			WallSquashBlock wallSquashBlock = new WallSquashBlock();
			result = wallSquashBlock.GetWorldType();
			break;
		}
		case 132:
		{
			WallSquashSource wallSquashSource = new WallSquashSource();
			result = wallSquashSource.GetWorldType();
			break;
		}
		case 133:
		{
			DecorationSquashLeaves decorationSquashLeaves = new DecorationSquashLeaves();
			result = decorationSquashLeaves.GetWorldType();
			break;
		}
		case 134:
		{
			FloorTilesBarn floorTilesBarn = new FloorTilesBarn();
			result = floorTilesBarn.GetWorldType();
			break;
		}
		case 135:
		{
			WallFenceBlock wallFenceBlock = new WallFenceBlock();
			result = wallFenceBlock.GetWorldType();
			break;
		}
		case 136:
		{
			ChargingBull chargingBull = new ChargingBull();
			result = chargingBull.GetWorldType();
			break;
		}
		case 137:
		{
			MobSpaceGoat mobSpaceGoat = new MobSpaceGoat();
			result = mobSpaceGoat.GetWorldType();
			break;
		}
		case 138:
		{
			ChargingBullNest chargingBullNest = new ChargingBullNest();
			result = chargingBullNest.GetWorldType();
			break;
		}
		case 139:
		{
			PillBugTractor pillBugTractor = new PillBugTractor();
			result = pillBugTractor.GetWorldType();
			break;
		}
		case 140:
		{
			WallTurnBlocks wallTurnBlocks = new WallTurnBlocks();
			result = wallTurnBlocks.GetWorldType();
			break;
		}
		case 141:
		{
			WallBallTree wallBallTree = new WallBallTree();
			result = wallBallTree.GetWorldType();
			break;
		}
		case 142:
		{
			BalloonBall balloonBall = new BalloonBall();
			result = balloonBall.GetWorldType();
			break;
		}
		case 143:
		{
			PillBugGhost pillBugGhost = new PillBugGhost();
			result = pillBugGhost.GetWorldType();
			break;
		}
		case 144:
		{
			TrashSpitter trashSpitter = new TrashSpitter();
			result = trashSpitter.GetWorldType();
			break;
		}
		case 145:
		{
			WallKitchenTile wallKitchenTile = new WallKitchenTile();
			result = wallKitchenTile.GetWorldType();
			break;
		}
		case 146:
		{
			WallOneWaySpike wallOneWaySpike = new WallOneWaySpike();
			result = wallOneWaySpike.GetWorldType();
			break;
		}
		case 147:
		{
			WallToiletObj wallToiletObj = new WallToiletObj();
			result = wallToiletObj.GetWorldType();
			break;
		}
		case 148:
		{
			WallBallFlinger wallBallFlinger = new WallBallFlinger();
			result = wallBallFlinger.GetWorldType();
			break;
		}
		case 149:
		{
			WallRaceway wallRaceway = new WallRaceway();
			result = wallRaceway.GetWorldType();
			break;
		}
		case 150:
		{
			FloorTilesRaceway floorTilesRaceway = new FloorTilesRaceway();
			result = floorTilesRaceway.GetWorldType();
			break;
		}
		case 151:
		{
			InterLevelWarp interLevelWarp = new InterLevelWarp();
			result = interLevelWarp.GetWorldType();
			break;
		}
		case 152:
		{
			WallSuctionMagnifier wallSuctionMagnifier = new WallSuctionMagnifier();
			result = wallSuctionMagnifier.GetWorldType();
			break;
		}
		case 153:
		{
			WallButtonPrompts wallButtonPrompts = new WallButtonPrompts();
			result = wallButtonPrompts.GetWorldType();
			break;
		}
		case 154:
		{
			WallInfoSign wallInfoSign = new WallInfoSign();
			result = wallInfoSign.GetWorldType();
			break;
		}
		case 155:
		{
			CeilingMetal ceilingMetal = new CeilingMetal();
			result = ceilingMetal.GetWorldType();
			break;
		}
		case 156:
		{
			PillBugTennis pillBugTennis = new PillBugTennis();
			result = pillBugTennis.GetWorldType();
			break;
		}
		case 157:
		{
			WallBleacher wallBleacher = new WallBleacher();
			result = wallBleacher.GetWorldType();
			break;
		}
		case 158:
		{
			ShowerFountainBlock showerFountainBlock = new ShowerFountainBlock();
			result = showerFountainBlock.GetWorldType();
			break;
		}
		case 159:
		{
			CentiBoss centiBoss = new CentiBoss();
			result = centiBoss.GetWorldType();
			break;
		}
		case 160:
		{
			CentiWorm centiWorm = new CentiWorm();
			result = centiWorm.GetWorldType();
			break;
		}
		case 161:
		{
			PillBugPCGhost pillBugPCGhost = new PillBugPCGhost();
			result = pillBugPCGhost.GetWorldType();
			break;
		}
		case 162:
		{
			CatScorpBoss catScorpBoss = new CatScorpBoss();
			result = catScorpBoss.GetWorldType();
			break;
		}
		case 163:
		{
			WallBubbleBlock wallBubbleBlock = new WallBubbleBlock();
			result = wallBubbleBlock.GetWorldType();
			break;
		}
		case 164:
		{
			WallWaterGeyser wallWaterGeyser = new WallWaterGeyser();
			result = wallWaterGeyser.GetWorldType();
			break;
		}
		case 165:
		{
			WallPathNode wallPathNode = new WallPathNode();
			result = wallPathNode.GetWorldType();
			break;
		}
		case 166:
		{
			SushiPlate sushiPlate = new SushiPlate();
			result = sushiPlate.GetWorldType();
			break;
		}
		case 167:
		{
			SushiPlateSpitter sushiPlateSpitter = new SushiPlateSpitter();
			result = sushiPlateSpitter.GetWorldType();
			break;
		}
		case 168:
		{
			PillBugDemonMask pillBugDemonMask = new PillBugDemonMask();
			result = pillBugDemonMask.GetWorldType();
			break;
		}
		case 169:
		{
			PillBugSushiPrepper pillBugSushiPrepper = new PillBugSushiPrepper();
			result = pillBugSushiPrepper.GetWorldType();
			break;
		}
		case 170:
		{
			WallSushiGrassCorner wallSushiGrassCorner = new WallSushiGrassCorner();
			result = wallSushiGrassCorner.GetWorldType();
			break;
		}
		case 171:
		{
			FloorColorChange floorColorChange = new FloorColorChange();
			result = floorColorChange.GetWorldType();
			break;
		}
		case 172:
		{
			WallColorDoor wallColorDoor = new WallColorDoor();
			result = wallColorDoor.GetWorldType();
			break;
		}
		case 173:
		{
			ElectricEel electricEel = new ElectricEel();
			result = electricEel.GetWorldType();
			break;
		}
		case 174:
		{
			PillBugDiner pillBugDiner = new PillBugDiner();
			result = pillBugDiner.GetWorldType();
			break;
		}
		case 175:
		{
			WallPearlMine wallPearlMine = new WallPearlMine();
			result = wallPearlMine.GetWorldType();
			break;
		}
		case 176:
		{
			WallBilgeYard wallBilgeYard = new WallBilgeYard();
			result = wallBilgeYard.GetWorldType();
			break;
		}
		case 177:
		{
			FloorTilesPearl floorTilesPearl = new FloorTilesPearl();
			result = floorTilesPearl.GetWorldType();
			break;
		}
		case 178:
		{
			FloorTilesBilge floorTilesBilge = new FloorTilesBilge();
			result = floorTilesBilge.GetWorldType();
			break;
		}
		case 179:
		{
			WallBilgeTrash wallBilgeTrash = new WallBilgeTrash();
			result = wallBilgeTrash.GetWorldType();
			break;
		}
		case 180:
		{
			WallTimedRaceNode wallTimedRaceNode = new WallTimedRaceNode();
			result = wallTimedRaceNode.GetWorldType();
			break;
		}
		case 181:
		{
			BoardPuzzleEditor boardPuzzleEditor = new BoardPuzzleEditor();
			result = boardPuzzleEditor.GetWorldType();
			break;
		}
		case 182:
		{
			BoardPuzzlePieceSpawner boardPuzzlePieceSpawner = new BoardPuzzlePieceSpawner();
			result = boardPuzzlePieceSpawner.GetWorldType();
			break;
		}
		case 183:
		{
			WallPillBugPin wallPillBugPin = new WallPillBugPin();
			result = wallPillBugPin.GetWorldType();
			break;
		}
		case 184:
		{
			NachoBoss nachoBoss = new NachoBoss();
			result = nachoBoss.GetWorldType();
			break;
		}
		case 185:
		{
			FloorTilesBowling floorTilesBowling = new FloorTilesBowling();
			result = floorTilesBowling.GetWorldType();
			break;
		}
		case 186:
		{
			WallBarTop wallBarTop = new WallBarTop();
			result = wallBarTop.GetWorldType();
			break;
		}
		case 187:
		{
			WallConveyorTurn wallConveyorTurn = new WallConveyorTurn();
			result = wallConveyorTurn.GetWorldType();
			break;
		}
		case 188:
		{
			PigBossManager pigBossManager = new PigBossManager();
			result = pigBossManager.GetWorldType();
			break;
		}
		case 189:
		{
			PillBugJoystick pillBugJoystick = new PillBugJoystick();
			result = pillBugJoystick.GetWorldType();
			break;
		}
		case 190:
		{
			WallPaddle wallPaddle = new WallPaddle();
			result = wallPaddle.GetWorldType();
			break;
		}
		case 191:
		{
			PillBugRidingPaddle pillBugRidingPaddle = new PillBugRidingPaddle();
			result = pillBugRidingPaddle.GetWorldType();
			break;
		}
		case 192:
		{
			WallZapGate wallZapGate = new WallZapGate();
			result = wallZapGate.GetWorldType();
			break;
		}
		case 193:
		{
			PigBossFoodSpitter pigBossFoodSpitter = new PigBossFoodSpitter();
			result = pigBossFoodSpitter.GetWorldType();
			break;
		}
		case 194:
		{
			NPCPowerupRespawner npcpowerupRespawner = new NPCPowerupRespawner();
			result = npcpowerupRespawner.GetWorldType();
			break;
		}
		case 195:
		{
			WallHiddenNote wallHiddenNote = new WallHiddenNote();
			result = wallHiddenNote.GetWorldType();
			break;
		}
		case 196:
		{
			CoinSpawner coinSpawner = new CoinSpawner();
			result = coinSpawner.GetWorldType();
			break;
		}
		case 197:
		{
			WallJukeBox wallJukeBox = new WallJukeBox();
			result = wallJukeBox.GetWorldType();
			break;
		}
		case 198:
		{
			PillBugDancer pillBugDancer = new PillBugDancer();
			result = pillBugDancer.GetWorldType();
			break;
		}
		case 199:
		{
			Disposalligator disposalligator = new Disposalligator();
			result = disposalligator.GetWorldType();
			break;
		}
		case 200:
		{
			RoosterBossManager roosterBossManager = new RoosterBossManager();
			result = roosterBossManager.GetWorldType();
			break;
		}
		case 201:
		{
			YetiHand yetiHand = new YetiHand();
			result = yetiHand.GetWorldType();
			break;
		}
		case 202:
		{
			YetiBoss yetiBoss = new YetiBoss();
			result = yetiBoss.GetWorldType();
			break;
		}
		case 203:
		{
			FloorTilesDynamicDraw floorTilesDynamicDraw = new FloorTilesDynamicDraw();
			result = floorTilesDynamicDraw.GetWorldType();
			break;
		}
		case 204:
		{
			WallOutsideLevelBlock wallCollisionBlock = new WallOutsideLevelBlock();
			result = wallCollisionBlock.GetWorldType();
			break;
		}
		case 205:
		{
			WallLibrary wallLibrary = new WallLibrary();
			result = wallLibrary.GetWorldType();
			break;
		}
		case 206:
		{
			ParticleMakerBlock particleMakerBlock = new ParticleMakerBlock();
			result = particleMakerBlock.GetWorldType();
			break;
		}
		case 207:
		{
			SnakeHead snakeHead = new SnakeHead();
			result = snakeHead.GetWorldType();
			break;
		}
		case 209:
		{
			FloorTilesCheese floorTilesCheese = new FloorTilesCheese();
			result = floorTilesCheese.GetWorldType();
			break;
		}
		// From here the cases are spawned-object codes of 800 and up. Only the codes listed get
		// their own class's answer; the rest take the default branch.
		case 812:
		{
			WasabiBall wasabiBall = new WasabiBall();
			result = wasabiBall.GetWorldType();
			break;
		}
		case 816:
		{
			JelloBall jelloBall = new JelloBall();
			result = jelloBall.GetWorldType();
			break;
		}
		case 818:
		{
			BubbleGumBall bubbleGumBall = new BubbleGumBall();
			result = bubbleGumBall.GetWorldType();
			break;
		}
		case 819:
		{
			SodaPopBall sodaPopBall = new SodaPopBall();
			result = sodaPopBall.GetWorldType();
			break;
		}
		case 821:
		{
			BeerBall beerBall = new BeerBall();
			result = beerBall.GetWorldType();
			break;
		}
		case 822:
		{
			BowlingBall bowlingBall = new BowlingBall();
			result = bowlingBall.GetWorldType();
			break;
		}
		case 823:
		{
			BowlingPinBall bowlingPinBall = new BowlingPinBall();
			result = bowlingPinBall.GetWorldType();
			break;
		}
		case 824:
		{
			LederhosenBossPart lederhosenBossPart = new LederhosenBossPart();
			result = lederhosenBossPart.GetWorldType();
			break;
		}
		case 825:
		{
			LederhosenBeerBall lederhosenBeerBall = new LederhosenBeerBall();
			result = lederhosenBeerBall.GetWorldType();
			break;
		}
		case 826:
		{
			CigarBall cigarBall = new CigarBall();
			result = cigarBall.GetWorldType();
			break;
		}
		case 830:
		{
			CentiHead centiHead = new CentiHead();
			result = centiHead.GetWorldType();
			break;
		}
		case 831:
		{
			CentiNeck centiNeck = new CentiNeck();
			result = centiNeck.GetWorldType();
			break;
		}
		case 832:
		{
			CentiSegment centiSegment = new CentiSegment();
			result = centiSegment.GetWorldType();
			break;
		}
		case 833:
		{
			CentiTail centiTail = new CentiTail();
			result = centiTail.GetWorldType();
			break;
		}
		case 834:
		{
			CatScorpHead catScorpHead = new CatScorpHead();
			result = catScorpHead.GetWorldType();
			break;
		}
		case 835:
		{
			CatScorpBody catScorpBody = new CatScorpBody();
			result = catScorpBody.GetWorldType();
			break;
		}
		case 836:
		{
			ButtonPromptAlways buttonPromptAlways = new ButtonPromptAlways();
			result = buttonPromptAlways.GetWorldType();
			break;
		}
		case 840:
		{
			BowlingPillBugBall bowlingPillBugBall = new BowlingPillBugBall();
			result = bowlingPillBugBall.GetWorldType();
			break;
		}
		case 841:
		{
			BowlingPillBugPin bowlingPillBugPin = new BowlingPillBugPin();
			result = bowlingPillBugPin.GetWorldType();
			break;
		}
		case 842:
		{
			NachoHead nachoHead = new NachoHead();
			result = nachoHead.GetWorldType();
			break;
		}
		case 844:
		{
			NachoEye nachoEye = new NachoEye();
			result = nachoEye.GetWorldType();
			break;
		}
		case 846:
		{
			NachoCheeseBody nachoCheeseBody = new NachoCheeseBody();
			result = nachoCheeseBody.GetWorldType();
			break;
		}
		case 850:
		{
			PigBossHead pigBossHead = new PigBossHead();
			result = pigBossHead.GetWorldType();
			break;
		}
		case 851:
		{
			PigBossBody pigBossBody = new PigBossBody();
			result = pigBossBody.GetWorldType();
			break;
		}
		case 852:
		{
			FireBall fireBall = new FireBall();
			result = fireBall.GetWorldType();
			break;
		}
		case 853:
		{
			ChiliBall chiliBall = new ChiliBall();
			result = chiliBall.GetWorldType();
			break;
		}
		case 854:
		{
			CoinBall coinBall = new CoinBall();
			result = coinBall.GetWorldType();
			break;
		}
		case 855:
		{
			YetiBossUnder yetiBossUnder = new YetiBossUnder();
			result = yetiBossUnder.GetWorldType();
			break;
		}
		case 856:
		{
			WallCollisionBlockAttach wallCollisionBlockAttach = new WallCollisionBlockAttach();
			result = wallCollisionBlockAttach.GetWorldType();
			break;
		}
		case 857:
		{
			DisposalligatorMouth disposalligatorMouth = new DisposalligatorMouth();
			result = disposalligatorMouth.GetWorldType();
			break;
		}
		case 858:
		{
			RoosterBossHead roosterBossHead = new RoosterBossHead();
			result = roosterBossHead.GetWorldType();
			break;
		}
		case 859:
		{
			RoosterBossBody roosterBossBody = new RoosterBossBody();
			result = roosterBossBody.GetWorldType();
			break;
		}
		case 860:
		{
			RoosterBossTail roosterBossTail = new RoosterBossTail();
			result = roosterBossTail.GetWorldType();
			break;
		}
		case 862:
		{
			YetiArm yetiArm = new YetiArm();
			result = yetiArm.GetWorldType();
			break;
		}
		case 863:
		{
			YetiDean yetiDean = new YetiDean();
			result = yetiDean.GetWorldType();
			break;
		}
		// Unknown codes are answered by a plain PigGameObj, so the caller gets that base class's
		// world type rather than the -1 sentinel.
		default:
		{
			PigGameObj pigGameObj = new PigGameObj();
			result = pigGameObj.GetWorldType();
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Factory for the gameplay object behind a class code. Each case asks the class's static
	/// LaunchObj for an instance at pos; if one came back, it calls LoadContent and then Launch,
	/// usually with the same arguments, and returns it. A null from LaunchObj leaves result null.
	/// Unknown codes reach default, which builds a bare PigGameObj and loads content without
	/// launching, so they still return non-null. Any exception is logged with the position and
	/// code, and the method returns whatever result held, which is null because each case assigns
	/// it last.
	/// </summary>
	public static PigGameObj SpawnByClassType(Vec2 pos, int newClass)
	{
		int classType = newClass;
		PigGameObj result = null;
		try
		{
			// Placeable classes pass pos followed by class-specific extra arguments, most often 0f
			// and a small integer. Whatever a class takes, the same values go to LaunchObj and to
			// Launch unless a case notes otherwise.
			switch (classType)
			{
			case 1:
			{
				WallMetal wallMetal = WallMetal.LaunchObj(pos, 0f, 0);
				// LaunchObj may return null, in which case nothing is loaded or launched and this
				// case leaves result null. SetClassType then reports failure.
				if (wallMetal != null)
				{
					// Every case calls LoadContent before Launch, so the class's content is loaded
					// by the time Launch runs.
					wallMetal.LoadContent();
					wallMetal.Launch(pos, 0f, 0);
					// result is assigned only after both calls succeed, so an exception in
					// LoadContent or Launch leaves it null for the catch path.
					result = wallMetal;
				}
				break;
			}
			case 2:
			{
				// The trailing integer is chosen per class: 10 here, 0 for WallMetal, 7 for
				// several break blocks. It is forwarded unchanged to Launch.
				WallSpaceSpikes wallSpaceSpikes = WallSpaceSpikes.LaunchObj(pos, 0f, 10);
				if (wallSpaceSpikes != null)
				{
					wallSpaceSpikes.LoadContent();
					wallSpaceSpikes.Launch(pos, 0f, 10);
					result = wallSpaceSpikes;
				}
				break;
			}
			case 3:
			{
				WallScreenBlock wallScreenBlock = WallScreenBlock.LaunchObj(pos, 0f, 10);
				if (wallScreenBlock != null)
				{
					wallScreenBlock.LoadContent();
					wallScreenBlock.Launch(pos, 0f, 10);
					result = wallScreenBlock;
				}
				break;
			}
			case 4:
			{
				WallRubberBlock wallRubberBlock = WallRubberBlock.LaunchObj(pos, 0f, 10);
				if (wallRubberBlock != null)
				{
					wallRubberBlock.LoadContent();
					wallRubberBlock.Launch(pos, 0f, 10);
					result = wallRubberBlock;
				}
				break;
			}
			case 5:
			{
				// The break-type blocks at codes 5, 50, 58 and 64 all pass 7 as their trailing
				// integer to both calls.
				WallSpaceBreakBlock wallSpaceBreakBlock = WallSpaceBreakBlock.LaunchObj(pos, 0f, 7);
				if (wallSpaceBreakBlock != null)
				{
					wallSpaceBreakBlock.LoadContent();
					wallSpaceBreakBlock.Launch(pos, 0f, 7);
					result = wallSpaceBreakBlock;
				}
				break;
			}
			case 6:
			{
				WallSyrupBlock wallSyrupBlock = WallSyrupBlock.LaunchObj(pos, 0f, 10);
				if (wallSyrupBlock != null)
				{
					wallSyrupBlock.LoadContent();
					wallSyrupBlock.Launch(pos, 0f, 10);
					result = wallSyrupBlock;
				}
				break;
			}
			case 7:
			{
				WallDoorBlock wallDoorBlock = WallDoorBlock.LaunchObj(pos, 0f, 0);
				if (wallDoorBlock != null)
				{
					wallDoorBlock.LoadContent();
					wallDoorBlock.Launch(pos, 0f, 0);
					result = wallDoorBlock;
				}
				break;
			}
			case 8:
			{
				WallBallStopBlock wallBallStopBlock = WallBallStopBlock.LaunchObj(pos, 0f, 10);
				if (wallBallStopBlock != null)
				{
					wallBallStopBlock.LoadContent();
					wallBallStopBlock.Launch(pos, 0f, 10);
					result = wallBallStopBlock;
				}
				break;
			}
			case 9:
			{
				// Classes whose overload takes only a position and a float get pos and 0f here and
				// in Launch.
				WallConveyor wallConveyor = WallConveyor.LaunchObj(pos, 0f);
				if (wallConveyor != null)
				{
					wallConveyor.LoadContent();
					wallConveyor.Launch(pos, 0f);
					result = wallConveyor;
				}
				break;
			}
			case 10:
			{
				// EditorPlayerStart.LaunchObj takes only the position, while the Launch call that
				// follows adds a 0f argument; the two overloads differ in arity for this class.
				EditorPlayerStart editorPlayerStart = EditorPlayerStart.LaunchObj(pos);
				if (editorPlayerStart != null)
				{
					editorPlayerStart.LoadContent();
					editorPlayerStart.Launch(pos, 0f);
					result = editorPlayerStart;
				}
				break;
			}
			case 11:
			{
				BallSpawner ballSpawner = BallSpawner.LaunchObj(pos, 0f);
				if (ballSpawner != null)
				{
					ballSpawner.LoadContent();
					ballSpawner.Launch(pos, 0f);
					result = ballSpawner;
				}
				break;
			}
			case 12:
			{
				GameModeEditor gameModeEditor = GameModeEditor.LaunchObj(pos, 0f);
				if (gameModeEditor != null)
				{
					gameModeEditor.LoadContent();
					gameModeEditor.Launch(pos, 0f);
					result = gameModeEditor;
				}
				break;
			}
			case 13:
			{
				LevelNodeEditor levelNodeEditor = LevelNodeEditor.LaunchObj(pos, 0f);
				if (levelNodeEditor != null)
				{
					levelNodeEditor.LoadContent();
					levelNodeEditor.Launch(pos, 0f);
					result = levelNodeEditor;
				}
				break;
			}
			case 14:
			{
				WallCake wallCake = WallCake.LaunchObj(pos, 0f, 0);
				if (wallCake != null)
				{
					wallCake.LoadContent();
					wallCake.Launch(pos, 0f, 0);
					result = wallCake;
				}
				break;
			}
			case 15:
			{
				WallMetalSmall wallMetalSmall = WallMetalSmall.LaunchObj(pos, 0f, 0);
				if (wallMetalSmall != null)
				{
					wallMetalSmall.LoadContent();
					wallMetalSmall.Launch(pos, 0f, 0);
					result = wallMetalSmall;
				}
				break;
			}
			case 16:
			{
				WallTubeStation wallTubeStation = WallTubeStation.LaunchObj(pos, 0f, 0);
				if (wallTubeStation != null)
				{
					wallTubeStation.LoadContent();
					wallTubeStation.Launch(pos, 0f, 0);
					result = wallTubeStation;
				}
				break;
			}
			case 17:
			{
				WallPigStopBlock wallPigStopBlock = WallPigStopBlock.LaunchObj(pos, 0f, 10);
				if (wallPigStopBlock != null)
				{
					wallPigStopBlock.LoadContent();
					wallPigStopBlock.Launch(pos, 0f, 10);
					result = wallPigStopBlock;
				}
				break;
			}
			case 18:
			{
				WallFogBlock wallFogBlock = WallFogBlock.LaunchObj(pos, 0f, 10);
				if (wallFogBlock != null)
				{
					wallFogBlock.LoadContent();
					wallFogBlock.Launch(pos, 0f, 10);
					result = wallFogBlock;
				}
				break;
			}
			case 19:
			{
				CheckpointInLevel checkpointInLevel = CheckpointInLevel.LaunchObj(pos, 0f, 0);
				if (checkpointInLevel != null)
				{
					checkpointInLevel.LoadContent();
					checkpointInLevel.Launch(pos, 0f, 0);
					result = checkpointInLevel;
				}
				break;
			}
			case 20:
			{
				// Most floor-tile classes take pos and an integer 0 for both calls.
				// FloorTilesCheese, at code 209, takes pos alone.
				FloorTilesCake floorTilesCake = FloorTilesCake.LaunchObj(pos, 0);
				if (floorTilesCake != null)
				{
					floorTilesCake.LoadContent();
					floorTilesCake.Launch(pos, 0);
					result = floorTilesCake;
				}
				break;
			}
			case 21:
			{
				FloorTilesTubeStation floorTilesTubeStation = FloorTilesTubeStation.LaunchObj(pos, 0);
				if (floorTilesTubeStation != null)
				{
					floorTilesTubeStation.LoadContent();
					floorTilesTubeStation.Launch(pos, 0);
					result = floorTilesTubeStation;
				}
				break;
			}
			case 22:
			{
				FloorTilesTennis floorTilesTennis = FloorTilesTennis.LaunchObj(pos, 0);
				if (floorTilesTennis != null)
				{
					floorTilesTennis.LoadContent();
					floorTilesTennis.Launch(pos, 0);
					result = floorTilesTennis;
				}
				break;
			}
			case 23:
			{
				WallBigDoorCake wallBigDoorCake = WallBigDoorCake.LaunchObj(pos, 0f, 0);
				if (wallBigDoorCake != null)
				{
					wallBigDoorCake.LoadContent();
					wallBigDoorCake.Launch(pos, 0f, 8);
					result = wallBigDoorCake;
				}
				break;
			}
			case 24:
			{
				WorldNodeEditor worldNodeEditor = WorldNodeEditor.LaunchObj(pos, 0f);
				if (worldNodeEditor != null)
				{
					worldNodeEditor.LoadContent();
					worldNodeEditor.Launch(pos, 0f);
					result = worldNodeEditor;
				}
				break;
			}
			case 25:
			{
				FloorTilesShadows floorTilesShadows = FloorTilesShadows.LaunchObj(pos, 0);
				if (floorTilesShadows != null)
				{
					floorTilesShadows.LoadContent();
					floorTilesShadows.Launch(pos, 0);
					result = floorTilesShadows;
				}
				break;
			}
			case 26:
			{
				EditorCakeGuardStanding editorCakeGuardStanding = EditorCakeGuardStanding.LaunchObj(pos, 0f);
				if (editorCakeGuardStanding != null)
				{
					editorCakeGuardStanding.LoadContent();
					editorCakeGuardStanding.Launch(pos, 0f);
					result = editorCakeGuardStanding;
				}
				break;
			}
			case 27:
			{
				DecorationTileCake decorationTileCake = DecorationTileCake.LaunchObj(pos, 0);
				if (decorationTileCake != null)
				{
					decorationTileCake.LoadContent();
					decorationTileCake.Launch(pos, 0);
					result = decorationTileCake;
				}
				break;
			}
			case 28:
			{
				// DecorationTileSpace.LaunchObj takes an extra false flag that the following
				// Launch call does not receive.
				DecorationTileSpace decorationTileSpace = DecorationTileSpace.LaunchObj(pos, 0, false);
				if (decorationTileSpace != null)
				{
					decorationTileSpace.LoadContent();
					decorationTileSpace.Launch(pos, 0);
					result = decorationTileSpace;
				}
				break;
			}
			case 29:
			{
				DecorationTileTubeStation decorationTileTubeStation = DecorationTileTubeStation.LaunchObj(pos, 0);
				if (decorationTileTubeStation != null)
				{
					decorationTileTubeStation.LoadContent();
					decorationTileTubeStation.Launch(pos, 0);
					result = decorationTileTubeStation;
				}
				break;
			}
			case 30:
			{
				// The character classes at codes 30, 32, 55 and 87 take pos, an integer 0 and 0f,
				// in that order, for both calls.
				CakeKingLounging cakeKingLounging = CakeKingLounging.LaunchObj(pos, 0, 0f);
				if (cakeKingLounging != null)
				{
					cakeKingLounging.LoadContent();
					cakeKingLounging.Launch(pos, 0, 0f);
					result = cakeKingLounging;
				}
				break;
			}
			case 31:
			{
				WallOutsideLevelBlock wallOutsideLevelBlock = WallOutsideLevelBlock.LaunchObj(pos, 0f);
				if (wallOutsideLevelBlock != null)
				{
					wallOutsideLevelBlock.LoadContent();
					wallOutsideLevelBlock.Launch(pos, 0f);
					result = wallOutsideLevelBlock;
				}
				break;
			}
			case 32:
			{
				AshleyFloating ashleyFloating = AshleyFloating.LaunchObj(pos, 0, 0f);
				if (ashleyFloating != null)
				{
					ashleyFloating.LoadContent();
					ashleyFloating.Launch(pos, 0, 0f);
					result = ashleyFloating;
				}
				break;
			}
			case 33:
			{
				WorldNodeWarp worldNodeWarp = WorldNodeWarp.LaunchObj(pos, 0f);
				if (worldNodeWarp != null)
				{
					worldNodeWarp.LoadContent();
					worldNodeWarp.Launch(pos, 0f);
					result = worldNodeWarp;
				}
				break;
			}
			case 34:
			{
				PowerupSpawner powerupSpawner = PowerupSpawner.LaunchObj(pos, 0f);
				if (powerupSpawner != null)
				{
					powerupSpawner.LoadContent();
					powerupSpawner.Launch(pos, 0f);
					result = powerupSpawner;
				}
				break;
			}
			case 35:
			{
				PillBugMegaWheel pillBugMegaWheel = PillBugMegaWheel.LaunchObj(pos);
				if (pillBugMegaWheel != null)
				{
					pillBugMegaWheel.LoadContent();
					pillBugMegaWheel.Launch(pos);
					result = pillBugMegaWheel;
				}
				break;
			}
			case 36:
			{
				WallTutorialMessage wallTutorialMessage = WallTutorialMessage.LaunchObj(pos, 0);
				if (wallTutorialMessage != null)
				{
					wallTutorialMessage.LoadContent();
					wallTutorialMessage.Launch(pos, 0);
					result = wallTutorialMessage;
				}
				break;
			}
			case 37:
			{
				PillBugDriller pillBugDriller = PillBugDriller.LaunchObj(pos);
				if (pillBugDriller != null)
				{
					pillBugDriller.LoadContent();
					pillBugDriller.Launch(pos);
					result = pillBugDriller;
				}
				break;
			}
			case 38:
			{
				WallSushi wallSushi = WallSushi.LaunchObj(pos, 0f, 0);
				if (wallSushi != null)
				{
					wallSushi.LoadContent();
					wallSushi.Launch(pos, 0f, 0);
					result = wallSushi;
				}
				break;
			}
			case 39:
			{
				WallSushiBoat wallSushiBoat = WallSushiBoat.LaunchObj(pos, 0f, 0);
				if (wallSushiBoat != null)
				{
					wallSushiBoat.LoadContent();
					wallSushiBoat.Launch(pos, 0f, 0);
					result = wallSushiBoat;
				}
				break;
			}
			case 40:
			{
				DecorationTileSushiBoat decorationTileSushiBoat = DecorationTileSushiBoat.LaunchObj(pos, 0);
				if (decorationTileSushiBoat != null)
				{
					decorationTileSushiBoat.LoadContent();
					decorationTileSushiBoat.Launch(pos, 0);
					result = decorationTileSushiBoat;
				}
				break;
			}
			case 41:
			{
				FloorTilesSushi floorTilesSushi = FloorTilesSushi.LaunchObj(pos, 0);
				if (floorTilesSushi != null)
				{
					floorTilesSushi.LoadContent();
					floorTilesSushi.Launch(pos, 0);
					result = floorTilesSushi;
				}
				break;
			}
			case 42:
			{
				WallSushiGrass wallSushiGrass = WallSushiGrass.LaunchObj(pos, 0f);
				if (wallSushiGrass != null)
				{
					wallSushiGrass.LoadContent();
					wallSushiGrass.Launch(pos, 0f);
					result = wallSushiGrass;
				}
				break;
			}
			case 43:
			{
				BallSpitter ballSpitter = BallSpitter.LaunchObj(pos);
				if (ballSpitter != null)
				{
					ballSpitter.LoadContent();
					ballSpitter.Launch(pos);
					result = ballSpitter;
				}
				break;
			}
			case 44:
			{
				EightBallSpitter eightBallSpitter = EightBallSpitter.LaunchObj(pos);
				if (eightBallSpitter != null)
				{
					eightBallSpitter.LoadContent();
					eightBallSpitter.Launch(pos);
					result = eightBallSpitter;
				}
				break;
			}
			case 45:
			{
				EightBallHole eightBallHole = EightBallHole.LaunchObj(pos);
				if (eightBallHole != null)
				{
					eightBallHole.LoadContent();
					eightBallHole.Launch(pos);
					result = eightBallHole;
				}
				break;
			}
			case 46:
			{
				SandwichPartSpitter sandwichPartSpitter = SandwichPartSpitter.LaunchObj(pos, 0);
				if (sandwichPartSpitter != null)
				{
					sandwichPartSpitter.LoadContent();
					sandwichPartSpitter.Launch(pos, 0);
					result = sandwichPartSpitter;
				}
				break;
			}
			case 47:
			{
				SandwichPlate sandwichPlate = SandwichPlate.LaunchObj(pos, 0);
				if (sandwichPlate != null)
				{
					sandwichPlate.LoadContent();
					sandwichPlate.Launch(pos, 0);
					result = sandwichPlate;
				}
				break;
			}
			case 48:
			{
				BirdEggSpitter birdEggSpitter = BirdEggSpitter.LaunchObj(pos);
				if (birdEggSpitter != null)
				{
					birdEggSpitter.LoadContent();
					birdEggSpitter.Launch(pos);
					result = birdEggSpitter;
				}
				break;
			}
			case 49:
			{
				BirdNest birdNest = BirdNest.LaunchObj(pos, 0);
				if (birdNest != null)
				{
					birdNest.LoadContent();
					birdNest.Launch(pos, 0);
					result = birdNest;
				}
				break;
			}
			case 50:
			{
				WallLuckyCatBreak wallLuckyCatBreak = WallLuckyCatBreak.LaunchObj(pos, 0f, 7);
				if (wallLuckyCatBreak != null)
				{
					wallLuckyCatBreak.LoadContent();
					wallLuckyCatBreak.Launch(pos, 0f, 7);
					result = wallLuckyCatBreak;
				}
				break;
			}
			case 51:
			{
				DecorationSushiLight decorationSushiLight = DecorationSushiLight.LaunchObj(pos);
				if (decorationSushiLight != null)
				{
					decorationSushiLight.LoadContent();
					decorationSushiLight.Launch(pos);
					result = decorationSushiLight;
				}
				break;
			}
			case 52:
			{
				WallPoolTable wallPoolTable = WallPoolTable.LaunchObj(pos, 0f, 0);
				if (wallPoolTable != null)
				{
					wallPoolTable.LoadContent();
					wallPoolTable.Launch(pos, 0f, 0);
					result = wallPoolTable;
				}
				break;
			}
			case 53:
			{
				FloorTilesPoolTable floorTilesPoolTable = FloorTilesPoolTable.LaunchObj(pos, 0);
				if (floorTilesPoolTable != null)
				{
					floorTilesPoolTable.LoadContent();
					floorTilesPoolTable.Launch(pos, 0);
					result = floorTilesPoolTable;
				}
				break;
			}
			case 54:
			{
				DecorationBeer decorationBeer = DecorationBeer.LaunchObj(pos);
				if (decorationBeer != null)
				{
					decorationBeer.LoadContent();
					decorationBeer.Launch(pos);
					result = decorationBeer;
				}
				break;
			}
			case 55:
			{
				DeanNPC deanNPC = DeanNPC.LaunchObj(pos, 0, 0f);
				if (deanNPC != null)
				{
					deanNPC.LoadContent();
					deanNPC.Launch(pos, 0, 0f);
					result = deanNPC;
				}
				break;
			}
			case 56:
			{
				PillBugStandingOnly pillBugStandingOnly = PillBugStandingOnly.LaunchObj(pos);
				if (pillBugStandingOnly != null)
				{
					pillBugStandingOnly.LoadContent();
					pillBugStandingOnly.Launch(pos);
					result = pillBugStandingOnly;
				}
				break;
			}
			case 57:
			{
				WallButaneTorch wallButaneTorch = WallButaneTorch.LaunchObj(pos, 0f);
				if (wallButaneTorch != null)
				{
					wallButaneTorch.LoadContent();
					wallButaneTorch.Launch(pos, 0f);
					result = wallButaneTorch;
				}
				break;
			}
			case 58:
			{
				WallPolarityCatBreak wallPolarityCatBreak = WallPolarityCatBreak.LaunchObj(pos, 0f, 7);
				if (wallPolarityCatBreak != null)
				{
					wallPolarityCatBreak.LoadContent();
					wallPolarityCatBreak.Launch(pos, 0f, 7);
					result = wallPolarityCatBreak;
				}
				break;
			}
			case 59:
			{
				PillBugSushiChef pillBugSushiChef = PillBugSushiChef.LaunchObj(pos);
				if (pillBugSushiChef != null)
				{
					pillBugSushiChef.LoadContent();
					pillBugSushiChef.Launch(pos);
					result = pillBugSushiChef;
				}
				break;
			}
			case 60:
			{
				WallWasabiBlock wallWasabiBlock = WallWasabiBlock.LaunchObj(pos, 0f, 10);
				if (wallWasabiBlock != null)
				{
					wallWasabiBlock.LoadContent();
					wallWasabiBlock.Launch(pos, 0f, 10);
					result = wallWasabiBlock;
				}
				break;
			}
			case 61:
			{
				WallPlayingCardBlock wallPlayingCardBlock = WallPlayingCardBlock.LaunchObj(pos, 0f, 0);
				if (wallPlayingCardBlock != null)
				{
					wallPlayingCardBlock.LoadContent();
					wallPlayingCardBlock.Launch(pos, 0f, 0);
					result = wallPlayingCardBlock;
				}
				break;
			}
			case 62:
			{
				WallCueBlock wallCueBlock = WallCueBlock.LaunchObj(pos, 0f);
				if (wallCueBlock != null)
				{
					wallCueBlock.LoadContent();
					wallCueBlock.Launch(pos, 0f);
					result = wallCueBlock;
				}
				break;
			}
			case 63:
			{
				TrashCanBlock trashCanBlock = TrashCanBlock.LaunchObj(pos);
				if (trashCanBlock != null)
				{
					trashCanBlock.LoadContent();
					trashCanBlock.Launch(pos);
					result = trashCanBlock;
				}
				break;
			}
			case 64:
			{
				WallSteinBlock wallSteinBlock = WallSteinBlock.LaunchObj(pos, 0f, 7);
				if (wallSteinBlock != null)
				{
					wallSteinBlock.LoadContent();
					wallSteinBlock.Launch(pos, 0f, 7);
					result = wallSteinBlock;
				}
				break;
			}
			case 65:
			{
				PillBugDartThrower pillBugDartThrower = PillBugDartThrower.LaunchObj(pos);
				if (pillBugDartThrower != null)
				{
					pillBugDartThrower.LoadContent();
					pillBugDartThrower.Launch(pos);
					result = pillBugDartThrower;
				}
				break;
			}
			case 66:
			{
				DisguiseSpawner disguiseSpawner = DisguiseSpawner.LaunchObj(pos, 0f);
				if (disguiseSpawner != null)
				{
					disguiseSpawner.LoadContent();
					disguiseSpawner.Launch(pos, 0f);
					result = disguiseSpawner;
				}
				break;
			}
			case 67:
			{
				// A few classes pass one of their own named constants instead of a literal
				// integer: ANIMS_FINISHED here, and ANIMS_APPLE, ANIMS_SIDE and ANIMS_TRASH_1
				// further on.
				WallDartBoard wallDartBoard = WallDartBoard.LaunchObj(pos, 0f, WallDartBoard.ANIMS_FINISHED);
				if (wallDartBoard != null)
				{
					wallDartBoard.LoadContent();
					wallDartBoard.Launch(pos, 0f, WallDartBoard.ANIMS_FINISHED);
					result = wallDartBoard;
				}
				break;
			}
			case 68:
			{
				WallUnlockTube wallUnlockTube = WallUnlockTube.LaunchObj(pos, 0f, 0);
				if (wallUnlockTube != null)
				{
					wallUnlockTube.LoadContent();
					wallUnlockTube.Launch(pos, 0f, 0);
					result = wallUnlockTube;
				}
				break;
			}
			case 69:
			{
				UnlockTubeDoor unlockTubeDoor = UnlockTubeDoor.LaunchObj(pos, 0f);
				if (unlockTubeDoor != null)
				{
					unlockTubeDoor.LoadContent();
					unlockTubeDoor.Launch(pos, 0f);
					result = unlockTubeDoor;
				}
				break;
			}
			case 70:
			{
				FloorTilesUnlockTube floorTilesUnlockTube = FloorTilesUnlockTube.LaunchObj(pos, 0);
				if (floorTilesUnlockTube != null)
				{
					floorTilesUnlockTube.LoadContent();
					floorTilesUnlockTube.Launch(pos, 0);
					result = floorTilesUnlockTube;
				}
				break;
			}
			case 71:
			{
				UnlockMoverGroup unlockMoverGroup = UnlockMoverGroup.LaunchObj(pos, 0f);
				if (unlockMoverGroup != null)
				{
					unlockMoverGroup.LoadContent();
					unlockMoverGroup.Launch(pos, 0f);
					result = unlockMoverGroup;
				}
				break;
			}
			case 72:
			{
				UnlockMoverDoor unlockMoverDoor = UnlockMoverDoor.LaunchObj(pos, 0f);
				if (unlockMoverDoor != null)
				{
					unlockMoverDoor.LoadContent();
					unlockMoverDoor.Launch(pos, 0f);
					result = unlockMoverDoor;
				}
				break;
			}
			case 73:
			{
				CheatBauble cheatBauble = CheatBauble.LaunchObj(pos);
				if (cheatBauble != null)
				{
					cheatBauble.LoadContent();
					cheatBauble.Launch(pos);
					result = cheatBauble;
				}
				break;
			}
			case 74:
			{
				WallFan wallFan = WallFan.LaunchObj(pos, 0f);
				if (wallFan != null)
				{
					wallFan.LoadContent();
					wallFan.Launch(pos, 0f);
					result = wallFan;
				}
				break;
			}
			case 75:
			{
				WallKitchen wallKitchen = WallKitchen.LaunchObj(pos, 0f, 0);
				if (wallKitchen != null)
				{
					wallKitchen.LoadContent();
					wallKitchen.Launch(pos, 0f, 0);
					result = wallKitchen;
				}
				break;
			}
			case 76:
			{
				FloorTilesKitchen floorTilesKitchen = FloorTilesKitchen.LaunchObj(pos, 0);
				if (floorTilesKitchen != null)
				{
					floorTilesKitchen.LoadContent();
					floorTilesKitchen.Launch(pos, 0);
					result = floorTilesKitchen;
				}
				break;
			}
			case 77:
			{
				WallFryingPan wallFryingPan = WallFryingPan.LaunchObj(pos, 0f);
				if (wallFryingPan != null)
				{
					wallFryingPan.LoadContent();
					wallFryingPan.Launch(pos, 0f);
					result = wallFryingPan;
				}
				break;
			}
			case 78:
			{
				WallJello wallJello = WallJello.LaunchObj(pos, 0f);
				if (wallJello != null)
				{
					wallJello.LoadContent();
					wallJello.Launch(pos, 0f);
					result = wallJello;
				}
				break;
			}
			case 79:
			{
				PillBugVacuum pillBugVacuum = PillBugVacuum.LaunchObj(pos);
				if (pillBugVacuum != null)
				{
					pillBugVacuum.LoadContent();
					pillBugVacuum.Launch(pos);
					result = pillBugVacuum;
				}
				break;
			}
			case 80:
			{
				DecorationBig decorationBig = DecorationBig.LaunchObj(pos, 0);
				if (decorationBig != null)
				{
					decorationBig.LoadContent();
					decorationBig.Launch(pos, 0);
					result = decorationBig;
				}
				break;
			}
			case 81:
			{
				PillBugPieThrower pillBugPieThrower = PillBugPieThrower.LaunchObj(pos);
				if (pillBugPieThrower != null)
				{
					pillBugPieThrower.LoadContent();
					pillBugPieThrower.Launch(pos);
					result = pillBugPieThrower;
				}
				break;
			}
			case 82:
			{
				PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
				if (pillBugOnFoot != null)
				{
					pillBugOnFoot.LoadContent();
					pillBugOnFoot.Launch(pos);
					result = pillBugOnFoot;
				}
				break;
			}
			case 83:
			{
				OctopusBoss octopusBoss = OctopusBoss.LaunchObj(pos);
				if (octopusBoss != null)
				{
					octopusBoss.LoadContent();
					octopusBoss.Launch(pos);
					result = octopusBoss;
				}
				break;
			}
			case 84:
			{
				OctopusBossArm octopusBossArm = OctopusBossArm.LaunchObj(pos);
				if (octopusBossArm != null)
				{
					octopusBossArm.LoadContent();
					octopusBossArm.Launch(pos);
					result = octopusBossArm;
				}
				break;
			}
			case 85:
			{
				// The double door passes 8 as its trailing integer to both LaunchObj and Launch.
				WallDoubleDoorBlock wallDoubleDoorBlock = WallDoubleDoorBlock.LaunchObj(pos, 0f, 8);
				if (wallDoubleDoorBlock != null)
				{
					wallDoubleDoorBlock.LoadContent();
					wallDoubleDoorBlock.Launch(pos, 0f, 8);
					result = wallDoubleDoorBlock;
				}
				break;
			}
			case 86:
			{
				BarfFountainBlock barfFountainBlock = BarfFountainBlock.LaunchObj(pos);
				if (barfFountainBlock != null)
				{
					barfFountainBlock.LoadContent();
					barfFountainBlock.Launch(pos);
					result = barfFountainBlock;
				}
				break;
			}
			case 87:
			{
				ShrimpNPC shrimpNPC = ShrimpNPC.LaunchObj(pos, 0, 0f);
				if (shrimpNPC != null)
				{
					shrimpNPC.LoadContent();
					shrimpNPC.Launch(pos, 0, 0f);
					result = shrimpNPC;
				}
				break;
			}
			case 88:
			{
				WorldBillboard worldBillboard = WorldBillboard.LaunchObj(pos);
				if (worldBillboard != null)
				{
					worldBillboard.LoadContent();
					worldBillboard.Launch(pos);
					result = worldBillboard;
				}
				break;
			}
			case 89:
			{
				WallSpaceBigBlock wallSpaceBigBlock = WallSpaceBigBlock.LaunchObj(pos, 0f, 0);
				if (wallSpaceBigBlock != null)
				{
					wallSpaceBigBlock.LoadContent();
					wallSpaceBigBlock.Launch(pos, 0f, 0);
					result = wallSpaceBigBlock;
				}
				break;
			}
			case 90:
			{
				WallSpeedStop wallSpeedStop = WallSpeedStop.LaunchObj(pos, 0f, 0);
				if (wallSpeedStop != null)
				{
					wallSpeedStop.LoadContent();
					wallSpeedStop.Launch(pos, 0f, 0);
					result = wallSpeedStop;
				}
				break;
			}
			case 91:
			{
				MobPinataObj mobPinataObj = MobPinataObj.LaunchObj(pos, 0f);
				if (mobPinataObj != null)
				{
					mobPinataObj.LoadContent();
					mobPinataObj.Launch(pos, 0f);
					result = mobPinataObj;
				}
				break;
			}
			case 92:
			{
				TempuraShrimp tempuraShrimp = TempuraShrimp.LaunchObj(pos);
				if (tempuraShrimp != null)
				{
					tempuraShrimp.LoadContent();
					tempuraShrimp.Launch(pos);
					result = tempuraShrimp;
				}
				break;
			}
			case 93:
			{
				WallOilPuddle wallOilPuddle = WallOilPuddle.LaunchObj(pos, 0f);
				if (wallOilPuddle != null)
				{
					wallOilPuddle.LoadContent();
					wallOilPuddle.Launch(pos, 0f);
					result = wallOilPuddle;
				}
				break;
			}
			case 94:
			{
				PillBugBallerina pillBugBallerina = PillBugBallerina.LaunchObj(pos);
				if (pillBugBallerina != null)
				{
					pillBugBallerina.LoadContent();
					pillBugBallerina.Launch(pos);
					result = pillBugBallerina;
				}
				break;
			}
			case 95:
			{
				SrirachaBottle srirachaBottle = SrirachaBottle.LaunchObj(pos, 0f);
				if (srirachaBottle != null)
				{
					srirachaBottle.LoadContent();
					srirachaBottle.Launch(pos, 0f);
					result = srirachaBottle;
				}
				break;
			}
			case 96:
			{
				WallBarfGoblin wallBarfGoblin = WallBarfGoblin.LaunchObj(pos, 0f);
				if (wallBarfGoblin != null)
				{
					wallBarfGoblin.LoadContent();
					wallBarfGoblin.Launch(pos, 0f);
					result = wallBarfGoblin;
				}
				break;
			}
			case 97:
			{
				CakeQuestNPC cakeQuestNPC = CakeQuestNPC.LaunchObj(pos, 0, -1, 0f);
				if (cakeQuestNPC != null)
				{
					cakeQuestNPC.LoadContent();
					cakeQuestNPC.Launch(pos, 0, -1, 0f);
					result = cakeQuestNPC;
				}
				break;
			}
			case 98:
			{
				CakeQuestObjSpawner cakeQuestObjSpawner = CakeQuestObjSpawner.LaunchObj(pos, 0);
				if (cakeQuestObjSpawner != null)
				{
					cakeQuestObjSpawner.LoadContent();
					cakeQuestObjSpawner.Launch(pos, 0);
					result = cakeQuestObjSpawner;
				}
				break;
			}
			case 99:
			{
				PillBugCoffee pillBugCoffee = PillBugCoffee.LaunchObj(pos);
				if (pillBugCoffee != null)
				{
					pillBugCoffee.LoadContent();
					pillBugCoffee.Launch(pos);
					result = pillBugCoffee;
				}
				break;
			}
			case 100:
			{
				IceCubeObj iceCubeObj = IceCubeObj.LaunchObj(pos, 0f);
				if (iceCubeObj != null)
				{
					iceCubeObj.LoadContent();
					iceCubeObj.Launch(pos, 0f);
					result = iceCubeObj;
				}
				break;
			}
			case 101:
			{
				WallAsteroidTrigger wallAsteroidTrigger = WallAsteroidTrigger.LaunchObj(pos, 0f);
				if (wallAsteroidTrigger != null)
				{
					wallAsteroidTrigger.LoadContent();
					wallAsteroidTrigger.Launch(pos, 0f);
					result = wallAsteroidTrigger;
				}
				break;
			}
			case 102:
			{
				GravityWell gravityWell = GravityWell.LaunchObj(pos);
				if (gravityWell != null)
				{
					gravityWell.LoadContent();
					gravityWell.Launch(pos);
					result = gravityWell;
				}
				break;
			}
			case 103:
			{
				BeerTap beerTap = BeerTap.LaunchObj(pos);
				if (beerTap != null)
				{
					beerTap.LoadContent();
					beerTap.Launch(pos);
					result = beerTap;
				}
				break;
			}
			case 104:
			{
				PillBugBully pillBugBully = PillBugBully.LaunchObj(pos);
				if (pillBugBully != null)
				{
					pillBugBully.LoadContent();
					pillBugBully.Launch(pos);
					result = pillBugBully;
				}
				break;
			}
			case 105:
			{
				WallBowlingPin wallBowlingPin = WallBowlingPin.LaunchObj(pos, 0f);
				if (wallBowlingPin != null)
				{
					wallBowlingPin.LoadContent();
					wallBowlingPin.Launch(pos, 0f);
					result = wallBowlingPin;
				}
				break;
			}
			case 106:
			{
				TiePearlBall tiePearlBall = TiePearlBall.LaunchObj(pos);
				if (tiePearlBall != null)
				{
					tiePearlBall.LoadContent();
					tiePearlBall.Launch(pos);
					result = tiePearlBall;
				}
				break;
			}
			case 107:
			{
				TiePearlGoal tiePearlGoal = TiePearlGoal.LaunchObj(pos, 0);
				if (tiePearlGoal != null)
				{
					tiePearlGoal.LoadContent();
					tiePearlGoal.Launch(pos, 0);
					result = tiePearlGoal;
				}
				break;
			}
			case 108:
			{
				LederhosenBoss lederhosenBoss = LederhosenBoss.LaunchObj(pos);
				if (lederhosenBoss != null)
				{
					lederhosenBoss.LoadContent();
					lederhosenBoss.Launch(pos);
					result = lederhosenBoss;
				}
				break;
			}
			case 109:
			{
				LederhosenBeerTap lederhosenBeerTap = LederhosenBeerTap.LaunchObj(pos);
				if (lederhosenBeerTap != null)
				{
					lederhosenBeerTap.LoadContent();
					lederhosenBeerTap.Launch(pos);
					result = lederhosenBeerTap;
				}
				break;
			}
			case 110:
			{
				PillBugCigar pillBugCigar = PillBugCigar.LaunchObj(pos);
				if (pillBugCigar != null)
				{
					pillBugCigar.LoadContent();
					pillBugCigar.Launch(pos);
					result = pillBugCigar;
				}
				break;
			}
			case 111:
			{
				PillBugJones pillBugJones = PillBugJones.LaunchObj(pos);
				if (pillBugJones != null)
				{
					pillBugJones.LoadContent();
					pillBugJones.Launch(pos);
					result = pillBugJones;
				}
				break;
			}
			case 112:
			{
				WallStrawBlock wallStrawBlock = WallStrawBlock.LaunchObj(pos, 0f, 0);
				if (wallStrawBlock != null)
				{
					wallStrawBlock.LoadContent();
					wallStrawBlock.Launch(pos, 0f, 0);
					result = wallStrawBlock;
				}
				break;
			}
			case 113:
			{
				WallStrawSubBlock wallStrawSubBlock = WallStrawSubBlock.LaunchObj(pos, 0f, 0);
				if (wallStrawSubBlock != null)
				{
					wallStrawSubBlock.LoadContent();
					wallStrawSubBlock.Launch(pos, 0f, 0);
					result = wallStrawSubBlock;
				}
				break;
			}
			case 114:
			{
				FloorTilesBarf floorTilesBarf = FloorTilesBarf.LaunchObj(pos, 0);
				if (floorTilesBarf != null)
				{
					floorTilesBarf.LoadContent();
					floorTilesBarf.Launch(pos, 0);
					result = floorTilesBarf;
				}
				break;
			}
			case 115:
			{
				TrashBall trashBall = TrashBall.LaunchObj(pos);
				if (trashBall != null)
				{
					trashBall.LoadContent();
					trashBall.Launch(pos);
					result = trashBall;
				}
				break;
			}
			case 116:
			{
				WallFruitBlock wallFruitBlock = WallFruitBlock.LaunchObj(pos, 0f, WallFruitBlock.ANIMS_APPLE);
				if (wallFruitBlock != null)
				{
					wallFruitBlock.LoadContent();
					wallFruitBlock.Launch(pos, 0f, WallFruitBlock.ANIMS_APPLE);
					result = wallFruitBlock;
				}
				break;
			}
			case 117:
			{
				PillBugGlutton pillBugGlutton = PillBugGlutton.LaunchObj(pos);
				if (pillBugGlutton != null)
				{
					pillBugGlutton.LoadContent();
					pillBugGlutton.Launch(pos);
					result = pillBugGlutton;
				}
				break;
			}
			case 118:
			{
				MobGourmetGoblin mobGourmetGoblin = MobGourmetGoblin.LaunchObj(pos, 0f);
				if (mobGourmetGoblin != null)
				{
					mobGourmetGoblin.LoadContent();
					mobGourmetGoblin.Launch(pos, 0f);
					result = mobGourmetGoblin;
				}
				break;
			}
			case 119:
			{
				WallBreakHayBlock wallBreakHayBlock = WallBreakHayBlock.LaunchObj(pos, 0f, WallBreakHayBlock.ANIMS_SIDE);
				if (wallBreakHayBlock != null)
				{
					wallBreakHayBlock.LoadContent();
					wallBreakHayBlock.Launch(pos, 0f, WallBreakHayBlock.ANIMS_SIDE);
					result = wallBreakHayBlock;
				}
				break;
			}
			case 120:
			{
				WallBarn wallBarn = WallBarn.LaunchObj(pos, 0f, 0);
				if (wallBarn != null)
				{
					wallBarn.LoadContent();
					wallBarn.Launch(pos, 0f, 0);
					result = wallBarn;
				}
				break;
			}
			case 121:
			{
				FloorTilesFarmGrass floorTilesFarmGrass = FloorTilesFarmGrass.LaunchObj(pos, 0);
				if (floorTilesFarmGrass != null)
				{
					floorTilesFarmGrass.LoadContent();
					floorTilesFarmGrass.Launch(pos, 0);
					result = floorTilesFarmGrass;
				}
				break;
			}
			case 122:
			{
				FloorTilesFarm floorTilesFarm = FloorTilesFarm.LaunchObj(pos, 0);
				if (floorTilesFarm != null)
				{
					floorTilesFarm.LoadContent();
					floorTilesFarm.Launch(pos, 0);
					result = floorTilesFarm;
				}
				break;
			}
			case 123:
			{
				WallSpikeConverter wallSpikeConverter = WallSpikeConverter.LaunchObj(pos, 0f);
				if (wallSpikeConverter != null)
				{
					wallSpikeConverter.LoadContent();
					wallSpikeConverter.Launch(pos, 0f);
					result = wallSpikeConverter;
				}
				break;
			}
			case 124:
			{
				// WallWheat.LaunchObj gets only pos, while its Launch call receives pos plus three
				// zero integers.
				WallWheat wallWheat = WallWheat.LaunchObj(pos);
				if (wallWheat != null)
				{
					wallWheat.LoadContent();
					wallWheat.Launch(pos, 0, 0, 0);
					result = wallWheat;
				}
				break;
			}
			case 125:
			{
				WheatCutter wheatCutter = WheatCutter.LaunchObj(pos);
				if (wheatCutter != null)
				{
					wheatCutter.LoadContent();
					wheatCutter.Launch(pos);
					result = wheatCutter;
				}
				break;
			}
			case 126:
			{
				WallBrambles wallBrambles = WallBrambles.LaunchObj(pos, 0);
				if (wallBrambles != null)
				{
					wallBrambles.LoadContent();
					wallBrambles.Launch(pos, 0);
					result = wallBrambles;
				}
				break;
			}
			case 127:
			{
				WallAsteroidCrosshairs wallAsteroidCrosshairs = WallAsteroidCrosshairs.LaunchObj(pos, 0f);
				if (wallAsteroidCrosshairs != null)
				{
					wallAsteroidCrosshairs.LoadContent();
					wallAsteroidCrosshairs.Launch(pos, 0f);
					result = wallAsteroidCrosshairs;
				}
				break;
			}
			case 128:
			{
				FloorGopherHole floorGopherHole = FloorGopherHole.LaunchObj(pos);
				if (floorGopherHole != null)
				{
					floorGopherHole.LoadContent();
					floorGopherHole.Launch(pos);
					result = floorGopherHole;
				}
				break;
			}
			case 129:
			{
				MobGopherObj mobGopherObj = MobGopherObj.LaunchObj(pos, 0f);
				if (mobGopherObj != null)
				{
					mobGopherObj.LoadContent();
					mobGopherObj.Launch(pos, 0f);
					result = mobGopherObj;
				}
				break;
			}
			case 130:
			{
				WallGhostBlock wallGhostBlock = WallGhostBlock.LaunchObj(pos, 0f);
				if (wallGhostBlock != null)
				{
					wallGhostBlock.LoadContent();
					wallGhostBlock.Launch(pos, 0f);
					result = wallGhostBlock;
				}
				break;
			}
			case 131:
			{
				WallSquashBlock wallSquashBlock = WallSquashBlock.LaunchObj(pos, 0f, 0);
				if (wallSquashBlock != null)
				{
					wallSquashBlock.LoadContent();
					wallSquashBlock.Launch(pos, 0f, 0);
					result = wallSquashBlock;
				}
				break;
			}
			case 132:
			{
				WallSquashSource wallSquashSource = WallSquashSource.LaunchObj(pos, 0f);
				if (wallSquashSource != null)
				{
					wallSquashSource.LoadContent();
					wallSquashSource.Launch(pos, 0f);
					result = wallSquashSource;
				}
				break;
			}
			case 133:
			{
				DecorationSquashLeaves decorationSquashLeaves = DecorationSquashLeaves.LaunchObj(pos);
				if (decorationSquashLeaves != null)
				{
					decorationSquashLeaves.LoadContent();
					decorationSquashLeaves.Launch(pos);
					result = decorationSquashLeaves;
				}
				break;
			}
			case 134:
			{
				FloorTilesBarn floorTilesBarn = FloorTilesBarn.LaunchObj(pos, 0);
				if (floorTilesBarn != null)
				{
					floorTilesBarn.LoadContent();
					floorTilesBarn.Launch(pos, 0);
					result = floorTilesBarn;
				}
				break;
			}
			case 135:
			{
				WallFenceBlock wallFenceBlock = WallFenceBlock.LaunchObj(pos, 0f, 0);
				if (wallFenceBlock != null)
				{
					wallFenceBlock.LoadContent();
					wallFenceBlock.Launch(pos, 0f, 0);
					result = wallFenceBlock;
				}
				break;
			}
			case 136:
			{
				ChargingBull chargingBull = ChargingBull.LaunchObj(pos, 0f);
				if (chargingBull != null)
				{
					chargingBull.LoadContent();
					chargingBull.Launch(pos, 0f);
					result = chargingBull;
				}
				break;
			}
			case 137:
			{
				MobSpaceGoat mobSpaceGoat = MobSpaceGoat.LaunchObj(pos);
				if (mobSpaceGoat != null)
				{
					mobSpaceGoat.LoadContent();
					mobSpaceGoat.Launch(pos);
					result = mobSpaceGoat;
				}
				break;
			}
			case 138:
			{
				ChargingBullNest chargingBullNest = ChargingBullNest.LaunchObj(pos, 0);
				if (chargingBullNest != null)
				{
					chargingBullNest.LoadContent();
					chargingBullNest.Launch(pos, 0);
					result = chargingBullNest;
				}
				break;
			}
			case 139:
			{
				PillBugTractor pillBugTractor = PillBugTractor.LaunchObj(pos);
				if (pillBugTractor != null)
				{
					pillBugTractor.LoadContent();
					pillBugTractor.Launch(pos);
					result = pillBugTractor;
				}
				break;
			}
			case 140:
			{
				WallTurnBlocks wallTurnBlocks = WallTurnBlocks.LaunchObj(pos, 0f);
				if (wallTurnBlocks != null)
				{
					wallTurnBlocks.LoadContent();
					wallTurnBlocks.Launch(pos, 0f);
					result = wallTurnBlocks;
				}
				break;
			}
			case 141:
			{
				WallBallTree wallBallTree = WallBallTree.LaunchObj(pos);
				if (wallBallTree != null)
				{
					wallBallTree.LoadContent();
					wallBallTree.Launch(pos);
					result = wallBallTree;
				}
				break;
			}
			case 142:
			{
				BalloonBall balloonBall = BalloonBall.LaunchObj(pos);
				if (balloonBall != null)
				{
					balloonBall.LoadContent();
					balloonBall.Launch(pos);
					result = balloonBall;
				}
				break;
			}
			case 143:
			{
				PillBugGhost pillBugGhost = PillBugGhost.LaunchObj(pos);
				if (pillBugGhost != null)
				{
					pillBugGhost.LoadContent();
					pillBugGhost.Launch(pos);
					result = pillBugGhost;
				}
				break;
			}
			case 144:
			{
				TrashSpitter trashSpitter = TrashSpitter.LaunchObj(pos);
				if (trashSpitter != null)
				{
					trashSpitter.LoadContent();
					trashSpitter.Launch(pos);
					result = trashSpitter;
				}
				break;
			}
			case 145:
			{
				WallKitchenTile wallKitchenTile = WallKitchenTile.LaunchObj(pos, 0f, 0);
				if (wallKitchenTile != null)
				{
					wallKitchenTile.LoadContent();
					wallKitchenTile.Launch(pos, 0f, 0);
					result = wallKitchenTile;
				}
				break;
			}
			case 146:
			{
				WallOneWaySpike wallOneWaySpike = WallOneWaySpike.LaunchObj(pos, 0f, 0);
				if (wallOneWaySpike != null)
				{
					wallOneWaySpike.LoadContent();
					wallOneWaySpike.Launch(pos, 0f, 0);
					result = wallOneWaySpike;
				}
				break;
			}
			case 147:
			{
				WallToiletObj wallToiletObj = WallToiletObj.LaunchObj(pos);
				if (wallToiletObj != null)
				{
					wallToiletObj.LoadContent();
					wallToiletObj.Launch(pos, 0);
					result = wallToiletObj;
				}
				break;
			}
			case 148:
			{
				WallBallFlinger wallBallFlinger = WallBallFlinger.LaunchObj(pos, 0f, 0);
				if (wallBallFlinger != null)
				{
					wallBallFlinger.LoadContent();
					wallBallFlinger.Launch(pos, 0f, 0);
					result = wallBallFlinger;
				}
				break;
			}
			case 149:
			{
				WallRaceway wallRaceway = WallRaceway.LaunchObj(pos, 0f, 0);
				if (wallRaceway != null)
				{
					wallRaceway.LoadContent();
					wallRaceway.Launch(pos, 0f, 0);
					result = wallRaceway;
				}
				break;
			}
			case 150:
			{
				FloorTilesRaceway floorTilesRaceway = FloorTilesRaceway.LaunchObj(pos, 0);
				if (floorTilesRaceway != null)
				{
					floorTilesRaceway.LoadContent();
					floorTilesRaceway.Launch(pos, 0);
					result = floorTilesRaceway;
				}
				break;
			}
			case 151:
			{
				InterLevelWarp interLevelWarp = InterLevelWarp.LaunchObj(pos);
				if (interLevelWarp != null)
				{
					interLevelWarp.LoadContent();
					interLevelWarp.Launch(pos);
					result = interLevelWarp;
				}
				break;
			}
			case 152:
			{
				WallSuctionMagnifier wallSuctionMagnifier = WallSuctionMagnifier.LaunchObj(pos, 0f);
				if (wallSuctionMagnifier != null)
				{
					wallSuctionMagnifier.LoadContent();
					wallSuctionMagnifier.Launch(pos, 0f);
					result = wallSuctionMagnifier;
				}
				break;
			}
			case 153:
			{
				WallButtonPrompts wallButtonPrompts = WallButtonPrompts.LaunchObj(pos, 0);
				if (wallButtonPrompts != null)
				{
					wallButtonPrompts.LoadContent();
					wallButtonPrompts.Launch(pos, 0);
					result = wallButtonPrompts;
				}
				break;
			}
			case 154:
			{
				WallInfoSign wallInfoSign = WallInfoSign.LaunchObj(pos, 0);
				if (wallInfoSign != null)
				{
					wallInfoSign.LoadContent();
					wallInfoSign.Launch(pos, 0);
					result = wallInfoSign;
				}
				break;
			}
			case 155:
			{
				CeilingMetal ceilingMetal = CeilingMetal.LaunchObj(pos, 0f, 0);
				if (ceilingMetal != null)
				{
					ceilingMetal.LoadContent();
					ceilingMetal.Launch(pos, 0f, 0);
					result = ceilingMetal;
				}
				break;
			}
			case 156:
			{
				PillBugTennis pillBugTennis = PillBugTennis.LaunchObj(pos);
				if (pillBugTennis != null)
				{
					pillBugTennis.LoadContent();
					pillBugTennis.Launch(pos);
					result = pillBugTennis;
				}
				break;
			}
			case 157:
			{
				WallBleacher wallBleacher = WallBleacher.LaunchObj(pos, 0f, 10);
				if (wallBleacher != null)
				{
					wallBleacher.LoadContent();
					wallBleacher.Launch(pos, 0f, 10);
					result = wallBleacher;
				}
				break;
			}
			case 158:
			{
				ShowerFountainBlock showerFountainBlock = ShowerFountainBlock.LaunchObj(pos);
				if (showerFountainBlock != null)
				{
					showerFountainBlock.LoadContent();
					showerFountainBlock.Launch(pos);
					result = showerFountainBlock;
				}
				break;
			}
			case 159:
			{
				CentiBoss centiBoss = CentiBoss.LaunchObj(pos);
				if (centiBoss != null)
				{
					centiBoss.LoadContent();
					centiBoss.Launch(pos);
					result = centiBoss;
				}
				break;
			}
			case 160:
			{
				CentiWorm centiWorm = CentiWorm.LaunchObj(pos);
				if (centiWorm != null)
				{
					centiWorm.LoadContent();
					centiWorm.Launch(pos);
					result = centiWorm;
				}
				break;
			}
			case 161:
			{
				PillBugPCGhost pillBugPCGhost = PillBugPCGhost.LaunchObj(pos);
				if (pillBugPCGhost != null)
				{
					pillBugPCGhost.LoadContent();
					pillBugPCGhost.Launch(pos);
					result = pillBugPCGhost;
				}
				break;
			}
			case 162:
			{
				CatScorpBoss catScorpBoss = CatScorpBoss.LaunchObj(pos);
				if (catScorpBoss != null)
				{
					catScorpBoss.LoadContent();
					catScorpBoss.Launch(pos);
					result = catScorpBoss;
				}
				break;
			}
			case 163:
			{
				WallBubbleBlock wallBubbleBlock = WallBubbleBlock.LaunchObj(pos, 0f);
				if (wallBubbleBlock != null)
				{
					wallBubbleBlock.LoadContent();
					wallBubbleBlock.Launch(pos, 0f);
					result = wallBubbleBlock;
				}
				break;
			}
			case 164:
			{
				WallWaterGeyser wallWaterGeyser = WallWaterGeyser.LaunchObj(pos, 0f);
				if (wallWaterGeyser != null)
				{
					wallWaterGeyser.LoadContent();
					wallWaterGeyser.Launch(pos, 0f);
					result = wallWaterGeyser;
				}
				break;
			}
			case 165:
			{
				WallPathNode wallPathNode = WallPathNode.LaunchObj(pos, 0, 1000f, 0);
				if (wallPathNode != null)
				{
					wallPathNode.LoadContent();
					wallPathNode.Launch(pos, 0, 1000f, 0);
					result = wallPathNode;
				}
				break;
			}
			case 166:
			{
				SushiPlate sushiPlate = SushiPlate.LaunchObj(pos);
				if (sushiPlate != null)
				{
					sushiPlate.LoadContent();
					sushiPlate.Launch(pos);
					result = sushiPlate;
				}
				break;
			}
			case 167:
			{
				SushiPlateSpitter sushiPlateSpitter = SushiPlateSpitter.LaunchObj(pos);
				if (sushiPlateSpitter != null)
				{
					sushiPlateSpitter.LoadContent();
					sushiPlateSpitter.Launch(pos);
					result = sushiPlateSpitter;
				}
				break;
			}
			case 168:
			{
				PillBugDemonMask pillBugDemonMask = PillBugDemonMask.LaunchObj(pos);
				if (pillBugDemonMask != null)
				{
					pillBugDemonMask.LoadContent();
					pillBugDemonMask.Launch(pos);
					result = pillBugDemonMask;
				}
				break;
			}
			case 169:
			{
				PillBugSushiPrepper pillBugSushiPrepper = PillBugSushiPrepper.LaunchObj(pos);
				if (pillBugSushiPrepper != null)
				{
					pillBugSushiPrepper.LoadContent();
					pillBugSushiPrepper.Launch(pos);
					result = pillBugSushiPrepper;
				}
				break;
			}
			case 170:
			{
				WallSushiGrassCorner wallSushiGrassCorner = WallSushiGrassCorner.LaunchObj(pos, 0f);
				if (wallSushiGrassCorner != null)
				{
					wallSushiGrassCorner.LoadContent();
					wallSushiGrassCorner.Launch(pos, 0f);
					result = wallSushiGrassCorner;
				}
				break;
			}
			case 171:
			{
				FloorColorChange floorColorChange = FloorColorChange.LaunchObj(pos, 0);
				if (floorColorChange != null)
				{
					floorColorChange.LoadContent();
					floorColorChange.Launch(pos, 0);
					result = floorColorChange;
				}
				break;
			}
			case 172:
			{
				WallColorDoor wallColorDoor = WallColorDoor.LaunchObj(pos, 0f, 0);
				if (wallColorDoor != null)
				{
					wallColorDoor.LoadContent();
					wallColorDoor.Launch(pos, 0f, 0);
					result = wallColorDoor;
				}
				break;
			}
			case 173:
			{
				ElectricEel electricEel = ElectricEel.LaunchObj(pos);
				if (electricEel != null)
				{
					electricEel.LoadContent();
					electricEel.Launch(pos);
					result = electricEel;
				}
				break;
			}
			case 174:
			{
				PillBugDiner pillBugDiner = PillBugDiner.LaunchObj(pos);
				if (pillBugDiner != null)
				{
					pillBugDiner.LoadContent();
					pillBugDiner.Launch(pos);
					result = pillBugDiner;
				}
				break;
			}
			case 175:
			{
				WallPearlMine wallPearlMine = WallPearlMine.LaunchObj(pos, 0f, 0);
				if (wallPearlMine != null)
				{
					wallPearlMine.LoadContent();
					wallPearlMine.Launch(pos, 0f, 0);
					result = wallPearlMine;
				}
				break;
			}
			case 176:
			{
				WallBilgeYard wallBilgeYard = WallBilgeYard.LaunchObj(pos, 0f, 0);
				if (wallBilgeYard != null)
				{
					wallBilgeYard.LoadContent();
					wallBilgeYard.Launch(pos, 0f, 0);
					result = wallBilgeYard;
				}
				break;
			}
			case 177:
			{
				FloorTilesPearl floorTilesPearl = FloorTilesPearl.LaunchObj(pos, 0);
				if (floorTilesPearl != null)
				{
					floorTilesPearl.LoadContent();
					floorTilesPearl.Launch(pos, 0);
					result = floorTilesPearl;
				}
				break;
			}
			case 178:
			{
				FloorTilesBilge floorTilesBilge = FloorTilesBilge.LaunchObj(pos, 0);
				if (floorTilesBilge != null)
				{
					floorTilesBilge.LoadContent();
					floorTilesBilge.Launch(pos, 0);
					result = floorTilesBilge;
				}
				break;
			}
			case 179:
			{
				WallBilgeTrash wallBilgeTrash = WallBilgeTrash.LaunchObj(pos, 0f, WallBilgeTrash.ANIMS_TRASH_1);
				if (wallBilgeTrash != null)
				{
					wallBilgeTrash.LoadContent();
					wallBilgeTrash.Launch(pos, 0f, WallBilgeTrash.ANIMS_TRASH_1);
					result = wallBilgeTrash;
				}
				break;
			}
			case 180:
			{
				// WallTimedRaceNode.LaunchObj gets 0, 1000f and 0 after pos, while its Launch call
				// here receives only pos.
				WallTimedRaceNode wallTimedRaceNode = WallTimedRaceNode.LaunchObj(pos, 0, 1000f, 0);
				if (wallTimedRaceNode != null)
				{
					wallTimedRaceNode.LoadContent();
					wallTimedRaceNode.Launch(pos);
					result = wallTimedRaceNode;
				}
				break;
			}
			case 181:
			{
				BoardPuzzleEditor boardPuzzleEditor = BoardPuzzleEditor.LaunchObj(pos);
				if (boardPuzzleEditor != null)
				{
					boardPuzzleEditor.LoadContent();
					boardPuzzleEditor.Launch(pos);
					result = boardPuzzleEditor;
				}
				break;
			}
			case 182:
			{
				BoardPuzzlePieceSpawner boardPuzzlePieceSpawner = BoardPuzzlePieceSpawner.LaunchObj(pos, 0);
				if (boardPuzzlePieceSpawner != null)
				{
					boardPuzzlePieceSpawner.LoadContent();
					boardPuzzlePieceSpawner.Launch(pos, 0);
					result = boardPuzzlePieceSpawner;
				}
				break;
			}
			case 183:
			{
				WallPillBugPin wallPillBugPin = WallPillBugPin.LaunchObj(pos, 0f);
				if (wallPillBugPin != null)
				{
					wallPillBugPin.LoadContent();
					wallPillBugPin.Launch(pos, 0f);
					result = wallPillBugPin;
				}
				break;
			}
			case 184:
			{
				NachoBoss nachoBoss = NachoBoss.LaunchObj(pos);
				if (nachoBoss != null)
				{
					nachoBoss.LoadContent();
					nachoBoss.Launch(pos);
					result = nachoBoss;
				}
				break;
			}
			case 185:
			{
				FloorTilesBowling floorTilesBowling = FloorTilesBowling.LaunchObj(pos, 0);
				if (floorTilesBowling != null)
				{
					floorTilesBowling.LoadContent();
					floorTilesBowling.Launch(pos, 0);
					result = floorTilesBowling;
				}
				break;
			}
			case 186:
			{
				WallBarTop wallBarTop = WallBarTop.LaunchObj(pos, 0f, 0);
				if (wallBarTop != null)
				{
					wallBarTop.LoadContent();
					wallBarTop.Launch(pos, 0f, 0);
					result = wallBarTop;
				}
				break;
			}
			case 187:
			{
				WallConveyorTurn wallConveyorTurn = WallConveyorTurn.LaunchObj(pos, 0f);
				if (wallConveyorTurn != null)
				{
					wallConveyorTurn.LoadContent();
					wallConveyorTurn.Launch(pos, 0f);
					result = wallConveyorTurn;
				}
				break;
			}
			case 188:
			{
				PigBossManager pigBossManager = PigBossManager.LaunchObj(pos);
				if (pigBossManager != null)
				{
					pigBossManager.LoadContent();
					pigBossManager.Launch(pos);
					result = pigBossManager;
				}
				break;
			}
			case 189:
			{
				PillBugJoystick pillBugJoystick = PillBugJoystick.LaunchObj(pos);
				if (pillBugJoystick != null)
				{
					pillBugJoystick.LoadContent();
					pillBugJoystick.Launch(pos);
					result = pillBugJoystick;
				}
				break;
			}
			case 190:
			{
				WallPaddle wallPaddle = WallPaddle.LaunchObj(pos, 0f);
				if (wallPaddle != null)
				{
					wallPaddle.LoadContent();
					wallPaddle.Launch(pos, 0f);
					result = wallPaddle;
				}
				break;
			}
			case 191:
			{
				PillBugRidingPaddle pillBugRidingPaddle = PillBugRidingPaddle.LaunchObj(pos);
				if (pillBugRidingPaddle != null)
				{
					pillBugRidingPaddle.LoadContent();
					pillBugRidingPaddle.Launch(pos);
					result = pillBugRidingPaddle;
				}
				break;
			}
			case 192:
			{
				WallZapGate wallZapGate = WallZapGate.LaunchObj(pos, 0f);
				if (wallZapGate != null)
				{
					wallZapGate.LoadContent();
					wallZapGate.Launch(pos, 0f);
					result = wallZapGate;
				}
				break;
			}
			case 193:
			{
				PigBossFoodSpitter pigBossFoodSpitter = PigBossFoodSpitter.LaunchObj(pos, 0);
				if (pigBossFoodSpitter != null)
				{
					pigBossFoodSpitter.LoadContent();
					pigBossFoodSpitter.Launch(pos, 0);
					result = pigBossFoodSpitter;
				}
				break;
			}
			case 194:
			{
				NPCPowerupRespawner npcpowerupRespawner = NPCPowerupRespawner.LaunchObj(pos);
				if (npcpowerupRespawner != null)
				{
					npcpowerupRespawner.LoadContent();
					npcpowerupRespawner.Launch(pos);
					result = npcpowerupRespawner;
				}
				break;
			}
			case 195:
			{
				WallHiddenNote wallHiddenNote = WallHiddenNote.LaunchObj(pos, 0f);
				if (wallHiddenNote != null)
				{
					wallHiddenNote.LoadContent();
					wallHiddenNote.Launch(pos, 0f);
					result = wallHiddenNote;
				}
				break;
			}
			case 196:
			{
				CoinSpawner coinSpawner = CoinSpawner.LaunchObj(pos);
				if (coinSpawner != null)
				{
					coinSpawner.LoadContent();
					coinSpawner.Launch(pos);
					result = coinSpawner;
				}
				break;
			}
			case 197:
			{
				WallJukeBox wallJukeBox = WallJukeBox.LaunchObj(pos, 0f);
				if (wallJukeBox != null)
				{
					wallJukeBox.LoadContent();
					wallJukeBox.Launch(pos, 0f);
					result = wallJukeBox;
				}
				break;
			}
			case 198:
			{
				PillBugDancer pillBugDancer = PillBugDancer.LaunchObj(pos);
				if (pillBugDancer != null)
				{
					pillBugDancer.LoadContent();
					pillBugDancer.Launch(pos);
					result = pillBugDancer;
				}
				break;
			}
			case 199:
			{
				Disposalligator disposalligator = Disposalligator.LaunchObj(pos);
				if (disposalligator != null)
				{
					disposalligator.LoadContent();
					disposalligator.Launch(pos);
					result = disposalligator;
				}
				break;
			}
			case 200:
			{
				RoosterBossManager roosterBossManager = RoosterBossManager.LaunchObj(pos);
				if (roosterBossManager != null)
				{
					roosterBossManager.LoadContent();
					roosterBossManager.Launch(pos);
					result = roosterBossManager;
				}
				break;
			}
			case 201:
			{
				YetiHand yetiHand = YetiHand.LaunchObj(pos);
				if (yetiHand != null)
				{
					yetiHand.LoadContent();
					yetiHand.Launch(pos);
					result = yetiHand;
				}
				break;
			}
			case 202:
			{
				YetiBoss yetiBoss = YetiBoss.LaunchObj(pos);
				if (yetiBoss != null)
				{
					yetiBoss.LoadContent();
					yetiBoss.Launch(pos);
					result = yetiBoss;
				}
				break;
			}
			case 203:
			{
				FloorTilesDynamicDraw floorTilesDynamicDraw = FloorTilesDynamicDraw.LaunchObj(pos, 0);
				if (floorTilesDynamicDraw != null)
				{
					floorTilesDynamicDraw.LoadContent();
					floorTilesDynamicDraw.Launch(pos, 0);
					result = floorTilesDynamicDraw;
				}
				break;
			}
			case 204:
			{
				// Code 204 spawns a WallCollisionBlock through its two-argument overload, pos and
				// 0f.
				WallCollisionBlock wallCollisionBlock = WallCollisionBlock.LaunchObj(pos, 0f);
				if (wallCollisionBlock != null)
				{
					wallCollisionBlock.LoadContent();
					wallCollisionBlock.Launch(pos, 0f);
					result = wallCollisionBlock;
				}
				break;
			}
			case 205:
			{
				WallLibrary wallLibrary = WallLibrary.LaunchObj(pos, 0f, 0);
				if (wallLibrary != null)
				{
					wallLibrary.LoadContent();
					wallLibrary.Launch(pos, 0f, 0);
					result = wallLibrary;
				}
				break;
			}
			case 206:
			{
				ParticleMakerBlock particleMakerBlock = ParticleMakerBlock.LaunchObj(pos);
				if (particleMakerBlock != null)
				{
					particleMakerBlock.LoadContent();
					particleMakerBlock.Launch(pos);
					result = particleMakerBlock;
				}
				break;
			}
			case 207:
			{
				SnakeHead snakeHead = SnakeHead.LaunchObj(pos, 0f, 10);
				if (snakeHead != null)
				{
					snakeHead.LoadContent();
					snakeHead.Launch(pos, 0f, 10);
					result = snakeHead;
				}
				break;
			}
			case 208:
			{
				// CakeNPCMini takes the coordinates as separate floats, pos.x and pos.y, rather
				// than the Vec2, followed by an integer 0.
				CakeNPCMini cakeNPCMini = CakeNPCMini.LaunchObj(pos.x, pos.y, 0);
				if (cakeNPCMini != null)
				{
					cakeNPCMini.LoadContent();
					cakeNPCMini.Launch(pos.x, pos.y, 0);
					result = cakeNPCMini;
				}
				break;
			}
			case 209:
			{
				FloorTilesCheese floorTilesCheese = FloorTilesCheese.LaunchObj(pos);
				if (floorTilesCheese != null)
				{
					floorTilesCheese.LoadContent();
					floorTilesCheese.Launch(pos);
					result = floorTilesCheese;
				}
				break;
			}
			// The 800-range cases build run-time objects. Most take x and y unpacked, then 0f, 1f,
			// 0f, true, a per-class integer and null, passed identically to LaunchObj and Launch.
			// The integer varies per class (0 for TennisBall, 5 for EightBall) and is not the
			// class code.
			case 800:
			{
				TennisBall tennisBall = TennisBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 0, null);
				if (tennisBall != null)
				{
					tennisBall.LoadContent();
					tennisBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 0, null);
					result = tennisBall;
				}
				break;
			}
			case 801:
			{
				PowerupBase powerupBase = PowerupBase.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 0, null);
				if (powerupBase != null)
				{
					powerupBase.LoadContent();
					powerupBase.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 0, null);
					result = powerupBase;
				}
				break;
			}
			case 802:
			{
				// WallBananaSplat takes the Vec2 with 1f, 0f and null rather than unpacked
				// coordinates.
				WallBananaSplat wallBananaSplat = WallBananaSplat.LaunchObj(pos, 1f, 0f, null);
				if (wallBananaSplat != null)
				{
					wallBananaSplat.LoadContent();
					wallBananaSplat.Launch(pos, 1f, 0f, null);
					result = wallBananaSplat;
				}
				break;
			}
			case 803:
			{
				EightBall eightBall = EightBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 5, null);
				if (eightBall != null)
				{
					eightBall.LoadContent();
					eightBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 5, null);
					result = eightBall;
				}
				break;
			}
			case 804:
			{
				SpikeBall spikeBall = SpikeBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 8, null);
				if (spikeBall != null)
				{
					spikeBall.LoadContent();
					spikeBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 8, null);
					result = spikeBall;
				}
				break;
			}
			case 805:
			{
				// The sandwich part is spawned with the class's PART_BREAD constant as its part
				// argument.
				SandwichPart sandwichPart = SandwichPart.LaunchObj(pos, SandwichPart.PART_BREAD);
				if (sandwichPart != null)
				{
					sandwichPart.LoadContent();
					sandwichPart.Launch(pos, SandwichPart.PART_BREAD);
					result = sandwichPart;
				}
				break;
			}
			case 806:
			{
				// BirdEgg takes only the unpacked x and y, with no further arguments.
				BirdEgg birdEgg = BirdEgg.LaunchObj(pos.x, pos.y);
				if (birdEgg != null)
				{
					birdEgg.LoadContent();
					birdEgg.Launch(pos.x, pos.y);
					result = birdEgg;
				}
				break;
			}
			case 807:
			{
				CueBall cueBall = CueBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 9, null);
				if (cueBall != null)
				{
					cueBall.LoadContent();
					cueBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 9, null);
					result = cueBall;
				}
				break;
			}
			case 808:
			{
				AimBall aimBall = AimBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 10, null);
				if (aimBall != null)
				{
					aimBall.LoadContent();
					aimBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 10, null);
					result = aimBall;
				}
				break;
			}
			case 809:
			{
				BombBall bombBall = BombBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 12, null);
				if (bombBall != null)
				{
					bombBall.LoadContent();
					bombBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 12, null);
					result = bombBall;
				}
				break;
			}
			case 811:
			{
				ShotKnife shotKnife = ShotKnife.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 23, null);
				if (shotKnife != null)
				{
					shotKnife.LoadContent();
					shotKnife.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 23, null);
					result = shotKnife;
				}
				break;
			}
			case 812:
			{
				WasabiBall wasabiBall = WasabiBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 13, null);
				if (wasabiBall != null)
				{
					wasabiBall.LoadContent();
					wasabiBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 13, null);
					result = wasabiBall;
				}
				break;
			}
			case 813:
			{
				DartBall dartBall = DartBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 14, null);
				if (dartBall != null)
				{
					dartBall.LoadContent();
					dartBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 14, null);
					result = dartBall;
				}
				break;
			}
			case 815:
			{
				SpikeBallBig spikeBallBig = SpikeBallBig.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 8, null);
				if (spikeBallBig != null)
				{
					spikeBallBig.LoadContent();
					spikeBallBig.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 8, null);
					result = spikeBallBig;
				}
				break;
			}
			case 816:
			{
				JelloBall jelloBall = JelloBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 15, null);
				if (jelloBall != null)
				{
					jelloBall.LoadContent();
					jelloBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 15, null);
					result = jelloBall;
				}
				break;
			}
			case 817:
			{
				PieBall pieBall = PieBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 16, null);
				if (pieBall != null)
				{
					pieBall.LoadContent();
					pieBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 16, null);
					result = pieBall;
				}
				break;
			}
			case 818:
			{
				BubbleGumBall bubbleGumBall = BubbleGumBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 17, null);
				if (bubbleGumBall != null)
				{
					bubbleGumBall.LoadContent();
					bubbleGumBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 17, null);
					result = bubbleGumBall;
				}
				break;
			}
			case 819:
			{
				SodaPopBall sodaPopBall = SodaPopBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 18, null);
				if (sodaPopBall != null)
				{
					sodaPopBall.LoadContent();
					sodaPopBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 18, null);
					result = sodaPopBall;
				}
				break;
			}
			case 820:
			{
				CakeQuestObj cakeQuestObj = CakeQuestObj.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 27, null);
				if (cakeQuestObj != null)
				{
					cakeQuestObj.LoadContent();
					cakeQuestObj.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 27, null);
					result = cakeQuestObj;
				}
				break;
			}
			case 821:
			{
				BeerBall beerBall = BeerBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 29, null);
				if (beerBall != null)
				{
					beerBall.LoadContent();
					beerBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 29, null);
					result = beerBall;
				}
				break;
			}
			case 822:
			{
				BowlingBall bowlingBall = BowlingBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 32, null);
				if (bowlingBall != null)
				{
					bowlingBall.LoadContent();
					bowlingBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 32, null);
					result = bowlingBall;
				}
				break;
			}
			case 823:
			{
				BowlingPinBall bowlingPinBall = BowlingPinBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 33, null);
				if (bowlingPinBall != null)
				{
					bowlingPinBall.LoadContent();
					bowlingPinBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 33, null);
					result = bowlingPinBall;
				}
				break;
			}
			case 825:
			{
				// LederhosenBeerBall's overload takes a second bool where the other ball classes
				// take their integer.
				LederhosenBeerBall lederhosenBeerBall = LederhosenBeerBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, true, null);
				if (lederhosenBeerBall != null)
				{
					lederhosenBeerBall.LoadContent();
					lederhosenBeerBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, true, null);
					result = lederhosenBeerBall;
				}
				break;
			}
			case 826:
			{
				CigarBall cigarBall = CigarBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, null);
				if (cigarBall != null)
				{
					cigarBall.LoadContent();
					cigarBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, null);
					result = cigarBall;
				}
				break;
			}
			case 827:
			{
				SpikeBallYummy spikeBallYummy = SpikeBallYummy.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 38, null);
				if (spikeBallYummy != null)
				{
					spikeBallYummy.LoadContent();
					spikeBallYummy.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 38, null);
					result = spikeBallYummy;
				}
				break;
			}
			case 828:
			{
				ScrubSpongeBall scrubSpongeBall = ScrubSpongeBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, null);
				if (scrubSpongeBall != null)
				{
					scrubSpongeBall.LoadContent();
					scrubSpongeBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, null);
					result = scrubSpongeBall;
				}
				break;
			}
			case 829:
			{
				BarfBlob barfBlob = BarfBlob.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, null);
				if (barfBlob != null)
				{
					barfBlob.LoadContent();
					barfBlob.Launch(pos.x, pos.y, 0f, 1f, 0f, true, null);
					result = barfBlob;
				}
				break;
			}
			case 830:
			{
				CentiHead centiHead = CentiHead.LaunchObj(pos);
				if (centiHead != null)
				{
					centiHead.LoadContent();
					centiHead.Launch(pos);
					result = centiHead;
				}
				break;
			}
			case 831:
			{
				CentiNeck centiNeck = CentiNeck.LaunchObj(pos);
				if (centiNeck != null)
				{
					centiNeck.LoadContent();
					centiNeck.Launch(pos);
					result = centiNeck;
				}
				break;
			}
			case 832:
			{
				CentiSegment centiSegment = CentiSegment.LaunchObj(pos);
				if (centiSegment != null)
				{
					centiSegment.LoadContent();
					centiSegment.Launch(pos);
					result = centiSegment;
				}
				break;
			}
			case 833:
			{
				CentiTail centiTail = CentiTail.LaunchObj(pos);
				if (centiTail != null)
				{
					centiTail.LoadContent();
					centiTail.Launch(pos);
					result = centiTail;
				}
				break;
			}
			case 834:
			{
				CatScorpHead catScorpHead = CatScorpHead.LaunchObj(pos);
				if (catScorpHead != null)
				{
					catScorpHead.LoadContent();
					catScorpHead.Launch(pos);
					result = catScorpHead;
				}
				break;
			}
			case 835:
			{
				CatScorpBody catScorpBody = CatScorpBody.LaunchObj(pos);
				if (catScorpBody != null)
				{
					catScorpBody.LoadContent();
					catScorpBody.Launch(pos);
					result = catScorpBody;
				}
				break;
			}
			case 836:
			{
				ButtonPromptAlways buttonPromptAlways = ButtonPromptAlways.LaunchObj(pos, 0);
				if (buttonPromptAlways != null)
				{
					buttonPromptAlways.LoadContent();
					buttonPromptAlways.Launch(pos, 0);
					result = buttonPromptAlways;
				}
				break;
			}
			case 838:
			{
				BoardPuzzleFloor boardPuzzleFloor = BoardPuzzleFloor.LaunchObj(pos);
				if (boardPuzzleFloor != null)
				{
					boardPuzzleFloor.LoadContent();
					boardPuzzleFloor.Launch(pos);
					result = boardPuzzleFloor;
				}
				break;
			}
			case 839:
			{
				BoardPuzzlePiece boardPuzzlePiece = BoardPuzzlePiece.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 43, null);
				if (boardPuzzlePiece != null)
				{
					boardPuzzlePiece.LoadContent();
					boardPuzzlePiece.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 43, null);
					result = boardPuzzlePiece;
				}
				break;
			}
			case 840:
			{
				BowlingPillBugBall bowlingPillBugBall = BowlingPillBugBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 44, null);
				if (bowlingPillBugBall != null)
				{
					bowlingPillBugBall.LoadContent();
					bowlingPillBugBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 44, null);
					result = bowlingPillBugBall;
				}
				break;
			}
			case 841:
			{
				BowlingPillBugPin bowlingPillBugPin = BowlingPillBugPin.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 45, null);
				if (bowlingPillBugPin != null)
				{
					bowlingPillBugPin.LoadContent();
					bowlingPillBugPin.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 45, null);
					result = bowlingPillBugPin;
				}
				break;
			}
			case 842:
			{
				NachoHead nachoHead = NachoHead.LaunchObj(pos);
				if (nachoHead != null)
				{
					nachoHead.LoadContent();
					nachoHead.Launch(pos);
					result = nachoHead;
				}
				break;
			}
			case 847:
			{
				// ChipAttackBall ends with two nulls instead of an integer and a null.
				ChipAttackBall chipAttackBall = ChipAttackBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, null, null);
				if (chipAttackBall != null)
				{
					chipAttackBall.LoadContent();
					chipAttackBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, null, null);
					result = chipAttackBall;
				}
				break;
			}
			case 848:
			{
				SalsaShot salsaShot = SalsaShot.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 47, null);
				if (salsaShot != null)
				{
					salsaShot.LoadContent();
					salsaShot.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 47, null);
					result = salsaShot;
				}
				break;
			}
			case 849:
			{
				SalsaBurnSpot salsaBurnSpot = SalsaBurnSpot.LaunchObj(pos, 0f);
				if (salsaBurnSpot != null)
				{
					salsaBurnSpot.LoadContent();
					salsaBurnSpot.Launch(pos, 0f);
					result = salsaBurnSpot;
				}
				break;
			}
			case 850:
			{
				// The pig boss head and body pass the integer 1 after pos to both calls.
				PigBossHead pigBossHead = PigBossHead.LaunchObj(pos, 1);
				if (pigBossHead != null)
				{
					pigBossHead.LoadContent();
					pigBossHead.Launch(pos, 1);
					result = pigBossHead;
				}
				break;
			}
			case 851:
			{
				PigBossBody pigBossBody = PigBossBody.LaunchObj(pos, 1);
				if (pigBossBody != null)
				{
					pigBossBody.LoadContent();
					pigBossBody.Launch(pos, 1);
					result = pigBossBody;
				}
				break;
			}
			case 852:
			{
				FireBall fireBall = FireBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, null);
				if (fireBall != null)
				{
					fireBall.LoadContent();
					fireBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, null);
					result = fireBall;
				}
				break;
			}
			case 853:
			{
				ChiliBall chiliBall = ChiliBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 49, null);
				if (chiliBall != null)
				{
					chiliBall.LoadContent();
					chiliBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 49, null);
					result = chiliBall;
				}
				break;
			}
			case 854:
			{
				CoinBall coinBall = CoinBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 51, null);
				if (coinBall != null)
				{
					coinBall.LoadContent();
					coinBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 51, null);
					result = coinBall;
				}
				break;
			}
			case 855:
			{
				YetiBossUnder yetiBossUnder = YetiBossUnder.LaunchObj(pos);
				if (yetiBossUnder != null)
				{
					yetiBossUnder.LoadContent();
					yetiBossUnder.Launch(pos);
					result = yetiBossUnder;
				}
				break;
			}
			case 856:
			{
				WallCollisionBlockAttach wallCollisionBlockAttach = WallCollisionBlockAttach.LaunchObj(pos, 0f);
				if (wallCollisionBlockAttach != null)
				{
					wallCollisionBlockAttach.LoadContent();
					wallCollisionBlockAttach.Launch(pos, 0f);
					result = wallCollisionBlockAttach;
				}
				break;
			}
			case 857:
			{
				DisposalligatorMouth disposalligatorMouth = DisposalligatorMouth.LaunchObj(pos);
				if (disposalligatorMouth != null)
				{
					disposalligatorMouth.LoadContent();
					disposalligatorMouth.Launch(pos);
					result = disposalligatorMouth;
				}
				break;
			}
			case 858:
			{
				RoosterBossHead roosterBossHead = RoosterBossHead.LaunchObj(pos);
				if (roosterBossHead != null)
				{
					roosterBossHead.LoadContent();
					roosterBossHead.Launch(pos);
					result = roosterBossHead;
				}
				break;
			}
			case 859:
			{
				RoosterBossBody roosterBossBody = RoosterBossBody.LaunchObj(pos);
				if (roosterBossBody != null)
				{
					roosterBossBody.LoadContent();
					roosterBossBody.Launch(pos);
					result = roosterBossBody;
				}
				break;
			}
			case 860:
			{
				RoosterBossTail roosterBossTail = RoosterBossTail.LaunchObj(pos);
				if (roosterBossTail != null)
				{
					roosterBossTail.LoadContent();
					roosterBossTail.Launch(pos);
					result = roosterBossTail;
				}
				break;
			}
			case 861:
			{
				BrambleBall brambleBall = BrambleBall.LaunchObj(pos.x, pos.y, 0f, 1f, 0f, true, 52, null);
				if (brambleBall != null)
				{
					brambleBall.LoadContent();
					brambleBall.Launch(pos.x, pos.y, 0f, 1f, 0f, true, 52, null);
					result = brambleBall;
				}
				break;
			}
			case 862:
			{
				YetiArm yetiArm = YetiArm.LaunchObj(pos);
				if (yetiArm != null)
				{
					yetiArm.LoadContent();
					yetiArm.Launch(pos);
					result = yetiArm;
				}
				break;
			}
			case 863:
			{
				YetiDean yetiDean = YetiDean.LaunchObj(pos);
				if (yetiDean != null)
				{
					yetiDean.LoadContent();
					yetiDean.Launch(pos);
					result = yetiDean;
				}
				break;
			}
			// Reached by codes with no case, including 0. The bare PigGameObj gets LoadContent but
			// no Launch, and because it is non-null, SetClassType accepts it as a successful
			// spawn.
			default:
			{
				PigGameObj pigGameObj = new PigGameObj();
				pigGameObj.LoadContent();
				result = pigGameObj;
				break;
			}
			}
		}
		catch (Exception ex)
		{
			// Builds one error line from the position, the code and ScriptLocalization's text for
			// the code's gcNames key, then logs the exception and its stack trace as separate
			// entries.
			Debug.LogError(string.Concat(new object[]
			{
				"EditObj:CRASH:SpawnByClassType(pos, newClass) : pos = (",
				pos.x,
				", ",
				pos.y,
				") : newClass  = ",
				newClass,
				" = ",
				ScriptLocalization.Get(EditObj.GetGCNames(newClass))
			}));
			Debug.LogException(ex);
			Debug.LogError(ex.StackTrace);
		}
		return result;
	}

	/// <summary>
	/// Replaces gameplayRefObj with a freshly spawned object of the given class at the current pos,
	/// and returns whether one was produced. On success it links the object back through editOwner,
	/// records the class code, and copies the grid step and offset. On a null spawn it returns
	/// false and gameplayRefObj is left null, since the assignment happens before the check.
	/// </summary>
	public bool SetClassType(int newClass)
	{
		this.gameplayRefObj = EditObj.SpawnByClassType(this.pos, newClass);
		if (this.gameplayRefObj != null)
		{
			this.gameplayRefObj.editOwner = this;
			this.gameplayClassType = newClass;
			// Code 0 keeps the existing name and scale. Any higher code is renamed to its gcNames
			// key plus "_" plus idLevel; for example, code 1 with idLevel 12 gives
			// EDITOBJ_NAME_001_WALL_METAL_12. The key itself is stored, not its localized text.
			if (this.gameplayClassType > 0)
			{
				this.objName = EditObj.GetGCNames(this.gameplayClassType) + "_" + this.idLevel;
				this.scale.set(this.gameplayRefObj.scale);
				// A gameplay object carries one of two animation holders, currentAnimation or
				// currentAnim. The first non-null one supplies the recorded index; with neither,
				// recordAnimIndex keeps its old value.
				if (this.gameplayRefObj.currentAnimation != null)
				{
					this.recordAnimIndex = this.gameplayRefObj.currentAnimation.AnimIndex();
				}
				else if (this.gameplayRefObj.currentAnim != null)
				{
					this.recordAnimIndex = this.gameplayRefObj.currentAnim.AnimIndex();
				}
			}
			// The outliner button may not exist yet; when it does, its label follows the new name.
			if (this.editObjButton != null)
			{
				this.editObjButton.setName(this.objName);
			}
			// gridSize and gridSizeAdd feed PigGameObj.FloatSnapToGrid in the snap and move
			// methods, and gridSize also sizes the pick square in the position searches.
			this.gridSize = this.gameplayRefObj.gridSize;
			this.gridSizeAdd = this.gameplayRefObj.gridSizeAdd;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Creates this object's outliner button in the same menu as refObj's and hangs it under
	/// refObj's button as its first child. The new button's parentInLine points up, and refObj's
	/// button childInLine points down to it. InitExpander is then run on the parent button with 75f
	/// and 250f; buttonDelete and DeleteFromTree later remove that Expander.
	/// </summary>
	public EditorButtonBase createChildButton(EditObj refObj)
	{
		// The label starts as "EditObj_" plus idLevel, and SetClassType and LoadEditorData rename
		// it once the class and name are known.
		this.editObjButton = new EditorButtonBase(PigGameBase.mainSpriteImage, refObj.editObjButton.getParentMenu(), "EditObj_" + this.idLevel, new FontDrawer(MidGame.spriteFontEditor), new EditorButtonActioner(0, 0), 0, KeyCode.None, -1);
		this.editObjButton.getParentMenu().addButton(this.editObjButton);
		this.editObjButton.toggleAvailable = true;
		this.editObjButton.isNewButton = true;
		this.editObjButton.parentInLine = refObj.editObjButton;
		this.editObjButton.parentObj = this;
		refObj.editObjButton.childInLine = this.editObjButton;
		refObj.editObjButton.InitExpander(75f, 250f);
		this.editObjButton.isOutliner = true;
		return this.editObjButton;
	}

	/// <summary>
	/// Creates this object's outliner button and splices it into refObj's sibling chain right after
	/// refObj's button. With A followed by B, the result is A, new, B: B.prevInLine and
	/// new.nextInLine are set first, then A.nextInLine and new.prevInLine. If refObj's button was
	/// last, the new button simply becomes the last one.
	/// </summary>
	public EditorButtonBase createButton(EditObj refObj)
	{
		this.editObjButton = new EditorButtonBase(PigGameBase.mainSpriteImage, refObj.editObjButton.getParentMenu(), "EditObj_" + this.idLevel, new FontDrawer(MidGame.spriteFontEditor), new EditorButtonActioner(0, 0), 0, KeyCode.None, -1);
		this.editObjButton.getParentMenu().addButton(this.editObjButton);
		this.editObjButton.toggleAvailable = true;
		this.editObjButton.isNewButton = true;
		if (refObj.editObjButton.nextInLine != null)
		{
			refObj.editObjButton.nextInLine.prevInLine = this.editObjButton;
			this.editObjButton.nextInLine = refObj.editObjButton.nextInLine;
		}
		refObj.editObjButton.nextInLine = this.editObjButton;
		this.editObjButton.prevInLine = refObj.editObjButton;
		this.editObjButton.parentObj = this;
		this.editObjButton.isOutliner = true;
		return this.editObjButton;
	}

	/// <summary>
	/// Removes this object's outliner button and its Expander from the menu, and unlinks the button
	/// from its neighbours. The direct child buttons are removed too, by walking the first child's
	/// sibling chain; buttons further below them are not walked here. The EditObj tree itself is
	/// not changed, because DeleteFromTree rewires the object links separately.
	/// </summary>
	public void buttonDelete()
	{
		if (this.editObjButton.Expander != null)
		{
			this.editObjButton.getParentMenu().removeButton(this.editObjButton.Expander);
			this.editObjButton.Expander = null;
		}
		// Only when the parent button's child link points at this button does the next button
		// become first child and inherit the parent link. Later siblings are unlinked through
		// prevInLine instead.
		if (this.editObjButton.parentInLine != null && this.editObjButton.parentInLine.childInLine == this.editObjButton)
		{
			this.editObjButton.parentInLine.childInLine = this.editObjButton.nextInLine;
			if (this.editObjButton.nextInLine != null)
			{
				this.editObjButton.nextInLine.parentInLine = this.editObjButton.parentInLine;
			}
		}
		if (this.editObjButton.prevInLine != null)
		{
			this.editObjButton.prevInLine.nextInLine = this.editObjButton.nextInLine;
		}
		if (this.editObjButton.nextInLine != null)
		{
			// If this button is the root list button's first child, which is detected because
			// next's prevInLine is that child, the root's child link moves to the next button.
			// That keeps the root from pointing at a removed button.
			if (this.editObjButton.nextInLine.prevInLine == MidGame.editorLevelObj.objList.editObjButton.childInLine)
			{
				MidGame.editorLevelObj.objList.editObjButton.childInLine = this.editObjButton.nextInLine;
			}
			this.editObjButton.nextInLine.prevInLine = this.editObjButton.prevInLine;
		}
		if (this.editObjButton.childInLine != null)
		{
			// workingButton is a field rather than a local, used here as the loop cursor.
			// nextInLine is read after removeButton, so the loop relies on that link still being
			// readable on a removed button.
			this.workingButton = this.editObjButton.childInLine;
			while (this.workingButton != null)
			{
				this.workingButton.getParentMenu().removeButton(this.workingButton);
				this.workingButton = this.workingButton.nextInLine;
			}
		}
		this.editObjButton.getParentMenu().removeButton(this.editObjButton);
	}

	/// <summary>
	/// Selection is private so that changes go through setIsSelected, which keeps the outliner
	/// toggle in step.
	/// </summary>
	public bool getIsSelected()
	{
		return this.isSelected;
	}

	/// <summary>
	/// Sets the flag and mirrors it onto the outliner button's toggle when the button exists, so
	/// the tree highlight and the in-scene selection agree.
	/// </summary>
	public void setIsSelected(bool isSelected)
	{
		this.isSelected = isSelected;
		if (this.editObjButton != null)
		{
			this.editObjButton.ToggleSet(isSelected);
		}
	}

	/// <summary>
	/// Counts this node, every node below it, and every following sibling together with its
	/// subtree. Example: A with one child C and one next sibling B, neither of which has links,
	/// gives C=1, B=1, and A=1+1+1=3. The early return of 1 for a node with no links is the value
	/// the general formula would give anyway.
	/// </summary>
	public int RecurseFindAll()
	{
		int nextCount = 0;
		int childCount = 0;
		if (this.nextInLine != null)
		{
			nextCount = this.nextInLine.RecurseFindAll();
		}
		if (this.childInLine != null)
		{
			childCount = this.childInLine.RecurseFindAll();
		}
		if (this.nextInLine == null && this.childInLine == null)
		{
			return 1;
		}
		return childCount + nextCount + 1;
	}

	/// <summary>
	/// Length of the sibling chain from this node on, counting only nextInLine; a node followed by
	/// two siblings returns 3. Children are not counted.
	/// </summary>
	public int RecurseFindWidth()
	{
		if (this.nextInLine == null)
		{
			return 1;
		}
		return this.nextInLine.RecurseFindWidth() + 1;
	}

	/// <summary>
	/// Number of nodes on the first-child path downward, this one included; a layer whose first
	/// child has no child returns 2.
	/// </summary>
	public int RecurseFindDepth()
	{
		if (this.childInLine == null)
		{
			return 1;
		}
		return this.childInLine.RecurseFindDepth() + 1;
	}

	/// <summary>
	/// Walks child first-child steps down, then next sibling steps along, and returns the node it
	/// lands on. (0,0) is this node, and (1,2) is the third entry in the first child's chain. There
	/// is no bounds check, so asking for more steps than exist dereferences null; RecurseFindDepth
	/// and RecurseFindWidth give the limits.
	/// </summary>
	public EditObj RecurseFindThis(int child, int next)
	{
		if (child != 0)
		{
			return this.childInLine.RecurseFindThis(child - 1, next);
		}
		if (next != 0)
		{
			return this.nextInLine.RecurseFindThis(0, next - 1);
		}
		return this;
	}

	/// <summary>
	/// Follows nextInLine to the last sibling; a node with no next returns itself.
	/// </summary>
	public EditObj findLast()
	{
		if (this.nextInLine == null)
		{
			return this;
		}
		return this.nextInLine.findLast();
	}

	/// <summary>
	/// Runs the base deletion first. It then clears the gameplay object's editOwner back-link
	/// before deleting that object, and drops the reference so Update, Draw and the Editor*
	/// forwards skip it afterwards.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		if (this.gameplayRefObj != null)
		{
			this.gameplayRefObj.editOwner = null;
			this.gameplayRefObj.SetDeleted();
			this.gameplayRefObj = null;
		}
	}

	/// <summary>
	/// Appends newLast after the last sibling and returns newLast. Only the next and prev links are
	/// set; newLast's own nextInLine and parentInLine stay as they were.
	/// </summary>
	public EditObj RecurseSetLast(EditObj newLast)
	{
		if (this.nextInLine == null)
		{
			this.nextInLine = newLast;
			newLast.prevInLine = this;
			return this.nextInLine;
		}
		return this.nextInLine.RecurseSetLast(newLast);
	}

	/// <summary>
	/// Hidden when this node's flag or its direct parent's flag is set; a hidden grandparent is not
	/// consulted.
	/// </summary>
	public bool IsHidden()
	{
		return this.isHidden || (this.parentInLine != null && this.parentInLine.isHidden);
	}

	/// <summary>
	/// Post-order walk: children first (skipped when this node is hidden), then the following
	/// siblings, then this node. Hiding a layer therefore stops its children's updates, and Update
	/// itself also does nothing for a hidden node.
	/// </summary>
	public void RecurseUpdate(EditObj testObj, FrameTime frameTime)
	{
		if (this.childInLine != null && !this.isHidden)
		{
			this.childInLine.RecurseUpdate(this.childInLine, frameTime);
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.RecurseUpdate(this.nextInLine, frameTime);
		}
		this.Update(frameTime);
	}

	/// <summary>
	/// Same order as RecurseUpdate, so within a sibling chain later objects draw first and earlier
	/// ones are drawn over them, and a parent draws after its children. The position searches visit
	/// nodes in the same order and let the last visit win, so a pick returns the object drawn on
	/// top.
	/// </summary>
	public void RecurseDraw(EditObj testObj)
	{
		if (this.childInLine != null && !this.isHidden)
		{
			this.childInLine.RecurseDraw(this.childInLine);
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.RecurseDraw(this.nextInLine);
		}
		this.Draw();
	}

	/// <summary>
	/// True only when this object is selected and its gameplay object accepted the cycle; the
	/// &amp;&amp; skips SmartCycle entirely for unselected objects.
	/// </summary>
	public bool SelectCycleVariableTest(int dir)
	{
		return this.getIsSelected() && this.SmartCycle(dir);
	}

	/// <summary>
	/// Forwards the step direction to the gameplay object's CycleVariables; without a gameplay
	/// object the answer is false.
	/// </summary>
	public bool SmartCycle(int dir)
	{
		return this.gameplayRefObj != null && this.gameplayRefObj.CycleVariables(dir);
	}

	/// <summary>
	/// The editor spawn-count and on-toggle calls are forwarded to the gameplay object. Without one
	/// the setters do nothing and the getters report 0 and false.
	/// </summary>
	public override void EditorIncreaseSpawnCount()
	{
		if (this.gameplayRefObj != null)
		{
			this.gameplayRefObj.EditorIncreaseSpawnCount();
		}
	}

	public override void EditorSetOnToggle()
	{
		if (this.gameplayRefObj != null)
		{
			this.gameplayRefObj.EditorSetOnToggle();
		}
	}

	public override int EditorGetSpawnCount()
	{
		if (this.gameplayRefObj != null)
		{
			return this.gameplayRefObj.EditorGetSpawnCount();
		}
		return 0;
	}

	public override bool EditorGetOnToggle()
	{
		return this.gameplayRefObj != null && this.gameplayRefObj.EditorGetOnToggle();
	}

	/// <summary>
	/// Steps the gameplay object's animation in direction dir and stores the new index in
	/// recordAnimIndex, preferring currentAnimation over the anims/currentAnim pair. With editor
	/// sounds on in simple mode, it plays the increase sound for dir &gt; 0 and the decrease sound
	/// otherwise, so dir 0 sounds like a decrease. It returns false and changes nothing when
	/// neither holder exists.
	/// </summary>
	public bool CycleAnimsEditor(int dir)
	{
		if (this.gameplayRefObj != null && this.gameplayRefObj.currentAnimation != null)
		{
			this.gameplayRefObj.CycleAnim(dir);
			this.recordAnimIndex = this.gameplayRefObj.currentAnimation.AnimIndex();
			if (MidGame.staticMidGame.editorActiveSimple && MidGame.editorSoundsInternal)
			{
				if (dir > 0)
				{
					PigGameObj.PlaySoundLevelEditor(MidGame.EDITOR_INCREASE_SOUND);
				}
				else
				{
					PigGameObj.PlaySoundLevelEditor(MidGame.EDITOR_DECREASE_SOUND);
				}
			}
			return true;
		}
		if (this.gameplayRefObj != null && this.gameplayRefObj.anims != null)
		{
			this.gameplayRefObj.CycleAnim(dir);
			// This branch tests anims but reads currentAnim, so it expects currentAnim to be set
			// whenever anims is.
			this.recordAnimIndex = this.gameplayRefObj.currentAnim.AnimIndex();
			if (MidGame.staticMidGame.editorActiveSimple && MidGame.editorSoundsInternal)
			{
				if (dir > 0)
				{
					PigGameObj.PlaySoundLevelEditor(MidGame.EDITOR_INCREASE_SOUND);
				}
				else
				{
					PigGameObj.PlaySoundLevelEditor(MidGame.EDITOR_DECREASE_SOUND);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads the index from whichever animation holder is present, preferring currentAnimation. -1
	/// means there is no gameplay object or no animations; it is the same sentinel that
	/// SetCurrentAnimIndexEditor ignores, so a saved value can be passed back unchanged.
	/// </summary>
	public int GetCurrentAnimIndexEditor()
	{
		if (this.gameplayRefObj != null)
		{
			if (this.gameplayRefObj.currentAnimation != null)
			{
				return this.gameplayRefObj.currentAnimation.AnimIndex();
			}
			if (this.gameplayRefObj.anims != null)
			{
				return this.gameplayRefObj.currentAnim.AnimIndex();
			}
		}
		return -1;
	}

	/// <summary>
	/// Plays animation newIndex and records it; -1 is skipped. 0.1f goes to Play or PlayAnim as the
	/// second argument. Without a gameplay object or any animation holder nothing changes,
	/// including recordAnimIndex.
	/// </summary>
	public void SetCurrentAnimIndexEditor(int newIndex)
	{
		if (this.gameplayRefObj != null && newIndex != -1)
		{
			if (this.gameplayRefObj.currentAnimation != null)
			{
				this.gameplayRefObj.currentAnimation.Play(newIndex, 0.1f);
				this.recordAnimIndex = newIndex;
				return;
			}
			if (this.gameplayRefObj.anims != null)
			{
				this.gameplayRefObj.PlayAnim(newIndex, 0.1f);
				this.recordAnimIndex = newIndex;
			}
		}
	}

	/// <summary>
	/// Returns the selected placed object that comes first in the tree. Results from children and
	/// later siblings are computed first and then replaced by this node when it qualifies: with
	/// siblings A then B both selected, B's call returns B, then A takes its place. Layer objects
	/// and the EditObjList root never qualify, and passObj comes back unchanged when nothing
	/// matches.
	/// </summary>
	public EditObj RecurseFirstSelectedObj(EditObj passObj)
	{
		if (this.childInLine != null)
		{
			passObj = this.childInLine.RecurseFirstSelectedObj(passObj);
		}
		if (this.nextInLine != null)
		{
			passObj = this.nextInLine.RecurseFirstSelectedObj(passObj);
		}
		if (this.isSelected && !this.isLayerObj && !(this is EditObjList))
		{
			passObj = this;
		}
		return passObj;
	}

	/// <summary>
	/// Sets isOnTopOfObject on placed objects for which EditorToolNew.AddTheXs returns true, which
	/// makes Draw add a red X over them. The flag is only ever set here, never cleared;
	/// DeleteFromTree calls EditorToolNew.FixTheXs when an object leaves.
	/// </summary>
	public void RecurseMarkXs()
	{
		if (this.childInLine != null)
		{
			this.childInLine.RecurseMarkXs();
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.RecurseMarkXs();
		}
		if (this.isLayerObj || this is EditObjList)
		{
			return;
		}
		if (EditorToolNew.AddTheXs(this))
		{
			this.isOnTopOfObject = true;
		}
	}

	/// <summary>
	/// Finds the visible placed object whose square contains (matchX, matchY), searching every
	/// layer whether selected or not, and only objects that have a gameplay object. The square's
	/// half-size is gridSize*0.5-1, so gridSize 64 gives 31 and accepts x from pos.x-31 up to but
	/// not including pos.x+31. Because this node replaces the results of its children and later
	/// siblings, overlapping hits resolve to the object drawn last.
	/// </summary>
	public EditObj RecurseFindMatchPosTopLayer(EditObj passObj, float matchX, float matchY)
	{
		if (this.childInLine != null)
		{
			passObj = this.childInLine.RecurseFindMatchPosTopLayer(passObj, matchX, matchY);
		}
		if (this.nextInLine != null)
		{
			passObj = this.nextInLine.RecurseFindMatchPosTopLayer(passObj, matchX, matchY);
		}
		if (this.isLayerObj || this is EditObjList)
		{
			return passObj;
		}
		if (!this.IsHidden())
		{
			if (this.gameplayRefObj != null)
			{
				float halfCell = this.gridSize * 0.5f - 1f;
				if (matchX >= this.pos.x - halfCell && matchX < this.pos.x + halfCell && matchY >= this.pos.y - halfCell && matchY < this.pos.y + halfCell)
				{
					passObj = this;
				}
			}
		}
		return passObj;
	}

	/// <summary>
	/// Same search as RecurseFindMatchPosTopLayer, except an object counts only when its gameplay
	/// object has canDeleteInEditor set. Undeletable objects are therefore never returned, even
	/// when they lie on top.
	/// </summary>
	public EditObj RecurseFindMatchPosTopLayerCanDelete(EditObj passObj, float matchX, float matchY)
	{
		if (this.childInLine != null)
		{
			passObj = this.childInLine.RecurseFindMatchPosTopLayerCanDelete(passObj, matchX, matchY);
		}
		if (this.nextInLine != null)
		{
			passObj = this.nextInLine.RecurseFindMatchPosTopLayerCanDelete(passObj, matchX, matchY);
		}
		if (this.isLayerObj || this is EditObjList)
		{
			return passObj;
		}
		if (!this.IsHidden())
		{
			if (this.gameplayRefObj != null && this.gameplayRefObj.canDeleteInEditor)
			{
				float halfCell = this.gridSize * 0.5f - 1f;
				if (matchX >= this.pos.x - halfCell && matchX < this.pos.x + halfCell && matchY >= this.pos.y - halfCell && matchY < this.pos.y + halfCell)
				{
					passObj = this;
				}
			}
		}
		return passObj;
	}

	/// <summary>
	/// Like the top-layer search, but limited to the selected layer. Anything whose parent is an
	/// unselected layer is skipped, and the later test also requires parentInLine.isSelected.
	/// parentInLine is read there without a null check, so every placed object reaching that test
	/// needs a parent.
	/// </summary>
	public EditObj RecurseFindMatchPos(EditObj passObj, float matchX, float matchY)
	{
		if (this.childInLine != null)
		{
			passObj = this.childInLine.RecurseFindMatchPos(passObj, matchX, matchY);
		}
		if (this.nextInLine != null)
		{
			passObj = this.nextInLine.RecurseFindMatchPos(passObj, matchX, matchY);
		}
		if ((this.isLayerObj || this is EditObjList) || (this.parentInLine != null && this.parentInLine.isLayerObj && !this.parentInLine.getIsSelected()))
		{
			return passObj;
		}
		if (!this.IsHidden() && this.parentInLine.isSelected && this.gameplayRefObj != null)
		{
			float halfCell = this.gridSize * 0.5f - 1f;
			if (matchX >= this.pos.x - halfCell && matchX < this.pos.x + halfCell && matchY >= this.pos.y - halfCell && matchY < this.pos.y + halfCell)
			{
				passObj = this;
			}
		}
		return passObj;
	}

	/// <summary>
	/// Returns the first hit in walk order rather than the last. Once a child or later sibling has
	/// matched, this node returns that result without testing itself. The whole tree is still
	/// visited, but nothing after the first match replaces it, which is the opposite priority of
	/// RecurseFindMatchPosTopLayer.
	/// </summary>
	public EditObj RecurseFindMatchPosAny(EditObj passObj, float matchX, float matchY)
	{
		if (this.childInLine != null)
		{
			passObj = this.childInLine.RecurseFindMatchPosAny(passObj, matchX, matchY);
		}
		if (this.nextInLine != null)
		{
			passObj = this.nextInLine.RecurseFindMatchPosAny(passObj, matchX, matchY);
		}
		if (passObj != null)
		{
			return passObj;
		}
		if (this.isLayerObj || this is EditObjList)
		{
			return passObj;
		}
		if (!this.IsHidden() && this.gameplayRefObj != null)
		{
			float halfCell = this.gridSize * 0.5f - 1f;
			if (matchX >= this.pos.x - halfCell && matchX < this.pos.x + halfCell && matchY >= this.pos.y - halfCell && matchY < this.pos.y + halfCell)
			{
				passObj = this;
			}
		}
		return passObj;
	}

	/// <summary>
	/// Pre-order search: this node, then its children, then its siblings. Each match overwrites the
	/// static scrapPassObj, so the last match in that order is what remains. An empty checkName
	/// skips the name test and a negative checkClass skips the class test. Nothing is written when
	/// nothing matches, so callers must clear scrapPassObj before searching.
	/// </summary>
	public void RecurseFindMatchClassOrName(int checkClass, string checkName)
	{
		int nameCompare = -1;
		if (checkName != string.Empty && this.editObjButton != null)
		{
			// String.CompareTo compares using the current culture, and only a result of 0 counts
			// as a name match.
			nameCompare = this.editObjButton.getName().CompareTo(checkName);
		}
		if (nameCompare == 0)
		{
			EditObj.scrapPassObj = this;
		}
		if (checkClass > -1 && this.gameplayClassType == checkClass)
		{
			EditObj.scrapPassObj = this;
		}
		if (this.childInLine != null)
		{
			this.childInLine.RecurseFindMatchClassOrName(checkClass, checkName);
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.RecurseFindMatchClassOrName(checkClass, checkName);
		}
	}

	/// <summary>
	/// Stops at a node whose class matches, without descending into its children or its following
	/// siblings. Branches still pending higher in the recursion continue afterwards and can
	/// overwrite scrapPassObj with a later match.
	/// </summary>
	public void RecurseFindMatchClass(int checkClass)
	{
		if (this.gameplayClassType == checkClass)
		{
			EditObj.scrapPassObj = this;
			return;
		}
		if (this.childInLine != null)
		{
			this.childInLine.RecurseFindMatchClass(checkClass);
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.RecurseFindMatchClass(checkClass);
		}
	}

	/// <summary>
	/// Appends every node with the given class to scrapPassList in pre-order. The list is static
	/// and only ever added to here, so callers clear it beforehand to avoid carrying results from
	/// an earlier search.
	/// </summary>
	public void RecurseFindMatchClassAll(int checkClass)
	{
		if (this.gameplayClassType == checkClass)
		{
			EditObj.scrapPassList.Add(this);
		}
		if (this.childInLine != null)
		{
			this.childInLine.RecurseFindMatchClassAll(checkClass);
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.RecurseFindMatchClassAll(checkClass);
		}
	}

	/// <summary>
	/// Cycles animations on selected objects in the subtree and following siblings, children first.
	/// The result ORs the child and sibling results; a selected node then sets it to its own
	/// CycleAnimsEditor result.
	/// </summary>
	public bool RecurseCycleAnims(int dir)
	{
		bool cycled = false;
		if (this.childInLine != null)
		{
			cycled |= this.childInLine.RecurseCycleAnims(dir);
		}
		if (this.nextInLine != null)
		{
			cycled |= this.nextInLine.RecurseCycleAnims(dir);
		}
		if (this.isSelected)
		{
			cycled = this.CycleAnimsEditor(dir);
		}
		return cycled;
	}

	/// <summary>
	/// Each visible frame, the editor object is the source of truth. It widens the level extents to
	/// include pos when allowed, pushes pos, scale, angle and each color channel onto the gameplay
	/// object, updates that object, and then runs the base update. Hidden objects skip all of this,
	/// the base update included.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		if (!this.isHidden)
		{
			if (this.gameplayRefObj != null)
			{
				// Extents only grow here: a pos outside the current bounds moves that bound out to
				// it, so min.x 0 and pos.x -64 make min.x -64. Nothing in this class shrinks them
				// again.
				if (this.moveExtents && EditorLevelObj.editorCanMoveExtents)
				{
					if (this.pos.x < MidGame.editorLevelObj.levelExtentsMin.x)
					{
						MidGame.editorLevelObj.levelExtentsMin.x = this.pos.x;
					}
					if (this.pos.x > MidGame.editorLevelObj.levelExtentsMax.x)
					{
						MidGame.editorLevelObj.levelExtentsMax.x = this.pos.x;
					}
					if (this.pos.y < MidGame.editorLevelObj.levelExtentsMin.y)
					{
						MidGame.editorLevelObj.levelExtentsMin.y = this.pos.y;
					}
					if (this.pos.y > MidGame.editorLevelObj.levelExtentsMax.y)
					{
						MidGame.editorLevelObj.levelExtentsMax.y = this.pos.y;
					}
				}
				// Copied every frame, so changes made directly to the gameplay object's transform
				// or color are overwritten on the next Update.
				this.gameplayRefObj.pos.set(this.pos);
				this.gameplayRefObj.scale.set(this.scale);
				this.gameplayRefObj.angle = this.angle;
				this.gameplayRefObj.color.r = this.color.r;
				this.gameplayRefObj.color.g = this.color.g;
				this.gameplayRefObj.color.b = this.color.b;
				this.gameplayRefObj.color.a = this.color.a;
				this.gameplayRefObj.Update(frameTime);
			}
			base.Update(frameTime);
		}
	}

	/// <summary>
	/// Draws the gameplay object, then the editor overlays. In the full editor, an object whose
	/// parent layer is not selected is drawn at alpha 0.3 for that one call, and the saved alpha is
	/// then put back on both objects. In simple mode the gameplay alpha is forced to 1 and not
	/// restored.
	/// </summary>
	public override void Draw()
	{
		if (!this.isHidden && this.gameplayRefObj != null)
		{
			if (!MidGame.staticMidGame.editorActiveSimple)
			{
				float fadeAlpha = 0.3f;
				float savedAlpha = this.color.a;
				// parentInLine is read without a null check on this path, so drawn placed objects
				// need a parent.
				if (!this.parentInLine.getIsSelected())
				{
					this.color.a = fadeAlpha;
					this.gameplayRefObj.color.a = fadeAlpha;
				}
				this.gameplayRefObj.EditorDraw();
				// Restored right after the draw call, so the next Update copies the real alpha
				// rather than the faded 0.3.
				this.color.a = savedAlpha;
				this.gameplayRefObj.color.a = savedAlpha;
			}
			else
			{
				this.gameplayRefObj.color.a = 1f;
				this.gameplayRefObj.EditorDraw();
			}
		}
		// Selected non-layer objects get two rectangles around pos, rotated by the angle converted
		// to radians. The inner one uses the *_UNSELECTED colors (1,1,1, white) at
		// SELECTION_WIDTH*scale+1, which is 14 at scale 1. The outer one is 1 larger. It uses the
		// *_SELECTED colors, (0,1,0) since RED_SELECTED and BLUE_SELECTED keep their default 0.
		// For hidden objects, or those under a hidden parent, it uses the *_HIDDEN colors,
		// (0,0,1).
		float rad = MathHelp.toRadians(this.angle);
		if (this.getIsSelected() && !(this is EditorLayerObj))
		{
			PigGameBase.debugDraw.DrawRect(this.pos, this.SELECTION_WIDTH * this.scale.x + 1f, this.SELECTION_HEIGHT * this.scale.y + 1f, rad, this.RED_UNSELECTED, this.GREEN_UNSELECTED, this.BLUE_UNSELECTED);
			if (!this.isHidden && (this.parentInLine == null || !this.parentInLine.isHidden))
			{
				PigGameBase.debugDraw.DrawRect(this.pos, this.SELECTION_WIDTH * this.scale.x + 2f, this.SELECTION_HEIGHT * this.scale.y + 2f, rad, this.RED_SELECTED, this.GREEN_SELECTED, this.BLUE_SELECTED);
			}
			else
			{
				PigGameBase.debugDraw.DrawRect(this.pos, this.SELECTION_WIDTH * this.scale.x + 2f, this.SELECTION_HEIGHT * this.scale.y + 2f, rad, this.RED_HIDDEN, this.GREEN_HIDDEN, this.BLUE_HIDDEN);
			}
		}
		// Objects flagged by RecurseMarkXs get a red X made of two diagonals reaching 31 units
		// each way from pos, drawn only in the full editor.
		if (this.isOnTopOfObject && !MidGame.staticMidGame.editorActiveSimple)
		{
			this.redXVec1.set(this.pos.x - 31f, this.pos.y - 31f);
			this.redXVec2.set(this.pos.x + 31f, this.pos.y + 31f);
			PigGameBase.debugDraw.DrawLine(this.redXVec1, this.redXVec2, 1f, 0f, 0f);
			this.redXVec1.set(this.pos.x + 31f, this.pos.y - 31f);
			this.redXVec2.set(this.pos.x - 31f, this.pos.y + 31f);
			PigGameBase.debugDraw.DrawLine(this.redXVec1, this.redXVec2, 1f, 0f, 0f);
		}
	}

	/// <summary>
	/// Point-pick selection. The selection flips when the click at mouseDownHere lies within
	/// halfVect of Pos() and the object is visible, not a layer, and in a selected layer. Then,
	/// without shift, an object that was selected before the click ends deselected. So: shift held
	/// toggles; no shift with wasSelected deselects; no shift without wasSelected toggles.
	/// </summary>
	public virtual void SelectCollTest(Vec2 mouseDownHere, Vec2 halfVect, bool shiftDownPass, bool wasSelected)
	{
		// CollHelp.resultCollHit is shared by all callers, so it is reset before PointRectHit
		// writes into it.
		CollHelp.resultCollHit.Reset();
		if (CollHelp.PointRectHit(mouseDownHere, this.Pos(), halfVect, CollHelp.resultCollHit) && !this.isHidden && !(this is EditorLayerObj) && this.parentInLine.getIsSelected())
		{
			if (this.getIsSelected())
			{
				this.setIsSelected(false);
			}
			else
			{
				this.setIsSelected(true);
			}
			if (!shiftDownPass && wasSelected)
			{
				this.setIsSelected(false);
			}
		}
	}

	/// <summary>
	/// Box selection. The object's own rectangle is 2*SELECTION_WIDTH by 2*SELECTION_HEIGHT, 26 by
	/// 26 whatever the scale, tested against the box in passVect. Unlike the point test, it also
	/// refuses objects whose parent is hidden. The toggle and the shift/wasSelected rule are the
	/// same as above.
	/// </summary>
	public void SelectCollTest(Vec2[] passVect, bool shiftDownPass, bool wasSelected)
	{
		if (CollHelp.RectRectHit(this.Pos(), 2f * this.SELECTION_WIDTH, 2f * this.SELECTION_HEIGHT, passVect) && !this.isHidden && !this.parentInLine.isHidden && !(this is EditorLayerObj) && this.parentInLine.getIsSelected())
		{
			if (this.getIsSelected())
			{
				this.setIsSelected(false);
			}
			else
			{
				this.setIsSelected(true);
			}
			if (!shiftDownPass && wasSelected)
			{
				this.setIsSelected(false);
			}
		}
	}

	/// <summary>
	/// Runs when a drag ends on a selected object. It snaps the position when grid snapping is on,
	/// and always re-normalises the angle through AngleSet, which also applies the 90° snap when
	/// snapping is on. Positions at or below 0 on either axis are not snapped, and layers are never
	/// snapped here.
	/// </summary>
	public void SnapCleanup()
	{
		if (this.getIsSelected())
		{
			if (MidGame.snapToGrid && this.pos.x > 0f && this.pos.y > 0f && !(this is EditorLayerObj))
			{
				// The layer offset is removed before snapping and PosSnapToGrid adds it back, so
				// snapping acts on the object's own coordinate inside its layer.
				this.PosSnapToGrid(this.pos.x - this.posOffsetAmount.x, this.pos.y - this.posOffsetAmount.y);
			}
			this.AngleSet(MathHelp.toRadians(this.angle));
		}
	}

	/// <summary>
	/// Snaps a layer-local coordinate and keeps the invariant pos = floatPos + posOffsetAmount:
	/// floatPos receives the snapped local value, and pos that value plus the offset.
	/// </summary>
	public void PosSnapToGrid(float newX, float newY)
	{
		this.pos.x = PigGameObj.FloatSnapToGrid(newX, this.gridSize, this.gridSizeAdd) + this.posOffsetAmount.x;
		this.pos.y = PigGameObj.FloatSnapToGrid(newY, this.gridSize, this.gridSizeAdd) + this.posOffsetAmount.y;
		this.floatPos.x = this.pos.x - this.posOffsetAmount.x;
		this.floatPos.y = this.pos.y - this.posOffsetAmount.y;
	}

	/// <summary>
	/// Applies one drag step. The step is mouseDownHere minus oldPosVect, accumulated in floatPos,
	/// and pos is derived from floatPos, snapped when snapToGrid is on. An axis is skipped when
	/// either vector is 0 on it, so 0 acts as no value. Layers move only with shift held, otherwise
	/// a warning names the layer; placed objects move only without shift. layerMove lets an
	/// unselected object move with its layer.
	/// </summary>
	public void SelectMoveTest(Vec2 mouseDownHere, Vec2 oldPosVect, bool layerMove)
	{
		if (this.getIsSelected() || layerMove)
		{
			if (this.isLayerObj)
			{
				if (!MidGame.shiftDown)
				{
					MidGame.staticMidGame.LayerWarningMessageAdd(this.editObjButton.getName());
				}
				else
				{
					if (oldPosVect.x != 0f && mouseDownHere.x != 0f)
					{
						// Example: floatPos.x 100 and a drag from 200 to 215 give floatPos.x 115,
						// and with snapping, pos.x becomes FloatSnapToGrid(115, gridSize,
						// gridSizeAdd). A layer's own pos carries no offset.
						this.floatPos.x = this.floatPos.x + (mouseDownHere.x - oldPosVect.x);
						if (MidGame.snapToGrid)
						{
							this.pos.x = PigGameObj.FloatSnapToGrid(this.floatPos.x, this.gridSize, this.gridSizeAdd);
						}
						else
						{
							this.pos.x = this.floatPos.x;
						}
					}
					if (oldPosVect.y != 0f && mouseDownHere.y != 0f)
					{
						this.floatPos.y = this.floatPos.y + (mouseDownHere.y - oldPosVect.y);
						if (MidGame.snapToGrid)
						{
							this.pos.y = PigGameObj.FloatSnapToGrid(this.floatPos.y, this.gridSize, this.gridSizeAdd);
						}
						else
						{
							this.pos.y = this.floatPos.y;
						}
					}
					// Only the first child is called; childrenPosUpdate walks that child's sibling
					// chain and gives each node the layer's new pos as its offset.
					if (this.childInLine != null)
					{
						this.childInLine.childrenPosUpdate(this.pos);
						return;
					}
				}
			}
			else if (!MidGame.shiftDown)
			{
				// A placed object's pos is its accumulated floatPos, snapped when enabled, plus
				// its layer offset.
				if (oldPosVect.x != 0f && mouseDownHere.x != 0f)
				{
					this.floatPos.x = this.floatPos.x + (mouseDownHere.x - oldPosVect.x);
					if (MidGame.snapToGrid)
					{
						this.pos.x = PigGameObj.FloatSnapToGrid(this.floatPos.x, this.gridSize, this.gridSizeAdd) + this.posOffsetAmount.x;
					}
					else
					{
						this.pos.x = this.floatPos.x + this.posOffsetAmount.x;
					}
				}
				if (oldPosVect.y != 0f && mouseDownHere.y != 0f)
				{
					this.floatPos.y = this.floatPos.y + (mouseDownHere.y - oldPosVect.y);
					if (MidGame.snapToGrid)
					{
						this.pos.y = PigGameObj.FloatSnapToGrid(this.floatPos.y, this.gridSize, this.gridSizeAdd) + this.posOffsetAmount.y;
					}
					else
					{
						this.pos.y = this.floatPos.y + this.posOffsetAmount.y;
					}
				}
			}
		}
	}

	/// <summary>
	/// Hands a selected object to EditorToolMove.MoveCleanupTest once a move ends; unselected
	/// objects are left alone.
	/// </summary>
	public void MoveCleanup()
	{
		if (this.getIsSelected())
		{
			EditorToolMove.MoveCleanupTest(this);
		}
	}

	/// <summary>
	/// Sets the offset of this node and every following sibling to newPosAdjust, and rebuilds pos
	/// as floatPos plus that offset. Siblings are updated before this node, and grandchildren are
	/// not touched. posOffsetAmount is assigned the passed value itself rather than set component
	/// by component.
	/// </summary>
	public void childrenPosUpdate(Vec2 newPosAdjust)
	{
		if (this.nextInLine != null)
		{
			this.nextInLine.childrenPosUpdate(newPosAdjust);
		}
		this.posOffsetAmount = newPosAdjust;
		this.pos.set(this.floatPos.x + this.posOffsetAmount.x, this.floatPos.y + this.posOffsetAmount.y);
	}

	/// <summary>
	/// Scales a selected placed object by the drag distance times 0.2 per axis, so dragging 10
	/// units right adds 2 to scale.x. There is no clamp, so scale can reach 0 or go below it.
	/// Returns true for any selected or layer-forced non-layer object even when nothing changed,
	/// and false for layers and unselected objects.
	/// </summary>
	public bool SelectScaleTest(Vec2 mouseDownHere, Vec2 oldPosVect, bool layerScale)
	{
		float scaleRate = 0.2f;
		if (this.getIsSelected() || layerScale)
		{
			if (this.isLayerObj)
			{
				if (!MidGame.shiftDown)
				{
					MidGame.staticMidGame.LayerWarningMessageAdd(this.editObjButton.getName());
				}
			}
			else
			{
				if (oldPosVect.x != 0f && mouseDownHere.x != 0f)
				{
					this.scale.x = this.scale.x + (mouseDownHere.x - oldPosVect.x) * scaleRate;
				}
				if (oldPosVect.y != 0f && mouseDownHere.y != 0f)
				{
					this.scale.y = this.scale.y + (mouseDownHere.y - oldPosVect.y) * scaleRate;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Takes an angle in radians. floatAngle keeps the radian value and angle the degree value,
	/// each wrapped by one turn at most, so only inputs within one extra turn either side end in
	/// range. Only angle is snapped: with grid snapping, (45,135) becomes 90, [135,225) 180,
	/// [225,315) 270, and everything else 0. So 100° gives 90, and exactly 45° gives 0. floatAngle
	/// stays unsnapped, so small rotation steps keep accumulating between snap points.
	/// </summary>
	public void AngleSet(float newAngle)
	{
		this.floatAngle = newAngle;
		this.angle = MathHelp.toDegrees(newAngle);
		if (this.angle < 0f)
		{
			this.angle += 360f;
		}
		else if (this.angle >= 360f)
		{
			this.angle -= 360f;
		}
		if (this.floatAngle < 0f)
		{
			this.floatAngle += 6.28318548f;
		}
		else if (this.floatAngle > 6.28318548f)
		{
			this.floatAngle -= 6.28318548f;
		}
		if (MidGame.snapToGrid)
		{
			int snapStep = 45;
			if (this.angle > (float)snapStep && this.angle < (float)snapStep * 3f)
			{
				this.angle = (float)snapStep * 2f;
				return;
			}
			if (this.angle >= (float)snapStep * 3f && this.angle < (float)snapStep * 5f)
			{
				this.angle = (float)snapStep * 4f;
				return;
			}
			if (this.angle >= (float)snapStep * 5f && this.angle < (float)snapStep * 7f)
			{
				this.angle = (float)snapStep * 6f;
				return;
			}
			this.angle = 0f;
		}
	}

	/// <summary>
	/// Adds addAngle, in radians, to the stored floatAngle and passes the sum to AngleSet. With
	/// snapping the step is scaled by 0.02, so addAngle 5 adds 0.1 rad; without snapping it is
	/// added in full. Returns true for selected non-layer objects even when addAngle is 0.
	/// </summary>
	public bool SelectRotateTest(float addAngle, bool layerRot)
	{
		float rotateRate = 0.02f;
		if (this.getIsSelected() || layerRot)
		{
			if (this.isLayerObj)
			{
				if (!MidGame.shiftDown)
				{
					MidGame.staticMidGame.LayerWarningMessageAdd(this.editObjButton.getName());
				}
			}
			else
			{
				if (addAngle != 0f)
				{
					float floatAngle = this.floatAngle;
					if (MidGame.snapToGrid)
					{
						floatAngle = addAngle * rotateRate + floatAngle;
					}
					else
					{
						floatAngle = addAngle + floatAngle;
					}
					this.AngleSet(floatAngle);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adjusts one color channel from horizontal drag only. The x step is multiplied by 0.002, so a
	/// 100-unit drag adds 0.2, then clamped to 0..1 and copied straight to the gameplay object.
	/// newColor picks the channel by matching COLOR_RED, COLOR_GREEN, COLOR_BLUE or COLOR_ALPHA,
	/// which are 0, 1, 2 and 3. The method needs a gameplay object, and returns true for selected
	/// non-layer objects even without a change.
	/// </summary>
	public bool SelectColorTest(Vec2 mouseDownHere, Vec2 oldPosVect, int newColor, bool layerColor)
	{
		float colorRate = 0.002f;
		if (this.gameplayRefObj != null && (this.getIsSelected() || layerColor))
		{
			if (this.isLayerObj)
			{
				if (!MidGame.shiftDown)
				{
					MidGame.staticMidGame.LayerWarningMessageAdd(this.editObjButton.getName());
				}
			}
			else
			{
				if (oldPosVect.x != 0f && mouseDownHere.x != 0f)
				{
					if (newColor == this.COLOR_RED)
					{
						this.color.r = this.color.r + (mouseDownHere.x - oldPosVect.x) * colorRate;
						if (this.color.r > 1f)
						{
							this.color.r = 1f;
						}
						else if (this.color.r < 0f)
						{
							this.color.r = 0f;
						}
						this.gameplayRefObj.color.r = this.color.r;
					}
					else if (newColor == this.COLOR_GREEN)
					{
						this.color.g = this.color.g + (mouseDownHere.x - oldPosVect.x) * colorRate;
						if (this.color.g > 1f)
						{
							this.color.g = 1f;
						}
						else if (this.color.g < 0f)
						{
							this.color.g = 0f;
						}
						this.gameplayRefObj.color.g = this.color.g;
					}
					else if (newColor == this.COLOR_BLUE)
					{
						this.color.b = this.color.b + (mouseDownHere.x - oldPosVect.x) * colorRate;
						if (this.color.b > 1f)
						{
							this.color.b = 1f;
						}
						else if (this.color.b < 0f)
						{
							this.color.b = 0f;
						}
						this.gameplayRefObj.color.b = this.color.b;
					}
					else if (newColor == this.COLOR_ALPHA)
					{
						this.color.a = this.color.a + (mouseDownHere.x - oldPosVect.x) * colorRate;
						if (this.color.a > 1f)
						{
							this.color.a = 1f;
						}
						else if (this.color.a < 0f)
						{
							this.color.a = 0f;
						}
						this.gameplayRefObj.color.a = this.color.a;
					}
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Toggles this node's hidden flag and keeps the parent's count of hidden children. Hiding
	/// increments numChildrenHidden and sets childrenHidden; showing decrements it and clears
	/// childrenHidden when it reaches 0. Both paths read parentInLine without a check, so the node
	/// needs a parent.
	/// </summary>
	public void HideFromTree()
	{
		if (!this.isHidden)
		{
			this.isHidden = true;
			this.parentInLine.childrenHidden = true;
			this.parentInLine.numChildrenHidden++;
			return;
		}
		if (this.isHidden)
		{
			this.isHidden = false;
			this.parentInLine.numChildrenHidden--;
			if (this.parentInLine.numChildrenHidden == 0)
			{
				this.parentInLine.childrenHidden = false;
			}
			// Showing a layer also clears the hidden flag on its direct children and resets the
			// layer's own counters to 0, because layerChildrenUnhide does not adjust counts one by
			// one.
			if (this.isLayerObj)
			{
				if (this.childInLine != null)
				{
					this.childInLine.layerChildrenUnhide();
				}
				this.childrenHidden = false;
				this.numChildrenHidden = 0;
			}
		}
	}

	/// <summary>
	/// Clears isHidden on this node and every following sibling. No counters are touched here,
	/// which is why HideFromTree zeroes the layer's counters afterwards.
	/// </summary>
	public void layerChildrenUnhide()
	{
		if (this.nextInLine != null)
		{
			this.nextInLine.layerChildrenUnhide();
		}
		this.isHidden = false;
	}

	/// <summary>
	/// Duplicates a placed object into the same parent. A new EditObj from objList.AddObj gets this
	/// object's color, angle and floatPos, then the same class through SetClassType. Its position
	/// is this pos, snapped when snapping is on, plus this object's offset. The scale is copied,
	/// selection moves from the original to the copy, and the gameplay state is copied with Copy
	/// before the animation index is read again.
	/// </summary>
	public void duplicateThis()
	{
		if (this is EditObjList || this.gameplayRefObj == null)
		{
			return;
		}
		EditObj editObj = null;
		editObj = MidGame.editorLevelObj.objList.AddObj(this.parentInLine);
		editObj.color = this.color;
		editObj.angle = this.angle;
		editObj.floatPos.set(this.floatPos.x, this.floatPos.y);
		if (!editObj.SetClassType(this.gameplayClassType))
		{
			// DeleteFromTree undoes the AddObj insertion, so a failed spawn leaves no empty node
			// behind.
			editObj.DeleteFromTree();
			editObj = null;
			return;
		}
		float newX = this.pos.x;
		float newY = this.pos.y;
		editObj.posOffsetAmount.set(this.posOffsetAmount);
		float snapSize = MidGame.gridSize;
		float snapAdd = 0f;
		// Snapping uses the grid of MidGame.objToPlace when one is set, falling back to
		// MidGame.gridSize with no add, rather than this object's own gridSize.
		if (MidGame.objToPlace != null)
		{
			snapSize = MidGame.objToPlace.gridSize;
			snapAdd = MidGame.objToPlace.gridSizeAdd;
		}
		if (MidGame.snapToGrid)
		{
			newX = PigGameObj.FloatSnapToGrid(this.pos.x, snapSize, snapAdd);
			newY = PigGameObj.FloatSnapToGrid(this.pos.y, snapSize, snapAdd);
		}
		newX += editObj.posOffsetAmount.x;
		newY += editObj.posOffsetAmount.y;
		editObj.Pos(newX, newY);
		editObj.scale.set(this.scale.x, this.scale.y);
		this.setIsSelected(false);
		editObj.setIsSelected(true);
		// Copy runs after position and scale are set, and the copy's animation index is then read
		// from its holder, currentAnimation first.
		editObj.gameplayRefObj.Copy(this.gameplayRefObj);
		if (editObj.gameplayRefObj.currentAnimation != null)
		{
			editObj.recordAnimIndex = editObj.gameplayRefObj.currentAnimation.AnimIndex();
			return;
		}
		if (editObj.gameplayRefObj.currentAnim != null)
		{
			editObj.recordAnimIndex = editObj.gameplayRefObj.currentAnim.AnimIndex();
		}
	}

	/// <summary>
	/// Removes a node from the tree. It deselects the node, removes its outliner buttons, settles
	/// the parent's hidden count if the node was hidden, and unlinks it from its parent and
	/// siblings. It then clears its Xs and deletes it along with its gameplay object. The
	/// EditObjList root is never removed.
	/// </summary>
	public void DeleteFromTree()
	{
		if (this is EditObjList)
		{
			return;
		}
		this.setIsSelected(false);
		this.buttonDelete();
		if (this.parentInLine != null)
		{
			if (this.isHidden)
			{
				this.isHidden = false;
				this.parentInLine.numChildrenHidden--;
				if (this.parentInLine.numChildrenHidden == 0)
				{
					this.parentInLine.childrenHidden = false;
				}
			}
			// When this node was the parent's first child, the next sibling becomes first child
			// and takes the parent link. With no next, the parent has no children left and its
			// Expander button is removed, which expects that button to exist.
			if (this.parentInLine.childInLine == this)
			{
				this.parentInLine.childInLine = this.nextInLine;
				if (this.nextInLine != null)
				{
					this.nextInLine.parentInLine = this.parentInLine;
				}
				else
				{
					this.parentInLine.editObjButton.Expander.getParentMenu().removeButton(this.parentInLine.editObjButton.Expander);
					this.parentInLine.editObjButton.Expander = null;
				}
			}
		}
		if (this.prevInLine != null)
		{
			this.prevInLine.nextInLine = this.nextInLine;
		}
		if (this.nextInLine != null)
		{
			// If this node is the root list's first child, the root's child link moves to the next
			// node before the prev link is rewired.
			if (this.nextInLine.prevInLine == MidGame.editorLevelObj.objList.childInLine)
			{
				MidGame.editorLevelObj.objList.childInLine = this.nextInLine;
			}
			this.nextInLine.prevInLine = this.prevInLine;
		}
		EditorToolNew.FixTheXs(this);
		this.SetDeleted();
	}

	/// <summary>
	/// Tears down this node, its whole subtree and all following siblings when a new level starts.
	/// The walk is post-order, so the deepest and last nodes go first. Each node then cuts the link
	/// pointing at it from its predecessor or parent, removes its buttons, and deletes itself
	/// together with its gameplay object.
	/// </summary>
	public void RecurseNewLevelDelete()
	{
		if (this.childInLine != null)
		{
			this.childInLine.RecurseNewLevelDelete();
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.RecurseNewLevelDelete();
		}
		// The check that prev's next is this node decides which incoming link to clear; a first
		// child is reached only through its parent's childInLine.
		if (this.prevInLine != null && this.prevInLine.nextInLine == this)
		{
			this.prevInLine.nextInLine.buttonDelete();
			this.prevInLine.nextInLine = null;
		}
		else if (this.parentInLine != null && this.parentInLine.childInLine == this)
		{
			this.parentInLine.childInLine.buttonDelete();
			this.parentInLine.childInLine = null;
		}
		this.setIsSelected(false);
		this.buttonDelete();
		this.SetDeleted();
	}

	/// <summary>
	/// Applies an info-box edit to every selected placed object in the subtree and following
	/// siblings. Objects of the same class as MidGame.firstObjectSelected get their gameplay object
	/// passed, so class-specific values change on them. Others get null; the name edit for function
	/// 1 still reaches them because it does not use that argument.
	/// </summary>
	public void RecurseInfoBoxEditValue(int functionNumber, EditorButtonInput inputButton)
	{
		if (this.childInLine != null)
		{
			this.childInLine.RecurseInfoBoxEditValue(functionNumber, inputButton);
		}
		if (this.nextInLine != null)
		{
			this.nextInLine.RecurseInfoBoxEditValue(functionNumber, inputButton);
		}
		if (this.getIsSelected() && !(this is EditorLayerObj) && !(this is EditObjList))
		{
			if (this.gameplayClassType == MidGame.firstObjectSelected.gameplayClassType)
			{
				this.InfoBoxEditValue(functionNumber, inputButton, this.gameplayRefObj);
				return;
			}
			this.InfoBoxEditValue(functionNumber, inputButton, null);
		}
	}

	/// <summary>
	/// The saveValue overloads append one value and a CRLF, giving the one-value-per-line text the
	/// loader reads back line by line. Ints and bools use default formatting, so a bool is written
	/// as True or False.
	/// </summary>
	public static string saveValue(string saveStr, int tempInt)
	{
		return saveStr + tempInt + "\r\n";
	}

	/// <summary>
	/// Floats use the invariant culture, so the decimal separator is always a dot whatever the
	/// machine's locale: 1.5 is written as 1.5, never 1,5.
	/// </summary>
	public static string saveValue(string saveStr, float tempFloat)
	{
		return saveStr + tempFloat.ToString(CultureInfo.InvariantCulture) + "\r\n";
	}

	public static string saveValue(string saveStr, bool tempBool)
	{
		return saveStr + tempBool + "\r\n";
	}

	public static string saveValue(string saveStr, string tempStr)
	{
		return saveStr + tempStr + "\r\n";
	}

	/// <summary>
	/// Writes one object's record in the order LoadEditorDataHeader reads it: idLevel, class code,
	/// name, id, floatPos x and y, offset x and y, floatAngle in radians. Then come the gameplay
	/// object's own data and the Child and Next flags. With verbose on, SaveVerbose gets a label
	/// before each group, and the loader calls LoadVerbose at the same points. The name is written
	/// raw and read back with one ReadLine, so it must not contain line breaks.
	/// </summary>
	public void SaveEditorDataObj(StreamWriter handle, bool verbose)
	{
		string saveStr = string.Empty;
		saveStr = PigGameObj.SaveVerbose(saveStr, "idLevel", verbose);
		saveStr = EditObj.saveValue(saveStr, this.idLevel);
		saveStr = PigGameObj.SaveVerbose(saveStr, "Gameplay sealed class type", verbose);
		saveStr = EditObj.saveValue(saveStr, this.gameplayClassType);
		saveStr = PigGameObj.SaveVerbose(saveStr, "ObjectName", verbose);
		saveStr = EditObj.saveValue(saveStr, this.objName);
		saveStr = PigGameObj.SaveVerbose(saveStr, "id", verbose);
		saveStr = EditObj.saveValue(saveStr, this.id);
		saveStr = PigGameObj.SaveVerbose(saveStr, "float Position(x,y)", verbose);
		saveStr = EditObj.saveValue(saveStr, this.floatPos.x);
		saveStr = EditObj.saveValue(saveStr, this.floatPos.y);
		saveStr = PigGameObj.SaveVerbose(saveStr, "Offset Position(x,y)", verbose);
		saveStr = EditObj.saveValue(saveStr, this.posOffsetAmount.x);
		saveStr = EditObj.saveValue(saveStr, this.posOffsetAmount.y);
		saveStr = PigGameObj.SaveVerbose(saveStr, "float Angle", verbose);
		saveStr = EditObj.saveValue(saveStr, this.floatAngle);
		// gameplayRefObj is dereferenced here without a check; SaveEditorData calls this only for
		// objects that have one.
		saveStr = this.gameplayRefObj.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, "Child", verbose);
		if (this.childInLine != null)
		{
			saveStr = EditObj.saveValue(saveStr, true);
		}
		else
		{
			saveStr = EditObj.saveValue(saveStr, false);
		}
		saveStr = PigGameObj.SaveVerbose(saveStr, "Next", verbose);
		if (this.nextInLine != null)
		{
			saveStr = EditObj.saveValue(saveStr, true);
		}
		else
		{
			saveStr = EditObj.saveValue(saveStr, false);
		}
		handle.Write(saveStr);
	}

	/// <summary>
	/// Writes this node and all following siblings, each followed at once by its whole child
	/// subtree. The file is therefore in pre-order, and a true Child flag means the first child's
	/// record comes next. Siblings are walked in a loop while children recurse. Before each record,
	/// MidGame.lastSavedEditObj and lastSavedGameplayObj are set, so they name the last object
	/// attempted.
	/// </summary>
	public virtual void SaveEditorData(StreamWriter handle, bool verbose)
	{
		EditObj editObj = this;
		for (;;)
		{
			if (MidGame.superverboseLog)
			{
				Debug.Log(string.Concat(new object[]
				{
					"LevelObj::load string, id ",
					editObj.id,
					" child ",
					editObj.childInLine != null,
					" next ",
					editObj.nextInLine != null
				}));
			}
			MidGame.lastSavedGameplayObj = editObj.gameplayRefObj;
			MidGame.lastSavedEditObj = editObj;
			if (editObj.gameplayRefObj != null)
			{
				// The child subtree is written straight after its parent's record and before the
				// next sibling, matching the Child flag just written.
				editObj.SaveEditorDataObj(handle, verbose);
				if (editObj.childInLine != null)
				{
					editObj.childInLine.SaveEditorData(handle, verbose);
				}
				if (editObj.nextInLine != null)
				{
					editObj = editObj.nextInLine;
				}
				else
				{
					editObj = null;
				}
			}
			if (editObj == null)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Tallies gameplay class codes over this node, its following siblings and all their subtrees
	/// into objCounts. The walk order is the same as SaveEditorData's.
	/// </summary>
	public void GetObjCounts(Dictionary<int, int> objCounts)
	{
		EditObj editObj = this;
		do
		{
			if (editObj.gameplayRefObj != null)
			{
				// The first time a code is seen it is added with count 1, and later hits increment
				// it, so codes 1, 1 and 14 leave {1: 2, 14: 1}.
				if (objCounts.ContainsKey(editObj.gameplayClassType))
				{
					Dictionary<int, int> dictionary = objCounts;
					int classType = editObj.gameplayClassType;
					dictionary[classType]++;
				}
				else
				{
					objCounts.Add(editObj.gameplayClassType, 1);
				}
				if (editObj.childInLine != null)
				{
					editObj.childInLine.GetObjCounts(objCounts);
				}
				if (editObj.nextInLine != null)
				{
					editObj = editObj.nextInLine;
				}
				else
				{
					editObj = null;
				}
			}
		}
		while (editObj != null);
	}

	/// <summary>
	/// Reads the fixed header fields of one record, with fields depending on
	/// EditorLevelObj.fileVersionNum_ActiveLoad. idLevel is present from version 3 and the offset
	/// pair from version 10; older files give idLevel 0 and a zero offset. The angle is read into
	/// floatAngle, the radian value SaveEditorDataObj wrote.
	/// </summary>
	public void LoadEditorDataHeader(StringReader scanner, bool verbose)
	{
		this.idLevel = 0;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 3)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			int loadedId = PigGameObj.LoadInt(scanner);
			// idLevel was just set to 0, so this keeps the loaded id unless it is negative, in
			// which case idLevel stays 0.
			if (this.idLevel < loadedId)
			{
				this.idLevel = loadedId;
			}
			// Keeps the load-wide id counter ahead of loaded ids: a counter of 5 and an idLevel of
			// 7 give 8. When the counter already equals idLevel, it is left as it is.
			if (PigGameObj.idLevelDuringLoad < this.idLevel)
			{
				PigGameObj.idLevelDuringLoad = this.idLevel + 1;
			}
		}
		PigGameObj.LoadVerbose(scanner, verbose);
		this.gameplayClassType = PigGameObj.LoadInt(scanner);
		// Also copied to the static gameplayClassTypeStaticDebug, so that static holds the class
		// of the last header read.
		EditObj.gameplayClassTypeStaticDebug = this.gameplayClassType;
		PigGameObj.LoadVerbose(scanner, verbose);
		this.objName = scanner.ReadLine();
		PigGameObj.LoadVerbose(scanner, verbose);
		this.id = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.floatPos.x = PigGameObj.LoadFloat(scanner);
		this.floatPos.y = PigGameObj.LoadFloat(scanner);
		this.posOffsetAmount.set(0f);
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 10)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.posOffsetAmount.x = PigGameObj.LoadFloat(scanner);
			this.posOffsetAmount.y = PigGameObj.LoadFloat(scanner);
		}
		PigGameObj.LoadVerbose(scanner, verbose);
		this.floatAngle = PigGameObj.LoadFloat(scanner);
	}

	/// <summary>
	/// Reads the Child flag: an optional label, then one bool line.
	/// </summary>
	public bool LoadChildExists(StringReader scanner, bool verbose)
	{
		PigGameObj.LoadVerbose(scanner, verbose);
		return PigGameObj.LoadBoolean(scanner);
	}

	/// <summary>
	/// Same format as LoadChildExists, so either method reads either flag.
	/// </summary>
	public bool LoadNextExists(StringReader scanner, bool verbose)
	{
		PigGameObj.LoadVerbose(scanner, verbose);
		return PigGameObj.LoadBoolean(scanner);
	}

	/// <summary>
	/// Reads this record and every following sibling, recursing into children as the flags say,
	/// mirroring SaveEditorData's pre-order. For each record it reads the header, spawns the
	/// gameplay object with SetClassType, lets that object read its own data, and copies its
	/// transform back. It then reads the Child and Next flags. A child record sits right after its
	/// parent, so recursion loads it before the next sibling.
	/// </summary>
	public virtual void LoadEditorData(StringReader scanner, bool verbose)
	{
		EditObj editObj = this;
		bool hasChild;
		bool hasNext;
		do
		{
			// EditObjList.lastLoadedObj and lastLoadedCount track progress: the object being read
			// and how many records have been started.
			EditObjList.lastLoadedObj = editObj;
			EditObjList.lastLoadedCount++;
			editObj.LoadEditorDataHeader(scanner, verbose);
			editObj.SetClassType(editObj.gameplayClassType);
			// LoadLevelData reads the class-specific fields the gameplay object wrote in
			// SaveEditorData, so the class must be spawned before this call.
			editObj.gameplayRefObj.LoadLevelData(scanner, verbose);
			// Copies the gameplay object's loaded pos into both pos and floatPos, replacing the
			// header's floatPos.
			editObj.CopyFromGameObj(editObj.gameplayRefObj);
			hasChild = editObj.LoadChildExists(scanner, verbose);
			// Both flags share one format, so LoadChildExists reads the Next flag here too.
			hasNext = editObj.LoadChildExists(scanner, verbose);
			if (MidGame.superverboseLog)
			{
				Debug.Log(string.Concat(new object[]
				{
					"EditObj::LoadEditorData, id ",
					editObj.id,
					" id level ",
					editObj.idLevel,
					" idLevelDuringLoad ",
					PigGameObj.idLevelDuringLoad,
					"  sealed class type ",
					editObj.gameplayClassType,
					" child ",
					hasChild,
					" next ",
					hasNext
				}));
			}
			if (hasChild)
			{
				// The kind of child depends on the parent: the root list holds layer objects, and
				// layers hold placed objects.
				if (editObj is EditObjList)
				{
					// AddLayerObj creates the child, and its parentInLine is set here before the
					// recursive call reads the child's record.
					editObj.childInLine = MidGame.editorLevelObj.objList.AddLayerObj();
					editObj.childInLine.parentInLine = editObj;
					editObj.childInLine.LoadEditorData(scanner, verbose);
				}
				else if (this.isLayerObj)
				{
					editObj.childInLine = MidGame.editorLevelObj.objList.AddObj(editObj);
					editObj.childInLine.parentInLine = editObj;
					editObj.childInLine.LoadEditorData(scanner, verbose);
				}
			}
			// Renames the outliner button once the name read in the header is known.
			if (editObj.editObjButton != null)
			{
				editObj.editObjButton.setName(editObj.objName);
			}
			if (hasNext)
			{
				// Tested on this, the object the call began on, so a chain started on a layer
				// keeps creating layer objects for every sibling.
				if (this.isLayerObj)
				{
					// Each new sibling gets prevInLine back to the current node and becomes the
					// node whose record is read on the next pass of the loop.
					editObj.nextInLine = MidGame.editorLevelObj.objList.AddLayerObj();
					editObj.nextInLine.prevInLine = editObj;
					editObj = editObj.nextInLine;
				}
				else if (editObj != null)
				{
					editObj.nextInLine = MidGame.editorLevelObj.objList.AddObj(editObj);
					editObj.nextInLine.prevInLine = editObj;
					editObj = editObj.nextInLine;
				}
				else
				{
					editObj = null;
				}
			}
			else
			{
				// A false Next flag ends this chain, and control returns to the caller, which goes
				// on to read its own Next flag.
				editObj = null;
			}
		}
		while (editObj != null);
	}

	/// <summary>
	/// Function 1 is the name field: the typed text becomes objName before the base class handles
	/// the rest.
	/// </summary>
	public override void InfoBoxEditValue(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		if (functionNumber == 1)
		{
			this.objName = inputButton.GetText();
		}
		base.InfoBoxEditValue(functionNumber, inputButton, gameplayRefObj);
	}

	/// <summary>
	/// Keeps the info box name field in step. A null third button means the box is not set up, and
	/// false is returned. While the name field is not toggled on, an empty edit text shows the
	/// current name; otherwise the typed text becomes the name and is pushed to the outliner
	/// button. infoButtons[1] is cast to EditorButtonInput, so slot 1 must hold one.
	/// </summary>
	public override bool InfoBoxUpdate(EditorButtonBase[] infoButtons, PigGameObj gameplayRefObj)
	{
		if (infoButtons[2] == null)
		{
			return false;
		}
		if (gameplayRefObj != null && !infoButtons[1].isToggledOn)
		{
			EditorButtonInput editorButtonInput = (EditorButtonInput)infoButtons[1];
			if (editorButtonInput.editText == string.Empty)
			{
				infoButtons[1].setName(this.objName);
				this.editObjButton.setName(this.objName);
			}
			else
			{
				infoButtons[1].setName(editorButtonInput.editText);
				this.editObjButton.setName(editorButtonInput.editText);
				this.objName = editorButtonInput.editText;
			}
		}
		return base.InfoBoxUpdate(infoButtons, gameplayRefObj);
	}

	/// <summary>
	/// Private so that changes go through setIsSelected, which keeps the outliner toggle in step.
	/// </summary>
	private bool isSelected;

	/// <summary>
	/// RED_SELECTED, RED_HIDDEN, GREEN_HIDDEN, BLUE_SELECTED and COLOR_RED have no initializer and
	/// so are 0. That value is part of the selection colors Draw uses and of the channel codes
	/// SelectColorTest matches.
	/// </summary>
	private float RED_SELECTED;

	private float RED_HIDDEN;

	private float GREEN_HIDDEN;

	private float BLUE_SELECTED;

	private int COLOR_RED;

	/// <summary>
	/// This node's own hidden flag; IsHidden also checks the direct parent's.
	/// </summary>
	public bool isHidden;

	/// <summary>
	/// childrenHidden and numChildrenHidden are kept by HideFromTree and DeleteFromTree;
	/// childrenHidden is set while the count is above 0.
	/// </summary>
	public bool childrenHidden;

	/// <summary>
	/// Set by RecurseMarkXs, and makes Draw show a red X in the full editor.
	/// </summary>
	public bool isOnTopOfObject;

	public int numChildrenHidden;

	/// <summary>
	/// Last animation index chosen in the editor, refreshed by SetClassType, CycleAnimsEditor,
	/// SetCurrentAnimIndexEditor and duplicateThis.
	/// </summary>
	public int recordAnimIndex;

	/// <summary>
	/// True for layer nodes. They are skipped by the pick searches and X marking, move only with
	/// shift held, and get a warning instead of a move, scale, rotation or color change without it.
	/// </summary>
	public bool isLayerObj;

	/// <summary>
	/// nextInLine and prevInLine link siblings in order; childInLine points at the first child
	/// only, whose parentInLine points back up.
	/// </summary>
	public EditObj nextInLine;

	public EditObj prevInLine;

	public EditObj childInLine;

	public EditObj parentInLine;

	/// <summary>
	/// This object's row in the outliner; the button's own links mirror the tree links.
	/// </summary>
	public EditorButtonBase editObjButton;

	/// <summary>
	/// Cursor used by buttonDelete while it removes child buttons.
	/// </summary>
	public EditorButtonBase workingButton;

	public Vec2 oldPos = new Vec2(0f);

	/// <summary>
	/// redXVec1 and redXVec2 are reused by Draw for the X endpoints instead of allocating new
	/// vectors each frame.
	/// </summary>
	public Vec2 redXVec1 = new Vec2(0f);

	public Vec2 redXVec2 = new Vec2(0f);

	/// <summary>
	/// Position of the parent layer, added to floatPos to give pos. childrenPosUpdate sets it when
	/// a layer moves, and it is saved from file version 10.
	/// </summary>
	public Vec2 posOffsetAmount = new Vec2(0f);

	public Vec2 posScrapVec = new Vec2(0f);

	public PigGameObj.LAYER_TYPE layerNum = PigGameObj.LAYER_TYPE.GROUND_MID;

	/// <summary>
	/// Display name, written into each saved record and shown on the outliner button.
	/// </summary>
	public string objName;

	/// <summary>
	/// Class code the gameplay object was spawned from; it is saved with the record and used by the
	/// class searches and counts.
	/// </summary>
	public int gameplayClassType;

	/// <summary>
	/// Live gameplay object driven by this editor object; null before SetClassType succeeds and
	/// after SetDeleted.
	/// </summary>
	public PigGameObj gameplayRefObj;

	/// <summary>
	/// Selection box size at scale 1: Draw uses 13*scale plus 1 or 2, and box selection uses 26 by
	/// 26.
	/// </summary>
	private float SELECTION_WIDTH = 13f;

	private float SELECTION_HEIGHT = 13f;

	private float RED_UNSELECTED = 1f;

	private float GREEN_SELECTED = 1f;

	private float GREEN_UNSELECTED = 1f;

	private float BLUE_UNSELECTED = 1f;

	private float BLUE_HIDDEN = 1f;

	/// <summary>
	/// Channel codes for SelectColorTest: red 0 by default, green 1, blue 2, alpha 3.
	/// </summary>
	private int COLOR_GREEN = 1;

	private int COLOR_BLUE = 2;

	private int COLOR_ALPHA = 3;

	/// <summary>
	/// Lets Update widen the level extents to this object's position; cleared, it keeps the object
	/// out of the extents.
	/// </summary>
	public bool moveExtents = true;

	/// <summary>
	/// Collision flags are distinct powers of two combined with bitwise OR; SOLID, PIG_HITS and
	/// BALL_HITS together give 1|2|4 = 7.
	/// </summary>
	public const int COLL_FLAG_SOLID = 1;

	public const int COLL_FLAG_PIG_HITS = 2;

	public const int COLL_FLAG_BALL_HITS = 4;

	public const int COLL_FLAG_PASS_INSIDE = 8;

	public const int COLL_FLAG_PIG_BODY = 16;

	public const int COLL_FLAG_BALL_BODY = 32;

	public const int COLL_FLAG_BREAKABLE = 64;

	public const int COLL_FLAG_CIRCLE_SHAPE = 128;

	public const int COLL_FLAG_LINE_SHAPE = 256;

	public const int COLL_FLAG_SQUISHY = 512;

	public const int COLL_FLAG_RECT_SHAPE = 1024;

	public const int COLL_FLAG_GHOST = 2048;

	public const int COLL_FLAG_PILLBUG_HITS = 4096;

	public const int COLL_FLAG_BOSS_HITS = 8192;

	// Together the plain wall flags (7), as WallCollisionBlock sets them.
	public const int COLLIDES = COLL_FLAG_SOLID;

	/// <summary>
	/// COLLIDES_ENVIRO and COLLIDES_BALL alias single bits, 2 and 4.
	/// </summary>
	public const int COLLIDES_ENVIRO = COLL_FLAG_PIG_HITS;

	public const int COLLIDES_BALL = COLL_FLAG_BALL_HITS;

	/// <summary>
	/// Class flags are also single bits, from 1 up to 262144 (1 &lt;&lt; 18), so they fit in an int
	/// and combine with OR.
	/// </summary>
	public const int CLASS_FLAG_BALL = 1;

	public const int CLASS_FLAG_PLAYER = 2;

	public const int CLASS_FLAG_DYING_BALL = 4;

	public const int CLASS_FLAG_WALL = 8;

	public const int CLASS_FLAG_POWERUP = 16;

	public const int CLASS_FLAG_PLAYER_BOT = 32;

	public const int CLASS_FLAG_MOVABLE_WALL = 64;

	public const int CLASS_FLAG_BALL_NO_EAT = 128;

	public const int CLASS_FLAG_PILLBUG = 256;

	public const int CLASS_FLAG_NO_STUCK = 512;

	public const int CLASS_FLAG_GHOST = 1024;

	public const int CLASS_FLAG_EXPLOSION = 2048;

	public const int CLASS_FLAG_SPIKES = 4096;

	public const int CLASS_FLAG_NO_BARF_ON = 8192;

	public const int CLASS_FLAG_MAKES_JUMP = 16384;

	public const int CLASS_FLAG_TAKES_NO_DECALS = 32768;

	public const int CLASS_FLAG_BOSS = 65536;

	public const int CLASS_FLAG_BALL_PLAYER_EAT = 131072;

	public const int CLASS_FLAG_SPECIAL_FLOOR = 262144;

	/// <summary>
	/// Placeable codes 0 to 209 double as gcNames indexes. Code 0 has no case in either factory and
	/// yields a bare PigGameObj.
	/// </summary>
	public const int NO_CLASS = 0;

	public const int WALL_METAL_CLASS = 1;

	public const int WALL_SPIKES_CLASS = 2;

	public const int WALL_SCREEN_CLASS = 3;

	public const int WALL_RUBBER_CLASS = 4;

	public const int WALL_SPACEBREAK_CLASS = 5;

	public const int WALL_SYRUP_CLASS = 6;

	public const int WALL_DOOR_CLASS = 7;

	public const int WALL_BALLSTOP_CLASS = 8;

	public const int WALL_CONVEYOR_CLASS = 9;

	public const int PLAYER_1_START_CLASS = 10;

	public const int BALLS_TO_EAT_CLASS = 11;

	public const int GAME_MODE_CLASS = 12;

	public const int LEVEL_NODE_CLASS = 13;

	public const int WALL_CAKE_CLASS = 14;

	public const int WALL_METAL_SMALL_CLASS = 15;

	public const int WALL_TUBE_STATION_CLASS = 16;

	public const int WALL_PIGSTOP_CLASS = 17;

	public const int WALL_FOG_CLASS = 18;

	public const int CHECKPOINT_CLASS = 19;

	public const int FLOOR_CAKE_CLASS = 20;

	public const int FLOOR_TUBE_STATION_CLASS = 21;

	public const int FLOOR_TENNIS_CLASS = 22;

	public const int WALL_BIG_CAKE_DOOR_CLASS = 23;

	public const int WORLD_NODE_CLASS = 24;

	public const int FLOOR_SHADOWS_CLASS = 25;

	public const int CAKE_GUARD_TALKER_CLASS = 26;

	public const int DECOR_CAKE_CLASS = 27;

	public const int DECOR_SPACE_CLASS = 28;

	public const int DECOR_TUBESTATION_CLASS = 29;

	public const int KING_CAKE_LOUNGING_CLASS = 30;

	public const int WALL_OUTSIDE_BLOCK_CLASS = 31;

	public const int ASHLEY_FLOATING_CLASS = 32;

	public const int WORLD_WARP_CLASS = 33;

	public const int POWERUP_SPAWNER_CLASS = 34;

	public const int PILLBUG_MEGAWHEEL_CLASS = 35;

	public const int TUTORIAL_MESSAGE_CLASS = 36;

	public const int PILLBUG_DRILLER_CLASS = 37;

	public const int WALL_SUSHI_ROLLS_CLASS = 38;

	public const int WALL_SUSHI_BOAT_CLASS = 39;

	public const int DECOR_SUSHI_BOAT_CLASS = 40;

	public const int FLOOR_SUSHI_CLASS = 41;

	public const int WALL_SUSHI_GRASS_CLASS = 42;

	public const int BALL_SPITTER_CLASS = 43;

	public const int EIGHT_BALL_SPITTER_CLASS = 44;

	public const int EIGHT_BALL_HOLE_CLASS = 45;

	public const int SANDWICH_PART_SPITTER_CLASS = 46;

	public const int SANDWICH_PLATE_CLASS = 47;

	public const int BIRD_EGG_SPITTER_CLASS = 48;

	public const int BIRD_NEST_CLASS = 49;

	public const int WALL_LUCKYCAT_CLASS = 50;

	public const int DECOR_SUSHI_LIGHT_CLASS = 51;

	public const int WALL_POOL_TABLE_CLASS = 52;

	public const int FLOOR_POOL_TABLE_CLASS = 53;

	public const int DECOR_BEER_CLASS = 54;

	public const int DEAN_NPC_CLASS = 55;

	public const int PILLBUG_STANDING_ONLY_CLASS = 56;

	public const int WALL_BUTANE_CLASS = 57;

	public const int WALL_POLARITY_CAT_CLASS = 58;

	public const int PILLBUG_SUSHI_CHEF_CLASS = 59;

	public const int WALL_WASABI_CLASS = 60;

	public const int WALL_PLAYINGCARD_CLASS = 61;

	public const int WALL_CUE_CLASS = 62;

	public const int TRASH_CAN_CLASS = 63;

	public const int WALL_STEIN_CLASS = 64;

	public const int PILLBUG_DART_THROWER_CLASS = 65;

	public const int DISGUISE_SPAWNER_CLASS = 66;

	public const int WALL_DART_BOARD_CLASS = 67;

	public const int WALL_UNLOCK_TUBE_CLASS = 68;

	public const int UNLOCK_TUBE_DOOR_CLASS = 69;

	public const int FLOOR_UNLOCK_TUBE_CLASS = 70;

	public const int UNLOCK_MOVER_GROUP_CLASS = 71;

	public const int UNLOCK_MOVER_DOOR_CLASS = 72;

	public const int CHEAT_OBJ_CLASS = 73;

	public const int WALL_FAN_CLASS = 74;

	public const int WALL_KITCHEN_CLASS = 75;

	public const int FLOOR_KITCHEN_CLASS = 76;

	public const int WALL_FRYING_PAN_CLASS = 77;

	public const int WALL_JELLO_CLASS = 78;

	public const int PILLBUG_VACUUM_CLASS = 79;

	public const int DECOR_BIG_CLASS = 80;

	public const int PILLBUG_PIE_THROWER_CLASS = 81;

	public const int PILLBUG_ONFOOT_CLASS = 82;

	public const int OCTOPUS_BOSS_CLASS = 83;

	public const int OCTOPUS_BOSS_ARM_CLASS = 84;

	public const int WALL_DOUBLEDOOR_CLASS = 85;

	public const int BARF_FOUNTAIN_CLASS = 86;

	public const int SHRIMP_NPC_CLASS = 87;

	public const int WORLD_BILLBOARD_CLASS = 88;

	public const int WALL_SPACEBIG_CLASS = 89;

	public const int WALL_SPEEDSTOP_CLASS = 90;

	public const int PINATA_BALL_CLASS = 91;

	public const int TEMPURA_SHRIMP_CLASS = 92;

	public const int WALL_OIL_PUDDLE_CLASS = 93;

	public const int PILLBUG_BALLERINA_CLASS = 94;

	public const int SRIRACHA_BOTTLE_CLASS = 95;

	public const int BARF_GOBLIN_CLASS = 96;

	public const int CAKE_QUEST_NPC_CLASS = 97;

	public const int CAKE_QUEST_OBJ_SPAWNER_CLASS = 98;

	public const int PILLBUG_COFFEE_CLASS = 99;

	public const int ICE_CUBE_CLASS = 100;

	public const int WALL_ASTEROID_TRIGGER_CLASS = 101;

	public const int GRAVITY_WELL_CLASS = 102;

	public const int BEER_TAP_CLASS = 103;

	public const int PILLBUG_BULLY_CLASS = 104;

	public const int WALL_BOWLINGPIN_CLASS = 105;

	public const int TIE_PEARL_CLASS = 106;

	public const int PEARL_GOAL_CLASS = 107;

	public const int LEDERHOSEN_BOSS_CLASS = 108;

	public const int LEDERHOSEN_BEER_TAP_CLASS = 109;

	public const int PILLBUG_CIGAR_CLASS = 110;

	public const int PILLBUG_JONES_CLASS = 111;

	public const int WALL_STRAW_CLASS = 112;

	public const int WALL_STRAW_SUB_CLASS = 113;

	public const int FLOOR_BARF_CLASS = 114;

	public const int TRASH_BALL_CLASS = 115;

	public const int WALL_FRUIT_CLASS = 116;

	public const int PILLBUG_GLUTTON_CLASS = 117;

	public const int GOURMET_GOBLIN_CLASS = 118;

	public const int WALL_HAY_CLASS = 119;

	public const int WALL_BARN_CLASS = 120;

	public const int FLOOR_FARMGRASS_CLASS = 121;

	public const int FLOOR_FARM_CLASS = 122;

	public const int SPIKE_YUMMY_CONVERTER_CLASS = 123;

	public const int WALL_WHEAT_CLASS = 124;

	public const int WHEAT_CUTTER_CLASS = 125;

	public const int WALL_BRAMBLES_CLASS = 126;

	public const int WALL_ASTEROID_CROSSHAIRS_CLASS = 127;

	public const int GOPHER_HOLE_CLASS = 128;

	public const int GOPHER_CLASS = 129;

	public const int WALL_GHOSTBLOCK_CLASS = 130;

	public const int WALL_SQUASH_CLASS = 131;

	public const int WALL_SQUASH_SOURCE_CLASS = 132;

	public const int DECOR_SQUASH_LEAVES_CLASS = 133;

	public const int FLOOR_BARN_CLASS = 134;

	public const int WALL_FENCE_CLASS = 135;

	public const int CHARGING_BULL_CLASS = 136;

	public const int SPACE_GOAT_CLASS = 137;

	public const int BULL_NEST_CLASS = 138;

	public const int PILLBUG_TRACTOR_CLASS = 139;

	public const int WALL_TURN_BLOCK_CLASS = 140;

	public const int WALL_BALL_TREE_CLASS = 141;

	public const int BALLOON_BALL_CLASS = 142;

	public const int PILLBUG_GHOST_CLASS = 143;

	public const int TRASH_SPITTER_CLASS = 144;

	public const int WALL_KITCHEN_TILE_CLASS = 145;

	public const int WALL_ONEWAY_SPIKE_CLASS = 146;

	public const int WALL_TOILET_CLASS = 147;

	public const int BALL_FLINGER_CLASS = 148;

	public const int WALL_RACEWAY_CLASS = 149;

	public const int FLOOR_TILES_RACEWAY_CLASS = 150;

	public const int INTER_LEVEL_WARP_CLASS = 151;

	public const int SUCTION_MAGNIFIER_CLASS = 152;

	public const int BUTTONS_MESSAGE_CLASS = 153;

	public const int INFO_SIGN_CLASS = 154;

	public const int CEILING_METAL_CLASS = 155;

	public const int PILLBUG_TENNIS_CLASS = 156;

	public const int WALL_BLEACHER_CLASS = 157;

	public const int SHOWER_FOUNTAIN_CLASS = 158;

	public const int CENTIPEDE_BOSS_CLASS = 159;

	public const int CENTI_WORM_CLASS = 160;

	public const int PILLBUG_PCGHOST_CLASS = 161;

	public const int CAT_SCORP_BOSS_CLASS = 162;

	public const int WALL_BUBBLE_CLASS = 163;

	public const int WALL_WATER_GEYSER_CLASS = 164;

	public const int PATH_NODE_CLASS = 165;

	public const int SUSHI_PLATE_CLASS = 166;

	public const int SUSHI_PLATE_SPITTER_CLASS = 167;

	public const int PILLBUG_DEMONMASK_CLASS = 168;

	public const int PILLBUG_SUSHI_PREPPER_CLASS = 169;

	public const int WALL_SUSHI_GRASS_CORNER_CLASS = 170;

	public const int COLOR_CHANGE_FLOOR_CLASS = 171;

	public const int COLOR_TEST_DOOR_CLASS = 172;

	public const int ELECTRIC_EEL_CLASS = 173;

	public const int PILLBUG_DINER_CLASS = 174;

	public const int WALL_PEARL_CLASS = 175;

	public const int WALL_BILGE_CLASS = 176;

	public const int FLOOR_PEARL_CLASS = 177;

	public const int FLOOR_BILGE_CLASS = 178;

	public const int BILGE_TRASH_CLASS = 179;

	public const int TIMED_RACE_NODE_CLASS = 180;

	public const int PUZZLE_EDITOR_CLASS = 181;

	public const int PUZZLE_PIECE_SPAWNER_CLASS = 182;

	public const int WALL_PILLBUG_PIN_CLASS = 183;

	public const int NACHO_BOSS_CLASS = 184;

	public const int FLOOR_BOWLING_CLASS = 185;

	public const int WALL_BAR_TOP_CLASS = 186;

	public const int WALL_CONVEYOR_TURN_CLASS = 187;

	public const int PIG_BOSS_MANAGER_CLASS = 188;

	public const int PILLBUG_JOYSTICK_CLASS = 189;

	public const int WALL_PADDLE_CLASS = 190;

	public const int PILLBUG_RIDING_CLASS = 191;

	public const int WALL_ZAP_GATE_CLASS = 192;

	public const int PIG_BOSS_FOOD_SPITTER_CLASS = 193;

	public const int NPC_POWERUP_RESPAWNER_CLASS = 194;

	public const int WALL_HIDDEN_NOTE_CLASS = 195;

	public const int COIN_SPAWNER_CLASS = 196;

	public const int JUKEBOX_CLASS = 197;

	public const int PILLBUG_DANCER_CLASS = 198;

	public const int DISPOSALLIGATOR_CLASS = 199;

	public const int ROOSTER_BOSS_MANAGER_CLASS = 200;

	public const int YETI_HAND_CLASS = 201;

	public const int YETI_BOSS_CLASS = 202;

	public const int FLOOR_DYNAMIC_DRAW_CLASS = 203;

	public const int COLLISION_BLOCK_CLASS = 204;

	public const int WALL_LIBRARY_CLASS = 205;

	public const int PARTICLE_MAKER_CLASS = 206;

	public const int SNAKE_HEAD_CLASS = 207;

	public const int CAKE_NPC_MINI_CLASS = 208;

	public const int FLOOR_CHEESE_CLASS = 209;

	/// <summary>
	/// One past the last placeable code, and equal to the number of entries in gcNames.
	/// </summary>
	public const int CLASS_MAX = 210;

	/// <summary>
	/// Codes from 800 up are for objects spawned at run time. Only some have spawn cases; the
	/// others fall to the default branch.
	/// </summary>
	public const int TENNIS_BALL_CLASS = 800;

	public const int POWERUP_BASE_CLASS = 801;

	public const int WALL_BANANA_SPLAT_CLASS = 802;

	public const int EIGHT_BALL_CLASS = 803;

	public const int SPIKE_BALL_CLASS = 804;

	public const int SANDWICH_PART_CLASS = 805;

	public const int BIRD_EGG_CLASS = 806;

	public const int CUE_BALL_CLASS = 807;

	public const int AIM_BALL_CLASS = 808;

	public const int BOMB_BALL_CLASS = 809;

	public const int PLAYER_TYPE_CLASS = 810;

	public const int SUSHI_KNIFE_CLASS = 811;

	public const int WASABI_BALL_CLASS = 812;

	public const int DART_BALL_CLASS = 813;

	public const int DISGUISE_POWERUP_CLASS = 814;

	public const int SPIKE_BALL_BIG_CLASS = 815;

	public const int JELLO_BALL_CLASS = 816;

	public const int PIE_BALL_CLASS = 817;

	public const int BUBBLEGUM_BALL_CLASS = 818;

	public const int SODA_BALL_CLASS = 819;

	public const int QUEST_BALL_CLASS = 820;

	public const int BEER_BALL_CLASS = 821;

	public const int BOWLING_BALL_CLASS = 822;

	public const int BOWLING_PIN_BALL_CLASS = 823;

	public const int LEDERHOSEN_BOSS_PART_CLASS = 824;

	public const int LEDERHOSEN_BEER_BALL_CLASS = 825;

	public const int CIGAR_BALL_CLASS = 826;

	public const int SPIKE_BALL_YUMMY_CLASS = 827;

	public const int SCRUB_SPONGE_BALL_CLASS = 828;

	public const int BARF_BLOB_CLASS = 829;

	public const int CENTIPEDE_HEAD_CLASS = 830;

	public const int CENTIPEDE_NECK_CLASS = 831;

	public const int CENTIPEDE_SEGMENT_CLASS = 832;

	public const int CENTIPEDE_TAIL_CLASS = 833;

	public const int CAT_SCORP_HEAD_CLASS = 834;

	public const int CAT_SCORP_BODY_CLASS = 835;

	public const int ALWAYS_PROMPT_CLASS = 836;

	public const int STORY_SUPER_HELPER_CLASS = 837;

	public const int PUZZLE_FLOOR_CLASS = 838;

	public const int PUZZLE_PIECE_CLASS = 839;

	public const int BOWLING_PILLBUG_CLASS = 840;

	public const int PILLBUG_PIN_CLASS = 841;

	public const int NACHO_HEAD_CLASS = 842;

	public const int NACHO_CHIP_CLASS = 843;

	public const int NACHO_EYE_CLASS = 844;

	public const int NACHO_HEART_CLASS = 845;

	public const int NACHO_CHEESE_BODY_CLASS = 846;

	public const int NACHO_CHIP_ATTACK_CLASS = 847;

	public const int SALSA_BALL_CLASS = 848;

	public const int SALSA_BURN_SPOT_CLASS = 849;

	public const int PIG_BOSS_HEAD_CLASS = 850;

	public const int PIG_BOSS_BODY_CLASS = 851;

	public const int FIRE_BALL_CLASS = 852;

	public const int CHILI_BALL_CLASS = 853;

	public const int COIN_BALL_CLASS = 854;

	public const int YETI_BOSS_UNDER_CLASS = 855;

	public const int COLLISION_BLOCK_ATTACH_CLASS = 856;

	public const int DISPOSALLIGATOR_MOUTH_CLASS = 857;

	public const int ROOSTER_BOSS_HEAD_CLASS = 858;

	public const int ROOSTER_BOSS_BODY_CLASS = 859;

	public const int ROOSTER_BOSS_TAIL_CLASS = 860;

	public const int BRAMBLE_BALL_CLASS = 861;

	public const int YETI_ARM_CLASS = 862;

	public const int YETI_DEAN_CLASS = 863;

	public const int SNAKE_BODY_CLASS = 864;

	public const int SNAKE_TAIL_CLASS = 865;

	/// <summary>
	/// Static output of RecurseFindMatchClassOrName and RecurseFindMatchClass, shared by every
	/// instance, so it is reset before each search.
	/// </summary>
	public static EditObj scrapPassObj = null;

	/// <summary>
	/// Static output list of RecurseFindMatchClassAll; entries accumulate until a caller clears it.
	/// </summary>
	public static List<EditObj> scrapPassList = new List<EditObj>();

	/// <summary>
	/// Localization keys, one per placeable code, with the code as index. SetClassType builds names
	/// from them, and the spawn error log passes them to ScriptLocalization.Get.
	/// </summary>
	private static string[] gcNames = new string[]
	{
		"EDITOBJ_NAME_000_NO_CLASS",
		"EDITOBJ_NAME_001_WALL_METAL",
		"EDITOBJ_NAME_002_SPIKES",
		"EDITOBJ_NAME_003_SCREEN",
		"EDITOBJ_NAME_004_RUBBER",
		"EDITOBJ_NAME_005_SPACEBREAK",
		"EDITOBJ_NAME_006_SYRUP",
		"EDITOBJ_NAME_007_DOOR",
		"EDITOBJ_NAME_008_BALLSTOP",
		"EDITOBJ_NAME_009_CONVEYOR",
		"EDITOBJ_NAME_010_PLAYER_START",
		"EDITOBJ_NAME_011_BALLS",
		"EDITOBJ_NAME_012_GAME_MODE",
		"EDITOBJ_NAME_013_LEVEL_NODE",
		"EDITOBJ_NAME_014_WALL_CAKE_CLASS",
		"EDITOBJ_NAME_015_WALL_METAL_SMALL",
		"EDITOBJ_NAME_016_WALL_TUBE_STATION",
		"EDITOBJ_NAME_017_PIGSTOP",
		"EDITOBJ_NAME_018_FOG",
		"EDITOBJ_NAME_019_CHECKPOINT",
		"EDITOBJ_NAME_020_FLOOR_CAKE",
		"EDITOBJ_NAME_021_FLOOR_TUBE_STATION",
		"EDITOBJ_NAME_022_FLOOR_TENNIS",
		"EDITOBJ_NAME_023_BIG_CAKE_DOOR",
		"EDITOBJ_NAME_024_WORLD_NODE",
		"EDITOBJ_NAME_025_FLOOR_SHADOWS",
		"EDITOBJ_NAME_026_CAKE_GUARD_TALKER",
		"EDITOBJ_NAME_027_DECOR_CAKE",
		"EDITOBJ_NAME_028_DECOR_SPACE",
		"EDITOBJ_NAME_029_DECOR_TUBESTATION",
		"EDITOBJ_NAME_030_KING_CAKE_LOUNGING",
		"EDITOBJ_NAME_031_OUTSIDE_BLOCK",
		"EDITOBJ_NAME_032_ASHLEY_FLOATING",
		"EDITOBJ_NAME_033_WORLD_WARP",
		"EDITOBJ_NAME_034_POWERUP_SPAWNER",
		"EDITOBJ_NAME_035_PILLBUG_MEGAWHEEL",
		"EDITOBJ_NAME_036_TUTORIAL_MESSAGE",
		"EDITOBJ_NAME_037_PILLBUG_DRILLER",
		"EDITOBJ_NAME_038_WALL_SUSHI_ROLLS",
		"EDITOBJ_NAME_039_WALL_SUSHI_BOAT",
		"EDITOBJ_NAME_040_DECOR_SUSHI_BOAT",
		"EDITOBJ_NAME_041_FLOOR_SUSHI",
		"EDITOBJ_NAME_042_SUSHI_GRASS",
		"EDITOBJ_NAME_043_BALL_SPITTER",
		"EDITOBJ_NAME_044_EIGHT_BALL_SPITTER",
		"EDITOBJ_NAME_045_EIGHT_BALL_HOLE",
		"EDITOBJ_NAME_046_SANDWICH_PART_SPITTER",
		"EDITOBJ_NAME_047_SANDWICH_PLATE",
		"EDITOBJ_NAME_048_BIRD_EGG_SPITTER",
		"EDITOBJ_NAME_049_BIRD_NEST",
		"EDITOBJ_NAME_050_LUCKYCAT",
		"EDITOBJ_NAME_051_DECOR_SUSHI_LIGHT",
		"EDITOBJ_NAME_052_WALL_POOL_TABLE",
		"EDITOBJ_NAME_053_FLOOR_POOL_TABLE",
		"EDITOBJ_NAME_054_DECOR_BEER",
		"EDITOBJ_NAME_055_DEAN_NPC",
		"EDITOBJ_NAME_056_PILLBUG_STANDING",
		"EDITOBJ_NAME_057_BUTANE",
		"EDITOBJ_NAME_058_POLARITY_CAT",
		"EDITOBJ_NAME_059_SUSHI_CHEF",
		"EDITOBJ_NAME_060_WALL_WASABI",
		"EDITOBJ_NAME_061_PLAYINGCARD",
		"EDITOBJ_NAME_062_CUE",
		"EDITOBJ_NAME_063_TRASH_CAN",
		"EDITOBJ_NAME_064_STEIN",
		"EDITOBJ_NAME_065_PILLBUG_DART_THROWER",
		"EDITOBJ_NAME_066_DISGUISE_SPAWNER",
		"EDITOBJ_NAME_067_DART_BOARD",
		"EDITOBJ_NAME_068_WALL_UNLOCK_TUBE",
		"EDITOBJ_NAME_069_UNLOCK_TUBE_DOOR",
		"EDITOBJ_NAME_070_FLOOR_UNLOCK_TUBE",
		"EDITOBJ_NAME_071_UNLOCK_MOVER_GROUP",
		"EDITOBJ_NAME_072_UNLOCK_MOVER_DOOR",
		"EDITOBJ_NAME_073_CHEAT_OBJ",
		"EDITOBJ_NAME_074_FAN",
		"EDITOBJ_NAME_075_WALL_KITCHEN",
		"EDITOBJ_NAME_076_FLOOR_KITCHEN",
		"EDITOBJ_NAME_077_FRYING_PAN",
		"EDITOBJ_NAME_078_WALL_JELLO",
		"EDITOBJ_NAME_079_PILLBUG_VACUUM",
		"EDITOBJ_NAME_080_DECOR_BIG",
		"EDITOBJ_NAME_081_PILLBUG_PIE_THROWER",
		"EDITOBJ_NAME_082_PILLBUG_ONFOOT",
		"EDITOBJ_NAME_083_OCTOPUS_BOSS",
		"EDITOBJ_NAME_084_OCTOPUS_BOSS_ARM",
		"EDITOBJ_NAME_085_DOUBLEDOOR",
		"EDITOBJ_NAME_086_BARF_FOUNTAIN",
		"EDITOBJ_NAME_087_SHRIMP_NPC",
		"EDITOBJ_NAME_088_WORLD_BILLBOARD",
		"EDITOBJ_NAME_089_SPACEBIG",
		"EDITOBJ_NAME_090_SPEEDSTOP",
		"EDITOBJ_NAME_091_PINATA_BALL",
		"EDITOBJ_NAME_092_TEMPURA_SHRIMP",
		"EDITOBJ_NAME_093_OIL_PUDDLE",
		"EDITOBJ_NAME_094_PILLBUG_BALLERINA",
		"EDITOBJ_NAME_095_SRIRACHA_BOTTLE",
		"EDITOBJ_NAME_096_BARF_GOBLIN",
		"EDITOBJ_NAME_097_CAKE_QUEST_NPC",
		"EDITOBJ_NAME_098_CAKE_QUEST_OBJ",
		"EDITOBJ_NAME_099_PILLBUG_COFFEE",
		"EDITOBJ_NAME_100_ICE_CUBE",
		"EDITOBJ_NAME_101_ASTEROID_TRIGGER",
		"EDITOBJ_NAME_102_GRAVITY_WELL",
		"EDITOBJ_NAME_103_BEER_TAP",
		"EDITOBJ_NAME_104_PILLBUG_BULLY",
		"EDITOBJ_NAME_105_BOWLING_PIN",
		"EDITOBJ_NAME_106_TIE_PEARL",
		"EDITOBJ_NAME_107_PEARL_GOAL",
		"EDITOBJ_NAME_108_LEDERHOSEN_BOSS",
		"EDITOBJ_NAME_109_LEDERHOSEN_BEER_TAP",
		"EDITOBJ_NAME_110_PILLBUG_CIGAR",
		"EDITOBJ_NAME_111_PILLBUG_JONES",
		"EDITOBJ_NAME_112_STRAW",
		"EDITOBJ_NAME_113_STRAW_SUB",
		"EDITOBJ_NAME_114_FLOOR_BARF",
		"EDITOBJ_NAME_115_TRASH_BALL",
		"EDITOBJ_NAME_116_FRUIT",
		"EDITOBJ_NAME_117_PILLBUG_GLUTTON",
		"EDITOBJ_NAME_118_GOURMET_GOBLIN",
		"EDITOBJ_NAME_119_HAY",
		"EDITOBJ_NAME_120_WALL_BARN",
		"EDITOBJ_NAME_121_FLOOR_FARMGRASS",
		"EDITOBJ_NAME_122_FLOOR_FARM",
		"EDITOBJ_NAME_123_SPIKE_YUMMY_CONVERTER",
		"EDITOBJ_NAME_124_WHEAT",
		"EDITOBJ_NAME_125_WHEAT_CUTTER",
		"EDITOBJ_NAME_126_BRAMBLES",
		"EDITOBJ_NAME_127_ASTEROID_CROSSHAIRS",
		"EDITOBJ_NAME_128_GOPHER_HOLE",
		"EDITOBJ_NAME_129_GOPHER",
		"EDITOBJ_NAME_130_GHOST_BLOCK",
		"EDITOBJ_NAME_131_SQUASH",
		"EDITOBJ_NAME_132_SQUASH_SOURCE",
		"EDITOBJ_NAME_133_DECOR_SQUASH_LEAVES",
		"EDITOBJ_NAME_134_FLOOR_BARN",
		"EDITOBJ_NAME_135_FENCE",
		"EDITOBJ_NAME_136_CHARGING_BULL",
		"EDITOBJ_NAME_137_SPACE_GOAT",
		"EDITOBJ_NAME_138_BULL_NEST",
		"EDITOBJ_NAME_139_PILLBUG_TRACTOR",
		"EDITOBJ_NAME_140_TURN_BLOCK",
		"EDITOBJ_NAME_141_BALL_TREE",
		"EDITOBJ_NAME_142_BALLOON_BALL",
		"EDITOBJ_NAME_143_PILLBUG_GHOST",
		"EDITOBJ_NAME_144_TRASH_SPITTER",
		"EDITOBJ_NAME_145_WALL_KITCHEN_TILE",
		"EDITOBJ_NAME_146_ONEWAY_SPIKE",
		"EDITOBJ_NAME_147_TOILET",
		"EDITOBJ_NAME_148_BALL_FLINGER",
		"EDITOBJ_NAME_149_WALL_RACEWAY",
		"EDITOBJ_NAME_150_FLOOR_RACEWAY",
		"EDITOBJ_NAME_151_INTER_LEVEL_WARP",
		"EDITOBJ_NAME_152_SUCTION_MAGNIFIER",
		"EDITOBJ_NAME_153_BUTTONS_MESSAGE",
		"EDITOBJ_NAME_154_INFO_SIGN",
		"EDITOBJ_NAME_155_CEILING_METAL",
		"EDITOBJ_NAME_156_PILLBUG_TENNIS",
		"EDITOBJ_NAME_157_BLEACHER",
		"EDITOBJ_NAME_158_SHOWER_FOUNTAIN",
		"EDITOBJ_NAME_159_CENTIPEDE_BOSS",
		"EDITOBJ_NAME_160_CENTI_WORM",
		"EDITOBJ_NAME_161_PILLBUG_PCGHOST",
		"EDITOBJ_NAME_162_CAT_SCORP_BOSS",
		"EDITOBJ_NAME_163_BUBBLE",
		"EDITOBJ_NAME_164_WATER_GEYSER",
		"EDITOBJ_NAME_165_PATH_NODE",
		"EDITOBJ_NAME_166_SUSHI_PLATE",
		"EDITOBJ_NAME_167_SUSHI_PLATE_SPITTER",
		"EDITOBJ_NAME_168_DEMON_MASK",
		"EDITOBJ_NAME_169_SUSHI_PREPPER",
		"EDITOBJ_NAME_170_SUSHI_GRASS_CORNER",
		"EDITOBJ_NAME_171_COLOR_CHANGE_FLOOR",
		"EDITOBJ_NAME_172_COLOR_TEST_DOOR",
		"EDITOBJ_NAME_173_ELECTRIC_EEL",
		"EDITOBJ_NAME_174_PILLBUG_DINER",
		"EDITOBJ_NAME_175_WALL_PEARL",
		"EDITOBJ_NAME_176_WALL_BILGE",
		"EDITOBJ_NAME_177_FLOOR_PEARL",
		"EDITOBJ_NAME_178_FLOOR_BILGE",
		"EDITOBJ_NAME_179_BILGE_TRASH",
		"EDITOBJ_NAME_180_TIMED_RACE_NODE",
		"EDITOBJ_NAME_181_PUZZLE_EDITOR",
		"EDITOBJ_NAME_182_PUZZLE_PIECE_SPAWNER",
		"EDITOBJ_NAME_183_PILLBUG_PIN",
		"EDITOBJ_NAME_184_NACHO_BOSS",
		"EDITOBJ_NAME_185_FLOOR_BOWLING",
		"EDITOBJ_NAME_186_BAR_TOP",
		"EDITOBJ_NAME_187_CONVEYOR_TURN",
		"EDITOBJ_NAME_188_PIG_BOSS_MANAGER",
		"EDITOBJ_NAME_189_PILLBUG_JOYSTICK",
		"EDITOBJ_NAME_190_PADDLE",
		"EDITOBJ_NAME_191_PILLBUG_RIDING",
		"EDITOBJ_NAME_192_ZAP_GATE",
		"EDITOBJ_NAME_193_PIG_BOSS_FOOD_SPITTER",
		"EDITOBJ_NAME_194_POWERUP_RESPAWNER",
		"EDITOBJ_NAME_195_HIDDEN_NOTE",
		"EDITOBJ_NAME_196_COIN_SPAWNER",
		"EDITOBJ_NAME_197_JUKEBOX",
		"EDITOBJ_NAME_198_PILLBUG_DANCER",
		"EDITOBJ_NAME_199_DISPOSALLIGATOR",
		"EDITOBJ_NAME_200_ROOSTER_BOSS_MANAGER",
		"EDITOBJ_NAME_201_YETI_HAND",
		"EDITOBJ_NAME_202_YETI_BOSS",
		"EDITOBJ_NAME_203_FLOOR_DYNAMIC_DRAW",
		"EDITOBJ_NAME_204_COLLISION_BLOCK",
		"EDITOBJ_NAME_205_WALL_LIBRARY",
		"EDITOBJ_NAME_206_PARTICLE_MAKER",
		"EDITOBJ_NAME_207_SNAKE_BUG",
		"EDITOBJ_NAME_208_MINI_CAKE_NPC",
		"EDITOBJ_NAME_209_FLOOR_CHEESE"
	};

	/// <summary>
	/// Plain display names, not localization keys, read by zero-based index. The array is public,
	/// so other code can replace entries.
	/// </summary>
	public static string[] spawnedNames = new string[]
	{
		"Tennis Ball",
		"Powerup",
		"Wall Banana Splat",
		"Eight Ball",
		"Spike Ball",
		"Sandwich Part",
		"Bird Egg",
		"Cue Ball",
		"Aim Ball",
		"Bomb Ball",
		"Player",
		"Sushi Knife",
		"Wasabi Ball",
		"Dart Ball",
		"Disguise",
		"Spike Ball Big",
		"Jello Ball",
		"Pie Ball",
		"Bubblegum Ball",
		"Soda Ball",
		"Quest Ball",
		"Beer Ball",
		"Bowling Ball",
		"Bowling Pin Ball",
		"Lederhosen Boss Part",
		"Lederhosen Beer Ball",
		"Cigar Ball",
		"Spike Ball Yummy",
		"Scrub Sponge Ball",
		"Barf Blob",
		"Centipede Head",
		"Centipede Neck",
		"Centipede Segment",
		"Centipede Tail",
		"Cat Scorp Head",
		"Cat Scorp Body",
		"Always Prompt",
		"Story Super Helper",
		"Puzzle Floor",
		"Puzzle Piece",
		"Bowling Pillbug",
		"Pillbug Pin",
		"Nacho Head",
		"Nacho Chip",
		"Nacho Eye",
		"Nacho Heart",
		"Nacho Cheese Body",
		"Nacho Chip Attack",
		"Salsa Ball",
		"Salsa Burn Spot",
		"Pig Boss Head",
		"Pig Boss Body",
		"Fire Ball",
		"Chili Ball",
		"Coin Ball",
		"Yeti Body Under",
		"Disposalligator Mouth",
		"Rooster Boss Head",
		"Rooster Boss Body",
		"Rooster Boss Tail",
		"Bramble Egg",
		"Yeti Arm",
		"Yeti Dean",
		"Snake Body",
		"Snake Tail"
	};

	/// <summary>
	/// Class code from the last LoadEditorDataHeader call.
	/// </summary>
	public static int gameplayClassTypeStaticDebug = 0;
}
