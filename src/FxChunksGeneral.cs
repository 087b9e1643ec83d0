/*
 * Manages pooled sprite effects drawn from one shared sprite sheet with 16-by-16 cells. PreLoad
 * builds the shared animation set once, then fills a static pool of 500 instances, each loaded and
 * parked in the dead state. LaunchGroupSpread reads all of its launch parameters from the global
 * FxInfoPack.staticPack. For each free slot it rolls speed, spin and direction, registers the
 * effect with a draw list chosen by fxType or by the jump rule, places it, and calls SpecialInit.
 * SpecialInit attaches the effect to an owner when one is given and starts its idle animation.
 * While attached, AttachUpdate moves the effect by its velocity relative to the owner and kills it
 * once the owner is gone.
 */
using System;

/// <summary>
/// Each instance is one pooled effect, while the static members hold the pool and the animation
/// set, so all instances share one sheet and one set of animation definitions.
/// </summary>
public class FxChunksGeneral : ChunksObj  
{
	/// <summary>
	/// Created in PreLoad and dropped by LevelDestroyStatic; LaunchGroupSpread scans it in index
	/// order looking for free slots.
	/// </summary>
	public static FxChunksGeneral[] fxList;
	/// <summary>
	/// Built once by PreLoad and kept across LevelDestroyStatic, which nulls only fxList.
	/// </summary>
	protected static SpriteAnimationSet spriteAnimSet;
	/// <summary>
	/// Animation indices into spriteAnimSet; the value copied into idleAnimIndex picks which one
	/// PlayIdle plays.
	/// </summary>
	public const int ANIMS_SPACE_BREAK_BLOCKS = 0;
	public const int ANIMS_SMALL_YELLOW_BALL = 1;
	public const int ANIMS_SMOKE_TRAIL = 2;
	public const int ANIMS_EGG_BREAK_ALL = 3;
	public const int ANIMS_EGG_BREAK_SHELL = 4;
	public const int ANIMS_SLEEP_Z = 5;
	public const int ANIMS_CLAM_BUBBLES = 6;
	public const int ANIMS_SPARKLES = 7;
	public const int ANIMS_SIDE_SPARKLES = 8;
	public const int ANIMS_MUSIC_NOTES = 9;
	public const int ANIMS_BURP_BUBBLES = 10;
	public const int ANIMS_BARF_SPIT = 11;
	public const int ANIMS_SPARKS = 12;
	public const int ANIMS_AFTERBURNER_FIRE = 13;
	public const int ANIMS_SMALL_SPIKES_BALL = 14;
	public const int ANIMS_SMALL_BARF_BALL = 15;
	public const int ANIMS_BACON = 16;
	public const int ANIMS_BIRD_FEATHERS = 17;
	public const int ANIMS_RICE_SUSHI_ROLL = 18;
	public const int ANIMS_LUCKY_CAT_BREAK = 19;
	public const int ANIMS_BEER_FOAM = 20;
	public const int ANIMS_CANDLE_FIRE = 21;
	public const int ANIMS_STAR_FIELD = 22;
	public const int ANIMS_BARF_CHUNKS = 23;
	public const int ANIMS_FLASH_SMALL = 24;
	public const int ANIMS_SYRUP_DRIP = 25;
	public const int ANIMS_GOOD_CAT_BREAK = 26;
	public const int ANIMS_BAD_CAT_BREAK = 27;
	public const int ANIMS_FUSE = 28;
	public const int ANIMS_DIZZY_BIRDS = 29;
	public const int ANIMS_DIZZY_MARK = 30;
	public const int ANIMS_KNIFE = 31;
	public const int ANIMS_TEARS_RIGHT = 32;
	public const int ANIMS_TEARS_LEFT = 33; 
	public const int ANIMS_ANGRY_PUFFS = 34;
	public const int ANIMS_SURPRISE_MARK = 35;
	public const int ANIMS_BOOST_SPARKS = 36;
	public const int ANIMS_STEAM_SMALL = 37;
	public const int ANIMS_SINGLE_DOT = 38;
	public const int ANIMS_BOOST_WAVE = 39;
	public const int ANIMS_DART_TRAIL = 40;
	public const int ANIMS_SUCTION_BALLS = 41;
	public const int ANIMS_CONFETTI_1 = 42;
	public const int ANIMS_CONFETTI_BREAK_1 = 43;
	public const int ANIMS_CONFETTI_BREAK_2 = 44;
	public const int ANIMS_CONFETTI_BREAK_3 = 45;
	public const int ANIMS_OIL_DRIPS = 46;
	public const int ANIMS_SRIRACHA_DRIPS = 47;
	public const int ANIMS_ICE_CHUNKS = 48;
	public const int ANIMS_SIZZLE_TINY = 49;
	public const int ANIMS_SMALL_FIRE = 50;
	public const int ANIMS_CLEAN_BUBBLES = 51;
	public const int ANIMS_CHUNKS_APPLE = 52;
	public const int ANIMS_CHUNKS_ORANGE = 53;
	public const int ANIMS_CHUNKS_PEACH = 54;
	public const int ANIMS_HAY = 55;
	public const int ANIMS_CHUNK_BREAD = 56;
	public const int ANIMS_CHUNK_LETTUCE = 57;
	public const int ANIMS_CHUNK_CHEESE = 58;
	public const int ANIMS_DIRT_CHUNK = 59;
	public const int ANIMS_BULL_SNORT = 60;
	public const int ANIMS_SURPRISE_LINE = 61;
	public const int ANIMS_WHEAT_SEEDS = 62;
	public const int ANIMS_FALLING_LEAVES = 63;
	public const int ANIMS_BRAMBLE_CHUNKS = 64;
	public const int ANIMS_MUD_RIPPLE = 65;
	public const int ANIMS_MUD_BUBBLE = 66;
	public const int ANIMS_MUD_CHUNKS = 67;
	public const int ANIMS_TOILET_CHUNKS = 68;
	public const int ANIMS_WATER_SPRAY = 69;
	public const int ANIMS_PINK_POP = 70;
	public const int ANIMS_SHIELD_SHARD = 71;
	public const int ANIMS_BARF_CHUNKS_FLAVOR = 72;
	public const int ANIMS_STEIN_GLASS = 73;
	public const int ANIMS_SHOWER_WATER = 74;
	public const int ANIMS_BARF_DRIPS = 75;
	public const int ANIMS_CHUNK_FISH = 76;
	public const int ANIMS_CHUNK_RICE = 77;
	public const int ANIMS_CHUNK_SEAWEED = 78;
	public const int ANIMS_CHUNK_SPIKES = 79;
	public const int ANIMS_TRASH_PAPER = 80;
	public const int ANIMS_TRASH_CUP = 81;
	public const int ANIMS_TRASH_WRAPPER = 82;
	public const int ANIMS_TIMED_RACE_BLIP = 83;
	public const int ANIMS_CHEESE_DRIP = 84;
	public const int ANIMS_NACHO_CHIP = 85;
	public const int ANIMS_SALSA_DRIP = 86;
	public const int ANIMS_BOOST_SPARKS_WHITE = 87;
	public const int ANIMS_BOOST_SPARKS_RED = 88;
	public const int ANIMS_BOOST_SPARKS_YELLOW = 89;
	public const int ANIMS_BOOST_SPARKS_GREEN = 90;
	public const int ANIMS_BOOST_SPARKS_BLUE = 91;
	public const int ANIMS_CHUNK_MEAT = 92;
	/// <summary>
	/// Count of animations, passed as the size of spriteAnimSet, so valid indices run from 0 to 92.
	/// </summary>
	public const int ANIMS_MAX = 93;
	/// <summary>
	/// True while following an owner; set in SpecialInit and cleared in AttachUpdate when the owner
	/// goes away.
	/// </summary>
	protected bool attachValid;
	/// <summary>
	/// Pool size, read only when PreLoad creates fxList, so changing it later has no effect on a
	/// pool that already exists.
	/// </summary>
	private static int fxMax = 500;

