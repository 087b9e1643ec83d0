using Rewired;
using UnityEngine;
using UnityEngine.Analytics;

public sealed partial class MidGame : PigGameBase
{
	/// <summary>
	/// Registers every extra sound effect with the sound manager under its id, at most once per
	/// session. Each id is paired with a path under "sound/". The start and finish log lines run on
	/// every call, including calls that skip the loading, so a finish message alone does not show
	/// that sounds were loaded.
	/// </summary>
	private void LoadOtherSounds()
	{
		Debug.Log("MidGame LoadOtherSounds thread \n");
		// The flag is set only after the last registration succeeds. If an addSound call throws
		// part way through, the flag stays false and the next call starts again from the first
		// sound, re-registering the ones that were already added.
		if (this.loadOtherSoundsComplete == false)
		{
			// This entry passes a literal id instead of a named constant. Its number must stay in
			// step with whatever code plays the fall whistle by this id.
			this.soundManager.addSound(26, "sound/fallwhistle1");
			this.soundManager.addSound(MidGame.FALL_WHISTLE2_SOUND, "sound/fallwhistle2");
			this.soundManager.addSound(MidGame.ICECREAM_HIT1_SOUND, "sound/icecreamhit1");
			this.soundManager.addSound(MidGame.ICECREAM_HIT2_SOUND, "sound/icecreamhit2");
			this.soundManager.addSound(MidGame.EIGHTBALL_DISPENSE_SOUND, "sound/eightballdispense");
			this.soundManager.addSound(MidGame.EIGHTBALL_HOLE_HIT_SOUND, "sound/eightballholehit");
			this.soundManager.addSound(MidGame.TURNSTILE1_SOUND, "sound/turnstile1");
			this.soundManager.addSound(MidGame.TURNSTILE2_SOUND, "sound/turnstile2");
			this.soundManager.addSound(MidGame.TURNSTILE3_SOUND, "sound/turnstile3");
			this.soundManager.addSound(MidGame.RACEPASS1_SOUND, "sound/racepass1");
			this.soundManager.addSound(MidGame.RACEPASS2_SOUND, "sound/racepass2");
			this.soundManager.addSound(MidGame.RACEPASS3_SOUND, "sound/racepass3");
			this.soundManager.addSound(MidGame.RACEBELL1_SOUND, "sound/racebell1");
			this.soundManager.addSound(MidGame.BIRD_EGG_SPLAT_SOUND, "sound/eggSplat1");
			this.soundManager.addSound(MidGame.BIRD_EGG_HATCH_SOUND, "sound/eggHatch1");
			this.soundManager.addSound(MidGame.BIRD_NEST_RUSTLE1_SOUND, "sound/eggNestMove1");
			this.soundManager.addSound(MidGame.BIRD_NEST_RUSTLE2_SOUND, "sound/eggNestMove2");
			this.soundManager.addSound(MidGame.BIRD_NEST_RUSTLE3_SOUND, "sound/eggNestMove3");
			this.soundManager.addSound(MidGame.BIRD_CHICK_CHIRP_SOUND, "sound/birdChirp1");
			this.soundManager.addSound(MidGame.BIRD_CLUCK1_SOUND, "sound/birdCluck1");
			this.soundManager.addSound(MidGame.BIRD_FLAP1_SOUND, "sound/birdFlap1");
			this.soundManager.addSound(MidGame.PIG_HAPPY1_SOUND, "sound/pighappy1");
			this.soundManager.addSound(MidGame.PIG_HAPPY2_SOUND, "sound/pighappy2");
			this.soundManager.addSound(MidGame.PIG_HAPPY3_SOUND, "sound/pighappy3");
			this.soundManager.addSound(MidGame.PIG_HAPPY4_SOUND, "sound/pighappy4");
			this.soundManager.addSound(MidGame.PIG_HAPPY5_SOUND, "sound/pighappy5");
			// Another literal id. Changing either this number or the constant used to play the
			// annoyed sound breaks the link between them.
			this.soundManager.addSound(60, "sound/pigannoyed1");
			this.soundManager.addSound(MidGame.PIG_ANNOYED2_SOUND, "sound/pigannoyed2");
			this.soundManager.addSound(MidGame.PIG_ANNOYED3_SOUND, "sound/pigannoyed3");
			// The same clip is also registered under DISGUISE_CHANGE_SOUND below. Replacing this
			// file changes both sounds.
			this.soundManager.addSound(MidGame.HEALTH_ADD1_SOUND, "sound/healthaddsparkle");
			this.soundManager.addSound(MidGame.CLAM_TALK1_SOUND, "sound/clamTalk1");
			this.soundManager.addSound(MidGame.CLAM_TALK2_SOUND, "sound/clamTalk2");
			this.soundManager.addSound(MidGame.CLAM_TALK3_SOUND, "sound/clamTalk3");
			// The older award ids point at the rank clips. The NEW_AWARD ids further down point at
			// separate gold, silver and bronze files.
			this.soundManager.addSound(MidGame.AWARD_FIRST_SOUND, "sound/rankfirstplace");
			this.soundManager.addSound(MidGame.AWARD_SECOND_SOUND, "sound/ranksecondplace");
			this.soundManager.addSound(MidGame.AWARD_THIRD_SOUND, "sound/rankthirdplace");
			this.soundManager.addSound(MidGame.LEVEL_WIN_SOUND, "sound/levelWrapStart");
			// The name suggests a loop, but whether it repeats is decided where it is played, not
			// by registering it here.
			this.soundManager.addSound(MidGame.PEARL_FLY_SOUND, "sound/pearlShineLoop");
			this.soundManager.addSound(MidGame.PEARL_FLY_HUD_SOUND, "sound/pearlGoToHud");
			this.soundManager.addSound(MidGame.PEARL_HIT_SOUND, "sound/pearlShineHit");
			this.soundManager.addSound(MidGame.CLAM_ARRIVE_SOUND, "sound/clamarrive");
			this.soundManager.addSound(MidGame.CLAM_LEAVE_SOUND, "sound/clamleave");
			this.soundManager.addSound(MidGame.CLAM_SPIT_PEARL_SOUND, "sound/clamspit");
			this.soundManager.addSound(MidGame.PIG_WALK1_SOUND, "sound/pigwalk1");
			this.soundManager.addSound(MidGame.PIG_WALK2_SOUND, "sound/pigwalk2");
			this.soundManager.addSound(MidGame.PIG_WALK3_SOUND, "sound/pigwalk3");
			this.soundManager.addSound(MidGame.PIG_WALK4_SOUND, "sound/pigwalk4");
			this.soundManager.addSound(MidGame.PIG_WALK5_SOUND, "sound/pigwalk5");
			this.soundManager.addSound(MidGame.PIG_WALK6_SOUND, "sound/pigwalk6");
			this.soundManager.addSound(MidGame.LEVEL_END_SOUND, "sound/levelEnd");
			this.soundManager.addSound(MidGame.RACE_DRIVE1_SOUND, "sound/racedrive1");
			this.soundManager.addSound(MidGame.RACE_DRIVE2_SOUND, "sound/racedrive2");
			this.soundManager.addSound(MidGame.RACE_DRIVE3_SOUND, "sound/racedrive3");
			this.soundManager.addSound(MidGame.RACE_DRIVE4_SOUND, "sound/racedrive4");
			this.soundManager.addSound(MidGame.RACE_DRIVE5_SOUND, "sound/racedrive5");
			this.soundManager.addSound(MidGame.OCTAVE_UNLOCKED_SOUND, "sound/octavelock_unlocked");
			this.soundManager.addSound(MidGame.CROWD_BOOH_SOUND, "sound/crowdbooh");
			this.soundManager.addSound(MidGame.STRAW_SUCK_BALL_SOUND, "sound/strawSuckBall");
			this.soundManager.addSound(MidGame.STRAW_SPIT_BALL_SOUND, "sound/strawSpitBall");
			this.soundManager.addSound(MidGame.STRAW_SUCK_EMPTY_SOUND, "sound/strawSuckEmpty");
			this.soundManager.addSound(MidGame.FRUIT_SMASH1_SOUND, "sound/fruitHit1");
			this.soundManager.addSound(MidGame.FRUIT_SMASH2_SOUND, "sound/fruitHit2");
			this.soundManager.addSound(MidGame.FRUIT_SMASH3_SOUND, "sound/fruitHit3");
			this.soundManager.addSound(MidGame.VACUUM_START_SOUND, "sound/vacuumStartUp");
			this.soundManager.addSound(MidGame.VACUUM_STOP_SOUND, "sound/vacuumShutDown");
			this.soundManager.addSound(MidGame.VACUUM_SUCK_BALL_SOUND, "sound/vacuumSuckUp");
			this.soundManager.addSound(MidGame.VACUUM_SPIT_BALL_SOUND, "sound/vacuumSpitOut");
			this.soundManager.addSound(MidGame.VACUUM_LOOP_SOUND, "sound/vacuumLoop");
			this.soundManager.addSound(MidGame.FRYING_PAN_START1_SOUND, "sound/fryingPanStart1");
			this.soundManager.addSound(MidGame.FRYING_PAN_START2_SOUND, "sound/fryingPanStart2");
			this.soundManager.addSound(MidGame.GUARD_TALK1_SOUND, "sound/cakeGuardClearThroat1");
			this.soundManager.addSound(MidGame.GUARD_TALK2_SOUND, "sound/cakeGuardClearThroat2");
			this.soundManager.addSound(MidGame.EAT_BALL_SOUND3, "sound/eatball3");
			this.soundManager.addSound(MidGame.EAT_BALL_SOUND4, "sound/eatball4");
			this.soundManager.addSound(MidGame.EAT_BALL_SOUND5, "sound/eatball5");
			this.soundManager.addSound(MidGame.PIG_BOUNCE_SOUND1, "sound/pigbounce1");
			this.soundManager.addSound(MidGame.PIG_BOUNCE_SOUND2, "sound/pigbounce2");
			this.soundManager.addSound(MidGame.PIG_BOUNCE_SOUND3, "sound/pigbounce3");
			this.soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND1, "sound/pigBowGag1");
			this.soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND2, "sound/pigBowGag2");
			this.soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND3, "sound/pigBowGag3");
			this.soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND4, "sound/pigBowGag4");
			this.soundManager.addSound(MidGame.PIG_BOW_GAG_SOUND5, "sound/pigBowGag5");
			this.soundManager.addSound(MidGame.PIG_BOW_BURP_SOUND1, "sound/pigBowBurp1");
			this.soundManager.addSound(MidGame.PIG_BOW_BURP_SOUND4, "sound/pigBowBurp4");
			this.soundManager.addSound(MidGame.PIG_STUCK_TWIST_SOUND1, "sound/pigstucktwist1");
			this.soundManager.addSound(MidGame.PIG_STUCK_TWIST_SOUND2, "sound/pigstucktwist2");
			this.soundManager.addSound(MidGame.PIG_STUCK_TWIST_SOUND3, "sound/pigstucktwist3");
			this.soundManager.addSound(MidGame.PIG_LEAVE_STUCK_SOUND1, "sound/pigleavestuck1");
			this.soundManager.addSound(MidGame.PIG_START_STUCK_SOUND1, "sound/pigstartstuck1");
			this.soundManager.addSound(MidGame.PIG_BOW_GAG_READY_SOUND1, "sound/pigBowGagReady1");
			this.soundManager.addSound(MidGame.PIG_BOW_GAG_READY_SOUND2, "sound/pigBowGagReady2");
			this.soundManager.addSound(MidGame.TUBE_TRANSFER_SOUND1, "sound/tubetransfer");
			this.soundManager.addSound(MidGame.TUBE_UNLOCKING_SOUND1, "sound/tubeopen");
			this.soundManager.addSound(MidGame.SAW_BLADE_LOOP_SOUND, "sound/sawBladeLoop");
			this.soundManager.addSound(MidGame.DRILLER_HIT1_SOUND, "sound/drillerHit1");
			this.soundManager.addSound(MidGame.DRILLER_TAKE_OFF_SOUND, "sound/drillerStart");
			this.soundManager.addSound(MidGame.SAW_BLADE_HIT1_SOUND, "sound/sawBladeHit1");
			this.soundManager.addSound(MidGame.SAW_BLADE_HIT2_SOUND, "sound/sawBladeHit2");
			this.soundManager.addSound(MidGame.ASHLEY_START_SOUND, "sound/ashleyStart1");
			this.soundManager.addSound(MidGame.KING_START_SOUND, "sound/kingStart1");
			this.soundManager.addSound(MidGame.SUSHI_GRASS_BOUNCE_SOUND, "sound/sushigrassbounce");
			this.soundManager.addSound(MidGame.COUNTDOWN_BEEP_SOUND, "sound/countdownBeep");
			this.soundManager.addSound(MidGame.COUNTDOWN_BEEP_UP_SOUND, "sound/countdownBeepUp");
			this.soundManager.addSound(MidGame.HIT_CHECKPOINT_SOUND, "sound/checkpointRing");
			this.soundManager.addSound(MidGame.DEAN_DRUMS_SOUND, "sound/deanDrums");
			this.soundManager.addSound(MidGame.MAGNET_START_SOUND, "sound/magnetStart");
			this.soundManager.addSound(MidGame.SHIELD_START_SOUND, "sound/shieldStart");
			this.soundManager.addSound(MidGame.DOOR_OPEN_SOUND, "sound/doorOpen");
			this.soundManager.addSound(MidGame.CLOCK_POWERUP_SOUND, "sound/clockPowerupGrab");
			this.soundManager.addSound(MidGame.PIG_HIT_HEAD_SOUND1, "sound/bonk3");
			this.soundManager.addSound(MidGame.PIG_HIT_HEAD_SOUND2, "sound/bonk4");
			// Reuses the health sparkle file under a second id, so the two ids can be played
			// separately while sharing one clip.
			this.soundManager.addSound(MidGame.DISGUISE_CHANGE_SOUND, "sound/healthaddsparkle");
			this.soundManager.addSound(MidGame.CARD_WARP_SOUND, "sound/cardWarp");
			this.soundManager.addSound(MidGame.DART_IMPACT_SOUND, "sound/dartImpact");
			this.soundManager.addSound(MidGame.DART_IMPACT2_SOUND, "sound/dartImpact2");
			this.soundManager.addSound(MidGame.OCTOPUS_SPLASH1_SOUND, "sound/octopusSplash1");
			this.soundManager.addSound(MidGame.OCTOPUS_SPLASH2_SOUND, "sound/octopusSplash2");
			this.soundManager.addSound(MidGame.OCTOPUS_ARM_SWING1_SOUND, "sound/octopusArmSwing1");
			this.soundManager.addSound(MidGame.BUG_KNIFE_THROW1_SOUND, "sound/bugKnifeThrowing1");
			this.soundManager.addSound(MidGame.BUG_KNIFE_THROW2_SOUND, "sound/bugKnifeThrowing2");
			this.soundManager.addSound(MidGame.BUG_SPITTING1_SOUND, "sound/bugSpitting1");
			this.soundManager.addSound(MidGame.BUG_SPITTING2_SOUND, "sound/bugSpitting2");
			this.soundManager.addSound(MidGame.BUG_EWW1_SOUND, "sound/bugEww1");
			this.soundManager.addSound(MidGame.BUG_EWW2_SOUND, "sound/bugEww2");
			this.soundManager.addSound(MidGame.BUG_SCREAM1_SOUND, "sound/bugScream1");
			this.soundManager.addSound(MidGame.BUG_SCREAM2_SOUND, "sound/bugScream2");
			this.soundManager.addSound(MidGame.BUG_SOBBING1_SOUND, "sound/bugSobbing1");
			this.soundManager.addSound(MidGame.BUG_SOBBING2_SOUND, "sound/bugSobbing2");
			this.soundManager.addSound(MidGame.BUG_TRIP1_SOUND, "sound/bugTrip1");
			this.soundManager.addSound(MidGame.BUG_TRIP2_SOUND, "sound/bugTrip2");
			this.soundManager.addSound(MidGame.SHIELD_SHATTER_SOUND, "sound/shieldShatter");
			this.soundManager.addSound(MidGame.SPACE_DOOR_ATTACH_SOUND, "sound/spaceDoorAttach");
			this.soundManager.addSound(MidGame.SPACE_DOOR_CLANK_SOUND, "sound/spaceDoorClank");
			this.soundManager.addSound(MidGame.BUG_BARFING1_SOUND, "sound/bugBarfing1");
			this.soundManager.addSound(MidGame.BUG_BARFING2_SOUND, "sound/bugBarfing2");
			this.soundManager.addSound(MidGame.SPACE_DOOR_MOVE_ALL1_SOUND, "sound/spaceDoorMoveAll");
			this.soundManager.addSound(MidGame.BANANA_SHOOT_SOUND, "sound/bananashoot");
			this.soundManager.addSound(MidGame.HIT_BRAKES_SOUND1, "sound/hitbrakes");
			this.soundManager.addSound(MidGame.HIT_BRAKES_SOUND2, "sound/hitbrakes2");
			this.soundManager.addSound(MidGame.BUG_BUMPED_SOUND, "sound/bugbumped");
			this.soundManager.addSound(MidGame.BUG_CUCKOO_SOUND, "sound/bugcuckoo");
			this.soundManager.addSound(MidGame.CRATE_BANG_SOUND, "sound/crateBang");
			this.soundManager.addSound(MidGame.INFLATE_BUBBLE1_SOUND, "sound/inflateBubble1");
			this.soundManager.addSound(MidGame.INFLATE_BUBBLE2_SOUND, "sound/inflateBubble2");
			this.soundManager.addSound(MidGame.INFLATE_BUBBLE3_SOUND, "sound/inflateBubble3");
			this.soundManager.addSound(MidGame.BUBBLE_POP_SOUND, "sound/bubblePop");
			this.soundManager.addSound(MidGame.BOOST_COLUMN_RISE_SOUND, "sound/boostColumnRise");
			this.soundManager.addSound(MidGame.BOOST_COLUMN_LOWER_SOUND, "sound/boostColumnLower");
			this.soundManager.addSound(MidGame.SODA_DRINK_SOUND, "sound/sodaDrink");
			this.soundManager.addSound(MidGame.BUBBLE_CHEW_SOUND, "sound/bubbleChew");
			this.soundManager.addSound(MidGame.PIG_JUMP_SOUND, "sound/pigJumpBounce");
			this.soundManager.addSound(MidGame.BOTTLE_ROLL1_SOUND, "sound/bottleRoll1");
			this.soundManager.addSound(MidGame.BOTTLE_ROLL2_SOUND, "sound/bottleRoll2");
			this.soundManager.addSound(MidGame.BOTTLE_SLIDE1_SOUND, "sound/bottleMove1");
			this.soundManager.addSound(MidGame.BOTTLE_SLIDE2_SOUND, "sound/bottleMove2");
			this.soundManager.addSound(MidGame.SHRIMP_SQUISH1_SOUND, "sound/shrimpSquish1");
			this.soundManager.addSound(MidGame.SHRIMP_SQUISH2_SOUND, "sound/shrimpSquish2");
			this.soundManager.addSound(MidGame.PIG_SLIP1_SOUND, "sound/playerSlip1");
			this.soundManager.addSound(MidGame.PIG_SLIP2_SOUND, "sound/playerSlip2");
			this.soundManager.addSound(MidGame.WARP_ARRIVE_SOUND, "sound/warpArrive");
			this.soundManager.addSound(MidGame.PINATA_RUN_SOUND, "sound/pinataRun");
			this.soundManager.addSound(MidGame.PINATA_NEIGH_SOUND, "sound/pinataNeigh");
			this.soundManager.addSound(MidGame.BALLERINA_SOUND, "sound/ballerinaSpin");
			this.soundManager.addSound(MidGame.CAMERA_ZOOM_OUT1_SOUND, "sound/cameraZoomOut1");
			this.soundManager.addSound(MidGame.CAMERA_ZOOM_OUT2_SOUND, "sound/cameraZoomOut2");
			this.soundManager.addSound(MidGame.CAMERA_ZOOM_IN_SOUND, "sound/cameraZoomIn");
			this.soundManager.addSound(MidGame.BULLY_DRINK_SOUND, "sound/bullyDrinking");
			this.soundManager.addSound(MidGame.BULLY_HICCUP_SOUND, "sound/bullyHiccup");
			this.soundManager.addSound(MidGame.BULLY_PUNCH_SOUND, "sound/bullyPunch");
			this.soundManager.addSound(MidGame.BEER_FILLING_SOUND, "sound/beerFilling");
			this.soundManager.addSound(MidGame.BOWLING_PIN_HIT1_SOUND, "sound/bowlingPin1");
			this.soundManager.addSound(MidGame.BOWLING_PIN_HIT2_SOUND, "sound/bowlingPin2");
			this.soundManager.addSound(MidGame.BOWLING_PIN_HIT3_SOUND, "sound/bowlingPin3");
			this.soundManager.addSound(MidGame.BOWLING_PIN_WOBBLE_SOUND, "sound/bowlingPinWobble");
			this.soundManager.addSound(MidGame.BIG_BUG_LAUGH1_SOUND, "sound/bigBugLaugh1");
			this.soundManager.addSound(MidGame.BIG_BUG_LAUGH2_SOUND, "sound/bigBugLaugh2");
			this.soundManager.addSound(MidGame.BIG_BUG_ANGRY1_SOUND, "sound/bigBugAngry1");
			this.soundManager.addSound(MidGame.BIG_BUG_ANGRY2_SOUND, "sound/bigBugAngry2");
			this.soundManager.addSound(MidGame.BEER_STEIN_SLIDE_SOUND, "sound/beerSteinSlide");
			this.soundManager.addSound(MidGame.BEER_STEIN_CATCH_SOUND, "sound/beerSteinCatch");
			this.soundManager.addSound(MidGame.BEER_STEIN_THROW_SOUND, "sound/bigBugThrow");
			// The three laugh ids all load one file. Any id from this set plays the same clip.
			this.soundManager.addSound(MidGame.BUG_LAUGH1_SOUND, "sound/bugMeanLaugh");
			this.soundManager.addSound(MidGame.BUG_LAUGH2_SOUND, "sound/bugMeanLaugh");
			this.soundManager.addSound(MidGame.BUG_LAUGH3_SOUND, "sound/bugMeanLaugh");
			this.soundManager.addSound(MidGame.BARF_LICKING_SOUND, "sound/barfLicking");
			this.soundManager.addSound(MidGame.BUG_THROW_SOUND, "sound/bugThrow");
			this.soundManager.addSound(MidGame.WASABI_SPIT_SOUND, "sound/wasabiSpit");
			this.soundManager.addSound(MidGame.BARF_BALL_SPLASH1_SOUND, "sound/barfBallSplash1");
			this.soundManager.addSound(MidGame.BARF_BALL_SPLASH2_SOUND, "sound/barfBallSplash2");
			this.soundManager.addSound(MidGame.GLUTTON_HURT_SOUND, "sound/gluttonHurt");
			this.soundManager.addSound(MidGame.GLUTTON_EAT_SOUND, "sound/gluttonEatBall");
			this.soundManager.addSound(MidGame.GLUTTON_SPIT_SOUND, "sound/gluttonSpitBall");
			this.soundManager.addSound(MidGame.GLUTTON_BALL_CONVERT_BACK_SOUND, "sound/gluttonBallConvertBack");
			this.soundManager.addSound(MidGame.GLUTTON_BALL_CONVERT_SOUND, "sound/gluttonBallConvert");
			this.soundManager.addSound(MidGame.GLUTTON_BARF_PREP_SOUND, "sound/gluttonBarfPrep");
			this.soundManager.addSound(MidGame.TRASH_THROWAWAY_SOUND, "sound/trashThrowAway");
			// These ids use separate award files from AWARD_FIRST/SECOND/THIRD above. Keep the two
			// sets apart when changing either one.
			this.soundManager.addSound(MidGame.NEW_AWARD_FIRST_SOUND, "sound/awardgold");
			this.soundManager.addSound(MidGame.NEW_AWARD_SECOND_SOUND, "sound/awardsilver");
			this.soundManager.addSound(MidGame.NEW_AWARD_THIRD_SOUND, "sound/awardbronze");
			// The menu knock ids map to three marimba clips. Their order in the file names is kept
			// as it stands.
			this.soundManager.addSound(MidGame.MENU_KNOCK_SOUND1, "sound/marimba_m_c1");
			this.soundManager.addSound(MidGame.MENU_KNOCK_SOUND2, "sound/marimba_m_e1");
			this.soundManager.addSound(MidGame.MENU_KNOCK_SOUND3, "sound/marimba_m_g1");
			this.soundManager.addSound(MidGame.BALL_JUMP_SOUND1, "sound/balljump");
			this.soundManager.addSound(MidGame.BUG_TEETERING_SOUND1, "sound/bugTeetering");
			this.soundManager.addSound(MidGame.BUG_TEETERING_FALL_SOUND1, "sound/bugTeeteringFalling");
			this.soundManager.addSound(MidGame.BUG_HELP_ME_SOUND1, "sound/bugHelpMe");
			this.soundManager.addSound(MidGame.BUG_SQUISHED_CRY_SOUND1, "sound/bugSquishedCry");
			this.soundManager.addSound(MidGame.BUG_FACE_SQUISHED_SOUND1, "sound/bugFaceSquished");
			this.soundManager.addSound(MidGame.BUG_FACE_SQUISHED_SOUND2, "sound/bugFaceSquished2");
			this.soundManager.addSound(MidGame.BUG_DARTINBUTT_CRY_SOUND1, "sound/bugDartButtCry");
			this.soundManager.addSound(MidGame.BUG_DARTINBUTT_CRY_SOUND2, "sound/bugDartButtCry2");
			this.soundManager.addSound(MidGame.BUG_JUMPING_SOUND1, "sound/bugJumping1");
			this.soundManager.addSound(MidGame.BUG_JUMPING_SOUND2, "sound/bugJumping2");
			this.soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND1, "sound/bugInMouth1");
			this.soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND2, "sound/bugInMouth2");
			this.soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND3, "sound/bugInMouth3");
			this.soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND4, "sound/bugInMouth4");
			this.soundManager.addSound(MidGame.BUG_IN_MOUTH_SOUND5, "sound/bugInMouth5");
			this.soundManager.addSound(MidGame.BUG_SICK_READY_SOUND1, "sound/bugSickReady1");
			this.soundManager.addSound(MidGame.BUG_SICK_READY_SOUND2, "sound/bugSickReady2");
			this.soundManager.addSound(MidGame.BUG_SICK_READY_SOUND3, "sound/bugSickReady3");
			this.soundManager.addSound(MidGame.BUG_SICK_READY_SOUND4, "sound/bugSickReady4");
			this.soundManager.addSound(MidGame.BUG_SICK_READY_SOUND5, "sound/bugSickReady5");
			this.soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND1, "sound/bugBarfBlob1");
			this.soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND2, "sound/bugBarfBlob2");
			this.soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND3, "sound/bugBarfBlob3");
			this.soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND4, "sound/bugBarfBlob4");
			this.soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND5, "sound/bugBarfBlob5");
			this.soundManager.addSound(MidGame.BUG_BARFING_BLOB_SOUND6, "sound/bugBarfBlob6");
			this.soundManager.addSound(MidGame.BARF_BLOB_SPLASH_SOUND1, "sound/barfBlobSplash1");
			this.soundManager.addSound(MidGame.BARF_BLOB_SPLASH_SOUND2, "sound/barfBlobSplash2");
			this.soundManager.addSound(MidGame.BARF_BLOB_SPLASH_SOUND3, "sound/barfBlobSplash3");
			this.soundManager.addSound(MidGame.BARF_BLOB_SPLASH_SOUND4, "sound/barfBlobSplash4");
			this.soundManager.addSound(MidGame.TENNIS_BALL_HIT_SOUND1, "sound/tennisballHit1");
			this.soundManager.addSound(MidGame.TENNIS_BALL_HIT_SOUND2, "sound/tennisballHit2");
			this.soundManager.addSound(MidGame.ACCORD_HIGH_NOTE_SOUND, "sound/AccordionHighNote");
			this.soundManager.addSound(MidGame.ACCORD_LOW_NOTE_SOUND, "sound/AccordionLowNote");
			this.soundManager.addSound(MidGame.ACCORD_PRE_BARF_SOUND, "sound/AccordPreBarf");
			this.soundManager.addSound(MidGame.ACCORD_BARFING_SOUND1, "sound/AccordBarf1");
			this.soundManager.addSound(MidGame.ACCORD_BARFING_SOUND2, "sound/AccordBarf2");
			this.soundManager.addSound(MidGame.CENTIPEDE_HIT_WALL_SOUND, "sound/CentipedeHit");
			this.soundManager.addSound(MidGame.CENTIPEDE_BITE_SOUND, "sound/CentipedeBite");
			this.soundManager.addSound(MidGame.CENTIPEDE_BARF_SOUND, "sound/CentipedeBarf");
			this.soundManager.addSound(MidGame.PLAYER_ATTACKED_BOSS_SOUND, "sound/playerAttackedBoss");
			this.soundManager.addSound(MidGame.GHOST_IDLE_MOVE, "sound/ghostIdleMove");
			this.soundManager.addSound(MidGame.GHOST_CRYING, "sound/ghostCrying");
			this.soundManager.addSound(MidGame.GHOST_GETTING_EATEN, "sound/ghostGettingEaten");
			this.soundManager.addSound(MidGame.GHOST_GO_HOME_EATEN, "sound/ghostGoHomeEaten");
			this.soundManager.addSound(MidGame.GHOST_BARFED_ON, "sound/ghostBarfedOn");
			this.soundManager.addSound(MidGame.GHOST_CLEANING, "sound/ghostCleaning");
			this.soundManager.addSound(MidGame.BIG_EXPLODE_SOUND1, "sound/explodeBig1");
			this.soundManager.addSound(MidGame.BIG_EXPLODE_SOUND2, "sound/explodeBig2");
			this.soundManager.addSound(MidGame.CENTI_WALK_SOUND1, "sound/CentipedeWalk1");
			this.soundManager.addSound(MidGame.CENTI_WALK_SOUND2, "sound/CentipedeWalk2");
			this.soundManager.addSound(MidGame.BOSS_ANGRY_SOUND1, "sound/BossAngry1");
			this.soundManager.addSound(MidGame.BOSS_ANGRY_SOUND2, "sound/BossAngry2");
			this.soundManager.addSound(MidGame.BUG_CHEER_SOUND1, "sound/bugCheer1");
			this.soundManager.addSound(MidGame.BUG_CHEER_SOUND2, "sound/bugCheer2");
			this.soundManager.addSound(MidGame.BUG_CHEER_SOUND3, "sound/bugCheer3");
			this.soundManager.addSound(MidGame.BUG_CHEER_SOUND4, "sound/bugCheer4");
			this.soundManager.addSound(MidGame.BUG_CHEER_SOUND5, "sound/bugCheer5");
			this.soundManager.addSound(MidGame.BUG_CHEER_SOUND6, "sound/bugCheer6");
			this.soundManager.addSound(MidGame.BUG_CHEER_SOUND7, "sound/bugCheer7");
			this.soundManager.addSound(MidGame.BUG_CHEER_SOUND8, "sound/bugCheer8");
			this.soundManager.addSound(MidGame.OCTO_PATCH_SLIDE_SOUND, "sound/octopusPatchSlide");
			this.soundManager.addSound(MidGame.OCTO_SINK_SPLASH_SOUND, "sound/octopusSinkSplash");
			this.soundManager.addSound(MidGame.OCTO_BLADE_SWISH_SOUND, "sound/octopusBladeSwish");
			this.soundManager.addSound(MidGame.FISH_ANGRY_SOUND, "sound/fishAngry");
			this.soundManager.addSound(MidGame.FISH_LAUGHING_SOUND, "sound/fishLaughing");
			this.soundManager.addSound(MidGame.FISH_COMES_OUT_SOUND, "sound/fishComeOut");
			this.soundManager.addSound(MidGame.FISH_GOES_IN_SOUND, "sound/fishGoIn");
			this.soundManager.addSound(MidGame.FISH_ATTACH_GUN_SOUND, "sound/fishAttachGun");
			this.soundManager.addSound(MidGame.FISH_BLINKS_SOUND, "sound/fishBlinks");
			this.soundManager.addSound(MidGame.CANNON_SHOOT_SOUND, "sound/cannonShoot");
			this.soundManager.addSound(MidGame.DEMONMASK_OPEN_SOUND, "sound/demonMaskOpen");
			this.soundManager.addSound(MidGame.DEMONMASK_OPEN_SLOW_SOUND, "sound/demonMaskOpenSlow");
			this.soundManager.addSound(MidGame.DEMONMASK_PRE_SMASH_SOUND, "sound/demonMaskPreSmash");
			this.soundManager.addSound(MidGame.DEMONMASK_MOVING_SOUND, "sound/demonMaskMoving");
			this.soundManager.addSound(MidGame.BUGBLADE_ATTACK_SOUND1, "sound/bugBladeAttack1");
			this.soundManager.addSound(MidGame.BUGBLADE_ATTACK_SOUND2, "sound/bugBladeAttack2");
			this.soundManager.addSound(MidGame.BUGBLADE_ATTACK_SOUND3, "sound/bugBladeAttack3");
			this.soundManager.addSound(MidGame.BUGBLADE_ATTACK_SOUND4, "sound/bugBladeAttack4");
			this.soundManager.addSound(MidGame.BUGBLADE_BROKEN_SOUND1, "sound/bugBladeBroken1");
			this.soundManager.addSound(MidGame.BUGBLADE_BROKEN_SOUND2, "sound/bugBladeBroken2");
			this.soundManager.addSound(MidGame.BUGBLADE_BROKEN_SOUND3, "sound/bugBladeBroken3");
			this.soundManager.addSound(MidGame.EEL_ZAP_SOUND, "sound/eelZap");
			this.soundManager.addSound(MidGame.EEL_JUMP_SOUND, "sound/eelJump");
			this.soundManager.addSound(MidGame.COLOR_DOOR_OPEN_SOUND, "sound/colorDoorOpen");
			this.soundManager.addSound(MidGame.COLOR_DOOR_CLOSE_SOUND, "sound/colorDoorClose");
			this.soundManager.addSound(MidGame.FLOOR_FLIP_SOUND, "sound/colorFloorChange");
			this.soundManager.addSound(MidGame.BUG_EAT_SOUND1, "sound/bugEat1");
			this.soundManager.addSound(MidGame.BUG_EAT_SOUND2, "sound/bugEat2");
			this.soundManager.addSound(MidGame.BUG_EAT_SOUND3, "sound/bugEat3");
			this.soundManager.addSound(MidGame.BUG_CHOP_FOOD_SOUND1, "sound/bugChopFood1");
			this.soundManager.addSound(MidGame.BUG_CHOP_FOOD_SOUND2, "sound/bugChopFood2");
			this.soundManager.addSound(MidGame.CLAM_SPIT_PLAYER_PRE_SOUND, "sound/clamSpitPlayer");
			this.soundManager.addSound(MidGame.CLAM_SPIT_PLAYER_SOUND, "sound/clamSpitPlayer2");
			this.soundManager.addSound(MidGame.TIMED_NODE_BUZZER_SOUND, "sound/timedNodeBuzzer");
			this.soundManager.addSound(MidGame.TIMED_LEVEL_START_SOUND, "sound/clockTickStart");
			this.soundManager.addSound(MidGame.SURVIVAL_LEVEL_START_SOUND, "sound/heartBeatStart");
			this.soundManager.addSound(MidGame.QUEST_ENDED_SOUND, "sound/questEnded");
			this.soundManager.addSound(MidGame.PUZZLE_SNAP_SOUND, "sound/puzzleSnap");
			this.soundManager.addSound(MidGame.CAT_CRY_SOUND1, "sound/catCry1");
			this.soundManager.addSound(MidGame.CAT_CRY_SOUND2, "sound/catCry2");
			this.soundManager.addSound(MidGame.CAT_FLYING_SOUND, "sound/catFlying");
			this.soundManager.addSound(MidGame.CAT_BUZZING_SOUND, "sound/catBuzzing");
			this.soundManager.addSound(MidGame.CONFETTI_SPIT_SOUND, "sound/confettiSpit");
			this.soundManager.addSound(MidGame.TURN_AROUND_SOUND, "sound/pigTurnAround");
			this.soundManager.addSound(MidGame.CHIP_EAT_SOUND1, "sound/chipEat1");
			this.soundManager.addSound(MidGame.CHIP_EAT_SOUND2, "sound/chipEat2");
			this.soundManager.addSound(MidGame.CHIP_EAT_SOUND3, "sound/chipEat3");
			this.soundManager.addSound(MidGame.CHIP_SPIN_SOUND, "sound/chipSpin");
			this.soundManager.addSound(MidGame.NACHO_BOSS_HURT_SOUND1, "sound/nachoBossHurt1");
			this.soundManager.addSound(MidGame.NACHO_BOSS_HURT_SOUND2, "sound/nachoBossHurt2");
			this.soundManager.addSound(MidGame.NACHO_BOSS_HURT_SOUND3, "sound/nachoBossHurt3");
			this.soundManager.addSound(MidGame.NACHO_BOSS_HURT_SOUND4, "sound/nachoBossHurt4");
			this.soundManager.addSound(MidGame.NACHO_BOSS_LAUGH_SOUND1, "sound/nachoBossLaugh1");
			this.soundManager.addSound(MidGame.NACHO_BOSS_LAUGH_SOUND2, "sound/nachoBossLaugh2");
			this.soundManager.addSound(MidGame.NACHO_BOSS_LAUGH_SOUND3, "sound/nachoBossLaugh3");
			this.soundManager.addSound(MidGame.NACHO_BOSS_ANGRY_SOUND1, "sound/nachoBossAngry1");
			this.soundManager.addSound(MidGame.NACHO_BOSS_ANGRY_SOUND2, "sound/nachoBossAngry2");
			this.soundManager.addSound(MidGame.SALSA_SPLAT_SOUND1, "sound/salsaSplat");
			this.soundManager.addSound(MidGame.BUBBLE_BIG_POP_SOUND1, "sound/bubbleBigPop");
			this.soundManager.addSound(MidGame.BUBBLE_BIG_POP_SOUND2, "sound/bubbleBigPop2");
			this.soundManager.addSound(MidGame.TIME_WAND_START_SOUND, "sound/wandStart");
			this.soundManager.addSound(MidGame.TIME_WAND_TICK_SOUND, "sound/wandTick");
			this.soundManager.addSound(MidGame.TIME_WAND_END_SOUND, "sound/wandEnd");
			this.soundManager.addSound(MidGame.RUBBER_BOUNCE_SOUND, "sound/rubberBounce");
			this.soundManager.addSound(MidGame.PIG_STUCK_STRETCH_OUT1, "sound/pigstuckStretchOut1");
			this.soundManager.addSound(MidGame.PIG_STUCK_STRETCH_OUT2, "sound/pigstuckStretchOut2");
			this.soundManager.addSound(MidGame.PIG_STUCK_STRETCH_OUT3, "sound/pigstuckStretchOut3");
			this.soundManager.addSound(MidGame.PIG_STUCK_STRETCH_OUT4, "sound/pigstuckStretchOut4");
			this.soundManager.addSound(MidGame.PIG_STUCK_STRETCH_BACK1, "sound/pigstuckStretchBack1");
			this.soundManager.addSound(MidGame.PIG_STUCK_STRETCH_BACK2, "sound/pigstuckStretchBack2");
			this.soundManager.addSound(MidGame.PIG_STUCK_STRETCH_BACK3, "sound/pigstuckStretchBack3");
			this.soundManager.addSound(MidGame.PIG_STUCK_STRETCH_BACK4, "sound/pigstuckStretchBack4");
			this.soundManager.addSound(MidGame.QUEST_MID_SOUND, "sound/questMid");
			this.soundManager.addSound(MidGame.PIE_THROW_SOUND1, "sound/pieThrow");
			this.soundManager.addSound(MidGame.PIE_THROW_SOUND2, "sound/pieThrow2");
			this.soundManager.addSound(MidGame.STRAW_STUCK_START_SOUND, "sound/strawSuckStart");
			this.soundManager.addSound(MidGame.MUD_STOP_SOUND1, "sound/mudStop1");
			this.soundManager.addSound(MidGame.MUD_STOP_SOUND2, "sound/mudStop2");
			this.soundManager.addSound(MidGame.FAN_ON_SOUND, "sound/fanTurnOn");
			this.soundManager.addSound(MidGame.FAN_OFF_SOUND, "sound/fanTurnOff");
			this.soundManager.addSound(MidGame.FOOD_BREAK_SOUND1, "sound/foodBreak1");
			this.soundManager.addSound(MidGame.FOOD_BREAK_SOUND2, "sound/foodBreak2");
			this.soundManager.addSound(MidGame.FOOD_BREAK_SOUND3, "sound/foodBreak3");
			this.soundManager.addSound(MidGame.BOSS_PIG_SMASH_SOUND1, "sound/bossPigSmash1");
			this.soundManager.addSound(MidGame.BOSS_PIG_SMASH_SOUND2, "sound/bossPigSmash2");
			this.soundManager.addSound(MidGame.BOSS_PIG_EAT_SOUND1, "sound/bossPigEat1");
			// Both boss pig eat ids load the same file, so the second id currently sounds the same
			// as the first.
			this.soundManager.addSound(MidGame.BOSS_PIG_EAT_SOUND2, "sound/bossPigEat1");
			this.soundManager.addSound(MidGame.BOSS_PIG_LASER_SOUND1, "sound/bossPigLaser1");
			this.soundManager.addSound(MidGame.BOSS_PIG_LASER_SOUND2, "sound/bossPigLaser2");
			this.soundManager.addSound(MidGame.BOSS_PIG_BARF_SOUND1, "sound/bossPigBarf1");
			this.soundManager.addSound(MidGame.BOSS_PIG_BARF_SOUND2, "sound/bossPigBarf2");
			this.soundManager.addSound(MidGame.BOSS_PIG_BARF_SOUND3, "sound/bossPigBarf3");
			this.soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND1, "sound/bossPigTalk1");
			this.soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND2, "sound/bossPigTalk2");
			this.soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND3, "sound/bossPigTalk3");
			this.soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND4, "sound/bossPigTalk4");
			this.soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND5, "sound/bossPigTalk5");
			this.soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND6, "sound/bossPigTalk6");
			this.soundManager.addSound(MidGame.BOSS_PIG_TALK_SOUND7, "sound/bossPigTalk7");
			this.soundManager.addSound(MidGame.BOSS_PIG_PRE_BARF_SOUND1, "sound/bossPigPreBarf1");
			this.soundManager.addSound(MidGame.BOSS_PIG_PRE_BARF_SOUND2, "sound/bossPigPreBarf2");
			// The jukebox music is registered like any other effect. Looping or streaming, if any,
			// is handled by the code that plays it.
			this.soundManager.addSound(MidGame.JUKEBOX_MUSIC_SOUND1, "sound/SOLNORO_jukeBox_loop1b");
			this.soundManager.addSound(MidGame.JUKEBOX_START_SOUND, "sound/jukeBoxStart");
			this.soundManager.addSound(MidGame.CASH_REGISTER_SOUND, "sound/cashRegisterCoinSpawn");
			this.soundManager.addSound(MidGame.ROOSTER_BOSS_START_SOUND, "sound/roosterStart");
			this.soundManager.addSound(MidGame.ROOSTER_BOSS_HEADSTRETCH_SOUND, "sound/roosterHeadStretch");
			this.soundManager.addSound(MidGame.ROOSTER_BOSS_HEADSTRIKE_SOUND, "sound/roosterHeadStrike");
			this.soundManager.addSound(MidGame.ROOSTER_BOSS_TAILSWISH_SOUND, "sound/roosterTailUp");
			this.soundManager.addSound(MidGame.ROOSTER_BOSS_HURT_SOUND, "sound/roosterHurt");
			this.soundManager.addSound(MidGame.ROOSTER_BOSS_ANGRY_SOUND, "sound/roosterAngry");
			this.soundManager.addSound(MidGame.ROOSTER_BOSS_LAYEGGS_SOUND, "sound/roosterLayEggs");
			this.soundManager.addSound(MidGame.DEAN_DIE, "sound/deanDie");
			this.soundManager.addSound(MidGame.DEAN_DIE_LAND, "sound/deanDieLand");
			this.soundManager.addSound(MidGame.DEAN_JUMP, "sound/deanJump");
			this.soundManager.addSound(MidGame.DEAN_LAND, "sound/deanLand");
			this.soundManager.addSound(MidGame.YETI_ANGRY, "sound/yetiAngry");
			this.soundManager.addSound(MidGame.YETI_HUNGRY, "sound/yetiHungry");
			this.soundManager.addSound(MidGame.YETI_HURT_MOAN, "sound/yetiHurtMoan");
			this.soundManager.addSound(MidGame.YETI_BRAINS_OPEN_START, "sound/yetiBrainsOpenStart");
			this.soundManager.addSound(MidGame.YETI_BRAINS_OPEN, "sound/yetiBrainsOpen");
			this.soundManager.addSound(MidGame.YETI_BRAINS_MOVE1, "sound/yetiBrainsMove1");
			this.soundManager.addSound(MidGame.YETI_BRAINS_MOVE2, "sound/yetiBrainsMove2");
			this.soundManager.addSound(MidGame.YETI_BRAINS_MOVE3, "sound/yetiBrainsMove3");
			this.soundManager.addSound(MidGame.DEAN_JUMP_IN_BRAINS, "sound/deanJumpInBrains");
			this.soundManager.addSound(MidGame.LEVEL_POWER_DOWN, "sound/levelPowerDown");
			this.soundManager.addSound(MidGame.LEVEL_POWER_FLICKER, "sound/levelPowerFlicker");
			this.soundManager.addSound(MidGame.LEVEL_POWER_UP, "sound/levelPowerUp");
			this.soundManager.addSound(MidGame.SPARKS_ZAP_SOUND1, "sound/sparksZap1");
			this.soundManager.addSound(MidGame.SPARKS_ZAP_SOUND2, "sound/sparksZap2");
			this.soundManager.addSound(MidGame.TREE_HIT_SOUND1, "sound/treeBump1");
			this.soundManager.addSound(MidGame.TREE_HIT_SOUND2, "sound/treeBump2");
			this.soundManager.addSound(MidGame.BURNING_SOUND1, "sound/burning1");
			this.soundManager.addSound(MidGame.BURNING_SOUND2, "sound/burning2");
			this.soundManager.addSound(MidGame.BURNING_SOUND3, "sound/burning3");
			this.soundManager.addSound(MidGame.BUG_COUGHING_SOUND1, "sound/bugCoughing1");
			this.soundManager.addSound(MidGame.BUG_COUGHING_SOUND2, "sound/bugCoughing2");
			this.soundManager.addSound(MidGame.FOG_REMOVAL_SOUND, "sound/fogRemove");
			// The level editor sounds are loaded here together with the gameplay effects, so they
			// are available whether or not the editor is opened.
			this.soundManager.addSound(MidGame.EDITOR_GRAB_SOUND, "sound/editorGrabObject");
			this.soundManager.addSound(MidGame.EDITOR_INCREASE_SOUND, "sound/editorIncreaseObjects");
			this.soundManager.addSound(MidGame.EDITOR_NEXT_OBJECT_SOUND, "sound/editorNextObject");
			// This entry and the next both pass the literal id 631, each with a different path.
			// Which clip ends up behind 631 depends on how addSound treats a repeated id.
			this.soundManager.addSound(631, "sound/editorPreviousObject");
			this.soundManager.addSound(631, "sound/editorPlaceObject");
			this.soundManager.addSound(MidGame.EDITOR_MENU_OPEN_SOUND, "sound/editorMenuOpen");
			this.soundManager.addSound(MidGame.EDITOR_MENU_CLOSE_SOUND, "sound/editorMenuClose");
			this.soundManager.addSound(MidGame.EDITOR_PALETTE_OPEN_SOUND, "sound/editorPaletteOpen");
			this.soundManager.addSound(MidGame.EDITOR_PALETTE_CLOSE_SOUND, "sound/editorPaletteClose");
			this.soundManager.addSound(MidGame.EDITOR_DECREASE_SOUND, "sound/editorDecreaseObjects");
			this.soundManager.addSound(MidGame.EDITOR_SWITCH_ON_SOUND, "sound/editorSwitchOn");
			this.soundManager.addSound(MidGame.EDITOR_SWITCH_OFF_SOUND, "sound/editorSwitchOff");
			
			// This is set only after every registration above has run, so a repeat call skips the
			// whole block. Nothing in this method ever resets it back to false.
			loadOtherSoundsComplete = true; // prevents loading the sounds more than once
		}

		// This line is logged even when the block was skipped because the sounds were already
		// loaded.
		Debug.Log("MidGame LoadOtherSounds thread FINISHED \n");
	}
}
