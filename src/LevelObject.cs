using Rewired;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using com.tG.Bout3;
using Pig;

public partial class LevelObj : PigGameObj
{
	/// <summary>
	/// Reads one saved object from the scanner, picking the loader by the class number read before
	/// it. The number decides which type consumes the following text, so a wrong number puts the
	/// scanner out of step for every later object. Afterwards the object is registered through
	/// FinishObjAdd and may widen the level extents. Numbers with no case, including gaps such as
	/// 189 and 191, drop into the default branch and are read as level data.
	/// </summary>
	public void LoadClassType(int newClass, EditObj loadTempObj, StringReader scanner, bool verbose = true)
	{
		PigGameObj pigGameObj = null;
		// Decides whether the loaded object may widen the level extents. Cases that set it false
		// (game mode, outside-level block, collision blocks, level data) never move the extents,
		// even though they are still passed to FinishObjAdd.
		bool mayExpandExtents = true;
		if (MidGame.superverboseLog)
		{
			Debug.Log("LevelObj::LoadClassType, newClass " + newClass);
		}
		switch (newClass)
		{
		case 1:
		{
			WallMetal wallMetal = WallMetal.LaunchObj(scanner, verbose);
			pigGameObj = wallMetal;
			// If the metal wall fails to load, this divides by zero on purpose. The
			// DivideByZeroException stops loading at this object, so the animation checks below
			// are never reached with a null wall.
			if (wallMetal == null)
			{
				int divisor = 0;
				divisor = 1 / divisor;
			}
			// Set when a light decoration was placed on this wall. Only walls that got no light
			// advance the shared tile-decoration counter below.
			bool lightPlaced = false;
			// Animation indices 0 and 6 may each get a pulse light and a travel light. The two
			// rolls are independent, so one wall can end up with both.
			if (wallMetal.currentAnimation.AnimIndex() == 0 || wallMetal.currentAnimation.AnimIndex() == 6)
			{
				// Rand.Next(n) returns 0 with probability 1/n. A makeLightChance of 20 would give
				// a light on about one wall in 20.
				if (CalnoLioBase.Rand.Next(DecorationPulseLight.makeLightChance) == 0)
				{
					DecorationPulseLight.LaunchObj(wallMetal.pos);
					lightPlaced = true;
				}
				if (CalnoLioBase.Rand.Next(DecorationTravelLight.makeLightChance) == 0)
				{
					DecorationTravelLight.LaunchObj(wallMetal.pos, wallMetal);
					lightPlaced = true;
				}
			}
			// Indices 10 and 5 may only get a pulse light, never a travel light.
			if (wallMetal.currentAnimation.AnimIndex() == 10 || wallMetal.currentAnimation.AnimIndex() == 5)
			{
				if (CalnoLioBase.Rand.Next(DecorationPulseLight.makeLightChance) == 0)
				{
					DecorationPulseLight.LaunchObj(wallMetal.pos);
					lightPlaced = true;
				}
			}
			// The decoration counter is static and shared with the sushi boat, pool table and
			// library cases. Each one adds to the same count, so the makeDecorChance-th eligible
			// placement among all of them triggers the decoration. For example, with a chance of
			// 4, the 4th, 8th and 12th eligible placements each get one. It is not reset in this
			// method, so a count left over from earlier loads carries forward.
			if (!lightPlaced)
			{
				DecorationTileSpace.makeDecorCount++;
				if (DecorationTileSpace.makeDecorCount >= DecorationTileSpace.makeDecorChance)
				{
					// The count resets to 0 before the launch, so the next decoration needs a full
					// makeDecorChance more placements.
					DecorationTileSpace.makeDecorCount = 0;
					// The second argument chooses the decoration variant for this wall type. Each
					// caller passes its own value: 2 here, 5 for sushi boats, 11 for pool tables.
					DecorationTileSpace.LaunchObj(wallMetal.pos, 2, true);
				}
			}
			break;
		}
		case 2:
		{
			WallSpaceSpikes wallSpaceSpikes = WallSpaceSpikes.LaunchObj(scanner, verbose);
			pigGameObj = wallSpaceSpikes;
			break;
		}
		case 3:
		{
			WallScreenBlock wallScreenBlock = WallScreenBlock.LaunchObj(scanner, verbose);
			pigGameObj = wallScreenBlock;
			break;
		}
		case 4:
		{
			WallRubberBlock wallRubberBlock = WallRubberBlock.LaunchObj(scanner, verbose);
			pigGameObj = wallRubberBlock;
			break;
		}
		case 5:
		{
			WallSpaceBreakBlock wallSpaceBreakBlock = WallSpaceBreakBlock.LaunchObj(scanner, verbose);
			pigGameObj = wallSpaceBreakBlock;
			break;
		}
		case 6:
		{
			WallSyrupBlock wallSyrupBlock = WallSyrupBlock.LaunchObj(scanner, verbose);
			pigGameObj = wallSyrupBlock;
			break;
		}
		case 7:
		{
			WallDoorBlock wallDoorBlock = WallDoorBlock.LaunchObj(scanner, verbose);
			pigGameObj = wallDoorBlock;
			break;
		}
		case 8:
		{
			WallBallStopBlock wallBallStopBlock = WallBallStopBlock.LaunchObj(scanner, verbose);
			pigGameObj = wallBallStopBlock;
			break;
		}
		case 9:
		{
			WallConveyor wallConveyor = WallConveyor.LaunchObj(scanner, verbose);
			pigGameObj = wallConveyor;
			break;
		}
		// A player start is not kept as a level object. pigGameObj stays null, so FinishObjAdd is
		// skipped for it. Instead the stored position and angle are copied onto the preloaded
		// player for that slot.
		case 10:
		{
			EditorPlayerStart editorPlayerStart = EditorPlayerStart.LaunchObj(scanner, verbose);
			// playerType indexes both loadPlayerList and playerStarts. A value outside their
			// bounds throws here, before anything is positioned.
			int playerType = editorPlayerStart.playerType;
			Player player = LevelObj.loadPlayerList[playerType];
			this.playerStarts[playerType] = true;
			player.Pos(editorPlayerStart.pos);
			player.angle = editorPlayerStart.angle;
			// CompleteSpawn runs after the player has taken the position and angle, so those
			// values are read before the editor marker finishes.
			editorPlayerStart.CompleteSpawn();
			// Extents are widened here directly, because this case bypasses the common extents
			// step at the end.
			this.ExpandExtents(player.pos.x, player.pos.y);
			break;
		}
		case 11:
		{
			BallSpawner ballSpawner = BallSpawner.LaunchObj(scanner, verbose);
			pigGameObj = ballSpawner;
			break;
		}
		case 12:
		{
			// Game mode objects are settings rather than placed things, so their position must not
			// grow the level extents.
			mayExpandExtents = false;
			GameModeEditor gameModeEditor = GameModeEditor.LaunchObj(scanner, verbose);
			// The new game mode is applied as soon as it is read, so objects loaded after it see
			// the new mode.
			this.GetNewGameMode(gameModeEditor);
			pigGameObj = gameModeEditor;
			break;
		}
		case 13:
		{
			// The editor node only carries the saved data. The runtime map node is built from its
			// fields and registered, and the editor node is then deleted.
			LevelNodeEditor levelNodeEditor = LevelNodeEditor.LaunchObj(scanner, verbose);
			// The node always starts closed, at angle 0.
			MapTouchLevelNode mapTouchLevelNode = MapTouchLevelNode.LaunchObj(levelNodeEditor.pos, 0f, MapTouchLevelNode.ANIMS_CLOSED, levelNodeEditor.clamIndex, levelNodeEditor.clamType);
			pigGameObj = mapTouchLevelNode;
			mapTouchLevelNode.talkingIndex = levelNodeEditor.talkIndex;
			// All five level slots are passed in the same order they were saved, including slots
			// the editor left unset. ConnectLevelNode is called for every slot.
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName1, levelNodeEditor.levelTitle1);
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName2, levelNodeEditor.levelTitle2);
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName3, levelNodeEditor.levelTitle3);
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName4, levelNodeEditor.levelTitle4);
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName5, levelNodeEditor.levelTitle5);
			mapTouchLevelNode.playLevelsInOrder = levelNodeEditor.playLevelsInOrder;
			mapTouchLevelNode.difficultyRank = levelNodeEditor.difficultyRank;
			// The editor object is deleted after every field has been copied. Deleting it earlier
			// would leave no source for the values.
			levelNodeEditor.Deleted(true);
			break;
		}
		case 14:
		{
			WallCake pigGameObj2 = WallCake.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj2;
			break;
		}
		case 15:
		{
			WallMetalSmall pigGameObj3 = WallMetalSmall.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj3;
			break;
		}
		case 16:
		{
			WallTubeStation pigGameObj4 = WallTubeStation.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj4;
			break;
		}
		case 17:
		{
			WallPigStopBlock pigGameObj5 = WallPigStopBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj5;
			break;
		}
		case 18:
		{
			WallFogBlock pigGameObj6 = WallFogBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj6;
			break;
		}
		case 19:
		{
			CheckpointInLevel pigGameObj7 = CheckpointInLevel.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj7;
			break;
		}
		case 20:
		{
			FloorTilesCake pigGameObj8 = FloorTilesCake.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj8;
			break;
		}
		case 21:
		{
			FloorTilesTubeStation pigGameObj9 = FloorTilesTubeStation.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj9;
			break;
		}
		case 22:
		{
			FloorTilesTennis pigGameObj10 = FloorTilesTennis.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj10;
			break;
		}
		case 23:
		{
			WallBigDoorCake pigGameObj11 = WallBigDoorCake.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj11;
			break;
		}
		case 24:
		{
			WorldNodeEditor worldNodeEditor = WorldNodeEditor.LaunchObj(scanner, verbose);
			// Only the sign of scale.x is kept: any positive scale faces 1 and zero or negative
			// faces -1. The magnitude is discarded.
			MapTouchWorldNode mapTouchWorldNode = MapTouchWorldNode.LaunchObj(worldNodeEditor.pos, 0f, 0, (worldNodeEditor.scale.x > 0f) ? 1f : -1f);
			pigGameObj = mapTouchWorldNode;
			mapTouchWorldNode.ConnectLevelNode(worldNodeEditor.levelFileName1, worldNodeEditor.nameTag, worldNodeEditor.pearlsRequired, worldNodeEditor.connectId1, worldNodeEditor.bossIconRequired, worldNodeEditor.nextWorldType);
			// Like the level node, the editor carrier is removed once the runtime world node holds
			// its data.
			worldNodeEditor.Deleted(true);
			break;
		}
		case 25:
		{
			FloorTilesShadows pigGameObj12 = FloorTilesShadows.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj12;
			break;
		}
		case 26:
		{
			EditorCakeGuardStanding editorCakeGuardStanding = EditorCakeGuardStanding.LaunchObj(scanner, verbose);
			// The saved guard is rebuilt as a live CakeGuardStanding. Facing comes from the sign
			// of the editor scale, as with world nodes.
			CakeGuardStanding cakeGuardStanding = CakeGuardStanding.LaunchObj(editorCakeGuardStanding.pos, editorCakeGuardStanding.talkIndex, editorCakeGuardStanding.talkGroup, editorCakeGuardStanding.pearlsRequired, (editorCakeGuardStanding.scale.x > 0f) ? 1f : -1f, editorCakeGuardStanding.unlockObjLink, editorCakeGuardStanding.souvenirOverride);
			pigGameObj = cakeGuardStanding;
			// Deleting the editor guard keeps only the live guard in the level.
			editorCakeGuardStanding.Deleted(true);
			break;
		}
		case 27:
		{
			DecorationTileCake pigGameObj13 = DecorationTileCake.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj13;
			break;
		}
		case 28:
		{
			DecorationTileSpace pigGameObj14 = DecorationTileSpace.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj14;
			break;
		}
		case 29:
		{
			DecorationTileTubeStation pigGameObj15 = DecorationTileTubeStation.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj15;
			break;
		}
		case 30:
		{
			CakeKingLounging pigGameObj16 = CakeKingLounging.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj16;
			break;
		}
		case 31:
		{
			WallOutsideLevelBlock pigGameObj17 = WallOutsideLevelBlock.LaunchObj(scanner, verbose);
			// Outside-level blocks sit beyond the playable area, so they must not enlarge the
			// extents.
			mayExpandExtents = false;
			pigGameObj = pigGameObj17;
			break;
		}
		case 32:
		{
			AshleyFloating pigGameObj18 = AshleyFloating.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj18;
			break;
		}
		case 33:
		{
			WorldNodeWarp pigGameObj19 = WorldNodeWarp.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj19;
			break;
		}
		case 34:
		{
			PowerupSpawner pigGameObj20 = PowerupSpawner.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj20;
			break;
		}
		case 35:
		{
			PillBugMegaWheel pigGameObj21 = PillBugMegaWheel.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj21;
			break;
		}
		case 36:
		{
			WallTutorialMessage pigGameObj22 = WallTutorialMessage.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj22;
			break;
		}
		case 37:
		{
			PillBugDriller pigGameObj23 = PillBugDriller.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj23;
			break;
		}
		case 38:
		{
			WallSushi pigGameObj24 = WallSushi.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj24;
			break;
		}
		case 39:
		{
			WallSushiBoat wallSushiBoat = WallSushiBoat.LaunchObj(scanner, verbose);
			pigGameObj = wallSushiBoat;
			// Sushi boats always advance the shared decoration counter. There is no light check
			// like the one for metal walls.
			DecorationTileSpace.makeDecorCount++;
			if (DecorationTileSpace.makeDecorCount >= DecorationTileSpace.makeDecorChance)
			{
				DecorationTileSpace.makeDecorCount = 0;
				DecorationTileSpace.LaunchObj(wallSushiBoat.pos, 5, true);
			}
			break;
		}
		case 40:
		{
			DecorationTileSushiBoat pigGameObj25 = DecorationTileSushiBoat.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj25;
			break;
		}
		case 41:
		{
			FloorTilesSushi pigGameObj26 = FloorTilesSushi.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj26;
			break;
		}
		case 42:
		{
			WallSushiGrass pigGameObj27 = WallSushiGrass.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj27;
			break;
		}
		case 43:
		{
			BallSpitter pigGameObj28 = BallSpitter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj28;
			break;
		}
		case 44:
		{
			EightBallSpitter pigGameObj29 = EightBallSpitter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj29;
			break;
		}
		case 45:
		{
			EightBallHole pigGameObj30 = EightBallHole.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj30;
			break;
		}
		case 46:
		{
			SandwichPartSpitter pigGameObj31 = SandwichPartSpitter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj31;
			break;
		}
		case 47:
		{
			SandwichPlate pigGameObj32 = SandwichPlate.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj32;
			break;
		}
		case 48:
		{
			BirdEggSpitter pigGameObj33 = BirdEggSpitter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj33;
			break;
		}
		case 49:
		{
			BirdNest pigGameObj34 = BirdNest.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj34;
			break;
		}
		case 50:
		{
			WallLuckyCatBreak pigGameObj35 = WallLuckyCatBreak.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj35;
			break;
		}
		case 51:
		{
			DecorationSushiLight pigGameObj36 = DecorationSushiLight.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj36;
			break;
		}
		case 52:
		{
			WallPoolTable wallPoolTable = WallPoolTable.LaunchObj(scanner, verbose);
			pigGameObj = wallPoolTable;
			DecorationTileSpace.makeDecorCount++;
			if (DecorationTileSpace.makeDecorCount >= DecorationTileSpace.makeDecorChance)
			{
				DecorationTileSpace.makeDecorCount = 0;
				DecorationTileSpace.LaunchObj(wallPoolTable.pos, 11, true);
			}
			break;
		}
		case 53:
		{
			// Pool table floor tiles keep their own static counter, separate from the space
			// decoration counter.
			FloorTilesPoolTable floorTilesPoolTable = FloorTilesPoolTable.LaunchObj(scanner, verbose);
			pigGameObj = floorTilesPoolTable;
			FloorTilesPoolTable.makeDecorCount++;
			if (FloorTilesPoolTable.makeDecorCount >= FloorTilesPoolTable.makeDecorChance)
			{
				FloorTilesPoolTable.makeDecorCount = 0;
				// Next(3) yields 0 to 2, so the extra tile gets variant 2, 3 or 4. The extra tile
				// is created here but is not passed through FinishObjAdd by this method.
				FloorTilesPoolTable.LaunchObj(floorTilesPoolTable.pos, 2 + CalnoLioBase.Rand.Next(3));
			}
			break;
		}
		case 54:
		{
			DecorationBeer pigGameObj37 = DecorationBeer.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj37;
			break;
		}
		case 55:
		{
			DeanNPC pigGameObj38 = DeanNPC.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj38;
			break;
		}
		case 56:
		{
			PillBugStandingOnly pigGameObj39 = PillBugStandingOnly.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj39;
			break;
		}
		case 57:
		{
			WallButaneTorch pigGameObj40 = WallButaneTorch.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj40;
			break;
		}
		case 58:
		{
			WallPolarityCatBreak pigGameObj41 = WallPolarityCatBreak.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj41;
			break;
		}
		case 59:
		{
			PillBugSushiChef pigGameObj42 = PillBugSushiChef.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj42;
			break;
		}
		case 60:
		{
			WallWasabiBlock pigGameObj43 = WallWasabiBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj43;
			break;
		}
		case 61:
		{
			WallPlayingCardBlock pigGameObj44 = WallPlayingCardBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj44;
			break;
		}
		case 62:
		{
			WallCueBlock pigGameObj45 = WallCueBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj45;
			break;
		}
		case 63:
		{
			TrashCanBlock pigGameObj46 = TrashCanBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj46;
			break;
		}
		case 64:
		{
			WallSteinBlock pigGameObj47 = WallSteinBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj47;
			break;
		}
		case 65:
		{
			PillBugDartThrower pigGameObj48 = PillBugDartThrower.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj48;
			break;
		}
		case 66:
		{
			DisguiseSpawner pigGameObj49 = DisguiseSpawner.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj49;
			break;
		}
		case 67:
		{
			WallDartBoard pigGameObj50 = WallDartBoard.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj50;
			break;
		}
		case 68:
		{
			WallUnlockTube pigGameObj51 = WallUnlockTube.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj51;
			break;
		}
		case 69:
		{
			UnlockTubeDoor pigGameObj52 = UnlockTubeDoor.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj52;
			break;
		}
		case 70:
		{
			FloorTilesUnlockTube pigGameObj53 = FloorTilesUnlockTube.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj53;
			break;
		}
		case 71:
		{
			UnlockMoverGroup pigGameObj54 = UnlockMoverGroup.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj54;
			break;
		}
		case 72:
		{
			UnlockMoverDoor pigGameObj55 = UnlockMoverDoor.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj55;
			break;
		}
		case 73:
		{
			CheatBauble cheatBauble = CheatBauble.LaunchObj(scanner, verbose);
			// The cheat bauble is remembered on the level as well as being registered like any
			// other object.
			myCheatObj = cheatBauble;
			pigGameObj = cheatBauble;
			break;
		}
		case 74:
		{
			WallFan pigGameObj56 = WallFan.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj56;
			break;
		}
		case 75:
		{
			WallKitchen pigGameObj57 = WallKitchen.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj57;
			break;
		}
		case 76:
		{
			FloorTilesKitchen pigGameObj58 = FloorTilesKitchen.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj58;
			break;
		}
		case 77:
		{
			WallFryingPan pigGameObj59 = WallFryingPan.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj59;
			break;
		}
		case 78:
		{
			WallJello pigGameObj60 = WallJello.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj60;
			break;
		}
		case 79:
		{
			PillBugVacuum pigGameObj61 = PillBugVacuum.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj61;
			break;
		}
		case 80:
		{
			DecorationBig pigGameObj62 = DecorationBig.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj62;
			break;
		}
		case 81:
		{
			PillBugPieThrower pigGameObj63 = PillBugPieThrower.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj63;
			break;
		}
		case 82:
		{
			PillBugOnFoot pigGameObj64 = PillBugOnFoot.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj64;
			break;
		}
		case 83:
		{
			OctopusBoss pigGameObj65 = OctopusBoss.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj65;
			break;
		}
		case 84:
		{
			OctopusBossArm pigGameObj66 = OctopusBossArm.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj66;
			break;
		}
		case 85:
		{
			WallDoubleDoorBlock pigGameObj67 = WallDoubleDoorBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj67;
			break;
		}
		case 86:
		{
			BarfFountainBlock pigGameObj68 = BarfFountainBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj68;
			break;
		}
		case 87:
		{
			ShrimpNPC pigGameObj69 = ShrimpNPC.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj69;
			break;
		}
		case 88:
		{
			WorldBillboard pigGameObj70 = WorldBillboard.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj70;
			break;
		}
		case 89:
		{
			WallSpaceBigBlock pigGameObj71 = WallSpaceBigBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj71;
			break;
		}
		case 90:
		{
			WallSpeedStop pigGameObj72 = WallSpeedStop.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj72;
			break;
		}
		case 91:
		{
			MobPinataObj pigGameObj73 = MobPinataObj.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj73;
			break;
		}
		case 92:
		{
			TempuraShrimp pigGameObj74 = TempuraShrimp.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj74;
			break;
		}
		case 93:
		{
			WallOilPuddle pigGameObj75 = WallOilPuddle.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj75;
			break;
		}
		case 94:
		{
			PillBugBallerina pigGameObj76 = PillBugBallerina.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj76;
			break;
		}
		case 95:
		{
			SrirachaBottle pigGameObj77 = SrirachaBottle.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj77;
			break;
		}
		case 96:
		{
			WallBarfGoblin pigGameObj78 = WallBarfGoblin.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj78;
			break;
		}
		case 97:
		{
			CakeQuestNPC pigGameObj79 = CakeQuestNPC.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj79;
			break;
		}
		case 98:
		{
			CakeQuestObjSpawner pigGameObj80 = CakeQuestObjSpawner.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj80;
			break;
		}
		case 99:
		{
			PillBugCoffee pigGameObj81 = PillBugCoffee.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj81;
			break;
		}
		case 100:
		{
			IceCubeObj pigGameObj82 = IceCubeObj.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj82;
			break;
		}
		case 101:
		{
			WallAsteroidTrigger pigGameObj83 = WallAsteroidTrigger.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj83;
			break;
		}
		case 102:
		{
			GravityWell pigGameObj84 = GravityWell.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj84;
			break;
		}
		case 103:
		{
			BeerTap pigGameObj85 = BeerTap.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj85;
			break;
		}
		case 104:
		{
			PillBugBully pigGameObj86 = PillBugBully.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj86;
			break;
		}
		case 105:
		{
			WallBowlingPin pigGameObj87 = WallBowlingPin.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj87;
			break;
		}
		case 106:
		{
			TiePearlBall pigGameObj88 = TiePearlBall.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj88;
			break;
		}
		case 107:
		{
			TiePearlGoal pigGameObj89 = TiePearlGoal.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj89;
			break;
		}
		case 108:
		{
			LederhosenBoss pigGameObj90 = LederhosenBoss.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj90;
			break;
		}
		case 109:
		{
			LederhosenBeerTap pigGameObj91 = LederhosenBeerTap.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj91;
			break;
		}
		case 110:
		{
			PillBugCigar pigGameObj92 = PillBugCigar.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj92;
			break;
		}
		case 111:
		{
			PillBugJones pigGameObj93 = PillBugJones.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj93;
			break;
		}
		case 112:
		{
			WallStrawBlock pigGameObj94 = WallStrawBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj94;
			break;
		}
		case 113:
		{
			WallStrawSubBlock pigGameObj95 = WallStrawSubBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj95;
			break;
		}
		case 114:
		{
			FloorTilesBarf pigGameObj96 = FloorTilesBarf.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj96;
			break;
		}
		case 115:
		{
			TrashBall trashBall = TrashBall.LaunchObj(scanner, verbose);
			pigGameObj = trashBall;
			// Every trash ball gets one extra pool table floor tile at its position, with no
			// counter involved. The variant is chosen from 2 to 4.
			FloorTilesPoolTable.LaunchObj(trashBall.pos, 2 + CalnoLioBase.Rand.Next(3));
			break;
		}
		case 116:
		{
			WallFruitBlock pigGameObj97 = WallFruitBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj97;
			break;
		}
		case 117:
		{
			PillBugGlutton pigGameObj98 = PillBugGlutton.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj98;
			break;
		}
		case 118:
		{
			MobGourmetGoblin pigGameObj99 = MobGourmetGoblin.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj99;
			break;
		}
		case 119:
		{
			WallBreakHayBlock pigGameObj100 = WallBreakHayBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj100;
			break;
		}
		case 120:
		{
			WallBarn pigGameObj101 = WallBarn.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj101;
			break;
		}
		case 121:
		{
			FloorTilesFarmGrass pigGameObj102 = FloorTilesFarmGrass.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj102;
			break;
		}
		case 122:
		{
			FloorTilesFarm pigGameObj103 = FloorTilesFarm.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj103;
			break;
		}
		case 123:
		{
			WallSpikeConverter pigGameObj104 = WallSpikeConverter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj104;
			break;
		}
		case 124:
		{
			WallWheat pigGameObj105 = WallWheat.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj105;
			break;
		}
		case 125:
		{
			WheatCutter pigGameObj106 = WheatCutter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj106;
			break;
		}
		case 126:
		{
			WallBrambles pigGameObj107 = WallBrambles.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj107;
			break;
		}
		case 127:
		{
			WallAsteroidCrosshairs pigGameObj108 = WallAsteroidCrosshairs.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj108;
			break;
		}
		case 128:
		{
			FloorGopherHole pigGameObj109 = FloorGopherHole.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj109;
			break;
		}
		case 129:
		{
			MobGopherObj pigGameObj110 = MobGopherObj.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj110;
			break;
		}
		case 130:
		{
			WallGhostBlock pigGameObj111 = WallGhostBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj111;
			break;
		}
		case 131:
		{
			WallSquashBlock wallSquashBlock = WallSquashBlock.LaunchObj(scanner, verbose);
			pigGameObj = wallSquashBlock;
			// NextDouble gives a value in [0, 1), so leavesRoll lies in [0, 9). Leaves are added when
			// the roll is at least the space decoration chance. For example, a chance of 6 gives
			// leaves on about a third of squash blocks, and a chance of 9 or more never does. This
			// roll does not touch the counter.
			float leavesRoll = (float)CalnoLioBase.Rand.NextDouble() * 9f;
			if (leavesRoll >= DecorationTileSpace.makeDecorChance)
			{
				DecorationSquashLeaves.LaunchObj(wallSquashBlock.pos, wallSquashBlock);
			}
			break;
		}
		case 132:
		{
			WallSquashSource pigGameObj112 = WallSquashSource.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj112;
			break;
		}
		case 133:
		{
			DecorationSquashLeaves pigGameObj113 = DecorationSquashLeaves.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj113;
			break;
		}
		case 134:
		{
			FloorTilesBarn pigGameObj114 = FloorTilesBarn.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj114;
			break;
		}
		case 135:
		{
			WallFenceBlock pigGameObj115 = WallFenceBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj115;
			break;
		}
		case 136:
		{
			ChargingBull pigGameObj116 = ChargingBull.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj116;
			break;
		}
		case 137:
		{
			MobSpaceGoat pigGameObj117 = MobSpaceGoat.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj117;
			break;
		}
		case 138:
		{
			ChargingBullNest pigGameObj118 = ChargingBullNest.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj118;
			break;
		}
		case 139:
		{
			PillBugTractor pigGameObj119 = PillBugTractor.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj119;
			break;
		}
		case 140:
		{
			WallTurnBlocks pigGameObj120 = WallTurnBlocks.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj120;
			break;
		}
		case 141:
		{
			WallBallTree pigGameObj121 = WallBallTree.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj121;
			break;
		}
		case 142:
		{
			BalloonBall pigGameObj122 = BalloonBall.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj122;
			break;
		}
		case 143:
		{
			PillBugGhost pigGameObj123 = PillBugGhost.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj123;
			break;
		}
		case 144:
		{
			TrashSpitter pigGameObj124 = TrashSpitter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj124;
			break;
		}
		case 145:
		{
			WallKitchenTile pigGameObj125 = WallKitchenTile.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj125;
			break;
		}
		case 146:
		{
			WallOneWaySpike pigGameObj126 = WallOneWaySpike.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj126;
			break;
		}
		case 147:
		{
			WallToiletObj pigGameObj127 = WallToiletObj.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj127;
			break;
		}
		case 148:
		{
			WallBallFlinger pigGameObj128 = WallBallFlinger.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj128;
			break;
		}
		case 149:
		{
			WallRaceway pigGameObj129 = WallRaceway.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj129;
			break;
		}
		case 150:
		{
			FloorTilesRaceway pigGameObj130 = FloorTilesRaceway.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj130;
			break;
		}
		case 151:
		{
			InterLevelWarp pigGameObj131 = InterLevelWarp.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj131;
			break;
		}
		case 152:
		{
			WallSuctionMagnifier pigGameObj132 = WallSuctionMagnifier.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj132;
			break;
		}
		case 153:
		{
			WallButtonPrompts pigGameObj133 = WallButtonPrompts.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj133;
			break;
		}
		case 154:
		{
			WallInfoSign pigGameObj134 = WallInfoSign.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj134;
			break;
		}
		case 155:
		{
			CeilingMetal pigGameObj135 = CeilingMetal.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj135;
			break;
		}
		case 156:
		{
			PillBugTennis pigGameObj136 = PillBugTennis.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj136;
			break;
		}
		case 157:
		{
			WallBleacher pigGameObj137 = WallBleacher.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj137;
			break;
		}
		case 158:
		{
			ShowerFountainBlock pigGameObj138 = ShowerFountainBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj138;
			break;
		}
		case 159:
		{
			CentiBoss pigGameObj139 = CentiBoss.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj139;
			break;
		}
		case 160:
		{
			CentiWorm pigGameObj140 = CentiWorm.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj140;
			break;
		}
		case 161:
		{
			PillBugPCGhost pigGameObj141 = PillBugPCGhost.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj141;
			break;
		}
		case 162:
		{
			CatScorpBoss pigGameObj142 = CatScorpBoss.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj142;
			break;
		}
		case 163:
		{
			WallBubbleBlock pigGameObj143 = WallBubbleBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj143;
			break;
		}
		case 164:
		{
			WallWaterGeyser pigGameObj144 = WallWaterGeyser.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj144;
			break;
		}
		case 165:
		{
			WallPathNode pigGameObj145 = WallPathNode.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj145;
			break;
		}
		case 166:
		{
			SushiPlate pigGameObj146 = SushiPlate.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj146;
			break;
		}
		case 167:
		{
			SushiPlateSpitter pigGameObj147 = SushiPlateSpitter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj147;
			break;
		}
		case 168:
		{
			PillBugDemonMask pigGameObj148 = PillBugDemonMask.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj148;
			break;
		}
		case 169:
		{
			PillBugSushiPrepper pigGameObj149 = PillBugSushiPrepper.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj149;
			break;
		}
		case 170:
		{
			WallSushiGrassCorner pigGameObj150 = WallSushiGrassCorner.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj150;
			break;
		}
		case 171:
		{
			FloorColorChange pigGameObj151 = FloorColorChange.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj151;
			break;
		}
		case 172:
		{
			WallColorDoor pigGameObj152 = WallColorDoor.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj152;
			break;
		}
		case 173:
		{
			ElectricEel pigGameObj153 = ElectricEel.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj153;
			break;
		}
		case 174:
		{
			PillBugDiner pigGameObj154 = PillBugDiner.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj154;
			break;
		}
		case 175:
		{
			WallPearlMine pigGameObj155 = WallPearlMine.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj155;
			break;
		}
		case 176:
		{
			WallBilgeYard pigGameObj156 = WallBilgeYard.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj156;
			break;
		}
		case 177:
		{
			FloorTilesPearl pigGameObj157 = FloorTilesPearl.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj157;
			break;
		}
		case 178:
		{
			FloorTilesBilge pigGameObj158 = FloorTilesBilge.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj158;
			break;
		}
		case 179:
		{
			WallBilgeTrash pigGameObj159 = WallBilgeTrash.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj159;
			break;
		}
		case 180:
		{
			WallTimedRaceNode pigGameObj160 = WallTimedRaceNode.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj160;
			break;
		}
		case 181:
		{
			BoardPuzzleEditor pigGameObj161 = BoardPuzzleEditor.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj161;
			break;
		}
		case 182:
		{
			BoardPuzzlePieceSpawner pigGameObj162 = BoardPuzzlePieceSpawner.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj162;
			break;
		}
		case 183:
		{
			WallPillBugPin pigGameObj163 = WallPillBugPin.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj163;
			break;
		}
		case 184:
		{
			NachoBoss pigGameObj164 = NachoBoss.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj164;
			break;
		}
		case 185:
		{
			FloorTilesBowling pigGameObj165 = FloorTilesBowling.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj165;
			break;
		}
		case 186:
		{
			WallBarTop pigGameObj166 = WallBarTop.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj166;
			break;
		}
		case 187:
		{
			WallConveyorTurn pigGameObj167 = WallConveyorTurn.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj167;
			break;
		}
		case 188:
		{
			PigBossManager pigGameObj168 = PigBossManager.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj168;
			break;
		}
		case 190:
		{
			WallPaddle pigGameObj169 = WallPaddle.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj169;
			break;
		}
		case 192:
		{
			WallZapGate pigGameObj170 = WallZapGate.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj170;
			break;
		}
		case 193:
		{
			PigBossFoodSpitter pigGameObj171 = PigBossFoodSpitter.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj171;
			break;
		}
		case 194:
		{
			NPCPowerupRespawner pigGameObj172 = NPCPowerupRespawner.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj172;
			break;
		}
		case 195:
		{
			WallHiddenNote pigGameObj173 = WallHiddenNote.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj173;
			break;
		}
		case 196:
		{
			CoinSpawner pigGameObj174 = CoinSpawner.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj174;
			break;
		}
		case 197:
		{
			WallJukeBox pigGameObj175 = WallJukeBox.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj175;
			break;
		}
		case 198:
		{
			PillBugDancer pigGameObj176 = PillBugDancer.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj176;
			break;
		}
		case 199:
		{
			Disposalligator pigGameObj177 = Disposalligator.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj177;
			break;
		}
		case 200:
		{
			RoosterBossManager pigGameObj178 = RoosterBossManager.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj178;
			break;
		}
		case 201:
		{
			YetiHand pigGameObj179 = YetiHand.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj179;
			break;
		}
		case 202:
		{
			YetiBoss pigGameObj180 = YetiBoss.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj180;
			break;
		}
		case 203:
		{
			FloorTilesDynamicDraw pigGameObj181 = FloorTilesDynamicDraw.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj181;
			break;
		}
		case 204:
		{
			WallCollisionBlock pigGameObj182 = WallCollisionBlock.LaunchObj(scanner, verbose);
			// Collision blocks are invisible helpers, so they must not change the level extents.
			mayExpandExtents = false;
			pigGameObj = pigGameObj182;
			break;
		}
		case 205:
		{
			WallLibrary pigGameObj183 = WallLibrary.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj183;
			// Library walls share the space decoration counter. Their variant argument is
			// GOAL_MENU rather than a literal number.
			DecorationTileSpace.makeDecorCount++;
			if (DecorationTileSpace.makeDecorCount >= DecorationTileSpace.makeDecorChance)
			{
				DecorationTileSpace.makeDecorCount = 0;
				DecorationTileSpace.LaunchObj(pigGameObj183.pos, GOAL_MENU, true);
			}
			break;
		}
		case 206:
		{
			ParticleMakerBlock pigGameObj184 = ParticleMakerBlock.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj184;
			break;
		}
		case 207:
		{
			SnakeHead pigGameObj185 = SnakeHead.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj185;
			break;
		}
		case 208:
		{
			CakeNPCMini pigGameObj186 = CakeNPCMini.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj186;
			break;
		}
		case 209:
		{
			FloorTilesCheese pigGameObj187 = FloorTilesCheese.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj187;
			break;
		}
		case 830:
		{
			CentiHead pigGameObj188 = CentiHead.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj188;
			break;
		}
		case 831:
		{
			CentiNeck pigGameObj189 = CentiNeck.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj189;
			break;
		}
		case 832:
		{
			CentiSegment pigGameObj190 = CentiSegment.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj190;
			break;
		}
		case 833:
		{
			CentiTail pigGameObj191 = CentiTail.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj191;
			break;
		}
		case 834:
		{
			CatScorpHead pigGameObj192 = CatScorpHead.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj192;
			break;
		}
		case 835:
		{
			CatScorpBody pigGameObj193 = CatScorpBody.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj193;
			break;
		}
		case 836:
		{
			ButtonPromptAlways pigGameObj194 = ButtonPromptAlways.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj194;
			break;
		}
		case 842:
		{
			NachoHead pigGameObj195 = NachoHead.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj195;
			break;
		}
		case 850:
		{
			PigBossHead pigGameObj196 = PigBossHead.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj196;
			break;
		}
		case 851:
		{
			PigBossBody pigGameObj197 = PigBossBody.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj197;
			break;
		}
		case 855:
		{
			YetiBossUnder pigGameObj198 = YetiBossUnder.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj198;
			break;
		}
		case 856:
		{
			WallCollisionBlockAttach pigGameObj199 = WallCollisionBlockAttach.LaunchObj(scanner, verbose);
			// Attached collision blocks are kept out of the extents, the same as plain collision
			// blocks.
			mayExpandExtents = false;
			pigGameObj = pigGameObj199;
			break;
		}
		case 858:
		{
			RoosterBossHead pigGameObj200 = RoosterBossHead.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj200;
			break;
		}
		case 859:
		{
			RoosterBossBody pigGameObj201 = RoosterBossBody.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj201;
			break;
		}
		case 860:
		{
			RoosterBossTail pigGameObj202 = RoosterBossTail.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj202;
			break;
		}
		case 862:
		{
			YetiArm pigGameObj203 = YetiArm.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj203;
			break;
		}
		case 863:
		{
			YetiDean pigGameObj204 = YetiDean.LaunchObj(scanner, verbose);
			pigGameObj = pigGameObj204;
			break;
		}
		default:
		{
			// Level data is not a placed object. It is read into the existing loadDataObj, which
			// is then registered, and it never moves the extents.
			mayExpandExtents = false;
			// Unknown class numbers also reach this branch, so their text is read as level data.
			LevelObj.loadDataObj.LoadLevelData(scanner, verbose);
			pigGameObj = LevelObj.loadDataObj;
			break;
		}
		}
		// A null result means either a player start was handled, or a loader returned null. The
		// null case is only logged, and then only under superverbose logging.
		if (pigGameObj != null)
		{
			if (MidGame.superverboseLog)
			{
				Debug.Log(string.Concat(new object[]
				{
					"LevelObj::LoadClassType, newClass ",
					newClass,
					" object loaded "
				}));
			}
			// FinishObjAdd runs before the extents check. That check then tests Deleted and
			// currentLevel, which FinishObjAdd or the loader may already have changed.
			this.FinishObjAdd(pigGameObj, newClass);
			// Extents grow only from objects that are still alive and belong to this level.
			// Objects that deleted themselves during load, or that were placed into another level,
			// are left out. The second null test repeats the outer check.
			if (mayExpandExtents && pigGameObj != null && !pigGameObj.Deleted() && pigGameObj.currentLevel == this)
			{
				this.ExpandExtents(pigGameObj.pos.x, pigGameObj.pos.y);
				return;
			}
		}
		else
		{
			if (MidGame.superverboseLog)
			{
				Debug.Log(string.Concat(new object[]
				{
					"LevelObj::LoadClassType, newClass ",
					newClass,
					" OBJECT FAILED------------- "
				}));
			}
		}
	}
}