	/// <summary>
	/// Holds the owner and this effect's offset from it; the same object is reused on every launch
	/// of this slot.
	/// </summary>
	protected AttachInfo  attachInfo = new AttachInfo();
	/// <summary>
	/// Index of the animation PlayIdle plays, copied from FxInfoPack in SpecialInit.
	/// </summary>
	private int idleAnimIndex;
	/// <summary>
	/// When false, PlayIdle freezes a randomized frame instead of letting it play on.
	/// </summary>
	private bool loopingAnim;
	// play speed of the idle anim, from FxInfoPack.playSpeed at launch
	protected float aniSpeedMod = 1f;
	
public FxChunksGeneral()  
{
	// Cells are 16 by 16 here, the same size PreLoad passes to the sprite
	// set.
	cellWidth = 16;
	cellHeight = cellWidth;
}

public static void LevelDestroyStatic()  
{
	// Drops only the pool; the next PreLoad builds a fresh one but reuses the existing animation
	// set.
	fxList = null; 
}

public static void LevelResetStatic()  
{
	// The null check lets this run before PreLoad or after LevelDestroyStatic without failing.
	if (fxList != null)
	{
		for (int i = 0; i < fxList.Length; i++)
		{
			// Calls Deleted(true) on every slot; LaunchGroupSpread reuses any slot whose Deleted()
			// or IsDead() returns true.
			fxList[i].Deleted(true); 
		}
	}
}

public  override void		PlayIdle()  
{
	// Makes the effect visible before its animation starts.
	drawOn = true;
	PlayAnim(idleAnimIndex, aniSpeedMod); 

	// animLocked holds the randomizeFrame flag from SpecialInit: a random frame is chosen, and for
	// a non-looping effect the animation is then stopped, so the effect shows that single still
	// frame.
	if (animLocked)
	{
		RandomizeAnimFrame(); 
		
		if (loopingAnim == false)
		{
			 StopAnim();  
		}
	}
}

public static void				PreLoad()  
{
	// Guarded so that repeated PreLoad calls build the set only once.
	if (spriteAnimSet == null)
	{
		// One set with ANIMS_MAX slots over the sheet, using 16 by 16 cells.
		spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",ANIMS_MAX,16,16);
		
		// These same two values are passed for every animation below except the three confetti
		// breaks.
		int wid = 128;
		int cell = 16;
		
		// Each call gives an index, a flag, the wid and cell sizes, a starting Point and a frame
		// count; for example, index 0 starts at (22,2) and has 4 frames.
		spriteAnimSet.InitAnimData(ANIMS_SPACE_BREAK_BLOCKS, true, wid,wid,cell,cell,new Point(22,2), 4 );
		spriteAnimSet.InitAnimData(ANIMS_SMALL_YELLOW_BALL, true, wid,wid,cell,cell,new Point(26,2), 1 );
		spriteAnimSet.InitAnimData(ANIMS_SMOKE_TRAIL, true, wid,wid,cell,cell,new Point(27,2), 5 );
		// Two indices can share a start: EGG_BREAK_ALL and EGG_BREAK_SHELL both begin at (26,9),
		// with 4 and 2 frames.
		spriteAnimSet.InitAnimData(ANIMS_EGG_BREAK_ALL, true, wid,wid,cell,cell,new Point(26,9), 4 );
		spriteAnimSet.InitAnimData(ANIMS_EGG_BREAK_SHELL, true, wid,wid,cell,cell,new Point(26,9), 2 );
		spriteAnimSet.InitAnimData(ANIMS_SLEEP_Z, true, wid,wid,cell,cell,new Point(24,9), 2 );
		spriteAnimSet.InitAnimData(ANIMS_CLAM_BUBBLES, false, wid,wid,cell,cell,new Point(7,16), 8 );
		spriteAnimSet.InitAnimData(ANIMS_BURP_BUBBLES, false, wid,wid,cell,cell,new Point(20,16), 8 );
		spriteAnimSet.InitAnimData(ANIMS_BARF_SPIT, false, wid,wid,cell,cell,new Point(21,17), 8 );
		spriteAnimSet.InitAnimData(ANIMS_SPARKLES, true, wid,wid,cell,cell,new Point(0,16), 7 );
		spriteAnimSet.InitAnimData(ANIMS_SIDE_SPARKLES, true, wid,wid,cell,cell,new Point(0,17), 7 );
		spriteAnimSet.InitAnimData(ANIMS_MUSIC_NOTES, true, wid,wid,cell,cell,new Point(7,17), 6 );
		spriteAnimSet.InitAnimData(ANIMS_SPARKS, false, wid,wid,cell,cell,new Point(29,17), 7 );
		spriteAnimSet.InitAnimData(ANIMS_AFTERBURNER_FIRE, false, wid,wid,cell,cell,new Point(33,16), 2 );
		spriteAnimSet.InitAnimData(ANIMS_SMALL_SPIKES_BALL, false, wid,wid,cell,cell,new Point(30,8), 1 );
		spriteAnimSet.InitAnimData(ANIMS_SMALL_BARF_BALL, false, wid,wid,cell,cell,new Point(31,8), 1 );
		spriteAnimSet.InitAnimData(ANIMS_BACON, true, wid,wid,cell,cell,new Point(16,23), 4 );
		spriteAnimSet.InitAnimData(ANIMS_BIRD_FEATHERS, false, wid,wid,cell,cell,new Point(30,6), 2 );
		spriteAnimSet.InitAnimData(ANIMS_RICE_SUSHI_ROLL, false, wid,wid,cell,cell,new Point(30,7), 2 );
		spriteAnimSet.InitAnimData(ANIMS_LUCKY_CAT_BREAK, true, wid,wid,cell,cell,new Point(26,10), 4 );
		spriteAnimSet.InitAnimData(ANIMS_BEER_FOAM, false, wid,wid,cell,cell,new Point(26,11), 4 );
		spriteAnimSet.InitAnimData(ANIMS_CANDLE_FIRE, false, wid,wid,cell,cell,new Point(28,8), 2 );
		spriteAnimSet.InitAnimData(ANIMS_STAR_FIELD, true, wid,wid,cell,cell,new Point(20,14), 9 );
		spriteAnimSet.InitAnimData(ANIMS_BARF_CHUNKS, true, wid,wid,cell,cell,new Point(58,16), 3 );
		spriteAnimSet.InitAnimData(ANIMS_FLASH_SMALL, true, wid,wid,cell,cell,new Point(20,15), 4 );
		spriteAnimSet.InitAnimData(ANIMS_SYRUP_DRIP, true, wid,wid,cell,cell,new Point(15,16), 2 );
		spriteAnimSet.InitAnimData(ANIMS_GOOD_CAT_BREAK, true, wid,wid,cell,cell,new Point(26,13), 2 );
		spriteAnimSet.InitAnimData(ANIMS_BAD_CAT_BREAK, true, wid,wid,cell,cell,new Point(28,13), 2 );
		spriteAnimSet.InitAnimData(ANIMS_FUSE, true, wid,wid,cell,cell,new Point(29,14), 3 );
		spriteAnimSet.InitAnimData(ANIMS_DIZZY_BIRDS, true, wid,wid,cell,cell,new Point(24,15), 4 );
		spriteAnimSet.InitAnimData(ANIMS_DIZZY_MARK, true, wid,wid,cell,cell,new Point(35,16), 1 );
		spriteAnimSet.InitAnimData(ANIMS_KNIFE, true, wid,wid,cell,cell,new Point(56,54), 1 );
		// TEARS_LEFT and TEARS_RIGHT are set up here in reverse order; this is harmless because
		// each call names its own index.
		spriteAnimSet.InitAnimData(ANIMS_TEARS_LEFT, true, wid,wid,cell,cell,new Point(3,31), 2 );
		spriteAnimSet.InitAnimData(ANIMS_TEARS_RIGHT, true, wid,wid,cell,cell,new Point(4,31), 1 );
		spriteAnimSet.InitAnimData(ANIMS_ANGRY_PUFFS, true, wid,wid,cell,cell,new Point(0,31), 3 );
		spriteAnimSet.InitAnimData(ANIMS_SURPRISE_MARK, true, wid,wid,cell,cell,new Point(5,31), 1 );
		spriteAnimSet.InitAnimData(ANIMS_BOOST_SPARKS, false, wid,wid,cell,cell,new Point(16,22), 10 );
		spriteAnimSet.InitAnimData(ANIMS_STEAM_SMALL, true, wid,wid,cell,cell,new Point(20,23), 7 );
		// Shares its start with STAR_FIELD at (20,14) but uses only 1 frame.
		spriteAnimSet.InitAnimData(ANIMS_SINGLE_DOT, true, wid,wid,cell,cell,new Point(20,14), 1 );
		spriteAnimSet.InitAnimData(ANIMS_BOOST_WAVE, false, wid,wid,cell,cell,new Point(4,28), 13 );
		spriteAnimSet.InitAnimData(ANIMS_DART_TRAIL, false, wid,wid,cell,cell,new Point(17,28), 4 );
		spriteAnimSet.InitAnimData(ANIMS_SUCTION_BALLS, true, wid,wid,cell,cell,new Point(27,3), 1 );
		spriteAnimSet.InitAnimData(ANIMS_CONFETTI_1, true, wid,wid,cell,cell,new Point(6,31), 5 );
		// Passes 256 instead of 128 for the two wid arguments, as do the next two confetti
		// entries.
		spriteAnimSet.InitAnimData(ANIMS_CONFETTI_BREAK_1, true, wid*2,wid*2,cell,cell,new Point(76,22), 1 );
		spriteAnimSet.InitAnimData(ANIMS_CONFETTI_BREAK_2, true, wid*2,wid*2,cell,cell,new Point(77,22), 1 );
		spriteAnimSet.InitAnimData(ANIMS_CONFETTI_BREAK_3, true, wid*2,wid*2,cell,cell,new Point(78,22), 1 );
		spriteAnimSet.InitAnimData(ANIMS_OIL_DRIPS, true, wid,wid,cell,cell,new Point(12,27), 4 );
		spriteAnimSet.InitAnimData(ANIMS_SRIRACHA_DRIPS, true, wid,wid,cell,cell,new Point(12,26), 4 );
		spriteAnimSet.InitAnimData(ANIMS_ICE_CHUNKS, true, wid,wid,cell,cell,new Point(21,28), 3 );
		spriteAnimSet.InitAnimData(ANIMS_SIZZLE_TINY, true, wid,wid,cell,cell,new Point(12,40), 7 );
		spriteAnimSet.InitAnimData(ANIMS_SMALL_FIRE, true, wid,wid,cell,cell,new Point(12,41), 12 );
		spriteAnimSet.InitAnimData(ANIMS_CLEAN_BUBBLES, false, wid,wid,cell,cell,new Point(13,29), 8 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNKS_APPLE, true, wid,wid,cell,cell,new Point(19,40), 2 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNKS_ORANGE, true, wid,wid,cell,cell,new Point(21,40), 2 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNKS_PEACH, true, wid,wid,cell,cell,new Point(23,40), 2 );
		spriteAnimSet.InitAnimData(ANIMS_HAY, true, wid,wid,cell,cell,new Point(102,16), 3 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNK_BREAD, true, wid,wid,cell,cell,new Point(21,29), 1 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNK_LETTUCE, true, wid,wid,cell,cell,new Point(22,29), 1 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNK_CHEESE, true, wid,wid,cell,cell,new Point(23,29), 1 );
		spriteAnimSet.InitAnimData(ANIMS_DIRT_CHUNK, true, wid,wid,cell,cell,new Point(102,17), 3 );
		spriteAnimSet.InitAnimData(ANIMS_BULL_SNORT, true, wid,wid,cell,cell,new Point(24,41), 11 );
		spriteAnimSet.InitAnimData(ANIMS_SURPRISE_LINE, true, wid,wid,cell,cell,new Point(44,19), 12 );
		spriteAnimSet.InitAnimData(ANIMS_WHEAT_SEEDS, true, wid,wid,cell,cell,new Point(104,13), 3 );
		spriteAnimSet.InitAnimData(ANIMS_FALLING_LEAVES, true, wid,wid,cell,cell,new Point(46,18), 8 );
		spriteAnimSet.InitAnimData(ANIMS_BRAMBLE_CHUNKS, true, wid,wid,cell,cell,new Point(58,17), 3 );
		spriteAnimSet.InitAnimData(ANIMS_MUD_RIPPLE, true, wid,wid,cell,cell,new Point(68,7), 8 );
		spriteAnimSet.InitAnimData(ANIMS_MUD_BUBBLE, true, wid,wid,cell,cell,new Point(64,7), 4 );
		spriteAnimSet.InitAnimData(ANIMS_MUD_CHUNKS, true, wid,wid,cell,cell,new Point(76,7), 4 );
		spriteAnimSet.InitAnimData(ANIMS_TOILET_CHUNKS, true, wid,wid,cell,cell,new Point(29,40), 3 );
		spriteAnimSet.InitAnimData(ANIMS_WATER_SPRAY, true, wid,wid,cell,cell,new Point(32,40), 7 );
		spriteAnimSet.InitAnimData(ANIMS_PINK_POP, true, wid,wid,cell,cell,new Point(35,41), 6 );
		spriteAnimSet.InitAnimData(ANIMS_SHIELD_SHARD, true, wid,wid,cell,cell,new Point(30,24), 1 );
		spriteAnimSet.InitAnimData(ANIMS_BARF_CHUNKS_FLAVOR, true, wid,wid,cell,cell,new Point(61,16), 3 );
		spriteAnimSet.InitAnimData(ANIMS_STEIN_GLASS, true, wid,wid,cell,cell,new Point(24,45), 4 );
		spriteAnimSet.InitAnimData(ANIMS_SHOWER_WATER, true, wid,wid,cell,cell,new Point(22,30), 2 );
		spriteAnimSet.InitAnimData(ANIMS_BARF_DRIPS, true, wid,wid,cell,cell,new Point(106,16), 4 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNK_FISH, true, wid,wid,cell,cell,new Point(22,31), 1 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNK_RICE, true, wid,wid,cell,cell,new Point(23,31), 1 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNK_SEAWEED, true, wid,wid,cell,cell,new Point(22,32), 1 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNK_SPIKES, true, wid,wid,cell,cell,new Point(22,33), 2 );
		spriteAnimSet.InitAnimData(ANIMS_TRASH_PAPER, false, wid,wid,cell,cell,new Point(61,17), 1 );
		spriteAnimSet.InitAnimData(ANIMS_TRASH_CUP, false, wid,wid,cell,cell,new Point(62,17), 1 );
		spriteAnimSet.InitAnimData(ANIMS_TRASH_WRAPPER, false, wid,wid,cell,cell,new Point(63,17), 1 );
		spriteAnimSet.InitAnimData(ANIMS_TIMED_RACE_BLIP, true, wid,wid,cell,cell,new Point(10,36), 2 );
		spriteAnimSet.InitAnimData(ANIMS_CHEESE_DRIP, true, wid,wid,cell,cell,new Point(16,34), 2 );
		spriteAnimSet.InitAnimData(ANIMS_NACHO_CHIP, false, wid,wid,cell,cell,new Point(83,78), 3 );
		spriteAnimSet.InitAnimData(ANIMS_SALSA_DRIP, true, wid,wid,cell,cell,new Point(62,74), 2 );
		spriteAnimSet.InitAnimData(ANIMS_BOOST_SPARKS_WHITE, false, wid,wid,cell,cell,new Point(33,64), 11 );
		spriteAnimSet.InitAnimData(ANIMS_BOOST_SPARKS_RED, false, wid,wid,cell,cell,new Point(33,65), 11 );
		spriteAnimSet.InitAnimData(ANIMS_BOOST_SPARKS_YELLOW, false, wid,wid,cell,cell,new Point(33,66), 11 );
		spriteAnimSet.InitAnimData(ANIMS_BOOST_SPARKS_GREEN, false, wid,wid,cell,cell,new Point(33,67), 11 );
		spriteAnimSet.InitAnimData(ANIMS_BOOST_SPARKS_BLUE, false, wid,wid,cell,cell,new Point(33,68), 11 );
		spriteAnimSet.InitAnimData(ANIMS_CHUNK_MEAT, true, wid,wid,cell,cell,new Point(10,37), 1 );
	}	 
	
	// The pool is filled only when none exists, so a PreLoad call after LevelDestroyStatic
	// rebuilds it on top of the existing animation set.
	if (fxList == null)
	{
		fxList = new FxChunksGeneral[fxMax];
		
		for (int i = 0; i < fxList.Length; i++)
		{
			fxList[i] = new FxChunksGeneral(); 
			// LoadContent needs spriteAnimSet, which the block above has already built.
			fxList[i].LoadContent(); 
		}
	}
}

public override void			LoadContent()  
{
	float wait;
	
	// Frame wait handed to NewAnimation together with the current aniSpeedMod, which is still 1 at
	// this point.
	wait = 83.333336f;
	
	// Centre origin, so pos marks the middle of the sprite.
	origin.set(0.5f); 
	
	// Starts on animation 0; PlayIdle switches to idleAnimIndex when the effect is launched.
	currentAnimation = spriteAnimSet.NewAnimation(0, wait, aniSpeedMod);  
	currentAnimation.CreateSprites(1); 
	currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color); 
	// Parked dead until LaunchGroupSpread picks this slot.
	SetState(STATES_DEAD); 
}

