/*
 * Registers a large fixed table of gameplay sound effects with the shared soundManager, pairing
 * each MidGame id constant with a path string under sound/. LoadOtherSounds runs the whole table
 * only while loadOtherSoundsComplete is false, and sets that flag after the last entry, so a later
 * call only writes its two log lines. There is no branching or data flow between entries: each
 * addSound call is independent, except where two constants share a value, in which case order
 * decides which call addSound sees last. Several clips are registered under more than one id, so
 * separate call sites can play one asset by different names.
 */
using Rewired;
using UnityEngine;
using UnityEngine.Analytics;

public sealed partial class MidGame : PigGameBase
{
	/// <summary>
	/// Takes no input and returns nothing; its only effects are the addSound registrations, the
	/// write to loadOtherSoundsComplete and two Debug.Log lines. soundManager must already be
	/// assigned before the first call, because the first addSound dereferences it with no null
	/// check and would throw NullReferenceException. Callers can invoke this freely after the first
	/// full run, since the flag turns every later call into a no-op apart from logging.
	/// </summary>
	private void LoadOtherSounds()
	{
		// This line runs on every call, including calls where the guard skips loading, so it marks
		// entry into the method rather than an actual load. The trailing \n only adds a line break
		// after the text in the log output.
		Debug.Log("MidGame LoadOtherSounds thread \n");
		// The guard is the only thing that stops the table from being registered again. If any
		// addSound throws partway through, the flag assignment after the table is never reached
		// and the flag stays false. The next call then starts again from the first entry and
		// re-registers every id that had already succeeded, and how addSound handles those repeats
		// decides the outcome.
		if (loadOtherSoundsComplete == false)
		{
			// Each entry passes an id constant, then a path. The path is a slash-separated,
			// extension-less name under sound/ that is handed to addSound unchanged, so its
			// spelling and letter case must match exactly what soundManager looks for. The order
			// of entries only matters where two ids are equal.
			soundManager.addSound(MidGame.FALL_WHISTLE1_SOUND, "sound/fallwhistle1");
			soundManager.addSound(MidGame.FALL_WHISTLE2_SOUND, "sound/fallwhistle2");
			soundManager.addSound(MidGame.ICECREAM_HIT1_SOUND, "sound/icecreamhit1");
			soundManager.addSound(MidGame.ICECREAM_HIT2_SOUND, "sound/icecreamhit2");
			soundManager.addSound(MidGame.EIGHTBALL_DISPENSE_SOUND, "sound/eightballdispense");
			soundManager.addSound(MidGame.EIGHTBALL_HOLE_HIT_SOUND, "sound/eightballholehit");
			soundManager.addSound(MidGame.TURNSTILE1_SOUND, "sound/turnstile1");
			soundManager.addSound(MidGame.TURNSTILE2_SOUND, "sound/turnstile2");
			soundManager.addSound(MidGame.TURNSTILE3_SOUND, "sound/turnstile3");
			// Numbered variants such as RACEPASS1 to RACEPASS3 are separate ids, each tied to its
			// own file. Choosing among them happens wherever these ids are played, not here.
			soundManager.addSound(MidGame.RACEPASS1_SOUND, "sound/racepass1");
			soundManager.addSound(MidGame.RACEPASS2_SOUND, "sound/racepass2");
			soundManager.addSound(MidGame.RACEPASS3_SOUND, "sound/racepass3");
			soundManager.addSound(MidGame.RACEBELL1_SOUND, "sound/racebell1");
			// From here the id names and the file stems stop matching word for word
			// (BIRD_EGG_SPLAT_SOUND loads eggSplat1, BIRD_NEST_RUSTLE1_SOUND loads eggNestMove1).
			// When tracing which clip an id plays, search for both the constant and the path.
			soundManager.addSound(MidGame.BIRD_EGG_SPLAT_SOUND, "sound/eggSplat1");
			soundManager.addSound(MidGame.BIRD_EGG_HATCH_SOUND, "sound/eggHatch1");
			soundManager.addSound(MidGame.BIRD_NEST_RUSTLE1_SOUND, "sound/eggNestMove1");
			soundManager.addSound(MidGame.BIRD_NEST_RUSTLE2_SOUND, "sound/eggNestMove2");
			soundManager.addSound(MidGame.BIRD_NEST_RUSTLE3_SOUND, "sound/eggNestMove3");
			soundManager.addSound(MidGame.BIRD_CHICK_CHIRP_SOUND, "sound/birdChirp1");
			soundManager.addSound(MidGame.BIRD_CLUCK1_SOUND, "sound/birdCluck1");
			soundManager.addSound(MidGame.BIRD_FLAP1_SOUND, "sound/birdFlap1");
			// Five happy and three annoyed variants follow, each under its own id. Adding a sixth
			// variant needs both a new constant and a new line here; nothing derives the count.
			soundManager.addSound(MidGame.PIG_HAPPY1_SOUND, "sound/pighappy1");
			soundManager.addSound(MidGame.PIG_HAPPY2_SOUND, "sound/pighappy2");
			soundManager.addSound(MidGame.PIG_HAPPY3_SOUND, "sound/pighappy3");
			soundManager.addSound(MidGame.PIG_HAPPY4_SOUND, "sound/pighappy4");
			soundManager.addSound(MidGame.PIG_HAPPY5_SOUND, "sound/pighappy5");
			soundManager.addSound(MidGame.PIG_ANNOYED1_SOUND, "sound/pigannoyed1");
			soundManager.addSound(MidGame.PIG_ANNOYED2_SOUND, "sound/pigannoyed2");
			soundManager.addSound(MidGame.PIG_ANNOYED3_SOUND, "sound/pigannoyed3");
			// The same healthaddsparkle path is registered again further down for
			// DISGUISE_CHANGE_SOUND, so two ids point at one file. Renaming or replacing this file
			// changes both sounds.
			soundManager.addSound(MidGame.HEALTH_ADD1_SOUND, "sound/healthaddsparkle");
			soundManager.addSound(MidGame.CLAM_TALK1_SOUND, "sound/clamTalk1");
			soundManager.addSound(MidGame.CLAM_TALK2_SOUND, "sound/clamTalk2");
			soundManager.addSound(MidGame.CLAM_TALK3_SOUND, "sound/clamTalk3");
			// These three ids load the rank*place files, while NEW_AWARD_FIRST_SOUND to
			// NEW_AWARD_THIRD_SOUND further down load awardgold, awardsilver and awardbronze. The
			// two award sets are independent, and changing one does not touch the other.
			soundManager.addSound(MidGame.AWARD_FIRST_SOUND, "sound/rankfirstplace");
			soundManager.addSound(MidGame.AWARD_SECOND_SOUND, "sound/ranksecondplace");
			soundManager.addSound(MidGame.AWARD_THIRD_SOUND, "sound/rankthirdplace");
			// LEVEL_WIN_SOUND is bound to levelWrapStart, not to a file named after winning.
			// LEVEL_END_SOUND, registered later, is the one bound to levelEnd.
			soundManager.addSound(MidGame.LEVEL_WIN_SOUND, "sound/levelWrapStart");
			// The file stem ends in Loop, but addSound receives no loop flag here, so any looping
			// has to come from how the id is later played.
			soundManager.addSound(MidGame.PEARL_FLY_SOUND, "sound/pearlShineLoop");
			soundManager.addSound(MidGame.PEARL_FLY_HUD_SOUND, "sound/pearlGoToHud");
			soundManager.addSound(MidGame.PEARL_HIT_SOUND, "sound/pearlShineHit");
			soundManager.addSound(MidGame.CLAM_ARRIVE_SOUND, "sound/clamarrive");
			soundManager.addSound(MidGame.CLAM_LEAVE_SOUND, "sound/clamleave");
			soundManager.addSound(MidGame.CLAM_SPIT_PEARL_SOUND, "sound/clamspit");
			// Six walk variants are registered under six ids; here the digit in each constant
			// matches the digit in its path.
			soundManager.addSound(MidGame.PIG_WALK1_SOUND, "sound/pigwalk1");
			soundManager.addSound(MidGame.PIG_WALK2_SOUND, "sound/pigwalk2");
			soundManager.addSound(MidGame.PIG_WALK3_SOUND, "sound/pigwalk3");
			soundManager.addSound(MidGame.PIG_WALK4_SOUND, "sound/pigwalk4");
			soundManager.addSound(MidGame.PIG_WALK5_SOUND, "sound/pigwalk5");
			soundManager.addSound(MidGame.PIG_WALK6_SOUND, "sound/pigwalk6");
			soundManager.addSound(MidGame.LEVEL_END_SOUND, "sound/levelEnd");
			// Five drive variants follow the same one-id-per-file pattern as the walk sounds.
			soundManager.addSound(MidGame.RACE_DRIVE1_SOUND, "sound/racedrive1");
			soundManager.addSound(MidGame.RACE_DRIVE2_SOUND, "sound/racedrive2");
			soundManager.addSound(MidGame.RACE_DRIVE3_SOUND, "sound/racedrive3");
			soundManager.addSound(MidGame.RACE_DRIVE4_SOUND, "sound/racedrive4");
			soundManager.addSound(MidGame.RACE_DRIVE5_SOUND, "sound/racedrive5");
			soundManager.addSound(MidGame.OCTAVE_UNLOCKED_SOUND, "sound/octavelock_unlocked");
			soundManager.addSound(MidGame.CROWD_BOOH_SOUND, "sound/crowdbooh");
			// The straw group splits into three separate ids for sucking a ball, spitting it and
			// sucking with nothing caught. A fourth straw entry, STRAW_STUCK_START_SOUND, is
			// registered much later.
			soundManager.addSound(MidGame.STRAW_SUCK_BALL_SOUND, "sound/strawSuckBall");
			soundManager.addSound(MidGame.STRAW_SPIT_BALL_SOUND, "sound/strawSpitBall");
			soundManager.addSound(MidGame.STRAW_SUCK_EMPTY_SOUND, "sound/strawSuckEmpty");
			soundManager.addSound(MidGame.FRUIT_SMASH1_SOUND, "sound/fruitHit1");
			soundManager.addSound(MidGame.FRUIT_SMASH2_SOUND, "sound/fruitHit2");
			soundManager.addSound(MidGame.FRUIT_SMASH3_SOUND, "sound/fruitHit3");
			// The vacuum group has distinct ids for start, stop, suck, spit and the running loop.
			// Like PEARL_FLY_SOUND, VACUUM_LOOP_SOUND is passed no loop setting here.
			soundManager.addSound(MidGame.VACUUM_START_SOUND, "sound/vacuumStartUp");
			soundManager.addSound(MidGame.VACUUM_STOP_SOUND, "sound/vacuumShutDown");
			soundManager.addSound(MidGame.VACUUM_SUCK_BALL_SOUND, "sound/vacuumSuckUp");
			soundManager.addSound(MidGame.VACUUM_SPIT_BALL_SOUND, "sound/vacuumSpitOut");
			soundManager.addSound(MidGame.VACUUM_LOOP_SOUND, "sound/vacuumLoop");
			soundManager.addSound(MidGame.FRYING_PAN_START1_SOUND, "sound/fryingPanStart1");
			soundManager.addSound(MidGame.FRYING_PAN_START2_SOUND, "sound/fryingPanStart2");
			// GUARD_TALK1_SOUND and GUARD_TALK2_SOUND load cakeGuardClearThroat files, so the id
			// and the file describe the sound differently.
			soundManager.addSound(MidGame.GUARD_TALK1_SOUND, "sound/cakeGuardClearThroat1");
			soundManager.addSound(MidGame.GUARD_TALK2_SOUND, "sound/cakeGuardClearThroat2");
			// In these names the digit follows SOUND (EAT_BALL_SOUND3) rather than preceding it as
			// in PIG_HAPPY1_SOUND. The naming pattern varies across the table and has no effect on
			// how addSound is called.
			soundManager.addSound(MidGame.EAT_BALL_SOUND3, "sound/eatball3");
			soundManager.addSound(MidGame.EAT_BALL_SOUND4, "sound/eatball4");
			soundManager.addSound(MidGame.EAT_BALL_SOUND5, "sound/eatball5");
			soundManager.addSound(MidGame.PIG_BOUNCE_SOUND1, "sound/pigbounce1");
			soundManager.addSound(MidGame.PIG_BOUNCE_SOUND2, "sound/pigbounce2");
			soundManager.addSound(MidGame.PIG_BOUNCE_SOUND3, "sound/pigbounce3");
			// Five gag variants and two ready variants are registered, each under its own id and
			// file.
			soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND1, "sound/pigBowGag1");
			soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND2, "sound/pigBowGag2");
			soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND3, "sound/pigBowGag3");
			soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND4, "sound/pigBowGag4");
			soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND5, "sound/pigBowGag5");
			soundManager.addSound(MidGame.PIG_BOW_BURP_SOUND1, "sound/pigBowBurp1");
			soundManager.addSound(MidGame.PIG_BOW_BURP_SOUND4, "sound/pigBowBurp4");
			// The stuck group covers twisting while stuck, plus separate ids for starting and
			// leaving the stuck state. The stretch variants for the same state are registered
			// further down.
			soundManager.addSound(MidGame.PIG_STUCK_TWIST_SOUND1, "sound/pigstucktwist1");
			soundManager.addSound(MidGame.PIG_STUCK_TWIST_SOUND2, "sound/pigstucktwist2");
			soundManager.addSound(MidGame.PIG_STUCK_TWIST_SOUND3, "sound/pigstucktwist3");
			soundManager.addSound(MidGame.PIG_LEAVE_STUCK_SOUND1, "sound/pigleavestuck1");
			soundManager.addSound(MidGame.PIG_START_STUCK_SOUND1, "sound/pigstartstuck1");
			soundManager.addSound(MidGame.PIG_BOW_GAG_READY_SOUND1, "sound/pigBowGagReady1");
			soundManager.addSound(MidGame.PIG_BOW_GAG_READY_SOUND2, "sound/pigBowGagReady2");
			// TUBE_UNLOCKING_SOUND1 loads tubeopen; the constant and the path use different words
			// for the same event.
			soundManager.addSound(MidGame.TUBE_TRANSFER_SOUND1, "sound/tubetransfer");
			soundManager.addSound(MidGame.TUBE_UNLOCKING_SOUND1, "sound/tubeopen");
			soundManager.addSound(MidGame.SAW_BLADE_LOOP_SOUND, "sound/sawBladeLoop");
			soundManager.addSound(MidGame.DRILLER_HIT1_SOUND, "sound/drillerHit1");
			soundManager.addSound(MidGame.DRILLER_TAKE_OFF_SOUND, "sound/drillerStart");
			soundManager.addSound(MidGame.SAW_BLADE_HIT1_SOUND, "sound/sawBladeHit1");
			soundManager.addSound(MidGame.SAW_BLADE_HIT2_SOUND, "sound/sawBladeHit2");
			soundManager.addSound(MidGame.ASHLEY_START_SOUND, "sound/ashleyStart1");
			soundManager.addSound(MidGame.KING_START_SOUND, "sound/kingStart1");
			soundManager.addSound(MidGame.SUSHI_GRASS_BOUNCE_SOUND, "sound/sushigrassbounce");
			// Countdown uses two ids, a plain beep and a rising beep, each with its own file.
			soundManager.addSound(MidGame.COUNTDOWN_BEEP_SOUND, "sound/countdownBeep");
			soundManager.addSound(MidGame.COUNTDOWN_BEEP_UP_SOUND, "sound/countdownBeepUp");
			soundManager.addSound(MidGame.HIT_CHECKPOINT_SOUND, "sound/checkpointRing");
			soundManager.addSound(MidGame.DEAN_DRUMS_SOUND, "sound/deanDrums");
			soundManager.addSound(MidGame.MAGNET_START_SOUND, "sound/magnetStart");
			soundManager.addSound(MidGame.SHIELD_START_SOUND, "sound/shieldStart");
			soundManager.addSound(MidGame.DOOR_OPEN_SOUND, "sound/doorOpen");
			soundManager.addSound(MidGame.CLOCK_POWERUP_SOUND, "sound/clockPowerupGrab");
			// PIG_HIT_HEAD_SOUND1 and PIG_HIT_HEAD_SOUND2 load bonk3 and bonk4, so the digits in
			// the ids do not line up with the digits in the paths.
			soundManager.addSound(MidGame.PIG_HIT_HEAD_SOUND1, "sound/bonk3");
			soundManager.addSound(MidGame.PIG_HIT_HEAD_SOUND2, "sound/bonk4");
			// This path is the same one already registered for HEALTH_ADD1_SOUND, so both ids
			// resolve to one clip.
			soundManager.addSound(MidGame.DISGUISE_CHANGE_SOUND, "sound/healthaddsparkle");
			soundManager.addSound(MidGame.CARD_WARP_SOUND, "sound/cardWarp");
			soundManager.addSound(MidGame.DART_IMPACT_SOUND, "sound/dartImpact");
			soundManager.addSound(MidGame.DART_IMPACT2_SOUND, "sound/dartImpact2");
			soundManager.addSound(MidGame.OCTOPUS_SPLASH1_SOUND, "sound/octopusSplash1");
			soundManager.addSound(MidGame.OCTOPUS_SPLASH2_SOUND, "sound/octopusSplash2");
			soundManager.addSound(MidGame.OCTOPUS_ARM_SWING1_SOUND, "sound/octopusArmSwing1");
			// A long run of bug voice and action sounds follows, mostly in numbered pairs. Each
			// pair member is its own id, and the table does no pairing.
			soundManager.addSound(MidGame.BUG_KNIFE_THROW1_SOUND, "sound/bugKnifeThrowing1");
			soundManager.addSound(MidGame.BUG_KNIFE_THROW2_SOUND, "sound/bugKnifeThrowing2");
			soundManager.addSound(MidGame.BUG_SPITTING1_SOUND, "sound/bugSpitting1");
			soundManager.addSound(MidGame.BUG_SPITTING2_SOUND, "sound/bugSpitting2");
			soundManager.addSound(MidGame.BUG_EWW1_SOUND, "sound/bugEww1");
			soundManager.addSound(MidGame.BUG_EWW2_SOUND, "sound/bugEww2");
			soundManager.addSound(MidGame.BUG_SCREAM1_SOUND, "sound/bugScream1");
			soundManager.addSound(MidGame.BUG_SCREAM2_SOUND, "sound/bugScream2");
			soundManager.addSound(MidGame.BUG_SOBBING1_SOUND, "sound/bugSobbing1");
			soundManager.addSound(MidGame.BUG_SOBBING2_SOUND, "sound/bugSobbing2");
			soundManager.addSound(MidGame.BUG_TRIP1_SOUND, "sound/bugTrip1");
			soundManager.addSound(MidGame.BUG_TRIP2_SOUND, "sound/bugTrip2");
			soundManager.addSound(MidGame.SHIELD_SHATTER_SOUND, "sound/shieldShatter");
			soundManager.addSound(MidGame.SPACE_DOOR_ATTACH_SOUND, "sound/spaceDoorAttach");
			soundManager.addSound(MidGame.SPACE_DOOR_CLANK_SOUND, "sound/spaceDoorClank");
			soundManager.addSound(MidGame.BUG_BARFING1_SOUND, "sound/bugBarfing1");
			soundManager.addSound(MidGame.BUG_BARFING2_SOUND, "sound/bugBarfing2");
			// SPACE_DOOR_MOVE_ALL1_SOUND carries a digit in its id, but its path spaceDoorMoveAll
			// has none.
			soundManager.addSound(MidGame.SPACE_DOOR_MOVE_ALL1_SOUND, "sound/spaceDoorMoveAll");
			soundManager.addSound(MidGame.BANANA_SHOOT_SOUND, "sound/bananashoot");
			// HIT_BRAKES_SOUND1 loads hitbrakes with no digit, while HIT_BRAKES_SOUND2 loads
			// hitbrakes2.
			soundManager.addSound(MidGame.HIT_BRAKES_SOUND1, "sound/hitbrakes");
			soundManager.addSound(MidGame.HIT_BRAKES_SOUND2, "sound/hitbrakes2");
			soundManager.addSound(MidGame.BUG_BUMPED_SOUND, "sound/bugbumped");
			soundManager.addSound(MidGame.BUG_CUCKOO_SOUND, "sound/bugcuckoo");
			soundManager.addSound(MidGame.CRATE_BANG_SOUND, "sound/crateBang");
			soundManager.addSound(MidGame.INFLATE_BUBBLE1_SOUND, "sound/inflateBubble1");
			soundManager.addSound(MidGame.INFLATE_BUBBLE2_SOUND, "sound/inflateBubble2");
			soundManager.addSound(MidGame.INFLATE_BUBBLE3_SOUND, "sound/inflateBubble3");
			soundManager.addSound(MidGame.BUBBLE_POP_SOUND, "sound/bubblePop");
			soundManager.addSound(MidGame.BOOST_COLUMN_RISE_SOUND, "sound/boostColumnRise");
			soundManager.addSound(MidGame.BOOST_COLUMN_LOWER_SOUND, "sound/boostColumnLower");
			soundManager.addSound(MidGame.SODA_DRINK_SOUND, "sound/sodaDrink");
			soundManager.addSound(MidGame.BUBBLE_CHEW_SOUND, "sound/bubbleChew");
			soundManager.addSound(MidGame.PIG_JUMP_SOUND, "sound/pigJumpBounce");
			soundManager.addSound(MidGame.BOTTLE_ROLL1_SOUND, "sound/bottleRoll1");
			soundManager.addSound(MidGame.BOTTLE_ROLL2_SOUND, "sound/bottleRoll2");
			soundManager.addSound(MidGame.BOTTLE_SLIDE1_SOUND, "sound/bottleMove1");
			soundManager.addSound(MidGame.BOTTLE_SLIDE2_SOUND, "sound/bottleMove2");
			soundManager.addSound(MidGame.SHRIMP_SQUISH1_SOUND, "sound/shrimpSquish1");
			soundManager.addSound(MidGame.SHRIMP_SQUISH2_SOUND, "sound/shrimpSquish2");
			soundManager.addSound(MidGame.PIG_SLIP1_SOUND, "sound/playerSlip1");
			soundManager.addSound(MidGame.PIG_SLIP2_SOUND, "sound/playerSlip2");
			soundManager.addSound(MidGame.WARP_ARRIVE_SOUND, "sound/warpArrive");
			soundManager.addSound(MidGame.PINATA_RUN_SOUND, "sound/pinataRun");
			soundManager.addSound(MidGame.PINATA_NEIGH_SOUND, "sound/pinataNeigh");
			soundManager.addSound(MidGame.BALLERINA_SOUND, "sound/ballerinaSpin");
			// Two zoom-out variants and one zoom-in are registered; the zoom-in has no numbered
			// partner.
			soundManager.addSound(MidGame.CAMERA_ZOOM_OUT1_SOUND, "sound/cameraZoomOut1");
			soundManager.addSound(MidGame.CAMERA_ZOOM_OUT2_SOUND, "sound/cameraZoomOut2");
			soundManager.addSound(MidGame.CAMERA_ZOOM_IN_SOUND, "sound/cameraZoomIn");
			soundManager.addSound(MidGame.BULLY_DRINK_SOUND, "sound/bullyDrinking");
			soundManager.addSound(MidGame.BULLY_HICCUP_SOUND, "sound/bullyHiccup");
			soundManager.addSound(MidGame.BULLY_PUNCH_SOUND, "sound/bullyPunch");
			soundManager.addSound(MidGame.BEER_FILLING_SOUND, "sound/beerFilling");
			soundManager.addSound(MidGame.BOWLING_PIN_HIT1_SOUND, "sound/bowlingPin1");
			soundManager.addSound(MidGame.BOWLING_PIN_HIT2_SOUND, "sound/bowlingPin2");
			soundManager.addSound(MidGame.BOWLING_PIN_HIT3_SOUND, "sound/bowlingPin3");
			soundManager.addSound(MidGame.BOWLING_PIN_WOBBLE_SOUND, "sound/bowlingPinWobble");
			soundManager.addSound(MidGame.BIG_BUG_LAUGH1_SOUND, "sound/bigBugLaugh1");
			soundManager.addSound(MidGame.BIG_BUG_LAUGH2_SOUND, "sound/bigBugLaugh2");
			soundManager.addSound(MidGame.BIG_BUG_ANGRY1_SOUND, "sound/bigBugAngry1");
			soundManager.addSound(MidGame.BIG_BUG_ANGRY2_SOUND, "sound/bigBugAngry2");
			soundManager.addSound(MidGame.BEER_STEIN_SLIDE_SOUND, "sound/beerSteinSlide");
			soundManager.addSound(MidGame.BEER_STEIN_CATCH_SOUND, "sound/beerSteinCatch");
			// BEER_STEIN_THROW_SOUND loads bigBugThrow, whereas BUG_THROW_SOUND a few entries
			// later loads bugThrow. These are two separate files, despite the similar names.
			soundManager.addSound(MidGame.BEER_STEIN_THROW_SOUND, "sound/bigBugThrow");
			// BUG_LAUGH1_SOUND, BUG_LAUGH2_SOUND and BUG_LAUGH3_SOUND all pass the same
			// bugMeanLaugh path, so whichever of the three ids is played, the same clip results.
			soundManager.addSound(MidGame.BUG_LAUGH1_SOUND, "sound/bugMeanLaugh");
			soundManager.addSound(MidGame.BUG_LAUGH2_SOUND, "sound/bugMeanLaugh");
			soundManager.addSound(MidGame.BUG_LAUGH3_SOUND, "sound/bugMeanLaugh");
			soundManager.addSound(MidGame.BARF_LICKING_SOUND, "sound/barfLicking");
			soundManager.addSound(MidGame.BUG_THROW_SOUND, "sound/bugThrow");
			soundManager.addSound(MidGame.WASABI_SPIT_SOUND, "sound/wasabiSpit");
			soundManager.addSound(MidGame.BARF_BALL_SPLASH1_SOUND, "sound/barfBallSplash1");
			soundManager.addSound(MidGame.BARF_BALL_SPLASH2_SOUND, "sound/barfBallSplash2");
			soundManager.addSound(MidGame.GLUTTON_HURT_SOUND, "sound/gluttonHurt");
			soundManager.addSound(MidGame.GLUTTON_EAT_SOUND, "sound/gluttonEatBall");
			soundManager.addSound(MidGame.GLUTTON_SPIT_SOUND, "sound/gluttonSpitBall");
			soundManager.addSound(MidGame.GLUTTON_BALL_CONVERT_BACK_SOUND, "sound/gluttonBallConvertBack");
			soundManager.addSound(MidGame.GLUTTON_BALL_CONVERT_SOUND, "sound/gluttonBallConvert");
			soundManager.addSound(MidGame.GLUTTON_BARF_PREP_SOUND, "sound/gluttonBarfPrep");
			soundManager.addSound(MidGame.TRASH_THROWAWAY_SOUND, "sound/trashThrowAway");
			// The NEW_AWARD ids load the awardgold, awardsilver and awardbronze files. They are
			// registered alongside, not in place of, the older AWARD_* ids bound to the rank*place
			// files.
			soundManager.addSound(MidGame.NEW_AWARD_FIRST_SOUND, "sound/awardgold");
			soundManager.addSound(MidGame.NEW_AWARD_SECOND_SOUND, "sound/awardsilver");
			soundManager.addSound(MidGame.NEW_AWARD_THIRD_SOUND, "sound/awardbronze");
			// The three MENU_KNOCK ids load marimba files instead of files named after knocking.
			// The path strings are kept exactly as they stand.
			soundManager.addSound(MidGame.MENU_KNOCK_SOUND1, "sound/marimba_m_c1");
			soundManager.addSound(MidGame.MENU_KNOCK_SOUND2, "sound/marimba_m_e1");
			soundManager.addSound(MidGame.MENU_KNOCK_SOUND3, "sound/marimba_m_g1");
			soundManager.addSound(MidGame.BALL_JUMP_SOUND1, "sound/balljump");
			soundManager.addSound(MidGame.BUG_TEETERING_SOUND1, "sound/bugTeetering");
			soundManager.addSound(MidGame.BUG_TEETERING_FALL_SOUND1, "sound/bugTeeteringFalling");
			soundManager.addSound(MidGame.BUG_HELP_ME_SOUND1, "sound/bugHelpMe");
			soundManager.addSound(MidGame.BUG_SQUISHED_CRY_SOUND1, "sound/bugSquishedCry");
			soundManager.addSound(MidGame.BUG_FACE_SQUISHED_SOUND1, "sound/bugFaceSquished");
			soundManager.addSound(MidGame.BUG_FACE_SQUISHED_SOUND2, "sound/bugFaceSquished2");
			soundManager.addSound(MidGame.BUG_DARTINBUTT_CRY_SOUND1, "sound/bugDartButtCry");
			soundManager.addSound(MidGame.BUG_DARTINBUTT_CRY_SOUND2, "sound/bugDartButtCry2");
			soundManager.addSound(MidGame.BUG_JUMPING_SOUND1, "sound/bugJumping1");
			soundManager.addSound(MidGame.BUG_JUMPING_SOUND2, "sound/bugJumping2");
			// BUG_IN_MOUTH_SOUND1 to BUG_IN_MOUTH_SOUND5 and BUG_SICK_READY_SOUND1 to
			// BUG_SICK_READY_SOUND5 are each registered one by one. Nothing loops over a count, so
			// adding or removing a variant means editing a line here.
			soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND1, "sound/bugInMouth1");
			soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND2, "sound/bugInMouth2");
			soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND3, "sound/bugInMouth3");
			soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND4, "sound/bugInMouth4");
			soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND5, "sound/bugInMouth5");
			soundManager.addSound(MidGame.BUG_SICK_READY_SOUND1, "sound/bugSickReady1");
			soundManager.addSound(MidGame.BUG_SICK_READY_SOUND2, "sound/bugSickReady2");
			soundManager.addSound(MidGame.BUG_SICK_READY_SOUND3, "sound/bugSickReady3");
			soundManager.addSound(MidGame.BUG_SICK_READY_SOUND4, "sound/bugSickReady4");
			soundManager.addSound(MidGame.BUG_SICK_READY_SOUND5, "sound/bugSickReady5");
			// Six barf blob variants are followed by four splash variants; each set is independent
			// of the other.
			soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND1, "sound/bugBarfBlob1");
			soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND2, "sound/bugBarfBlob2");
			soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND3, "sound/bugBarfBlob3");
			soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND4, "sound/bugBarfBlob4");
			soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND5, "sound/bugBarfBlob5");
			soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND6, "sound/bugBarfBlob6");
			soundManager.addSound(MidGame.BARF_BLOB_SPLASH_SOUND1, "sound/barfBlobSplash1");
			soundManager.addSound(MidGame.BARF_BLOB_SPLASH_SOUND2, "sound/barfBlobSplash2");
			soundManager.addSound(MidGame.BARF_BLOB_SPLASH_SOUND3, "sound/barfBlobSplash3");
			soundManager.addSound(MidGame.BARF_BLOB_SPLASH_SOUND4, "sound/barfBlobSplash4");
			soundManager.addSound(MidGame.TENNIS_BALL_HIT_SOUND1, "sound/tennisballHit1");
			soundManager.addSound(MidGame.TENNIS_BALL_HIT_SOUND2, "sound/tennisballHit2");
			// These paths start with a capital letter, unlike most of the table. Since the string
			// goes to addSound unchanged, its case has to match whatever soundManager resolves, so
			// a careless edit that lowercases it may stop the clip from being found.
			soundManager.addSound(MidGame.ACCORD_HIGH_NOTE_SOUND, "sound/AccordionHighNote");
			soundManager.addSound(MidGame.ACCORD_LOW_NOTE_SOUND, "sound/AccordionLowNote");
			soundManager.addSound(MidGame.ACCORD_PRE_BARF_SOUND, "sound/AccordPreBarf");
			soundManager.addSound(MidGame.ACCORD_BARFING_SOUND1, "sound/AccordBarf1");
			soundManager.addSound(MidGame.ACCORD_BARFING_SOUND2, "sound/AccordBarf2");
			soundManager.addSound(MidGame.CENTIPEDE_HIT_WALL_SOUND, "sound/CentipedeHit");
			soundManager.addSound(MidGame.CENTIPEDE_BITE_SOUND, "sound/CentipedeBite");
			soundManager.addSound(MidGame.CENTIPEDE_BARF_SOUND, "sound/CentipedeBarf");
			soundManager.addSound(MidGame.PLAYER_ATTACKED_BOSS_SOUND, "sound/playerAttackedBoss");
			// The GHOST_* constants have no _SOUND suffix, but they are passed to addSound exactly
			// like the rest; the suffix is only part of the name.
			soundManager.addSound(MidGame.GHOST_IDLE_MOVE, "sound/ghostIdleMove");
			soundManager.addSound(MidGame.GHOST_CRYING, "sound/ghostCrying");
			soundManager.addSound(MidGame.GHOST_GETTING_EATEN, "sound/ghostGettingEaten");
			soundManager.addSound(MidGame.GHOST_GO_HOME_EATEN, "sound/ghostGoHomeEaten");
			soundManager.addSound(MidGame.GHOST_BARFED_ON, "sound/ghostBarfedOn");
			soundManager.addSound(MidGame.GHOST_CLEANING, "sound/ghostCleaning");
			// The big explosion, centipede walk and boss anger sounds each come as a pair of
			// numbered ids.
			soundManager.addSound(MidGame.BIG_EXPLODE_SOUND1, "sound/explodeBig1");
			soundManager.addSound(MidGame.BIG_EXPLODE_SOUND2, "sound/explodeBig2");
			soundManager.addSound(MidGame.CENTI_WALK_SOUND1, "sound/CentipedeWalk1");
			soundManager.addSound(MidGame.CENTI_WALK_SOUND2, "sound/CentipedeWalk2");
			soundManager.addSound(MidGame.BOSS_ANGRY_SOUND1, "sound/BossAngry1");
			soundManager.addSound(MidGame.BOSS_ANGRY_SOUND2, "sound/BossAngry2");
			// Eight cheer variants, BUG_CHEER_SOUND1 to BUG_CHEER_SOUND8, are the largest single
			// numbered set in the table.
			soundManager.addSound(MidGame.BUG_CHEER_SOUND1, "sound/bugCheer1");
			soundManager.addSound(MidGame.BUG_CHEER_SOUND2, "sound/bugCheer2");
			soundManager.addSound(MidGame.BUG_CHEER_SOUND3, "sound/bugCheer3");
			soundManager.addSound(MidGame.BUG_CHEER_SOUND4, "sound/bugCheer4");
			soundManager.addSound(MidGame.BUG_CHEER_SOUND5, "sound/bugCheer5");
			soundManager.addSound(MidGame.BUG_CHEER_SOUND6, "sound/bugCheer6");
			soundManager.addSound(MidGame.BUG_CHEER_SOUND7, "sound/bugCheer7");
			soundManager.addSound(MidGame.BUG_CHEER_SOUND8, "sound/bugCheer8");
			soundManager.addSound(MidGame.OCTO_PATCH_SLIDE_SOUND, "sound/octopusPatchSlide");
			soundManager.addSound(MidGame.OCTO_SINK_SPLASH_SOUND, "sound/octopusSinkSplash");
			soundManager.addSound(MidGame.OCTO_BLADE_SWISH_SOUND, "sound/octopusBladeSwish");
			soundManager.addSound(MidGame.FISH_ANGRY_SOUND, "sound/fishAngry");
			soundManager.addSound(MidGame.FISH_LAUGHING_SOUND, "sound/fishLaughing");
			soundManager.addSound(MidGame.FISH_COMES_OUT_SOUND, "sound/fishComeOut");
			soundManager.addSound(MidGame.FISH_GOES_IN_SOUND, "sound/fishGoIn");
			soundManager.addSound(MidGame.FISH_ATTACH_GUN_SOUND, "sound/fishAttachGun");
			soundManager.addSound(MidGame.FISH_BLINKS_SOUND, "sound/fishBlinks");
			// A single cannon id is followed by four demon mask ids for opening, slow opening,
			// pre-smash and moving.
			soundManager.addSound(MidGame.CANNON_SHOOT_SOUND, "sound/cannonShoot");
			soundManager.addSound(MidGame.DEMONMASK_OPEN_SOUND, "sound/demonMaskOpen");
			soundManager.addSound(MidGame.DEMONMASK_OPEN_SLOW_SOUND, "sound/demonMaskOpenSlow");
			soundManager.addSound(MidGame.DEMONMASK_PRE_SMASH_SOUND, "sound/demonMaskPreSmash");
			soundManager.addSound(MidGame.DEMONMASK_MOVING_SOUND, "sound/demonMaskMoving");
			// Four attack and three broken variants for the blade are registered as seven separate
			// ids.
			soundManager.addSound(MidGame.BUGBLADE_ATTACK_SOUND1, "sound/bugBladeAttack1");
			soundManager.addSound(MidGame.BUGBLADE_ATTACK_SOUND2, "sound/bugBladeAttack2");
			soundManager.addSound(MidGame.BUGBLADE_ATTACK_SOUND3, "sound/bugBladeAttack3");
			soundManager.addSound(MidGame.BUGBLADE_ATTACK_SOUND4, "sound/bugBladeAttack4");
			soundManager.addSound(MidGame.BUGBLADE_BROKEN_SOUND1, "sound/bugBladeBroken1");
			soundManager.addSound(MidGame.BUGBLADE_BROKEN_SOUND2, "sound/bugBladeBroken2");
			soundManager.addSound(MidGame.BUGBLADE_BROKEN_SOUND3, "sound/bugBladeBroken3");
			soundManager.addSound(MidGame.EEL_ZAP_SOUND, "sound/eelZap");
			soundManager.addSound(MidGame.EEL_JUMP_SOUND, "sound/eelJump");
			soundManager.addSound(MidGame.COLOR_DOOR_OPEN_SOUND, "sound/colorDoorOpen");
			soundManager.addSound(MidGame.COLOR_DOOR_CLOSE_SOUND, "sound/colorDoorClose");
			soundManager.addSound(MidGame.FLOOR_FLIP_SOUND, "sound/colorFloorChange");
			soundManager.addSound(MidGame.BUG_EAT_SOUND1, "sound/bugEat1");
			soundManager.addSound(MidGame.BUG_EAT_SOUND2, "sound/bugEat2");
			soundManager.addSound(MidGame.BUG_EAT_SOUND3, "sound/bugEat3");
			soundManager.addSound(MidGame.BUG_CHOP_FOOD_SOUND1, "sound/bugChopFood1");
			soundManager.addSound(MidGame.BUG_CHOP_FOOD_SOUND2, "sound/bugChopFood2");
			// CLAM_SPIT_PLAYER_PRE_SOUND takes the unsuffixed clamSpitPlayer file, while
			// CLAM_SPIT_PLAYER_SOUND takes clamSpitPlayer2. Keep this pairing in mind when
			// swapping either file.
			soundManager.addSound(MidGame.CLAM_SPIT_PLAYER_PRE_SOUND, "sound/clamSpitPlayer");
			soundManager.addSound(MidGame.CLAM_SPIT_PLAYER_SOUND, "sound/clamSpitPlayer2");
			soundManager.addSound(MidGame.TIMED_NODE_BUZZER_SOUND, "sound/timedNodeBuzzer");
			// TIMED_LEVEL_START_SOUND loads clockTickStart and SURVIVAL_LEVEL_START_SOUND loads
			// heartBeatStart, so each level-start id has its own clip.
			soundManager.addSound(MidGame.TIMED_LEVEL_START_SOUND, "sound/clockTickStart");
			soundManager.addSound(MidGame.SURVIVAL_LEVEL_START_SOUND, "sound/heartBeatStart");
			soundManager.addSound(MidGame.QUEST_ENDED_SOUND, "sound/questEnded");
			soundManager.addSound(MidGame.PUZZLE_SNAP_SOUND, "sound/puzzleSnap");
			soundManager.addSound(MidGame.CAT_CRY_SOUND1, "sound/catCry1");
			soundManager.addSound(MidGame.CAT_CRY_SOUND2, "sound/catCry2");
			soundManager.addSound(MidGame.CAT_FLYING_SOUND, "sound/catFlying");
			soundManager.addSound(MidGame.CAT_BUZZING_SOUND, "sound/catBuzzing");
			soundManager.addSound(MidGame.CONFETTI_SPIT_SOUND, "sound/confettiSpit");
			soundManager.addSound(MidGame.TURN_AROUND_SOUND, "sound/pigTurnAround");
			soundManager.addSound(MidGame.CHIP_EAT_SOUND1, "sound/chipEat1");
			soundManager.addSound(MidGame.CHIP_EAT_SOUND2, "sound/chipEat2");
			soundManager.addSound(MidGame.CHIP_EAT_SOUND3, "sound/chipEat3");
			soundManager.addSound(MidGame.CHIP_SPIN_SOUND, "sound/chipSpin");
			// The nacho boss has four hurt, three laugh and two angry ids, each bound to the file
			// with the matching digit.
			soundManager.addSound(MidGame.NACHO_BOSS_HURT_SOUND1, "sound/nachoBossHurt1");
			soundManager.addSound(MidGame.NACHO_BOSS_HURT_SOUND2, "sound/nachoBossHurt2");
			soundManager.addSound(MidGame.NACHO_BOSS_HURT_SOUND3, "sound/nachoBossHurt3");
			soundManager.addSound(MidGame.NACHO_BOSS_HURT_SOUND4, "sound/nachoBossHurt4");
			soundManager.addSound(MidGame.NACHO_BOSS_LAUGH_SOUND1, "sound/nachoBossLaugh1");
			soundManager.addSound(MidGame.NACHO_BOSS_LAUGH_SOUND2, "sound/nachoBossLaugh2");
			soundManager.addSound(MidGame.NACHO_BOSS_LAUGH_SOUND3, "sound/nachoBossLaugh3");
			soundManager.addSound(MidGame.NACHO_BOSS_ANGRY_SOUND1, "sound/nachoBossAngry1");
			soundManager.addSound(MidGame.NACHO_BOSS_ANGRY_SOUND2, "sound/nachoBossAngry2");
			soundManager.addSound(MidGame.SALSA_SPLAT_SOUND1, "sound/salsaSplat");
			soundManager.addSound(MidGame.BUBBLE_BIG_POP_SOUND1, "sound/bubbleBigPop");
			soundManager.addSound(MidGame.BUBBLE_BIG_POP_SOUND2, "sound/bubbleBigPop2");
			// The time wand has three ids for its start, its tick and its end.
			soundManager.addSound(MidGame.TIME_WAND_START_SOUND, "sound/wandStart");
			soundManager.addSound(MidGame.TIME_WAND_TICK_SOUND, "sound/wandTick");
			soundManager.addSound(MidGame.TIME_WAND_END_SOUND, "sound/wandEnd");
			soundManager.addSound(MidGame.RUBBER_BOUNCE_SOUND, "sound/rubberBounce");
			// The stretch sounds come in four out and four back ids, each with the matching digit
			// in its path.
			soundManager.addSound(MidGame.PIG_STUCK_STRETCH_OUT1, "sound/pigstuckStretchOut1");
			soundManager.addSound(MidGame.PIG_STUCK_STRETCH_OUT2, "sound/pigstuckStretchOut2");
			soundManager.addSound(MidGame.PIG_STUCK_STRETCH_OUT3, "sound/pigstuckStretchOut3");
			soundManager.addSound(MidGame.PIG_STUCK_STRETCH_OUT4, "sound/pigstuckStretchOut4");
			soundManager.addSound(MidGame.PIG_STUCK_STRETCH_BACK1, "sound/pigstuckStretchBack1");
			soundManager.addSound(MidGame.PIG_STUCK_STRETCH_BACK2, "sound/pigstuckStretchBack2");
			soundManager.addSound(MidGame.PIG_STUCK_STRETCH_BACK3, "sound/pigstuckStretchBack3");
			soundManager.addSound(MidGame.PIG_STUCK_STRETCH_BACK4, "sound/pigstuckStretchBack4");
			soundManager.addSound(MidGame.QUEST_MID_SOUND, "sound/questMid");
			soundManager.addSound(MidGame.PIE_THROW_SOUND1, "sound/pieThrow");
			soundManager.addSound(MidGame.PIE_THROW_SOUND2, "sound/pieThrow2");
			// STRAW_STUCK_START_SOUND loads strawSuckStart, so the id says stuck where the path
			// says suck.
			soundManager.addSound(MidGame.STRAW_STUCK_START_SOUND, "sound/strawSuckStart");
			soundManager.addSound(MidGame.MUD_STOP_SOUND1, "sound/mudStop1");
			soundManager.addSound(MidGame.MUD_STOP_SOUND2, "sound/mudStop2");
			soundManager.addSound(MidGame.FAN_ON_SOUND, "sound/fanTurnOn");
			soundManager.addSound(MidGame.FAN_OFF_SOUND, "sound/fanTurnOff");
			soundManager.addSound(MidGame.FOOD_BREAK_SOUND1, "sound/foodBreak1");
			soundManager.addSound(MidGame.FOOD_BREAK_SOUND2, "sound/foodBreak2");
			soundManager.addSound(MidGame.FOOD_BREAK_SOUND3, "sound/foodBreak3");
			soundManager.addSound(MidGame.BOSS_PIG_SMASH_SOUND1, "sound/bossPigSmash1");
			soundManager.addSound(MidGame.BOSS_PIG_SMASH_SOUND2, "sound/bossPigSmash2");
			// BOSS_PIG_EAT_SOUND1 and BOSS_PIG_EAT_SOUND2 both pass the bossPigEat1 path, so the
			// two ids play the same file.
			soundManager.addSound(MidGame.BOSS_PIG_EAT_SOUND1, "sound/bossPigEat1");
			soundManager.addSound(MidGame.BOSS_PIG_EAT_SOUND2, "sound/bossPigEat1");
			soundManager.addSound(MidGame.BOSS_PIG_LASER_SOUND1, "sound/bossPigLaser1");
			soundManager.addSound(MidGame.BOSS_PIG_LASER_SOUND2, "sound/bossPigLaser2");
			soundManager.addSound(MidGame.BOSS_PIG_BARF_SOUND1, "sound/bossPigBarf1");
			soundManager.addSound(MidGame.BOSS_PIG_BARF_SOUND2, "sound/bossPigBarf2");
			soundManager.addSound(MidGame.BOSS_PIG_BARF_SOUND3, "sound/bossPigBarf3");
			// Seven talk variants are registered one per line, BOSS_PIG_TALK_SOUND1 to
			// BOSS_PIG_TALK_SOUND7.
			soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND1, "sound/bossPigTalk1");
			soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND2, "sound/bossPigTalk2");
			soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND3, "sound/bossPigTalk3");
			soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND4, "sound/bossPigTalk4");
			soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND5, "sound/bossPigTalk5");
			soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND6, "sound/bossPigTalk6");
			soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND7, "sound/bossPigTalk7");
			soundManager.addSound(MidGame.BOSS_PIG_PRE_BARF_SOUND1, "sound/bossPigPreBarf1");
			soundManager.addSound(MidGame.BOSS_PIG_PRE_BARF_SOUND2, "sound/bossPigPreBarf2");
			// The path names a loop, but as with the other loop clips no loop setting is passed to
			// addSound here. JUKEBOX_START_SOUND is registered as a separate id.
			soundManager.addSound(MidGame.JUKEBOX_MUSIC_SOUND1, "sound/SOLNORO_jukeBox_loop1b");
			soundManager.addSound(MidGame.JUKEBOX_START_SOUND, "sound/jukeBoxStart");
			soundManager.addSound(MidGame.CASH_REGISTER_SOUND, "sound/cashRegisterCoinSpawn");
			// The rooster boss ids mostly match their file stems, but ROOSTER_BOSS_TAILSWISH_SOUND
			// loads roosterTailUp.
			soundManager.addSound(MidGame.ROOSTER_BOSS_START_SOUND, "sound/roosterStart");
			soundManager.addSound(MidGame.ROOSTER_BOSS_HEADSTRETCH_SOUND, "sound/roosterHeadStretch");
			soundManager.addSound(MidGame.ROOSTER_BOSS_HEADSTRIKE_SOUND, "sound/roosterHeadStrike");
			soundManager.addSound(MidGame.ROOSTER_BOSS_TAILSWISH_SOUND, "sound/roosterTailUp");
			soundManager.addSound(MidGame.ROOSTER_BOSS_HURT_SOUND, "sound/roosterHurt");
			soundManager.addSound(MidGame.ROOSTER_BOSS_ANGRY_SOUND, "sound/roosterAngry");
			soundManager.addSound(MidGame.ROOSTER_BOSS_LAYEGGS_SOUND, "sound/roosterLayEggs");
			// Like the GHOST_* ids, the DEAN_* and YETI_* constants have no _SOUND suffix and are
			// registered the same way as every other entry.
			soundManager.addSound(MidGame.DEAN_DIE, "sound/deanDie");
			soundManager.addSound(MidGame.DEAN_DIE_LAND, "sound/deanDieLand");
			soundManager.addSound(MidGame.DEAN_JUMP, "sound/deanJump");
			soundManager.addSound(MidGame.DEAN_LAND, "sound/deanLand");
			soundManager.addSound(MidGame.YETI_ANGRY, "sound/yetiAngry");
			soundManager.addSound(MidGame.YETI_HUNGRY, "sound/yetiHungry");
			soundManager.addSound(MidGame.YETI_HURT_MOAN, "sound/yetiHurtMoan");
			soundManager.addSound(MidGame.YETI_BRAINS_OPEN_START, "sound/yetiBrainsOpenStart");
			soundManager.addSound(MidGame.YETI_BRAINS_OPEN, "sound/yetiBrainsOpen");
			soundManager.addSound(MidGame.YETI_BRAINS_MOVE1, "sound/yetiBrainsMove1");
			soundManager.addSound(MidGame.YETI_BRAINS_MOVE2, "sound/yetiBrainsMove2");
			soundManager.addSound(MidGame.YETI_BRAINS_MOVE3, "sound/yetiBrainsMove3");
			soundManager.addSound(MidGame.DEAN_JUMP_IN_BRAINS, "sound/deanJumpInBrains");
			// The power down, flicker and up ids are three separate clips, and nothing here
			// enforces an order for playing them.
			soundManager.addSound(MidGame.LEVEL_POWER_DOWN, "sound/levelPowerDown");
			soundManager.addSound(MidGame.LEVEL_POWER_FLICKER, "sound/levelPowerFlicker");
			soundManager.addSound(MidGame.LEVEL_POWER_UP, "sound/levelPowerUp");
			soundManager.addSound(MidGame.SPARKS_ZAP_SOUND1, "sound/sparksZap1");
			soundManager.addSound(MidGame.SPARKS_ZAP_SOUND2, "sound/sparksZap2");
			soundManager.addSound(MidGame.TREE_HIT_SOUND1, "sound/treeBump1");
			soundManager.addSound(MidGame.TREE_HIT_SOUND2, "sound/treeBump2");
			soundManager.addSound(MidGame.BURNING_SOUND1, "sound/burning1");
			soundManager.addSound(MidGame.BURNING_SOUND2, "sound/burning2");
			soundManager.addSound(MidGame.BURNING_SOUND3, "sound/burning3");
			soundManager.addSound(MidGame.BUG_COUGHING_SOUND1, "sound/bugCoughing1");
			soundManager.addSound(MidGame.BUG_COUGHING_SOUND2, "sound/bugCoughing2");
			soundManager.addSound(MidGame.FOG_REMOVAL_SOUND, "sound/fogRemove");
			// The editor sounds are registered in the same unconditional block as the gameplay
			// sounds. Only the completion flag decides whether they load, not any editor state.
			soundManager.addSound(MidGame.EDITOR_GRAB_SOUND, "sound/editorGrabObject");
			soundManager.addSound(MidGame.EDITOR_INCREASE_SOUND, "sound/editorIncreaseObjects");
			soundManager.addSound(MidGame.EDITOR_NEXT_OBJECT_SOUND, "sound/editorNextObject");
			// This entry and the next both register id 631 (both constants are 631), each with a different path.
			// Which clip ends up behind 631 depends on how addSound treats a repeated id.
			soundManager.addSound(MidGame.EDITOR_PREVIOUS_OBJECT_SOUND, "sound/editorPreviousObject");
			// The two equal ids on this line and the one above are registered in this order.
			// Swapping the two lines changes which path is the last one addSound receives for that
			// id.
			soundManager.addSound(MidGame.EDITOR_PLACE_OBJECT_SOUND, "sound/editorPlaceObject");
			soundManager.addSound(MidGame.EDITOR_MENU_OPEN_SOUND, "sound/editorMenuOpen");
			soundManager.addSound(MidGame.EDITOR_MENU_CLOSE_SOUND, "sound/editorMenuClose");
			soundManager.addSound(MidGame.EDITOR_PALETTE_OPEN_SOUND, "sound/editorPaletteOpen");
			soundManager.addSound(MidGame.EDITOR_PALETTE_CLOSE_SOUND, "sound/editorPaletteClose");
			soundManager.addSound(MidGame.EDITOR_DECREASE_SOUND, "sound/editorDecreaseObjects");
			soundManager.addSound(MidGame.EDITOR_SWITCH_ON_SOUND, "sound/editorSwitchOn");
			// This is the last registration. New entries belong above the flag assignment, so they
			// stay inside the guard and are re-run together with the rest if an earlier attempt
			// threw before finishing.
			soundManager.addSound(MidGame.EDITOR_SWITCH_OFF_SOUND, "sound/editorSwitchOff");
			
			// The flag is written after the final addSound, not before the table. Moving it up
			// would mark loading as done even when a later addSound throws, and every later call
			// would then skip the entries that never got registered.
			loadOtherSoundsComplete = true; // prevents loading the sounds more than once
		}

		// This line sits outside the if, so it prints on calls that skipped loading as well as on
		// the call that did the work. It is only reached when every addSound in the run returned
		// without throwing.
		Debug.Log("MidGame LoadOtherSounds thread FINISHED \n");
	}
}
