/*
 * Turns one saved level record into live game objects. The caller passes the record's numeric
 * class id and a StringReader, and each type's LaunchObj reads that type's own fields from the
 * reader. Most ids map to a single type. A few editor markers (player starts, level and world
 * nodes, cake guards) are read, copied into runtime objects and then deleted. Some wall and floor
 * types also place random decorations, paced by counters stored on the decoration classes. Each
 * object produced goes through FinishObjAdd, and most then widen the level's extents to cover
 * their position.
 */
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
	/// Builds the object for one record. newClass selects the type, scanner goes to that type's
	/// LaunchObj, and verbose is passed through unchanged. The shared tail after the switch
	/// registers the result with this level, so each case only has to produce the object and set
	/// the flag below.
	/// </summary>
	public void LoadClassType(int newClass, EditObj loadTempObj, StringReader scanner, bool verbose = true)
	{
		// Holds the object each case produces. A case that leaves it null skips FinishObjAdd and
		// is logged as a failed load when super-verbose logging is on. The player start case
		// always leaves it null.
		PigGameObj pigGameObj = null;
		// Cleared by cases whose objects must not widen the level extents: the game mode, the
		// outside-level block, both collision block kinds, and any id that falls to the level data
		// object.
		bool mayExpandExtents = true;
		// Super-verbose logging traces each class id here, and again after the object is built or
		// fails.
		if (MidGame.superverboseLog)
		{
			Debug.Log("LevelObj::LoadClassType, newClass " + newClass);
		}
		// The ids are not contiguous. 189, 191, 210 to 829 and the other gaps between the listed
		// values all reach the default branch.
		switch (newClass)
		{
		case 1:
		{
			// A plain metal wall may gain a light, or, if it gets none, a periodic space
			// decoration at its position.
			WallMetal wallMetal = WallMetal.LaunchObj(scanner, verbose);
			pigGameObj = wallMetal;
			// A null wall makes the integer division below throw DivideByZeroException. Loading
			// stops here instead of carrying a null into the animation checks.
			if (wallMetal == null)
			{
				int divisor = 0;
				divisor = 1 / divisor;
			}
			bool lightPlaced = false;
			// Animation indices 0 and 6 can receive both kinds of light. Each
			// Next(makeLightChance) == 0 roll succeeds about once in makeLightChance tries. The
			// two rolls are independent, so one wall can get both lights.
			if (wallMetal.currentAnimation.AnimIndex() == 0 || wallMetal.currentAnimation.AnimIndex() == 6)
			{
				if (CalnoLioBase.Rand.Next(DecorationPulseLight.makeLightChance) == 0)
				{
					DecorationPulseLight.LaunchObj(wallMetal.pos);
					lightPlaced = true;
				}
				if (CalnoLioBase.Rand.Next(DecorationTravelLight.makeLightChance) == 0)
				{
					// Unlike the pulse light, the travel light is also handed the wall itself.
					DecorationTravelLight.LaunchObj(wallMetal.pos, wallMetal);
					lightPlaced = true;
				}
			}
			// Indices 10 and 5 roll only for a pulse light. A wall with any other index never gets
			// a light.
			if (wallMetal.currentAnimation.AnimIndex() == 10 || wallMetal.currentAnimation.AnimIndex() == 5)
			{
				if (CalnoLioBase.Rand.Next(DecorationPulseLight.makeLightChance) == 0)
				{
					DecorationPulseLight.LaunchObj(wallMetal.pos);
					lightPlaced = true;
				}
			}
			// The decoration counter advances only for walls that got no light. makeDecorCount is
			// read and written through the class, so its count carries over from earlier records
			// and from the other cases that share it. With a makeDecorChance of 4, the fourth,
			// eighth and every further fourth eligible record places a tile, and the count resets
			// to 0.
			if (!lightPlaced)
			{
				DecorationTileSpace.makeDecorCount++;
				if (DecorationTileSpace.makeDecorCount >= DecorationTileSpace.makeDecorChance)
				{
					DecorationTileSpace.makeDecorCount = 0;
					// ANIMS_RANDOM_SPACE1 selects the space variant. The sushi boat, pool table
					// and library cases pass their own variant to the same call.
					DecorationTileSpace.LaunchObj(wallMetal.pos, DecorationTileSpace.ANIMS_RANDOM_SPACE1, true);
				}
			}
			break;
		}
		case 2:
		{
			// Most cases are a single LaunchObj call whose result goes straight to the shared tail
			// below.
			pigGameObj = WallSpaceSpikes.LaunchObj(scanner, verbose);
			break;
		}
		case 3:
		{
			pigGameObj = WallScreenBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 4:
		{
			pigGameObj = WallRubberBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 5:
		{
			pigGameObj = WallSpaceBreakBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 6:
		{
			pigGameObj = WallSyrupBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 7:
		{
			pigGameObj = WallDoorBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 8:
		{
			pigGameObj = WallBallStopBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 9:
		{
			pigGameObj = WallConveyor.LaunchObj(scanner, verbose);
			break;
		}
		case 10:
		{
			// A player start marker does not become a level object. Its position and angle are
			// copied onto the preloaded player for its playerType, and then the marker is
			// completed.
			EditorPlayerStart editorPlayerStart = EditorPlayerStart.LaunchObj(scanner, verbose);
			// playerType must be a valid index into both loadPlayerList and playerStarts, since it
			// is used unchecked.
			int playerType = editorPlayerStart.playerType;
			Player player = LevelObj.loadPlayerList[playerType];
			// Marks that this player type has a start in this level.
			this.playerStarts[playerType] = true;
			player.Pos(editorPlayerStart.pos);
			player.angle = editorPlayerStart.angle;
			// CompleteSpawn runs only after the position and angle have been read from the marker.
			editorPlayerStart.CompleteSpawn();
			// The extents are widened here directly, because pigGameObj stays null and the shared
			// tail skips this record.
			this.ExpandExtents(player.pos.x, player.pos.y);
			break;
		}
		case 11:
		{
			pigGameObj = BallSpawner.LaunchObj(scanner, verbose);
			break;
		}
		case 12:
		{
			// The game mode object is registered but never widens the extents.
			mayExpandExtents = false;
			GameModeEditor gameModeEditor = GameModeEditor.LaunchObj(scanner, verbose);
			// The level takes its game mode from the editor object before FinishObjAdd sees that
			// object.
			this.GetNewGameMode(gameModeEditor);
			pigGameObj = gameModeEditor;
			break;
		}
		case 13:
		{
			// The editor node only carries settings. A MapTouchLevelNode is built at its position
			// with angle 0, the closed animation, and the node's clam index and type. The editor
			// node is deleted once everything has been copied.
			LevelNodeEditor levelNodeEditor = LevelNodeEditor.LaunchObj(scanner, verbose);
			MapTouchLevelNode mapTouchLevelNode = MapTouchLevelNode.LaunchObj(levelNodeEditor.pos, 0f, MapTouchLevelNode.ANIMS_CLOSED, levelNodeEditor.clamIndex, levelNodeEditor.clamType);
			pigGameObj = mapTouchLevelNode;
			mapTouchLevelNode.talkingIndex = levelNodeEditor.talkIndex;
			// The five level slots are connected in slot order 1 to 5.
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName1, levelNodeEditor.levelTitle1);
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName2, levelNodeEditor.levelTitle2);
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName3, levelNodeEditor.levelTitle3);
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName4, levelNodeEditor.levelTitle4);
			mapTouchLevelNode.ConnectLevelNode(levelNodeEditor.levelFileName5, levelNodeEditor.levelTitle5);
			mapTouchLevelNode.playLevelsInOrder = levelNodeEditor.playLevelsInOrder;
			mapTouchLevelNode.difficultyRank = levelNodeEditor.difficultyRank;
			// Deleted(true) comes after all fields have been read. The new map node, not the
			// editor node, is what gets registered below.
			levelNodeEditor.Deleted(true);
			break;
		}
		case 14:
		{
			pigGameObj = WallCake.LaunchObj(scanner, verbose);
			break;
		}
		case 15:
		{
			pigGameObj = WallMetalSmall.LaunchObj(scanner, verbose);
			break;
		}
		case 16:
		{
			pigGameObj = WallTubeStation.LaunchObj(scanner, verbose);
			break;
		}
		case 17:
		{
			pigGameObj = WallPigStopBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 18:
		{
			pigGameObj = WallFogBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 19:
		{
			pigGameObj = CheckpointInLevel.LaunchObj(scanner, verbose);
			break;
		}
		case 20:
		{
			pigGameObj = FloorTilesCake.LaunchObj(scanner, verbose);
			break;
		}
		case 21:
		{
			pigGameObj = FloorTilesTubeStation.LaunchObj(scanner, verbose);
			break;
		}
		case 22:
		{
			pigGameObj = FloorTilesTennis.LaunchObj(scanner, verbose);
			break;
		}
		case 23:
		{
			pigGameObj = WallBigDoorCake.LaunchObj(scanner, verbose);
			break;
		}
		case 24:
		{
			WorldNodeEditor worldNodeEditor = WorldNodeEditor.LaunchObj(scanner, verbose);
			// The facing is +1 when scale.x is positive and −1 otherwise, including a scale of 0.
			MapTouchWorldNode mapTouchWorldNode = MapTouchWorldNode.LaunchObj(worldNodeEditor.pos, 0f, 0, (worldNodeEditor.scale.x > 0f) ? 1f : -1f);
			pigGameObj = mapTouchWorldNode;
			// Only the first level slot is connected, together with the name tag, pearl, connect
			// id, boss icon and next world settings.
			mapTouchWorldNode.ConnectLevelNode(worldNodeEditor.levelFileName1, worldNodeEditor.nameTag, worldNodeEditor.pearlsRequired, worldNodeEditor.connectId1, worldNodeEditor.bossIconRequired, worldNodeEditor.nextWorldType);
			worldNodeEditor.Deleted(true);
			break;
		}
		case 25:
		{
			pigGameObj = FloorTilesShadows.LaunchObj(scanner, verbose);
			break;
		}
		case 26:
		{
			EditorCakeGuardStanding editorCakeGuardStanding = EditorCakeGuardStanding.LaunchObj(scanner, verbose);
			// This follows the same pattern as the level node. A runtime CakeGuardStanding is
			// built from the marker's talk, pearl, unlock and souvenir fields, and its facing
			// comes from the sign of scale.x as in the world node case. The marker is then
			// deleted.
			pigGameObj = CakeGuardStanding.LaunchObj(editorCakeGuardStanding.pos, editorCakeGuardStanding.talkIndex, editorCakeGuardStanding.talkGroup, editorCakeGuardStanding.pearlsRequired, (editorCakeGuardStanding.scale.x > 0f) ? 1f : -1f, editorCakeGuardStanding.unlockObjLink, editorCakeGuardStanding.souvenirOverride);
			editorCakeGuardStanding.Deleted(true);
			break;
		}
		case 27:
		{
			pigGameObj = DecorationTileCake.LaunchObj(scanner, verbose);
			break;
		}
		case 28:
		{
			pigGameObj = DecorationTileSpace.LaunchObj(scanner, verbose);
			break;
		}
		case 29:
		{
			pigGameObj = DecorationTileTubeStation.LaunchObj(scanner, verbose);
			break;
		}
		case 30:
		{
			pigGameObj = CakeKingLounging.LaunchObj(scanner, verbose);
			break;
		}
		case 31:
		{
			WallOutsideLevelBlock wallOutsideLevelBlock = WallOutsideLevelBlock.LaunchObj(scanner, verbose);
			// Blocks outside the level must not enlarge the level extents.
			mayExpandExtents = false;
			pigGameObj = wallOutsideLevelBlock;
			break;
		}
		case 32:
		{
			pigGameObj = AshleyFloating.LaunchObj(scanner, verbose);
			break;
		}
		case 33:
		{
			pigGameObj = WorldNodeWarp.LaunchObj(scanner, verbose);
			break;
		}
		case 34:
		{
			pigGameObj = PowerupSpawner.LaunchObj(scanner, verbose);
			break;
		}
		case 35:
		{
			pigGameObj = PillBugMegaWheel.LaunchObj(scanner, verbose);
			break;
		}
		case 36:
		{
			pigGameObj = WallTutorialMessage.LaunchObj(scanner, verbose);
			break;
		}
		case 37:
		{
			pigGameObj = PillBugDriller.LaunchObj(scanner, verbose);
			break;
		}
		case 38:
		{
			pigGameObj = WallSushi.LaunchObj(scanner, verbose);
			break;
		}
		case 39:
		{
			WallSushiBoat wallSushiBoat = WallSushiBoat.LaunchObj(scanner, verbose);
			pigGameObj = wallSushiBoat;
			// Sushi boats share the space decoration counter with metal walls and place the sushi
			// variant. Unlike metal walls, they always advance the counter.
			DecorationTileSpace.makeDecorCount++;
			if (DecorationTileSpace.makeDecorCount >= DecorationTileSpace.makeDecorChance)
			{
				DecorationTileSpace.makeDecorCount = 0;
				DecorationTileSpace.LaunchObj(wallSushiBoat.pos, DecorationTileSpace.ANIMS_RANDOM_SUSHI1, true);
			}
			break;
		}
		case 40:
		{
			pigGameObj = DecorationTileSushiBoat.LaunchObj(scanner, verbose);
			break;
		}
		case 41:
		{
			pigGameObj = FloorTilesSushi.LaunchObj(scanner, verbose);
			break;
		}
		case 42:
		{
			pigGameObj = WallSushiGrass.LaunchObj(scanner, verbose);
			break;
		}
		case 43:
		{
			pigGameObj = BallSpitter.LaunchObj(scanner, verbose);
			break;
		}
		case 44:
		{
			pigGameObj = EightBallSpitter.LaunchObj(scanner, verbose);
			break;
		}
		case 45:
		{
			pigGameObj = EightBallHole.LaunchObj(scanner, verbose);
			break;
		}
		case 46:
		{
			pigGameObj = SandwichPartSpitter.LaunchObj(scanner, verbose);
			break;
		}
		case 47:
		{
			pigGameObj = SandwichPlate.LaunchObj(scanner, verbose);
			break;
		}
		case 48:
		{
			pigGameObj = BirdEggSpitter.LaunchObj(scanner, verbose);
			break;
		}
		case 49:
		{
			pigGameObj = BirdNest.LaunchObj(scanner, verbose);
			break;
		}
		case 50:
		{
			pigGameObj = WallLuckyCatBreak.LaunchObj(scanner, verbose);
			break;
		}
		case 51:
		{
			pigGameObj = DecorationSushiLight.LaunchObj(scanner, verbose);
			break;
		}
		case 52:
		{
			WallPoolTable wallPoolTable = WallPoolTable.LaunchObj(scanner, verbose);
			pigGameObj = wallPoolTable;
			// Pool table walls advance the same shared counter and place the pool variant when it
			// fires.
			DecorationTileSpace.makeDecorCount++;
			if (DecorationTileSpace.makeDecorCount >= DecorationTileSpace.makeDecorChance)
			{
				DecorationTileSpace.makeDecorCount = 0;
				DecorationTileSpace.LaunchObj(wallPoolTable.pos, DecorationTileSpace.ANIMS_RANDOM_POOL1, true);
			}
			break;
		}
		case 53:
		{
			FloorTilesPoolTable floorTilesPoolTable = FloorTilesPoolTable.LaunchObj(scanner, verbose);
			pigGameObj = floorTilesPoolTable;
			// Pool floor tiles keep their own counter on FloorTilesPoolTable, separate from the
			// space counter. When it fires, an extra pool floor tile is launched at the same
			// position. If Next(3) returns 0 to 2, as System.Random does, the tile's variant is 2,
			// 3 or 4. This extra tile is not passed to FinishObjAdd here.
			FloorTilesPoolTable.makeDecorCount++;
			if (FloorTilesPoolTable.makeDecorCount >= FloorTilesPoolTable.makeDecorChance)
			{
				FloorTilesPoolTable.makeDecorCount = 0;
				FloorTilesPoolTable.LaunchObj(floorTilesPoolTable.pos, 2 + CalnoLioBase.Rand.Next(3));
			}
			break;
		}
		case 54:
		{
			pigGameObj = DecorationBeer.LaunchObj(scanner, verbose);
			break;
		}
		case 55:
		{
			pigGameObj = DeanNPC.LaunchObj(scanner, verbose);
			break;
		}
		case 56:
		{
			pigGameObj = PillBugStandingOnly.LaunchObj(scanner, verbose);
			break;
		}
		case 57:
		{
			pigGameObj = WallButaneTorch.LaunchObj(scanner, verbose);
			break;
		}
		case 58:
		{
			pigGameObj = WallPolarityCatBreak.LaunchObj(scanner, verbose);
			break;
		}
		case 59:
		{
			pigGameObj = PillBugSushiChef.LaunchObj(scanner, verbose);
			break;
		}
		case 60:
		{
			pigGameObj = WallWasabiBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 61:
		{
			pigGameObj = WallPlayingCardBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 62:
		{
			pigGameObj = WallCueBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 63:
		{
			pigGameObj = TrashCanBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 64:
		{
			pigGameObj = WallSteinBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 65:
		{
			pigGameObj = PillBugDartThrower.LaunchObj(scanner, verbose);
			break;
		}
		case 66:
		{
			pigGameObj = DisguiseSpawner.LaunchObj(scanner, verbose);
			break;
		}
		case 67:
		{
			pigGameObj = WallDartBoard.LaunchObj(scanner, verbose);
			break;
		}
		case 68:
		{
			pigGameObj = WallUnlockTube.LaunchObj(scanner, verbose);
			break;
		}
		case 69:
		{
			pigGameObj = UnlockTubeDoor.LaunchObj(scanner, verbose);
			break;
		}
		case 70:
		{
			pigGameObj = FloorTilesUnlockTube.LaunchObj(scanner, verbose);
			break;
		}
		case 71:
		{
			pigGameObj = UnlockMoverGroup.LaunchObj(scanner, verbose);
			break;
		}
		case 72:
		{
			pigGameObj = UnlockMoverDoor.LaunchObj(scanner, verbose);
			break;
		}
		case 73:
		{
			CheatBauble cheatBauble = CheatBauble.LaunchObj(scanner, verbose);
			// myCheatObj keeps the last cheat bauble loaded. A second one in the same level
			// replaces the reference to the first.
			myCheatObj = cheatBauble;
			pigGameObj = cheatBauble;
			break;
		}
		case 74:
		{
			pigGameObj = WallFan.LaunchObj(scanner, verbose);
			break;
		}
		case 75:
		{
			pigGameObj = WallKitchen.LaunchObj(scanner, verbose);
			break;
		}
		case 76:
		{
			pigGameObj = FloorTilesKitchen.LaunchObj(scanner, verbose);
			break;
		}
		case 77:
		{
			pigGameObj = WallFryingPan.LaunchObj(scanner, verbose);
			break;
		}
		case 78:
		{
			pigGameObj = WallJello.LaunchObj(scanner, verbose);
			break;
		}
		case 79:
		{
			pigGameObj = PillBugVacuum.LaunchObj(scanner, verbose);
			break;
		}
		case 80:
		{
			pigGameObj = DecorationBig.LaunchObj(scanner, verbose);
			break;
		}
		case 81:
		{
			pigGameObj = PillBugPieThrower.LaunchObj(scanner, verbose);
			break;
		}
		case 82:
		{
			pigGameObj = PillBugOnFoot.LaunchObj(scanner, verbose);
			break;
		}
		case 83:
		{
			pigGameObj = OctopusBoss.LaunchObj(scanner, verbose);
			break;
		}
		case 84:
		{
			pigGameObj = OctopusBossArm.LaunchObj(scanner, verbose);
			break;
		}
		case 85:
		{
			pigGameObj = WallDoubleDoorBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 86:
		{
			pigGameObj = BarfFountainBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 87:
		{
			pigGameObj = ShrimpNPC.LaunchObj(scanner, verbose);
			break;
		}
		case 88:
		{
			pigGameObj = WorldBillboard.LaunchObj(scanner, verbose);
			break;
		}
		case 89:
		{
			pigGameObj = WallSpaceBigBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 90:
		{
			pigGameObj = WallSpeedStop.LaunchObj(scanner, verbose);
			break;
		}
		case 91:
		{
			pigGameObj = MobPinataObj.LaunchObj(scanner, verbose);
			break;
		}
		case 92:
		{
			pigGameObj = TempuraShrimp.LaunchObj(scanner, verbose);
			break;
		}
		case 93:
		{
			pigGameObj = WallOilPuddle.LaunchObj(scanner, verbose);
			break;
		}
		case 94:
		{
			pigGameObj = PillBugBallerina.LaunchObj(scanner, verbose);
			break;
		}
		case 95:
		{
			pigGameObj = SrirachaBottle.LaunchObj(scanner, verbose);
			break;
		}
		case 96:
		{
			pigGameObj = WallBarfGoblin.LaunchObj(scanner, verbose);
			break;
		}
		case 97:
		{
			pigGameObj = CakeQuestNPC.LaunchObj(scanner, verbose);
			break;
		}
		case 98:
		{
			pigGameObj = CakeQuestObjSpawner.LaunchObj(scanner, verbose);
			break;
		}
		case 99:
		{
			pigGameObj = PillBugCoffee.LaunchObj(scanner, verbose);
			break;
		}
		case 100:
		{
			pigGameObj = IceCubeObj.LaunchObj(scanner, verbose);
			break;
		}
		case 101:
		{
			pigGameObj = WallAsteroidTrigger.LaunchObj(scanner, verbose);
			break;
		}
		case 102:
		{
			pigGameObj = GravityWell.LaunchObj(scanner, verbose);
			break;
		}
		case 103:
		{
			pigGameObj = BeerTap.LaunchObj(scanner, verbose);
			break;
		}
		case 104:
		{
			pigGameObj = PillBugBully.LaunchObj(scanner, verbose);
			break;
		}
		case 105:
		{
			pigGameObj = WallBowlingPin.LaunchObj(scanner, verbose);
			break;
		}
		case 106:
		{
			pigGameObj = TiePearlBall.LaunchObj(scanner, verbose);
			break;
		}
		case 107:
		{
			pigGameObj = TiePearlGoal.LaunchObj(scanner, verbose);
			break;
		}
		case 108:
		{
			pigGameObj = LederhosenBoss.LaunchObj(scanner, verbose);
			break;
		}
		case 109:
		{
			pigGameObj = LederhosenBeerTap.LaunchObj(scanner, verbose);
			break;
		}
		case 110:
		{
			pigGameObj = PillBugCigar.LaunchObj(scanner, verbose);
			break;
		}
		case 111:
		{
			pigGameObj = PillBugJones.LaunchObj(scanner, verbose);
			break;
		}
		case 112:
		{
			pigGameObj = WallStrawBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 113:
		{
			pigGameObj = WallStrawSubBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 114:
		{
			pigGameObj = FloorTilesBarf.LaunchObj(scanner, verbose);
			break;
		}
		case 115:
		{
			TrashBall trashBall = TrashBall.LaunchObj(scanner, verbose);
			pigGameObj = trashBall;
			// Every trash ball gets a pool floor tile at its position, with a variant of 2 plus
			// Next(3). No counter is involved.
			FloorTilesPoolTable.LaunchObj(trashBall.pos, 2 + CalnoLioBase.Rand.Next(3));
			break;
		}
		case 116:
		{
			pigGameObj = WallFruitBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 117:
		{
			pigGameObj = PillBugGlutton.LaunchObj(scanner, verbose);
			break;
		}
		case 118:
		{
			pigGameObj = MobGourmetGoblin.LaunchObj(scanner, verbose);
			break;
		}
		case 119:
		{
			pigGameObj = WallBreakHayBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 120:
		{
			pigGameObj = WallBarn.LaunchObj(scanner, verbose);
			break;
		}
		case 121:
		{
			pigGameObj = FloorTilesFarmGrass.LaunchObj(scanner, verbose);
			break;
		}
		case 122:
		{
			pigGameObj = FloorTilesFarm.LaunchObj(scanner, verbose);
			break;
		}
		case 123:
		{
			pigGameObj = WallSpikeConverter.LaunchObj(scanner, verbose);
			break;
		}
		case 124:
		{
			pigGameObj = WallWheat.LaunchObj(scanner, verbose);
			break;
		}
		case 125:
		{
			pigGameObj = WheatCutter.LaunchObj(scanner, verbose);
			break;
		}
		case 126:
		{
			pigGameObj = WallBrambles.LaunchObj(scanner, verbose);
			break;
		}
		case 127:
		{
			pigGameObj = WallAsteroidCrosshairs.LaunchObj(scanner, verbose);
			break;
		}
		case 128:
		{
			pigGameObj = FloorGopherHole.LaunchObj(scanner, verbose);
			break;
		}
		case 129:
		{
			pigGameObj = MobGopherObj.LaunchObj(scanner, verbose);
			break;
		}
		case 130:
		{
			pigGameObj = WallGhostBlock.LaunchObj(scanner, verbose);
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
				// The leaves are handed the squash block they sit on.
				DecorationSquashLeaves.LaunchObj(wallSquashBlock.pos, wallSquashBlock);
			}
			break;
		}
		case 132:
		{
			pigGameObj = WallSquashSource.LaunchObj(scanner, verbose);
			break;
		}
		case 133:
		{
			pigGameObj = DecorationSquashLeaves.LaunchObj(scanner, verbose);
			break;
		}
		case 134:
		{
			pigGameObj = FloorTilesBarn.LaunchObj(scanner, verbose);
			break;
		}
		case 135:
		{
			pigGameObj = WallFenceBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 136:
		{
			pigGameObj = ChargingBull.LaunchObj(scanner, verbose);
			break;
		}
		case 137:
		{
			pigGameObj = MobSpaceGoat.LaunchObj(scanner, verbose);
			break;
		}
		case 138:
		{
			pigGameObj = ChargingBullNest.LaunchObj(scanner, verbose);
			break;
		}
		case 139:
		{
			pigGameObj = PillBugTractor.LaunchObj(scanner, verbose);
			break;
		}
		case 140:
		{
			pigGameObj = WallTurnBlocks.LaunchObj(scanner, verbose);
			break;
		}
		case 141:
		{
			pigGameObj = WallBallTree.LaunchObj(scanner, verbose);
			break;
		}
		case 142:
		{
			pigGameObj = BalloonBall.LaunchObj(scanner, verbose);
			break;
		}
		case 143:
		{
			pigGameObj = PillBugGhost.LaunchObj(scanner, verbose);
			break;
		}
		case 144:
		{
			pigGameObj = TrashSpitter.LaunchObj(scanner, verbose);
			break;
		}
		case 145:
		{
			pigGameObj = WallKitchenTile.LaunchObj(scanner, verbose);
			break;
		}
		case 146:
		{
			pigGameObj = WallOneWaySpike.LaunchObj(scanner, verbose);
			break;
		}
		case 147:
		{
			pigGameObj = WallToiletObj.LaunchObj(scanner, verbose);
			break;
		}
		case 148:
		{
			pigGameObj = WallBallFlinger.LaunchObj(scanner, verbose);
			break;
		}
		case 149:
		{
			pigGameObj = WallRaceway.LaunchObj(scanner, verbose);
			break;
		}
		case 150:
		{
			pigGameObj = FloorTilesRaceway.LaunchObj(scanner, verbose);
			break;
		}
		case 151:
		{
			pigGameObj = InterLevelWarp.LaunchObj(scanner, verbose);
			break;
		}
		case 152:
		{
			pigGameObj = WallSuctionMagnifier.LaunchObj(scanner, verbose);
			break;
		}
		case 153:
		{
			pigGameObj = WallButtonPrompts.LaunchObj(scanner, verbose);
			break;
		}
		case 154:
		{
			pigGameObj = WallInfoSign.LaunchObj(scanner, verbose);
			break;
		}
		case 155:
		{
			pigGameObj = CeilingMetal.LaunchObj(scanner, verbose);
			break;
		}
		case 156:
		{
			pigGameObj = PillBugTennis.LaunchObj(scanner, verbose);
			break;
		}
		case 157:
		{
			pigGameObj = WallBleacher.LaunchObj(scanner, verbose);
			break;
		}
		case 158:
		{
			pigGameObj = ShowerFountainBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 159:
		{
			pigGameObj = CentiBoss.LaunchObj(scanner, verbose);
			break;
		}
		case 160:
		{
			pigGameObj = CentiWorm.LaunchObj(scanner, verbose);
			break;
		}
		case 161:
		{
			pigGameObj = PillBugPCGhost.LaunchObj(scanner, verbose);
			break;
		}
		case 162:
		{
			pigGameObj = CatScorpBoss.LaunchObj(scanner, verbose);
			break;
		}
		case 163:
		{
			pigGameObj = WallBubbleBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 164:
		{
			pigGameObj = WallWaterGeyser.LaunchObj(scanner, verbose);
			break;
		}
		case 165:
		{
			pigGameObj = WallPathNode.LaunchObj(scanner, verbose);
			break;
		}
		case 166:
		{
			pigGameObj = SushiPlate.LaunchObj(scanner, verbose);
			break;
		}
		case 167:
		{
			pigGameObj = SushiPlateSpitter.LaunchObj(scanner, verbose);
			break;
		}
		case 168:
		{
			pigGameObj = PillBugDemonMask.LaunchObj(scanner, verbose);
			break;
		}
		case 169:
		{
			pigGameObj = PillBugSushiPrepper.LaunchObj(scanner, verbose);
			break;
		}
		case 170:
		{
			pigGameObj = WallSushiGrassCorner.LaunchObj(scanner, verbose);
			break;
		}
		case 171:
		{
			pigGameObj = FloorColorChange.LaunchObj(scanner, verbose);
			break;
		}
		case 172:
		{
			pigGameObj = WallColorDoor.LaunchObj(scanner, verbose);
			break;
		}
		case 173:
		{
			pigGameObj = ElectricEel.LaunchObj(scanner, verbose);
			break;
		}
		case 174:
		{
			pigGameObj = PillBugDiner.LaunchObj(scanner, verbose);
			break;
		}
		case 175:
		{
			pigGameObj = WallPearlMine.LaunchObj(scanner, verbose);
			break;
		}
		case 176:
		{
			pigGameObj = WallBilgeYard.LaunchObj(scanner, verbose);
			break;
		}
		case 177:
		{
			pigGameObj = FloorTilesPearl.LaunchObj(scanner, verbose);
			break;
		}
		case 178:
		{
			pigGameObj = FloorTilesBilge.LaunchObj(scanner, verbose);
			break;
		}
		case 179:
		{
			pigGameObj = WallBilgeTrash.LaunchObj(scanner, verbose);
			break;
		}
		case 180:
		{
			pigGameObj = WallTimedRaceNode.LaunchObj(scanner, verbose);
			break;
		}
		case 181:
		{
			pigGameObj = BoardPuzzleEditor.LaunchObj(scanner, verbose);
			break;
		}
		case 182:
		{
			pigGameObj = BoardPuzzlePieceSpawner.LaunchObj(scanner, verbose);
			break;
		}
		case 183:
		{
			pigGameObj = WallPillBugPin.LaunchObj(scanner, verbose);
			break;
		}
		case 184:
		{
			pigGameObj = NachoBoss.LaunchObj(scanner, verbose);
			break;
		}
		case 185:
		{
			pigGameObj = FloorTilesBowling.LaunchObj(scanner, verbose);
			break;
		}
		case 186:
		{
			pigGameObj = WallBarTop.LaunchObj(scanner, verbose);
			break;
		}
		case 187:
		{
			pigGameObj = WallConveyorTurn.LaunchObj(scanner, verbose);
			break;
		}
		case 188:
		{
			pigGameObj = PigBossManager.LaunchObj(scanner, verbose);
			break;
		}
		case 190:
		{
			pigGameObj = WallPaddle.LaunchObj(scanner, verbose);
			break;
		}
		case 192:
		{
			pigGameObj = WallZapGate.LaunchObj(scanner, verbose);
			break;
		}
		case 193:
		{
			pigGameObj = PigBossFoodSpitter.LaunchObj(scanner, verbose);
			break;
		}
		case 194:
		{
			pigGameObj = NPCPowerupRespawner.LaunchObj(scanner, verbose);
			break;
		}
		case 195:
		{
			pigGameObj = WallHiddenNote.LaunchObj(scanner, verbose);
			break;
		}
		case 196:
		{
			pigGameObj = CoinSpawner.LaunchObj(scanner, verbose);
			break;
		}
		case 197:
		{
			pigGameObj = WallJukeBox.LaunchObj(scanner, verbose);
			break;
		}
		case 198:
		{
			pigGameObj = PillBugDancer.LaunchObj(scanner, verbose);
			break;
		}
		case 199:
		{
			pigGameObj = Disposalligator.LaunchObj(scanner, verbose);
			break;
		}
		case 200:
		{
			pigGameObj = RoosterBossManager.LaunchObj(scanner, verbose);
			break;
		}
		case 201:
		{
			pigGameObj = YetiHand.LaunchObj(scanner, verbose);
			break;
		}
		case 202:
		{
			pigGameObj = YetiBoss.LaunchObj(scanner, verbose);
			break;
		}
		case 203:
		{
			pigGameObj = FloorTilesDynamicDraw.LaunchObj(scanner, verbose);
			break;
		}
		case 204:
		{
			WallCollisionBlock wallCollisionBlock = WallCollisionBlock.LaunchObj(scanner, verbose);
			// Collision blocks do not widen the extents. The attached collision blocks further
			// down behave the same way.
			mayExpandExtents = false;
			pigGameObj = wallCollisionBlock;
			break;
		}
		case 205:
		{
			WallLibrary wallLibrary = WallLibrary.LaunchObj(scanner, verbose);
			pigGameObj = wallLibrary;
			// Library walls share the space decoration counter. Their variant argument is
			// ANIMS_RANDOM_LIBRARY1, the first of the library decorations.
			DecorationTileSpace.makeDecorCount++;
			if (DecorationTileSpace.makeDecorCount >= DecorationTileSpace.makeDecorChance)
			{
				DecorationTileSpace.makeDecorCount = 0;
				DecorationTileSpace.LaunchObj(wallLibrary.pos, DecorationTileSpace.ANIMS_RANDOM_LIBRARY1, true);
			}
			break;
		}
		case 206:
		{
			pigGameObj = ParticleMakerBlock.LaunchObj(scanner, verbose);
			break;
		}
		case 207:
		{
			pigGameObj = SnakeHead.LaunchObj(scanner, verbose);
			break;
		}
		case 208:
		{
			pigGameObj = CakeNPCMini.LaunchObj(scanner, verbose);
			break;
		}
		case 209:
		{
			pigGameObj = FloorTilesCheese.LaunchObj(scanner, verbose);
			break;
		}
		// Ids from 830 upward load pieces such as heads, bodies, necks and tails that are saved as
		// their own records. They pass through the same shared tail as the ids below 830.
		case 830:
		{
			pigGameObj = CentiHead.LaunchObj(scanner, verbose);
			break;
		}
		case 831:
		{
			pigGameObj = CentiNeck.LaunchObj(scanner, verbose);
			break;
		}
		case 832:
		{
			pigGameObj = CentiSegment.LaunchObj(scanner, verbose);
			break;
		}
		case 833:
		{
			pigGameObj = CentiTail.LaunchObj(scanner, verbose);
			break;
		}
		case 834:
		{
			pigGameObj = CatScorpHead.LaunchObj(scanner, verbose);
			break;
		}
		case 835:
		{
			pigGameObj = CatScorpBody.LaunchObj(scanner, verbose);
			break;
		}
		case 836:
		{
			pigGameObj = ButtonPromptAlways.LaunchObj(scanner, verbose);
			break;
		}
		case 842:
		{
			pigGameObj = NachoHead.LaunchObj(scanner, verbose);
			break;
		}
		case 850:
		{
			pigGameObj = PigBossHead.LaunchObj(scanner, verbose);
			break;
		}
		case 851:
		{
			pigGameObj = PigBossBody.LaunchObj(scanner, verbose);
			break;
		}
		case 855:
		{
			pigGameObj = YetiBossUnder.LaunchObj(scanner, verbose);
			break;
		}
		case 856:
		{
			WallCollisionBlockAttach wallCollisionBlockAttach = WallCollisionBlockAttach.LaunchObj(scanner, verbose);
			// Attached collision blocks also leave the extents unchanged.
			mayExpandExtents = false;
			pigGameObj = wallCollisionBlockAttach;
			break;
		}
		case 858:
		{
			pigGameObj = RoosterBossHead.LaunchObj(scanner, verbose);
			break;
		}
		case 859:
		{
			pigGameObj = RoosterBossBody.LaunchObj(scanner, verbose);
			break;
		}
		case 860:
		{
			pigGameObj = RoosterBossTail.LaunchObj(scanner, verbose);
			break;
		}
		case 862:
		{
			pigGameObj = YetiArm.LaunchObj(scanner, verbose);
			break;
		}
		case 863:
		{
			pigGameObj = YetiDean.LaunchObj(scanner, verbose);
			break;
		}
		default:
		{
			// Any id not listed above is treated as level data. The shared loadDataObj reads the
			// record, and that same object is registered again for each such record, without
			// widening the extents.
			mayExpandExtents = false;
			LevelObj.loadDataObj.LoadLevelData(scanner, verbose);
			pigGameObj = LevelObj.loadDataObj;
			break;
		}
		}
		// Registers whatever the case produced.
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
			// FinishObjAdd runs before the extents check, so any effect it has on Deleted() or
			// currentLevel is already visible to that check.
			this.FinishObjAdd(pigGameObj, newClass);
			// The extents are widened only for objects that were neither deleted during launch or
			// registration nor handed to another level. Removed or moved objects therefore do not
			// stretch this level's bounds.
			if (mayExpandExtents && pigGameObj != null && !pigGameObj.Deleted() && pigGameObj.currentLevel == this)
			{
				this.ExpandExtents(pigGameObj.pos.x, pigGameObj.pos.y);
				return;
			}
		}
		else
		{
			// Null results from LaunchObj end here, and so does every player start. Without
			// super-verbose logging, nothing records the failure.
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