public override void			SpecialInit()  
{
	// Called by LaunchGroupSpread after LaunchInternal and the color calls, so the pos and angle
	// used here are the ones already in place for this launch.
	if (FxInfoPack.staticPack.newOwner != null)
	{
		attachValid = true;
		// Attaches with index -1, the current pos, the pack's match-angle flag and the current
		// angle; AttachUpdate then follows the owner each frame.
		attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, pos, FxInfoPack.staticPack.attachMatchAngle, angle); 
	}
	else
	{
		// With no owner the effect moves freely, and AttachUpdate does nothing for it.
		attachValid = false; 
	}
	decelSpeed = FxInfoPack.staticPack.decelSpeed; 
	idleAnimIndex = FxInfoPack.staticPack.newIdleAnimIndex; 
	animLocked = FxInfoPack.staticPack.randomizeFrame; 
	loopingAnim = FxInfoPack.staticPack.newLoopingAnim ; 
	// Must be read before PlayIdle below, which plays the animation at this speed.
	aniSpeedMod = FxInfoPack.staticPack.playSpeed; 
	decelWaitTime = FxInfoPack.staticPack.decelWaitTime; 
	SetDecelActiveTime(FxInfoPack.staticPack.decelActiveTime);
	// Starts the chosen animation using the settings just copied.
	PlayIdle(); 
}

