/*
 * Holds game-wide state in static fields: the first constructed instance, the editor flag, sprite
 * and font data, level file names and folder, the 2D camera and debug drawers. It also holds
 * constant aliases for editor collision flags, class numbers, and animation and sound indices. The
 * constructor records the first instance and resets the shared camera. LoadContent then calls
 * StaticLoad on a long list of game-object, wall, floor, boss and menu classes in one fixed
 * sequence. LevelGameplayRunning is a hook that reports false unless a subclass overrides it.
 */
using UnityEngine;
using com.tG.Bout3;
using Pig;

// Handle global game resources and collections here
public class PigGameBase: CalnoLioBase
{
   /// <summary>
   /// This is null until some PigGameBase is constructed. After that it holds the first one built,
   /// and later instances never replace it.
   /// </summary>
   public static PigGameBase staticGame = null;
   
   public PigGameBase()
   {
      if (PigGameBase.staticGame == null)
      {
         PigGameBase.staticGame = this;
      }
      

      // Static field initializers have already run by this point, so camera2D is the object
      // created at its declaration when it is handed to PigGameObj.
      PigGameObj.camera2D = PigGameBase.camera2D;

      // Every construction resets the camera to the origin at zoom 1, even when staticGame already
      // points at an earlier instance. Building a second game therefore moves the shared camera
      // back.
      PigGameBase.camera2D.pos.set(0.0f, 0.0f);
      PigGameBase.camera2D.zoom = 1.0f;
   }
   
   
   public static bool editorActive = false;

   /// <summary>
   /// This class never assigns this field or the font fields below, so they stay null until
   /// something else sets them.
   /// </summary>
   public static solnoroSpriteCollectionData mainSpriteImage = null;
   
   public const int DEFAULT_FONT = 1;
   public const int EDITOR_FONT = 2;
   public const int TALK_FONT = 3;

   public static FontDrawer fontDrawer = null;
   
   public static tk2dFontData spriteFont = null;
   public static tk2dFontData titleFont = null;

   
   /// <summary>
   /// The extensions are stored without a leading dot.
   /// </summary>
   public static string levelFileExt = "lev";
   public static string altFileExt = "slv";
   public static string prdFileExt = "prd";
   public static string levelFolderName = "levels/";
   /// <summary>
   /// Static initializers run in textual order, so this copies "levels/" from the line above.
   /// Changing levelFolderName later does not change this path.
   /// </summary>
   public static string levelFolderPath = PigGameBase.levelFolderName;
   public static Camera2D camera2D = new Camera2D();
   
   /// <summary>
   /// Both debug drawers are created during static initialization, before any instance exists.
   /// </summary>
   public static DebugDraw debugDraw = new DebugDraw();
   public static DebugDrawUI debugDrawUI = new DebugDrawUI();

   // The sushi plate's names for collision flags, class numbers, chunk anims and sounds.
   public const int TYPE_WALL = EditObj.COLL_FLAG_SOLID;
   /// <summary>
   /// Each alias is a const equal to the EditObj constant it names, so either name works the same
   /// in comparisons and as a switch case label.
   /// </summary>
   public const int TYPE_PIG = EditObj.COLL_FLAG_PIG_HITS;
   public const int TYPE_OBJECT = EditObj.COLL_FLAG_BALL_HITS;
   public const int CLASSTYPE_CONVEYOR = EditObj.WALL_CONVEYOR_CLASS;
   public const int CLASSTYPE_CONVEYOR_TURN = EditObj.WALL_CONVEYOR_TURN_CLASS;
   public const int CLASSTYPE_SUSHI_PLATE = EditObj.SUSHI_PLATE_CLASS;
   // the chef's knives are what prepares the food on a plate
   public const int CLASSTYPE_FOOD = EditObj.SUSHI_KNIFE_CLASS;
   /// <summary>
   /// These equal other classes' values: the big-food anim is
   /// FxChunksGeneral.ANIMS_RICE_SUSHI_ROLL, the massive-food anim is
   /// FxChunksGeneral.ANIMS_BARF_CHUNKS, and the ammo-warning sound is
   /// MidGame.BUG_CHOP_FOOD_SOUND1.
   /// </summary>
   public const int ANIM_INDEX_ITEM_BIG_ITEM_FOOD_00000 = FxChunksGeneral.ANIMS_RICE_SUSHI_ROLL;
   public const int ANIM_INDEX_ITEM_BIG_MASSIVE_FOOD_00000 = FxChunksGeneral.ANIMS_BARF_CHUNKS;
   public const int SOUND_INDEX_FOOD_AMMO_WARN = MidGame.BUG_CHOP_FOOD_SOUND1;
   