public static FxChunksGeneral    LaunchGroupSpread(int countMax)  
{
	// Runs the shared routine on this class's pool and casts the result, which is the last effect
	// launched or null.
	return (FxChunksGeneral)LaunchGroupSpread(countMax,fxList); 
}

/// <summary>
/// Launches up to countMax effects from fxList, all taking their parameters from
/// FxInfoPack.staticPack, and returns the last one launched or null. Because the limit is checked
/// only after a launch, a countMax of 0 or less still launches one effect when a slot is free.
/// </summary>
public static ChunksObj    LaunchGroupSpread(int countMax, ChunksObj[]  fxList)  
{
	int count;
	float dSpeed;
	float dSpinSpeed;
	float launchAng;
	float angOffset;
	float angRange;
	float relativeAngle;
	float maxRadius;
	float velMod;
	System.Random rand;
	ChunksObj resultObj;
	
	// Off-screen culling, skipped for fxType 1 and 2 and whenever testOffScreen is false.
	if (FxInfoPack.staticPack.fxType != 2  && FxInfoPack.staticPack.fxType != 1
										&& FxInfoPack.staticPack.testOffScreen == true)
	{
		 // The radius grows with the spawn spread: spawnRangeX 40 and spawnRangeY -20 give 40 + 20
		 // + 100 = 160.
		 maxRadius = (float)Math.Abs(FxInfoPack.staticPack.spawnRangeX) + Math.Abs(FxInfoPack.staticPack.spawnRangeY) + 100;
		 
		 if (PigGameObj.OnScreen(FxInfoPack.staticPack.startPos, maxRadius) == false)
		 {
			 // Nothing is launched, and the caller gets null.
			 return null; 
		 }
	}

	// start
	count = 0; 
	// Half the spread in radians, subtracted below so the range is centred on velLaunchAngle.
	angOffset =  MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange / 2.0f); 
	angRange = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange); 
	relativeAngle = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle); 
	
	resultObj = null; 
	
	foreach (ChunksObj fx in fxList)
	{
		// for now, use first spot filled, break if at max
		if (fx.IsDead() == true || fx.Deleted())
		{
			// A slot is free when it is dead or deleted, and each free slot rolls its own random
			// values.
			rand = CalnoLioBase.Rand; 
	
			// Speed is uniform in [speedMin, speedMin + speedAdd); for example, 2 and 3 give a
			// speed from 2 up to 5.
			dSpeed =  FxInfoPack.staticPack.speedMin + (FxInfoPack.staticPack.speedAdd * (float)rand.NextDouble()); 
			
			dSpinSpeed = FxInfoPack.staticPack.spinSpeedMin  + (FxInfoPack.staticPack.spinSpeedAdd * (float)rand.NextDouble()); 
			
			// Flips the spin direction about half the time, but only when spinRandomDir is set.
			if (rand.NextDouble() > 0.5f && FxInfoPack.staticPack.spinRandomDir == true)
			{
				dSpinSpeed *= -1.0f; 
			}
			
			// Uniform over velLaunchAngle plus or minus half the range: 90 with a range of 60
			// gives 60 to 120 degrees, held in radians.
			launchAng = relativeAngle + (angRange * (float)rand.NextDouble()) - angOffset; 
			
			// A unit vector rotated to launchAng and scaled by dSpeed; this vector lives on the
			// shared pack and is rewritten for each slot.
			FxInfoPack.staticPack.workLaunchVec.set(1, 0); 
			MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, launchAng); 
			FxInfoPack.staticPack.workLaunchVec.multiply(dSpeed); 
			
			bool useJump = false; 
			// zPercentJump is a chance from 0 to 1, so 0.25 makes about a quarter of the effects
			// jump.
			if (FxInfoPack.staticPack.zPercentJump > 0)
			{
				float rol = (float)CalnoLioBase.Rand.NextDouble(); 
				
				if (rol <= FxInfoPack.staticPack.zPercentJump)
				{
					useJump = true; 
				}
			}
			
			// An owner above the ground forces the jumping list whatever the roll was.
			if (FxInfoPack.staticPack.newOwner != null && FxInfoPack.staticPack.newOwner.GetPosZ() > 0)
			{
				// jumping stuff.
				useJump = true;
			}

			bool spawnResult = false; 
			
			// Jumping takes priority over fxType. Otherwise fxType picks the list: 0 additive, 1
			// HUD, 5 menu, 3 floor decal, 4 wall decal, 6 over-wall decal, and any other value,
			// including 2, the background list.
			if (useJump)
			{
				spawnResult = MidGame.fxSparkLists.NewFxJumping(fx);
			}
			else if (FxInfoPack.staticPack.fxType == 0)
			{
				spawnResult = MidGame.fxSparkLists.NewFxSparkAdditive(fx); 
			}
			else if (FxInfoPack.staticPack.fxType == 1)
			{
				spawnResult = MidGame.fxSparkLists.NewFxSparkHud(fx); 
			}
			else if (FxInfoPack.staticPack.fxType == 5)
			{
				spawnResult = MidGame.fxMenuLists.NewFxSparkMenu(fx); 
			}
			else if (FxInfoPack.staticPack.fxType == 3)
			{
				spawnResult = MidGame.fxSparkLists.NewFxSparkFloorDecal(fx); 
			}
			else if (FxInfoPack.staticPack.fxType == 4)
			{
				spawnResult = MidGame.fxSparkLists.NewFxSparkWallDecal(fx); 
			}
			else if (FxInfoPack.staticPack.fxType == 6)
			{
				spawnResult = MidGame.fxSparkLists.NewFxSparkOverWallDecal(fx); 
			}
			else
			{
				spawnResult = MidGame.fxSparkLists.NewFxSparkBackground(fx); 
			}
			
			// If the list refuses the effect, the slot is skipped without counting it and the scan
			// moves on.
			if (spawnResult)
			{
				count ++; 
				FxInfoPack.staticPack.workLaunchVec2.set(FxInfoPack.staticPack.startPos); 
				// The offset is uniform in [-range/2, range/2), so spawnRangeX 20 puts x within 10
				// of startPos.
				FxInfoPack.staticPack.workLaunchVec2.x += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeX - 0.5f *FxInfoPack.staticPack.spawnRangeX; 
				FxInfoPack.staticPack.workLaunchVec2.y += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeY - 0.5f *FxInfoPack.staticPack.spawnRangeY; 
				
				// The angle is the launch direction in degrees when launchAngleIsVel is set, and
				// the fixed launchAngle otherwise; the flag before the last argument is true for
				// fxType 1, 2 and 5.
				fx.LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, FxInfoPack.staticPack.acc, FxInfoPack.staticPack.startScale, 
				    FxInfoPack.staticPack.launchAngleIsVel ? MathHelp.toDegrees(launchAng) : FxInfoPack.staticPack.launchAngle, 
					dSpinSpeed, FxInfoPack.staticPack.newAlpha, FxInfoPack.staticPack.endAlpha,
					FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == 1 ||
									FxInfoPack.staticPack.fxType == 2 || FxInfoPack.staticPack.fxType == 5, FxInfoPack.staticPack.decelSpeedSpin); 
								
				fx.TimeMod(FxInfoPack.staticPack.timeMod); 
                
				if (useJump)
				{
					// Vertical speed is rolled only for jumping effects; a roll of exactly 0
					// leaves accZ and speedZ unassigned here.
					velMod = FxInfoPack.staticPack.speedMinZ + (FxInfoPack.staticPack.speedAddZ * (float)rand.NextDouble()); 
					
					if (velMod != 0)
					{
						fx.accZ = FxInfoPack.staticPack.accZ; 
						fx.speedZ = velMod; 
					}
				}

				
				// Sets the start color and alpha; end colors are added only when advColors is set.
				fx.SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen, FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha); 
				
				if (FxInfoPack.staticPack.advColors == true)
				{
					fx.SetAdvColors(FxInfoPack.staticPack.endRed, FxInfoPack.staticPack.endGreen, FxInfoPack.staticPack.endBlue); 
				}
				
				// Virtual, so each pooled object's own SpecialInit runs last, after position,
				// velocity and color are set.
				fx.SpecialInit(); 
				
				resultObj = fx; 
				
				// Checked only after a successful launch, which is why a countMax of 0 still
				// yields one effect.
				if (count >= countMax)
				{
					break; 
				}
			}
		}
	}
	

	return resultObj; 
}

public override void		AttachUpdate(FrameTime frameTime)  
{
	// Does nothing for effects launched without an owner.
	if (attachValid == true)
	{
		// When the owner is missing or deleted, the effect detaches and dies with it.
		if (attachInfo.attachObj == null || attachInfo.attachObj.Deleted())
		{
			attachValid = false;
			SetDead(); 
		}
		else
		{
			float step;
	
			// Frame step times lm; the velocity then moves the offset from the owner rather than
			// pos itself.
			step = frameTime.GetStep() * lm; 
			attachInfo.attachOffset.x += step * vel.x; 
			attachInfo.attachOffset.y += step * vel.y; 
			
			
			// Resolves the owner position plus offset and copies it into pos, and copies the
			// owner's height into posZ, so the effect rides along with the owner.
			attachInfo.Update(frameTime); 
			pos.set(attachInfo.attachPosUse); 
			
			posZ = attachInfo.attachObj.GetPosZ(); 
		}
	}
}

}