   /// <summary>
   /// Both start at 1.0, and nothing in this class changes them.
   /// </summary>
   public static float gameWidthResolutionMod = 1.0f;
   public static float gameHeightResolutionMod = 1.0f;

   
   /// <summary>
   /// Unlike the statics above, this belongs to each instance and is null until assigned.
   /// </summary>
   public EditorButtonBase focusButtonFromMenus = null;

   public override void LoadContent()
   {
      // The calls run top to bottom on every LoadContent call. Nothing here guards against a
      // repeat, so calling LoadContent twice runs every StaticLoad in the list twice.
      GameModeStarChase.StaticLoad();
      TriggerCamFollow.StaticLoad();

      GameModeCirclePower.StaticLoad();
      GameModeCircleDamage.StaticLoad();

      CheatBauble.StaticLoad();
      DecorationCrystal.StaticLoad();
      DecorationPulseLight.StaticLoad();
      DecorationTravelLight.StaticLoad();
      DecorationSushiLight.StaticLoad();
      
      
      BallObj.StaticLoad();
      TennisBall.StaticLoad();

      BarfBlob.StaticLoad();
      
      SpikeBall.StaticLoad();
      SpikeBallYummy.StaticLoad();
      
      SpikeBallBig.StaticLoad();
      
      BallSpawner.StaticLoad();

      WallMetal.StaticLoad();
      WallTubeStation.StaticLoad();
      WallUnlockTube.StaticLoad();
      
      UnlockDoorThrust.StaticLoad();
      
      WallCake.StaticLoad();
      WallMetalSmall.StaticLoad();

      WallSpaceBreakBlock.StaticLoad();
      WallDartBoard.StaticLoad();
      WallSyrupBlock.StaticLoad();

      WallDoorBlock.StaticLoad();
      WallColorDoor.StaticLoad();
      
      WallBigDoorCake.StaticLoad();
      
      WallScreenBlock.StaticLoad();
      
      WallRubberBlock.StaticLoad();
      
      WallBallStopBlock.StaticLoad();
      WallPigStopBlock.StaticLoad();
      
      WallBleacher.StaticLoad();
      WallSpaceSpikes.StaticLoad();
      WallToiletObj.StaticLoad();


      
      WallFogBlock.StaticLoad();

      CheckpointInLevel.StaticLoad();
      
      FloorTilesCake.StaticLoad();
      FloorTilesDynamicDraw.StaticLoad();
      FloorTilesTubeStation.StaticLoad();
      FloorTilesUnlockTube.StaticLoad();
      FloorTilesTennis.StaticLoad();
      FloorTilesShadows.StaticLoad();

      DecorationTileTubeStation.StaticLoad();
      DecorationTileCake.StaticLoad();
      DecorationBig.StaticLoad();
      DecorationTileSpace.StaticLoad();
      
      SandwichPartSpitter.StaticLoad();

      PigBossFoodSpitter.StaticLoad();
      SandwichPlate.StaticLoad();

      WallTurnStile.StaticLoad();
      WallConveyor.StaticLoad();
      WallConveyorTurn.StaticLoad();

      WallHiddenNote.StaticLoad();
      WallAsteroidTrigger.StaticLoad();
      WallTurnBlocks.StaticLoad();
      WallPaddle.StaticLoad();
      WallAsteroidCrosshairs.StaticLoad();

      WallOilPuddle.StaticLoad();

      WallSushi.StaticLoad();

      BallSpitter.StaticLoad();
      BirdEggSpitter.StaticLoad();
      TrashSpitter.StaticLoad();
      BirdNest.StaticLoad();
      ChargingBullNest.StaticLoad();
      EightBallSpitter.StaticLoad();
      EightBallHole.StaticLoad();
      
      ElectricityNode.StaticLoad();

      RaceTeamNode.StaticLoad();
      RaceLinkNode.StaticLoad();

      Explosion.StaticLoad();
      ExplosionBig.StaticLoad();

      GameModeAsteroid.StaticLoad();
      GameModeAsteroidPlus.StaticLoad();
      
      GameModeIceCream.StaticLoad();

      PathNode.StaticLoad();

      // StaticLoad is called on the class itself, so no instance of any of these types has to
      // exist at this point.
      GameModeEditor.StaticLoad();

      LevelNodeEditor.StaticLoad();

      WorldNodeEditor.StaticLoad();
      
      EditorCakeGuardStanding.StaticLoad();
      CakeKingLounging.StaticLoad();

      WallOutsideLevelBlock.StaticLoad();
      WallCollisionBlock.StaticLoad();

      AshleyFloating.StaticLoad();

      WorldNodeWarp.StaticLoad();
      InterLevelWarp.StaticLoad();

      PowerupSpawner.StaticLoad();
      PowerupBase.StaticLoad();

      WallBananaSplat.StaticLoad();

      PillBugMegaWheel.StaticLoad();
      PillBugDemonMask.StaticLoad();

      Disposalligator.StaticLoad();

      GravityWell.StaticLoad();

      // An exception thrown from any StaticLoad ends LoadContent there, and every class later in
      // the list is left without its StaticLoad call.
      CentiBoss.StaticLoad();
      
      NachoBoss.StaticLoad();
      CatScorpBoss.StaticLoad();
      OctopusBoss.StaticLoad();
      LederhosenBoss.StaticLoad();

      PillBugDriller.StaticLoad();
      TempuraShrimp.StaticLoad();

      CentiWorm.StaticLoad();
      

      WallTutorialMessage.StaticLoad();

      WallPathNode.StaticLoad();
      
      WallTimedRaceNode.StaticLoad();
      WallButtonPrompts.StaticLoad();
      ButtonPromptAlways.StaticLoad();

      MenuTutorialMessage.StaticLoad();

      MenuCharTalkNoFace.StaticLoad();

      WallSushiBoat.StaticLoad();

      DecorationTileSushiBoat.StaticLoad();
      FloorTilesSushi.StaticLoad();
      FloorTilesFarm.StaticLoad();
      FloorTilesFarmGrass.StaticLoad();
      WallSushiGrass.StaticLoad();
      WallSushiGrassCorner.StaticLoad();

      EditorPlayerStart.StaticLoad();
      EditorPlayerStartSimple.StaticLoad();

      WallLuckyCatBreak.StaticLoad();
      WallPolarityCatBreak.StaticLoad();

      WallPoolTable.StaticLoad();
      FloorTilesPoolTable.StaticLoad();

      DecorationBeer.StaticLoad();

      DeanNPC.StaticLoad();
      ShrimpNPC.StaticLoad();

      CakeQuestNPC.StaticLoad();
      CakeQuestObjSpawner.StaticLoad();

      PillBugStandingOnly.StaticLoad();

      SyrupRope.StaticLoad();
      WallButaneTorch.StaticLoad();

      PillBugSushiChef.StaticLoad();
      ShotKnife.StaticLoad();
      WallWasabiBlock.StaticLoad();
      SrirachaBottle.StaticLoad();

      WasabiBall.StaticLoad();
      ChiliBall.StaticLoad();

      WallPlayingCardBlock.StaticLoad();
      WallCueBlock.StaticLoad();
      TrashCanBlock.StaticLoad();

      WallSteinBlock.StaticLoad();

      DartBall.StaticLoad();
      PillBugDartThrower.StaticLoad();

      DisguiseSpawner.StaticLoad();
      DisguisePowerupObj.StaticLoad();

      WallFan.StaticLoad();
      WallKitchen.StaticLoad();
      WallKitchenTile.StaticLoad();
      FloorTilesKitchen.StaticLoad();
      WallFryingPan.StaticLoad();

      WallJello.StaticLoad();
      JelloBall.StaticLoad();
      
      PillBugVacuum.StaticLoad();
      
      PillBugPieThrower.StaticLoad();
      PieBall.StaticLoad();

      BubbleGumBall.StaticLoad();
      SodaPopBall.StaticLoad();

      PillBugOnFoot.StaticLoad();

      WallDoubleDoorBlock.StaticLoad();

      MenuGetNewDisguise.StaticLoad();
      MenuWinScreen.StaticLoad();
      
      BarfFountainBlock.StaticLoad();
      WorldBillboard.StaticLoad();
      
      WallSpaceBigBlock.StaticLoad();
      WallSpeedStop.StaticLoad();
      
      MobPinataObj.StaticLoad();
      PillBugBallerina.StaticLoad();
      
      WallBarfGoblin.StaticLoad();
      IceCubeObj.StaticLoad();
      PillBugCoffee.StaticLoad();
      PillBugJoystick.StaticLoad();
      PillBugRidingPaddle.StaticLoad();

      BeerBall.StaticLoad();
      BeerTap.StaticLoad();
      PillBugBully.StaticLoad();

      WallBowlingPin.StaticLoad();
      PillBugGlutton.StaticLoad();
      BowlingBall.StaticLoad();
      TiePearlBall.StaticLoad();
      TiePearlGoal.StaticLoad();

      CigarBall.StaticLoad();
      ScrubSpongeBall.StaticLoad();
      PillBugCigar.StaticLoad();

      PillBugTennis.StaticLoad();

      PillBugJones.StaticLoad();
      ElectricEel.StaticLoad();

      PillBugGhost.StaticLoad();

      WallStrawBlock.StaticLoad();
      WallStrawSubBlock.StaticLoad();

      FloorTilesBarf.StaticLoad();
      FloorColorChange.StaticLoad();


      TrashBall.StaticLoad();
      WallFruitBlock.StaticLoad();
      MobGourmetGoblin.StaticLoad();

      WallBreakHayBlock.StaticLoad();
      WallBarn.StaticLoad();
      WallSpikeConverter.StaticLoad();
      WallWheat.StaticLoad();
      WheatCutter.StaticLoad();
      WallBrambles.StaticLoad();
      FloorGopherHole.StaticLoad();
      MobGopherObj.StaticLoad();

      JunkAnimsObj.StaticLoad();

      WallGhostBlock.StaticLoad();
      WallSquashBlock.StaticLoad();
      WallSquashSource.StaticLoad();
      DecorationSquashLeaves.StaticLoad();
      FloorTilesBarn.StaticLoad();

      WallFenceBlock.StaticLoad();

      ChargingBull.StaticLoad();
      MobSpaceGoat.StaticLoad();

      FloorTilesWheat.StaticLoad();
      PillBugTractor.StaticLoad();
      WallBallTree.StaticLoad();
      BalloonBall.StaticLoad();
      WallOneWaySpike.StaticLoad();
      WallBallFlinger.StaticLoad();

      WallRaceway.StaticLoad();
      FloorTilesRaceway.StaticLoad();
      WallSuctionMagnifier.StaticLoad();
      WallInfoSign.StaticLoad();
      CeilingMetal.StaticLoad();
      ShowerFountainBlock.StaticLoad();
      ParticleMakerBlock.StaticLoad();
      PillBugPCGhost.StaticLoad();
      WallBubbleBlock.StaticLoad();
      WallWaterGeyser.StaticLoad();
      
      SushiPlate.StaticLoad();
      SushiPlateSpitter.StaticLoad();
      PillBugSushiPrepper.StaticLoad();
      PillBugDiner.StaticLoad();
      WallPearlMine.StaticLoad();
      WallLibrary.StaticLoad();
      WallBilgeYard.StaticLoad();
      FloorTilesPearl.StaticLoad();
      FloorTilesBilge.StaticLoad();
      WallBilgeTrash.StaticLoad();

      BoardPuzzleEditor.StaticLoad();
      BoardPuzzleFloor.StaticLoad();
      BoardPuzzlePieceSpawner.StaticLoad();

      BowlingPillBugBall.StaticLoad();
      WallPillBugPin.StaticLoad();
      FloorTilesBowling.StaticLoad();

      WallBarTop.StaticLoad();

      PigBossManager.StaticLoad();
      RoosterBossManager.StaticLoad();
      FireBall.StaticLoad();

      WallZapGate.StaticLoad();

      NPCPowerupRespawner.StaticLoad();
      CoinSpawner.StaticLoad();
      CoinBall.StaticLoad();
      
      WallJukeBox.StaticLoad();
      PillBugDancer.StaticLoad();

      WallCollisionBlockAttach.StaticLoad();
      YetiArm.StaticLoad();
      YetiHand.StaticLoad();
      YetiBoss.StaticLoad();

      SnakeHead.StaticLoad();
      SnakeBody.StaticLoad();
      SnakeTail.StaticLoad();
      
      CakeNPCMini.StaticLoad();
      FloorTilesCheese.StaticLoad();


   }
   
   /// <summary>
   /// This is a virtual hook. The base version always returns false, so callers holding a plain
   /// PigGameBase see gameplay as not running.
   /// </summary>
   public virtual bool LevelGameplayRunning()
   {
      return false;
   }

   
}
