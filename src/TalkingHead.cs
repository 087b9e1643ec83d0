/// <summary>
/// Shows one character's head portrait during dialogue. It eases the portrait between screen slots,
/// animates it as idle or talking, and holds static dialogue tables indexed by group, exchange and
/// line. A head type is two things at once: the base slot of that head's animations in a 100-slot
/// table, and, through GetHeadTypeInc, the index of its display name. The constructor computes six
/// screen points for the head's group, loads every head's animations from one shared sprite sheet,
/// and sets the starting targets. SetState and the foreground, background and off methods only
/// change targets, and Update eases position and scale toward them on each call. A talking clam may
/// also emit bubble particles, and a pillbugs head is never drawn.
/// </summary>
public class TalkingHead : PigGameObj
{
	/// <summary>
	/// State codes handled by SetState. Any other value is still stored in currentState but changes
	/// nothing else.
	/// </summary>
	public const int STATES_IDLE = 1;
	public const int STATES_TALK = 2;
	/// <summary>
	/// Offsets added to the head type in PlayAnimHead, so a base of 6 plus ANIMS_TALKING plays slot
	/// 7. LoadContent fills the spit offsets 2 and 3 only for the clam base.
	/// </summary>
	protected const int ANIMS_IDLE = 0;
	protected const int ANIMS_TALKING = 1;
	protected const int ANIMS_START_SPIT = 2;
	protected const int ANIMS_SPIT = 3;
	/// <summary>
	/// Size of each instance's anims array and of the shared spriteAnimShared table. The highest
	/// slot LoadContent fills is HEAD_TYPE_BOW_NO_GLASSES plus ANIMS_TALKING, which is 61.
	/// </summary>
	protected const int ANIMS_MAX = 100;

	/// <summary>
	/// Play speeds passed to PlayAnim. SetState uses idleSpeed for the idle loop, and talkSpeed for
	/// talking or for a special animation.
	/// </summary>
	private static float idleSpeed = 0.4f;
	private static float talkSpeed = 0.6f;

	/// <summary>
	/// Shared by every instance. It is created by the first constructor to run, and later heads
	/// reuse the same sheet.
	/// </summary>
	private static SpriteSheet spriteSheet = null;
	/// <summary>
	/// Holds the shared part of each animation slot. InitAnim passes the current entry into the
	/// SpriteAnim it builds and stores that animation's sharedData back, so the first head
	/// constructed fills the slot for all later ones.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Each head type value is the base slot of that head's animations in the anims array. Each
	/// base sits at least six slots after the previous one, and twelve after ASHLEY, so a head has
	/// room for its offsets before the next head's slots begin.
	/// </summary>
	public const int HEAD_TYPE_CLAM = 0;
	public const int HEAD_TYPE_CLAM_INC = 0; //instead of incrementing the type, increment this, in the big switch statements
	public const int HEAD_TYPE_BOW = 6;
	/// <summary>
	/// Each _INC value is the headNames index that GetHeadTypeInc returns for the matching type.
	/// BOW is 6 with index 1, which gives PRINCESS BOW.
	/// </summary>
	public const int HEAD_TYPE_BOW_INC = 1;
	public const int HEAD_TYPE_GUARD = 12;
	public const int HEAD_TYPE_GUARD_INC = 2;
	public const int HEAD_TYPE_KING = 18;
	public const int HEAD_TYPE_KING_INC = 3;
	public const int HEAD_TYPE_ASHLEY = 24;
	public const int HEAD_TYPE_ASHLEY_INC = 4;
	public const int HEAD_TYPE_DEAN = 36;
	public const int HEAD_TYPE_DEAN_INC = 5;
	public const int HEAD_TYPE_SHRIMP = 48;
	public const int HEAD_TYPE_SHRIMP_INC = 6;
	public const int HEAD_TYPE_PILLBUGS = 54;
	public const int HEAD_TYPE_PILLBUGS_INC = 7;
	/// <summary>
	/// A second bow head with its own sprite row (row 2 instead of row 1 in LoadContent). It shows
	/// the same display name, because index 8 of headNames repeats PRINCESS BOW.
	/// </summary>
	public const int HEAD_TYPE_BOW_NO_GLASSES = 60;
	public const int HEAD_TYPE_BOW_NO_GLASSES_INC = 8;
	/// <summary>
	/// Replaced by the constructor argument after LoadContent has run. PlayAnimHead, SetState,
	/// Update and Draw all branch on it.
	/// </summary>
	private int headType = HEAD_TYPE_CLAM;

	private string headName = "Head";
	/// <summary>
	/// Indexed by the _INC values, not by head type: nine names for indices 0 to 8.
	/// </summary>
	public static string[] headNames = {"ROYAL CLAM", "PRINCESS BOW", "SPOONY GUARD", "KING CAKE", "ASHLEY", "THE DEAN", "SAMSON", "PILLBUGS", "PRINCESS BOW"};

	/// <summary>
	/// Six screen points, computed once in the constructor. Each group has an active spot near the
	/// centre, an idle spot further out and shifted on y, and an off spot 300 outside the game
	/// width.
	/// </summary>
	private Vec2 talkingPos1Active = new Vec2(0);
	private Vec2 talkingPos1Idle = new Vec2(0);
	private Vec2 talkingPos1Off = new Vec2(0);
	private Vec2 talkingPos2Active = new Vec2(0);
	private Vec2 talkingPos2Idle = new Vec2(0);
	private Vec2 talkingPos2Off = new Vec2(0);
	/// <summary>
	/// Scale targets: activeScale for a head in the foreground, idleScale for one in the
	/// background. The constructor starts scale at 2, the same as idleScale.
	/// </summary>
	protected Vec2 bigScale = new Vec2(3);
	protected Vec2 activeScale = new Vec2(2.5f);
	protected Vec2 idleScale = new Vec2(2);
	/// <summary>
	/// Alpha targets, paired with activeScale and idleScale by InitialSetup and GoToBackground.
	/// </summary>
	private float activeAlpha = 1.0f;
	private float idleAlpha = 0.6f;
	/// <summary>
	/// When true, InitialSetup, ComeToForeground and GoToBackground negate the target x scale to
	/// mirror the head. It is false while the constructor runs, so a head flipped afterwards keeps
	/// its unflipped target until one of those methods runs again.
	/// </summary>
	public bool flipHoriz = false;
	/// <summary>
	/// Where Update eases the head toward. The target methods write only these; SnapToTarget is the
	/// one method that copies them straight into pos and scale.
	/// </summary>
	protected Vec2 targetPos = new Vec2(0);
	protected Vec2 targetScale = new Vec2(0);
	private float targetAlpha = 0;

	/// <summary>
	/// Selects the slot set. 0 uses the first set (right of centre, leaving past the right edge);
	/// any other value uses the second (left of centre, leaving past x -300).
	/// </summary>
	private int activeGroup;
	/// <summary>
	/// Set by SetState for a talking clam and cleared on idle. Update launches timed bubbles only
	/// while this is true and the head is a clam or a shrimp.
	/// </summary>
	protected bool updateBubbles;
	/// <summary>
	/// Counts frame steps toward 400 while bubbles are on. Update resets it after each launch.
	/// </summary>
	protected DelayTimer bubblesTimer = new DelayTimer(400f);
	/// <summary>
	/// Bubbles launched on each timer tick, compared with the burst of 10 launched when a clam
	/// starts talking.
	/// </summary>
	protected int bubbleCount = 1;
	/// <summary>
	/// When false, Update leaves pos and scale alone, so outside code can place the head directly.
	/// </summary>
	public bool doesUpdateLerp = true;
	/// <summary>
	/// Fraction of the remaining gap closed on each Update call. A head 100 away is then 80, 64 and
	/// 51.2 away after three calls. The step does not depend on frame time.
	/// </summary>
	protected float targetLerp = 0.2f;

	/// <summary>
	/// These values match slots in guardExchangesDefault: index 6 holds the GUARD_MORE_PEARLS
	/// groups, 7 the GUARD_ALL_GOLD groups and 8 the GUARD_ALL_GOLD_COMPLETE groups.
	/// </summary>
	public const int MORE_PEARLS_INDEX = 6;
	public const int GOLD_CLAM_INDEX = 7;
	public const int ALL_GOLD_INDEX = 8;
	
	/// <summary>
	/// Order of the sub-arrays in the quest entries of cakeQuestNPCExchange and
	/// otherQuestNPCExchange: start, wrong item, right item, return visit, need more. Entries with
	/// only four sub-arrays have no slot for QUEST_EXCHANGE_RIGHT_NEED_MORE.
	/// </summary>
	public const int QUEST_EXCHANGE_START = 0;
	public const int QUEST_EXCHANGE_WRONG_THING = 1;
	public const int QUEST_EXCHANGE_RIGHT_THING = 2;
	public const int QUEST_EXCHANGE_REPEAT_RIGHT = 3;
	public const int QUEST_EXCHANGE_RIGHT_NEED_MORE = 4;

	/// <summary>
	/// Order of the three sub-arrays in index 1 of disguiseTypeNPCExchange: start, right, return.
	/// Every other disguise entry holds only a default line at index 0.
	/// </summary>
	public const int DISGUISE_EXCHANGE_START = 0;
	public const int DISGUISE_EXCHANGE_RIGHT_THING = 1;
	public const int DISGUISE_EXCHANGE_REPEAT_RIGHT = 2;

	/// <summary>
	/// Three-step order used by entries such as index 6 of otherQuestNPCExchange: start, won,
	/// return.
	/// </summary>
	public const int EXCHANGE_START = 0;
	public const int EXCHANGE_SUCCESS = 1;
	public const int EXCHANGE_SUCCESS_REPEAT = 2;

	public static int alreadyGottenPearlExchangesCount = 0;
	/// <summary>
	/// Lines for a pearl already won, indexed [world][line]. The lines alternate between the clam
	/// head (0) and the bow head (6).
	/// </summary>
	public static TalkingExchange[][] clamAlreadyGottenExchanges = {
		new TalkingExchange[3]{new TalkingExchange(0, "CLAM_DEFAULT_PEARLWON_0_0"), new TalkingExchange(6, "CLAM_DEFAULT_PEARLWON_0_1"), new TalkingExchange(0, "CLAM_DEFAULT_PEARLWON_0_2")}, //WORLD1
		new TalkingExchange[4]{new TalkingExchange(6, "CLAM_DEFAULT_PEARLWON_1_0"), new TalkingExchange(0, "CLAM_DEFAULT_PEARLWON_1_1"), new TalkingExchange(6, "CLAM_DEFAULT_PEARLWON_1_2"), new TalkingExchange(0, "CLAM_DEFAULT_PEARLWON_1_3")}, //WORLD2
	};
	/// <summary>
	/// Dialogue tables are indexed [group][exchange][line]. Each TalkingExchange pairs a head type
	/// constant, such as 0 for clam or 6 for bow, with the text for that line. Here index 0 holds
	/// two lounge greetings, and later indices hold per-level pairs marked PEARL and RETURN. Slots
	/// written as null hold no array, so code reading them must check for null before indexing
	/// further.
	/// </summary>
	public static TalkingExchange[][][] clamExchanges = {
		//LOUNGING
		new TalkingExchange[][]{ //front
			new TalkingExchange[3]{
				new TalkingExchange(0, "You Ready to Play?"),
				new TalkingExchange(6, "If you have some pearls."),
				new TalkingExchange(0,  "Of course!"),
			},
			new TalkingExchange[2]{
					new TalkingExchange(0, "Back for more?"),
					new TalkingExchange(6, "I know I'm ready."),
			}
		},
		//WORLD 1
		new TalkingExchange[][]{ //1 Flowing Currents PEARLWON
			new TalkingExchange[6]{ //PEARL
				new TalkingExchange(0, "Those other clams had you eating Yummies."),
				new TalkingExchange(0, "But I've got a whole new one."),
				new TalkingExchange(6, "Okay..."),
				new TalkingExchange(0, "I want you to eat Barfies!"),
				new TalkingExchange(6, "Ewww..."),
				new TalkingExchange(0, "Boost into their tails to make them barf, then slurp!"),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "Focus on eating Barfies, no points for Yummies here."),
			},
		},
		new TalkingExchange[][]{ //2 Decoy School PEARLWON
			new TalkingExchange[6]{ //PEARL
				new TalkingExchange(6, "Got any pearls?"),
				new TalkingExchange(0, "Got one, but you've got to entertain!"),
				new TalkingExchange(6, "And what would you like us to do?"),
				new TalkingExchange(0, "See who can follow the circle."),
				new TalkingExchange(6, "Sounds easy enough."),
				new TalkingExchange(0, "It is, but not everyone will always fit!"),
			},
			new TalkingExchange[2]{ //RETURN
				new TalkingExchange(0, "Stay in the circle to win."),
				new TalkingExchange(0, "But you can also bump tails to lower their score."),
			}
		},
		null,
		new TalkingExchange[][]{ //4 Kitchen Crew PEARLWON
			new TalkingExchange[2]{
				new TalkingExchange(6, "Sandwiches, now I'm really hungry."),
				new TalkingExchange(0, "You're not eating them, you're building them!"),
			},
			new TalkingExchange[2]{ //RETURN
				new TalkingExchange(0, "Boost to spit a sandwich piece ahead."),
				new TalkingExchange(0, "You don't have to build the sandwich in normal order."),
			}
		},
		new TalkingExchange[][]{ //5 PEARLWON
			new TalkingExchange[3]{
				new TalkingExchange(0, "How good are you at shucking and jiving?"),
				new TalkingExchange(6, "Does this involve picking corn?"),
				new TalkingExchange(0, "No but you just gave me an idea for a new game..."),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "You can boost into friends' tails to damage them more!"),
			},
		},
		new TalkingExchange[][]{ //6 Track Throwdown PEARLWON
			new TalkingExchange[3]{
				new TalkingExchange(0, "Time to reach for the stars!"),
				new TalkingExchange(6, "We don't have limbs."),
				new TalkingExchange(0, "Okay, fly then, fly to the stars!"),
			},
			new TalkingExchange[2]{ //RETURN
				new TalkingExchange(0, "Sometimes it's best to hang back to see where the star goes."),
				new TalkingExchange(0, "Bump other's tails to slow them down."),
			},
		},
		new TalkingExchange[][]{ //7 High Noon
			new TalkingExchange[3]{
				new TalkingExchange(0, "I have a new game for you! Eight Ball."),
				new TalkingExchange(6, "I love Yummies and this one looks tasty."),
				new TalkingExchange(0, "No, you can't eat it, sink it in the holes!"),
			},
			new TalkingExchange[2]{ //RETURN
				new TalkingExchange(0, "You can spit the ball if you boost."),
				new TalkingExchange(0, "Aim for the hole, or bank it in."),
			}
		},
		null,
		new TalkingExchange[][]{ //9 Pinball Race PEARLWON
			new TalkingExchange[3]{
				new TalkingExchange(0, "Listen up race fans, it's time to rev your engines!"),
				new TalkingExchange(6, "Oh good, I love to go fast."),
				new TalkingExchange(0, "3, 2, 1, go, go go!"),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "Hug the corners tight to knock others back."),
			},
		},
		new TalkingExchange[][]{ //10 Breakage
			new TalkingExchange[3]{
				new TalkingExchange(0, "Play a game for me, and I'll give a pearl."),
				new TalkingExchange(6, "Ooh, I'm looking for those."),
				new TalkingExchange(0, "Eat all the yummmies before the time runs out!"),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "Use your BOOST move to bust through blocks."),
			},
		},
		new TalkingExchange[][]{ //11 Barfie Battle
			new TalkingExchange[5]{
				new TalkingExchange(0, "So you won a pearl from Charlie over there?"),
				new TalkingExchange(6, "Yeah, I'm pretty good."),
				new TalkingExchange(0, "We'll this one is trickier."),
				new TalkingExchange(0, "You'll be fighting with Lightning."),
				new TalkingExchange(6, "I can take him!"),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "Boost into his tail to make him spit balls!"),
			},
		},
		new TalkingExchange[][]{ //12 Crash Course
			new TalkingExchange[3]{
				new TalkingExchange(0, "My area is filled with containers--ready for some destruction?"),
				new TalkingExchange(6, "Sounds like fun..."),
				new TalkingExchange(0, "Boost to break those containers, break the most to win!"),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "Boost into the areas with many containers and break them quickly."),
			},
		},
		new TalkingExchange[][]{ //13 Berry Sprint
			new TalkingExchange[3]{
				new TalkingExchange(0, "Won a pearl over there, huh?"),
				new TalkingExchange(0, "You'll be with Ninja in this one, and you still need to eat fast."),
				new TalkingExchange(6, "Good, 'cause I'm hungry."),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "Get to the balls quickly and boost into the other's tail."),
			},
		},
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		new TalkingExchange[][]{ //21 Capture Egg PEARLWON
			new TalkingExchange[3]{
				new TalkingExchange(0, "I hope you like feathers."),
				new TalkingExchange(6, "Of course, I have wings you know."),
				new TalkingExchange(0, "Good, because it's time to hatch some baby astro-chickens!"),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "If your nest is full, focus no destroying eggs for others."),
			},
		},
		null,
		null,
		new TalkingExchange[][]{ //24 Tube Traffic PEARLWON
			new TalkingExchange[4]{
				new TalkingExchange(6, "And what do we do in this one?"),
				new TalkingExchange(0, "Boost, boost, boost! Boost is the answer!"),
				new TalkingExchange(6, "Now that I can handle."),
				new TalkingExchange(0, "Just boost into their tails to win!"),
			},
			new TalkingExchange[2]{ //RETURN
				new TalkingExchange(0, "Bide your time, and cover your tail."),
				new TalkingExchange(0, "Then boost when their tail is in front of you."),
			}
		},
		null,
		new TalkingExchange[][]{ //26 Gauntlet PEARLWON
			new TalkingExchange[4]{
				new TalkingExchange(6, "Do I get a pearl for each one!?"),
				new TalkingExchange(0, "Nope, you must win all 3 to get the pearl."),
				new TalkingExchange(6, "Sounds tough!"),
				new TalkingExchange(0, "It is but they're very quick. Go!"),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "You can retry any time in the pause menu."),
			},
		},
		null,
		null,
		null,
		null,
		new TalkingExchange[][]{ //31 Space Maze PEARLWON
			new TalkingExchange[2]{
				new TalkingExchange(0, "You'll have to move quickly to win."),
				new TalkingExchange(0, "Your BOOST move makes you quick, but you bounce more."),
			},
			new TalkingExchange[1]{ //RETURN
				new TalkingExchange(0, "Take your time around tight corners."),
			},
		},
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
	};
	/// <summary>
	/// Guard lines for a locked door: one group with one exchange that alternates the guard head
	/// (12) and the bow head (6).
	/// </summary>
	public static TalkingExchange[][][] guardExchanges = {
		//LOCKED
		new TalkingExchange[][]{ //WORLD1
			new TalkingExchange[2]{ //1 Flowing Currents PEARLWON
				new TalkingExchange(12, "GUARD_Locked_GUARD1"),
				new TalkingExchange(6, "GUARD_Locked_BOW1"),
			},
		}
	};
	/// <summary>
	/// Guard lines after unlocking. There are three groups, each holding one exchange that opens
	/// with the guard.
	/// </summary>
	public static TalkingExchange[][][] guardExchangesUnlocked = {
		new TalkingExchange[][]{ //1 Flowing Currents PEARLWON
			new TalkingExchange[3]{
				new TalkingExchange(12, "GUARD_Unocked0_GUARD1"),
				new TalkingExchange(6, "GUARD_Unocked0_BOW1"),
				new TalkingExchange(12, "GUARD_Unocked0_GUARD2"),
			},
		},
		new TalkingExchange[][]{ //2 Decoy School PEARLWON
			new TalkingExchange[2]{
				new TalkingExchange(12, "GUARD_Unocked1_GUARD1"),
				new TalkingExchange(6, "GUARD_Unocked1_BOW1"),
			},
		},
		new TalkingExchange[][]{
			new TalkingExchange[2]{
				new TalkingExchange(12, "GUARD_Unocked2_GUARD1"),
				new TalkingExchange(6, "GUARD_Unocked2_BOW1"),
			},
		},
	};
	/// <summary>
	/// A single group and exchange for the unlocking moment itself, guard first and then bow.
	/// </summary>
	public static TalkingExchange[][][] guardExchangesUnlocking = {
		new TalkingExchange[][]{ //1 Flowing Currents PEARLWON
			new TalkingExchange[2]{
				new TalkingExchange(12, "GUARD_Unocking_GUARD1"),
				new TalkingExchange(6, "GUARD_Unocking_BOW1"),
			},
		}
	};
	/// <summary>
	/// Three guard-only lines in one exchange.
	/// </summary>
	public static TalkingExchange[][][] guardExchangesTubeStationIntro = {
		new TalkingExchange[][]{ //1 Flowing Currents PEARLWON
			new TalkingExchange[3]{
				new TalkingExchange(12, "GUARD_TubeStationIntro_GUARD1"),
				new TalkingExchange(12, "GUARD_TubeStationIntro_GUARD2"),
				new TalkingExchange(12, "GUARD_TubeStationIntro_GUARD3"),
			},
		}
	};

	/// <summary>
	/// A single four-line exchange, all on the clam head.
	/// </summary>
	public static TalkingExchange[][][] clamExchangesPowerOut = {
		//WORLD 1
		new TalkingExchange[][]{ //2 Decoy School PEARLWON
			new TalkingExchange[4]{ //PEARL
				new TalkingExchange(0, "What was going on?! It was so dark I could barely see!"),
				new TalkingExchange(0, "Do you think ^KING CAKE^ meant to shut down the power?"),
				new TalkingExchange(0, "Yeah! Probably just a funny joke...he sure is funny."),
				new TalkingExchange(0, "Except--it scared me!"),
			},
		},
	};

	/// <summary>
	/// Clam lines for each stage of one world, one exchange per group. Groups 0 to 12 use the stage
	/// keys (group 8 has four lines, the others two). The final group, 13, holds a single
	/// CLAM_GOLD1 line.
	/// </summary>
	public static TalkingExchange[][][] clamExchangesTennis = {
		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM0_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM0_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM1_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM1_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM2_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM2_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM3_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM3_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM4_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM4_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM5_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM5_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM6_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM6_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM7_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM7_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[4]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM8_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM8_2"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM8_3"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM8_4"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM9_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM9_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM10_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM10_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM11_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM11_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM12_1"),
				new TalkingExchange(0, "CLAM_TennisWorld_CLAM12_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[1]{
				new TalkingExchange(0, "CLAM_GOLD1_1"),
			},
		},
	};
		
	/// <summary>
	/// Same layout for another world: fifteen stage groups, then one CLAM_GOLD2 group, sixteen in
	/// all.
	/// </summary>
	public static TalkingExchange[][][] clamExchangesSushiGardens = {
		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM0_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM0_2"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM0_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM1_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM1_2"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM1_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM2_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM2_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM3_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM3_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM4_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM4_2"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM4_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM5_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM5_2"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM5_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM6_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM6_2"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM6_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM7_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM7_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM8_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM8_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM9_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM9_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[4]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM10_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM10_2"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM10_3"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM10_4"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM11_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM11_2"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM11_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM12_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM12_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM13_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM13_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM14_1"),
				new TalkingExchange(0, "CLAM_SushiWorld_CLAM14_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_GOLD2_1"),
				new TalkingExchange(0, "CLAM_GOLD2_2"),
			},
		},
	};

	/// <summary>
	/// Ten numbered stage groups, then a CLAMBOSS group, then the CLAM_GOLD3 group.
	/// </summary>
	public static TalkingExchange[][][] clamExchangesSportsBarena = {
		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM00_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM00_2"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM00_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM01_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM01_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM02_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM02_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM03_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM03_2"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM03_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM04_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM04_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM05_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM05_2"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM05_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM06_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM06_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM07_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM07_2"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM07_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM08_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM08_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM09_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAM09_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAMBOSS_1"),
				new TalkingExchange(0, "CLAM_BarenaWorld_CLAMBOSS_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_GOLD3_1"),
				new TalkingExchange(0, "CLAM_GOLD3_2"),
				new TalkingExchange(0, "CLAM_GOLD3_3"),
			},
		},
	};
		
	/// <summary>
	/// Twelve numbered stage groups, then a CLAMBOSS group, then the CLAM_GOLD4 group.
	/// </summary>
	public static TalkingExchange[][][] clamExchangesKitchenChaos = {
		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM00_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM00_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM01_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM01_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM02_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM02_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM03_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM03_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM04_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM04_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM05_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM05_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM06_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM06_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM07_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM07_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM08_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM08_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM09_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM09_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM10_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM10_2"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM10_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM11_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAM11_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAMBOSS_1"),
				new TalkingExchange(0, "CLAM_KitchenWorld_CLAMBOSS_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_GOLD4_1"),
				new TalkingExchange(0, "CLAM_GOLD4_2"),
				new TalkingExchange(0, "CLAM_GOLD4_3"),
			},
		},
	};

	/// <summary>
	/// Group positions do not follow the key numbers here. Group 1 uses the CLAM02 keys, group 2
	/// CLAM01, group 3 CLAM08, group 8 CLAM03 and group 11 CLAM12. A lookup by index gets whatever
	/// keys sit at that position. The last group is CLAM_GOLD5.
	/// </summary>
	public static TalkingExchange[][][] clamExchangesAstroFarm = {
		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM00_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM00_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM02_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM02_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM01_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM01_2"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM01_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM08_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM08_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM04_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM04_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM05_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM05_2"),
			},
		},


		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM06_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM06_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM07_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM07_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM03_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM03_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM09_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM09_2"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM10_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM10_2"),
			},
		},
		
		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[3]{
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM12_1"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM12_2"),
				new TalkingExchange(0, "CLAM_FarmWorld_CLAM12_3"),
			},
		},

		new TalkingExchange[][]{ //SERVE
			new TalkingExchange[2]{
				new TalkingExchange(0, "CLAM_GOLD5_1"),
				new TalkingExchange(0, "CLAM_GOLD5_2"),
			},
		},
	};

	/// <summary>
	/// Guard fallback lines. Groups 0 to 4 follow the WORLD comments 1 to 5, and group 5 holds one
	/// line. Groups 6, 7 and 8 sit at the indices whose values equal MORE_PEARLS_INDEX,
	/// GOLD_CLAM_INDEX and ALL_GOLD_INDEX, with three or four two-line exchanges each.
	/// </summary>
	public static TalkingExchange[][][] guardExchangesDefault = {
		new TalkingExchange[][]{ //WORLD 1
			new TalkingExchange[1]{ //1 Flowing Currents PEARLWON
				new TalkingExchange(12, "GUARD_DEFAULT_0_0"),
			},
			new TalkingExchange[1]{ //2 Decoy School PEARLWON
				new TalkingExchange(12, "GUARD_DEFAULT_0_1"),
			},
			new TalkingExchange[1]{

				new TalkingExchange(12, "GUARD_DEFAULT_0_2"),
			},
		},
		new TalkingExchange[][]{ //WORLD 2
			new TalkingExchange[2]{ //Kitchen Crew PEARLWON
				new TalkingExchange(12, "GUARD_DEFAULT_1_0"),
				new TalkingExchange(12, "GUARD_DEFAULT_1_1"),
			},
		},
		new TalkingExchange[][]{ //WORLD 3
			new TalkingExchange[2]{ //Track Throwdown PEARLWON
				new TalkingExchange(12, "GUARD_DEFAULT_2_0"),
				new TalkingExchange(12, "GUARD_DEFAULT_2_1"),
			},
		},
		new TalkingExchange[][]{ //WORLD 4
			new TalkingExchange[3]{ //Crash Course PEARLWON
				new TalkingExchange(12, "GUARD_DEFAULT_3_0"),
				new TalkingExchange(12, "GUARD_DEFAULT_3_1"),
				new TalkingExchange(12, "GUARD_DEFAULT_3_2"),
			},
		},
		new TalkingExchange[][]{ //WORLD 5
			new TalkingExchange[2]{ //Gauntlet PEARLWON
				new TalkingExchange(12, "GUARD_DEFAULT_4_0"),
				new TalkingExchange(12, "GUARD_DEFAULT_4_1"),
			},
		},
		new TalkingExchange[][]{ 
			new TalkingExchange[1]{ //Tube Station INTRO
				new TalkingExchange(12, "GUARD_DEFAULT_5_0"),
			},
		},
		new TalkingExchange[][]{ 
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_MORE_PEARLS_0_0"),
				new TalkingExchange(12, "GUARD_MORE_PEARLS_0_1"),
			},
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_MORE_PEARLS_1_0"),
				new TalkingExchange(12, "GUARD_MORE_PEARLS_1_1"),
			},
			new TalkingExchange[1]{ //Hub World
				new TalkingExchange(12, "GUARD_MORE_PEARLS_2_0"),
			},
		},
		new TalkingExchange[][]{
			new TalkingExchange[2]{ 
				new TalkingExchange(12, "GUARD_ALL_GOLD_0_0"),
				new TalkingExchange(12, "GUARD_ALL_GOLD_0_1"),
			},
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_ALL_GOLD_1_0"),
				new TalkingExchange(12, "GUARD_ALL_GOLD_1_1"),
			},
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_ALL_GOLD_2_0"),
				new TalkingExchange(12, "GUARD_ALL_GOLD_2_1"),
			},
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_ALL_GOLD_3_0"),
				new TalkingExchange(12, "GUARD_ALL_GOLD_3_1"),
			},
		},
		new TalkingExchange[][]{ 
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_ALL_GOLD_COMPLETE_0_0"),
				new TalkingExchange(12, "GUARD_ALL_GOLD_COMPLETE_0_1"),
			},
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_ALL_GOLD_COMPLETE_1_0"),
				new TalkingExchange(12, "GUARD_ALL_GOLD_COMPLETE_1_1"),
			},
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_ALL_GOLD_COMPLETE_2_0"),
				new TalkingExchange(12, "GUARD_ALL_GOLD_COMPLETE_2_1"),
			},
			new TalkingExchange[2]{ //Hub World
				new TalkingExchange(12, "GUARD_ALL_GOLD_COMPLETE_3_0"),
				new TalkingExchange(12, "GUARD_ALL_GOLD_COMPLETE_3_1"),
			},
		},
	};

	/// <summary>
	/// One two-line exchange on the guard head.
	/// </summary>
	public static TalkingExchange[][][] guardExchangesThroneRoomDoor = {
		new TalkingExchange[][]{ //Throne Room Door Guard Door +1
			new TalkingExchange[2]{
				new TalkingExchange(12, "GUARD_THRONE_0"),
				new TalkingExchange(12, "GUARD_THRONE_1"),
			},
		},
	};


	/// <summary>
	/// King lines. Group 0 is a fifteen-line opening that mixes the king head (18) and the bow head
	/// (6). Group 1 is a single continuation line.
	/// </summary>
	public static TalkingExchange[][][] kingExchangesLoungingGameStart = {
		new TalkingExchange[][]{ 
			new TalkingExchange[15]{
				new TalkingExchange(18, "KING_GAME_START_00_KING"),
				new TalkingExchange(6, "KING_GAME_START_01_BOW"),
				new TalkingExchange(18, "KING_GAME_START_02_KING"),
				new TalkingExchange(6, "KING_GAME_START_03_BOW"),
				new TalkingExchange(18, "KING_GAME_START_04_KING"),
				new TalkingExchange(18, "KING_GAME_START_05_KING"),
				new TalkingExchange(6, "KING_GAME_START_06_BOW"),
				new TalkingExchange(18, "KING_GAME_START_07_KING"),
				new TalkingExchange(6, "KING_GAME_START_08_BOW"),
				new TalkingExchange(18, "KING_GAME_START_09_KING"),
				new TalkingExchange(6, "KING_GAME_START_10_BOW"),
				new TalkingExchange(6, "KING_GAME_START_11_BOW"),
				new TalkingExchange(18, "KING_GAME_START_12_KING"),
				new TalkingExchange(18, "KING_GAME_START_13_KING"),
				new TalkingExchange(18, "KING_GAME_START_14_KING"),
			},
		},
		new TalkingExchange[][]{ 
			new TalkingExchange[1]{
				new TalkingExchange(18, "KING_GAME_START_CONTINUED"),
			},
		},
	};
	/// <summary>
	/// Groups 0 to 4 follow the AFTERLEVEL comments 1 to 5. Group 5 is the exchange before the
	/// final battle, mostly on the dean head (36), and group 6 is a 36-line closing with dean, king
	/// and bow. Group 4 also uses the shrimp head (48) and mostly the glasses-free bow head (60).
	/// </summary>
	public static TalkingExchange[][][] kingExchangesLoungingAfterWorld = {
		new TalkingExchange[][]{ //AFTERLEVEL1
			new TalkingExchange[16]{
				new TalkingExchange(6, "KING_AFTER_WORLD_1_00_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_1_01_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_1_02_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_1_03_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_1_04_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_1_05_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_1_06_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_1_07_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_1_08_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_1_09_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_1_10_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_1_11_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_1_12_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_1_13_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_1_14_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_1_15_KING"),
			},
		},
		new TalkingExchange[][]{ //AFTERLEVEL2
			new TalkingExchange[12]{
				new TalkingExchange(6, "KING_AFTER_WORLD_2_00_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_2_01_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_2_02_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_2_03_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_2_04_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_2_05_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_2_06_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_2_07_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_2_08_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_2_09_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_2_10_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_2_11_KING"),
			},
		},
		new TalkingExchange[][]{ //AFTERLEVEL3
			new TalkingExchange[13]{
				new TalkingExchange(6, "KING_AFTER_WORLD_3_00_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_3_01_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_3_02_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_3_03_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_3_04_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_3_05_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_3_06_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_3_07_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_3_08_BOW"),
				new TalkingExchange(6, "KING_AFTER_WORLD_3_09_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_3_10_KING"),
				new TalkingExchange(18, "KING_AFTER_WORLD_3_11_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_3_12_BOW"),
			},
		},
		new TalkingExchange[][]{ //AFTERLEVEL4
			new TalkingExchange[22]{
				new TalkingExchange(6, "KING_AFTER_WORLD_4_00_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_01_KING"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_02_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_03_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_04_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_05_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_06_KING"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_07_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_08_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_09_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_10_BOW"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_11_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_12_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_13_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_14_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_15_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_16_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_17_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_18_KING"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_19_KING"),
				new TalkingExchange(18, "KING_AFTER_WORLD_4_20_KING"),
				new TalkingExchange(6, "KING_AFTER_WORLD_4_21_BOW"),
			},
		},
		new TalkingExchange[][]{ //AFTERLEVEL5
			new TalkingExchange[26]{
				new TalkingExchange(48, "KING_AFTER_WORLD_5_00_SAMSON"),
				new TalkingExchange(48, "KING_AFTER_WORLD_5_01_SAMSON"),
				new TalkingExchange(6, "KING_AFTER_WORLD_5_02_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_03_KING"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_04_BOW"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_05_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_06_KING"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_07_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_08_KING"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_09_BOW"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_10_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_11_KING"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_12_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_13_KING"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_14_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_15_KING"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_16_KING"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_17_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_18_KING"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_19_BOW"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_20_KING"),
				new TalkingExchange(48, "KING_AFTER_WORLD_5_21_SAMSON"),
				new TalkingExchange(48, "KING_AFTER_WORLD_5_22_SAMSON"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_23_KING"),
				new TalkingExchange(18, "KING_AFTER_WORLD_5_24_KING"),
				new TalkingExchange(60, "KING_AFTER_WORLD_5_25_BOW"),
			},
		},
		new TalkingExchange[][]{ //DEANFINALBATTLE
			new TalkingExchange[14]{
				new TalkingExchange(6, "DEAN_PRE_FINAL_BOSS_0_BOW"),
				new TalkingExchange(36, "DEAN_PRE_FINAL_BOSS_1_DEAN"),
				new TalkingExchange(36, "DEAN_PRE_FINAL_BOSS_2_DEAN"),
				new TalkingExchange(6, "DEAN_PRE_FINAL_BOSS_3_BOW"),
				new TalkingExchange(36, "DEAN_PRE_FINAL_BOSS_4_DEAN"),
				new TalkingExchange(6, "DEAN_PRE_FINAL_BOSS_5_BOW"),
				new TalkingExchange(36, "DEAN_PRE_FINAL_BOSS_6_DEAN"),
				new TalkingExchange(6, "DEAN_PRE_FINAL_BOSS_7_BOW"),
				new TalkingExchange(36, "DEAN_PRE_FINAL_BOSS_8_DEAN"),
				new TalkingExchange(36, "DEAN_PRE_FINAL_BOSS_9_DEAN"),
				new TalkingExchange(36, "DEAN_PRE_FINAL_BOSS_10_DEAN"),
				new TalkingExchange(36, "DEAN_PRE_FINAL_BOSS_11_DEAN"),
				new TalkingExchange(6, "DEAN_PRE_FINAL_BOSS_12_DEAN"),
				new TalkingExchange(6, "DEAN_PRE_FINAL_BOSS_13_BOW"),
			},
		},
		new TalkingExchange[][]{ //KINGGALASTART
			new TalkingExchange[36]{
				new TalkingExchange(36, "KING_GAME_END_00_DEAN"),
				new TalkingExchange(6, "KING_GAME_END_01_BOW"),
				new TalkingExchange(6, "KING_GAME_END_02_BOW"),
				new TalkingExchange(36, "KING_GAME_END_03_DEAN"),
				new TalkingExchange(18, "KING_GAME_END_04_KING"),
				new TalkingExchange(36, "KING_GAME_END_05_DEAN"),
				new TalkingExchange(18, "KING_GAME_END_06_KING"),
				new TalkingExchange(18, "KING_GAME_END_07_KING"),
				new TalkingExchange(6, "KING_GAME_END_08_BOW"),
				new TalkingExchange(18, "KING_GAME_END_09_KING"),
				new TalkingExchange(18, "KING_GAME_END_10_KING"),
				new TalkingExchange(6, "KING_GAME_END_11_BOW"),
				new TalkingExchange(36, "KING_GAME_END_12_DEAN"),
				new TalkingExchange(18, "KING_GAME_END_13_KING"),
				new TalkingExchange(6, "KING_GAME_END_14_BOW"),
				new TalkingExchange(18, "KING_GAME_END_15_KING"),
				new TalkingExchange(6, "KING_GAME_END_16_BOW"),
				new TalkingExchange(18, "KING_GAME_END_17_KING"),
				new TalkingExchange(6, "KING_GAME_END_18_BOW"),
				new TalkingExchange(6, "KING_GAME_END_19_BOW"),
				new TalkingExchange(18, "KING_GAME_END_20_KING"),
				new TalkingExchange(36, "KING_GAME_END_21_DEAN"),
				new TalkingExchange(6, "KING_GAME_END_22_BOW"),
				new TalkingExchange(18, "KING_GAME_END_23_KING"),
				new TalkingExchange(6, "KING_GAME_END_24_BOW"),
				new TalkingExchange(18, "KING_GAME_END_25_KING"),
				new TalkingExchange(18, "KING_GAME_END_26_KING"),
				new TalkingExchange(6, "KING_GAME_END_27_BOW"),
				new TalkingExchange(18, "KING_GAME_END_28_KING"),
				new TalkingExchange(6, "KING_GAME_END_29_BOW"),
				new TalkingExchange(18, "KING_GAME_END_30_KING"),
				new TalkingExchange(18, "KING_GAME_END_31_KING"),
				new TalkingExchange(6, "KING_GAME_END_32_BOW"),
				new TalkingExchange(18, "KING_GAME_END_33_KING"),
				new TalkingExchange(6, "KING_GAME_END_34_BOW"),
				new TalkingExchange(18, "KING_GAME_END_35_KING"),
			},
		},
	};
		
	/// <summary>
	/// A four-line fallback alternating king and bow.
	/// </summary>
	public static TalkingExchange[][][] kingExchangesLoungingDefault = {
		new TalkingExchange[][]{ 
			new TalkingExchange[4]{
				new TalkingExchange(18, "KING_DEFAULT_0_KING"),
				new TalkingExchange(6, "KING_DEFAULT_1_BOW"),
				new TalkingExchange(18, "KING_DEFAULT_2_KING"),
				new TalkingExchange(6, "KING_DEFAULT_3_BOW"),
			},
		},
	};
	/// <summary>
	/// A two-line fallback on the Ashley head (24).
	/// </summary>
	public static TalkingExchange[][][] ashleyExchangesFloatingDefault = {
		new TalkingExchange[][]{ 
			new TalkingExchange[2]{
				new TalkingExchange(24, "ASHLEY_DEFAULT_0"),
				new TalkingExchange(24, "ASHLEY_DEFAULT_1"),
			},
		},
	};
	/// <summary>
	/// One group with five exchanges, one per finished world, of 4, 11, 11, 12 and 19 lines. One
	/// line near the start of each exchange passes an extra third argument of 0.
	/// </summary>
	public static TalkingExchange[][][] ashleyExchangesFloatingGameStart = {
		new TalkingExchange[][]{ 
			new TalkingExchange[4]{   //SIZE 4 LEVEL 1
					new TalkingExchange(6, "ASHLEY_WORLD1_DONE_0_ASHLEY", 0),
					new TalkingExchange(24, "ASHLEY_WORLD1_DONE_1_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD1_DONE_2_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD1_DONE_3_BOW"),
				},
			new TalkingExchange[11]{  //SIZE 11 LEVEL 2
					new TalkingExchange(24, "ASHLEY_WORLD2_DONE_0_ASHLEY", 0),
					new TalkingExchange(24, "ASHLEY_WORLD2_DONE_1_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD2_DONE_2_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD2_DONE_3_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD2_DONE_4_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD2_DONE_5_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD2_DONE_6_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD2_DONE_7_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD2_DONE_8_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD2_DONE_9_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD2_DONE_10_BOW"),
				},
			new TalkingExchange[11]{  //SIZE 11 LEVEL 3
					new TalkingExchange(6, "ASHLEY_WORLD3_DONE_0_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD3_DONE_1_ASHLEY", 0),
					new TalkingExchange(6, "ASHLEY_WORLD3_DONE_2_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD3_DONE_3_ASHLEY"),
					new TalkingExchange(24, "ASHLEY_WORLD3_DONE_4_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD3_DONE_5_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD3_DONE_6_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD3_DONE_7_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD3_DONE_8_ASHLEY"),
					new TalkingExchange(24, "ASHLEY_WORLD3_DONE_9_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD3_DONE_10_BOW"),
				},
			new TalkingExchange[12]{  //SIZE 12 LEVEL 4
					new TalkingExchange(6, "ASHLEY_WORLD4_DONE_0_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD4_DONE_1_ASHLEY", 0),
					new TalkingExchange(6, "ASHLEY_WORLD4_DONE_2_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD4_DONE_3_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD4_DONE_4_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD4_DONE_5_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD4_DONE_6_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD4_DONE_7_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD4_DONE_8_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD4_DONE_9_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD4_DONE_10_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD4_DONE_11_ASHLEY"),
				},
			new TalkingExchange[19]{  //SIZE 19 LEVEL 5
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_0_ASHLEY", 0),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_1_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_2_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_3_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_4_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_5_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_6_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_7_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_8_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_9_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_10_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_11_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_12_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_13_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_14_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_15_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_16_ASHLEY"),
					new TalkingExchange(6, "ASHLEY_WORLD5_DONE_17_BOW"),
					new TalkingExchange(24, "ASHLEY_WORLD5_DONE_18_ASHLEY"),
				}
		},
	};

	/// <summary>
	/// An eight-line opening mixing the dean head (36) and the bow head (6).
	/// </summary>
	public static TalkingExchange[][][] deanExchangesDemoNPCGameStart = {
		new TalkingExchange[][]{ 
			new TalkingExchange[8]{ //SIZE 8 LEVEL 0
					new TalkingExchange(36, "DEAN_GAME_START_0_DEAN"),
					new TalkingExchange(6, "DEAN_GAME_START_1_BOW"),
					new TalkingExchange(36, "DEAN_GAME_START_2_DEAN"),
					new TalkingExchange(6, "DEAN_GAME_START_3_BOW"),
					new TalkingExchange(36, "DEAN_GAME_START_4_DEAN"),
					new TalkingExchange(6, "DEAN_GAME_START_5_BOW"),
					new TalkingExchange(36, "DEAN_GAME_START_6_DEAN"),
					new TalkingExchange(36, "DEAN_GAME_START_7_DEAN"),
				},
		},
	};

	/// <summary>
	/// Dean lines between worlds, one group for each world 1 to 5. The world-2 group alternates
	/// with the guard head (12). The world-3 and world-4 groups include entries using
	/// HEAD_TYPE_PILLBUGS, a head that Draw never renders.
	/// </summary>
	public static TalkingExchange[][][] deanExchangesInterlude = {
		new TalkingExchange[][]{ 
			new TalkingExchange[6]{ //interlude world 1
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_1_0"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_1_1"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_1_2"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_1_3"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_1_4"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_1_5"),
			},
		},
		new TalkingExchange[][]{ 
			new TalkingExchange[15]{ //interlude world 2
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_00_DEAN"),
					new TalkingExchange(12, "DEAN_INTERLUDE_WORLD_2_01_GUARD"),
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_02_DEAN"),
					new TalkingExchange(12, "DEAN_INTERLUDE_WORLD_2_03_GUARD"),
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_04_DEAN"),
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_05_DEAN"),
					new TalkingExchange(12, "DEAN_INTERLUDE_WORLD_2_06_GUARD"),
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_07_DEAN"),
					new TalkingExchange(12, "DEAN_INTERLUDE_WORLD_2_08_GUARD"),
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_09_DEAN"),
					new TalkingExchange(12, "DEAN_INTERLUDE_WORLD_2_10_GUARD"),
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_11_DEAN"),
					new TalkingExchange(12, "DEAN_INTERLUDE_WORLD_2_12_GUARD"),
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_13_DEAN"),
					new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_2_14_DEAN"),
				},
		},
		new TalkingExchange[][]{ 
			new TalkingExchange[11]{ //interlude world 3
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_0"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_1"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_2"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_3"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_4"),
				new TalkingExchange(TalkingHead.HEAD_TYPE_PILLBUGS, ""),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_5"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_6"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_7"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_3_8"),
				new TalkingExchange(TalkingHead.HEAD_TYPE_PILLBUGS, ""),
			},
		},
		new TalkingExchange[][]{ 
			new TalkingExchange[6]{ //interlude world 4
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_4_0"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_4_1"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_4_2"),
				new TalkingExchange(TalkingHead.HEAD_TYPE_PILLBUGS, ""),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_4_3"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_4_4"),
			},
		},
		new TalkingExchange[][]{ 
			new TalkingExchange[5]{ //interlude world 5
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_5_0"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_5_1"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_5_2"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_5_3"),
				new TalkingExchange(36, "DEAN_INTERLUDE_WORLD_5_4"),
			},
		},
	};

	/// <summary>
	/// Four lines on the shrimp head (48). shrimpExchangesDemo repeats the first three and swaps
	/// the last for a demo key.
	/// </summary>
	public static TalkingExchange[][][] shrimpExchangesGameStart = {
		new TalkingExchange[][]{ 
			new TalkingExchange[4]{
					new TalkingExchange(48, "SAMSON_GAME_START_0"),
					new TalkingExchange(48, "SAMSON_GAME_START_1"),
					new TalkingExchange(48, "SAMSON_GAME_START_2"),
					new TalkingExchange(48, "SAMSON_GAME_START_3"),
				},
		},
	};


	/// <summary>
	/// Three fallback lines on the shrimp head.
	/// </summary>
	public static TalkingExchange[][][] shrimpExchangesCakePalace = {
		new TalkingExchange[][]{ 
			new TalkingExchange[3]{
					new TalkingExchange(48, "SAMSON_DEFAULT_0"),
					new TalkingExchange(48, "SAMSON_DEFAULT_1"),
					new TalkingExchange(48, "SAMSON_DEFAULT_2"),
				},
		},
	};

	/// <summary>
	/// The same first three lines as shrimpExchangesGameStart, with SAMSON_GAME_START_3_DEMO as the
	/// fourth.
	/// </summary>
	public static TalkingExchange[][][] shrimpExchangesDemo = {
		new TalkingExchange[][]{ 
			new TalkingExchange[4]{
					new TalkingExchange(48, "SAMSON_GAME_START_0"),
					new TalkingExchange(48, "SAMSON_GAME_START_1"),
					new TalkingExchange(48, "SAMSON_GAME_START_2"),
					new TalkingExchange(48, "SAMSON_GAME_START_3_DEMO"),
				},
		},
	};




	/// <summary>
	/// A two-level table indexed [exchange][line], with seven exchanges. Exchanges 0 and 1 hold the
	/// same three keys, as do 5 and 6.
	/// </summary>
	public static TalkingExchange[][] cakeNPC_BigBizz = {
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_2"),
			},

		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_2"),
			},

		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD3_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD3_2"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD3_3"),
			},

		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD4_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD4_2"),
			},

		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD5_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD5_2"),
			},

		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD6_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD6_2"),
			},

		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD6_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WORLD6_2"),
			},
	};

	/// <summary>
	/// Eleven one-line exchanges, one for each intro key 0 to 10.
	/// </summary>
	public static TalkingExchange[][] cakeNPC_BigMomma = {
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_0"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_1"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_2"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_3"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_4"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_5"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_6"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_7"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_8"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_9"),
			},
		new TalkingExchange[]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_10"),
			},
	};


	/// <summary>
	/// Per-NPC pairs: sub-array 0 is the opening and sub-array 1 the reply to a wrong item. Every
	/// line uses the shrimp head type (48). NPC_CAKE_BASE_n keys sit at index n, and index 24 uses
	/// the BIGMOMMA keys. Index 11 holds the QUEST_6 keys and index 12 the QUEST_5 keys. Many
	/// entries share the generic NPC_CAKE_BASE_START and NPC_CAKE_BASE_OBJECT keys.
	/// </summary>
	public static TalkingExchange[][][] cakeNPCExchange = {
		new TalkingExchange[][]{ //Kim for no reason on purpose
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_1_KIM_START_0"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_1_KIM_WRONG_0"),
				},
		},
		new TalkingExchange[][]{ //Nick the missing page fro REALLLL no reason on purpose
			new TalkingExchange[3]{
				new TalkingExchange(48, "NPC_CAKE_BASE_1_NICK_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_1_NICK_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_1_NICK_START_2"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_1_NICK_WRONG_0"),
				},
		},
		new TalkingExchange[][]{ //Bizzy needs sandwich and is sad
			new TalkingExchange[3]{
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_START_2"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_BASE_2_BIGBIZZ_WRONG_0"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_BASE_3_ASH_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_3_ASH_START_1"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_BASE_3_ASH_WRONG_0"),
				},
		},
		new TalkingExchange[][]{ //Reginald for cactus beer
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_4_REGINALD_START_0"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_4_REGINALD_WRONG_0"),
				},
		},
		new TalkingExchange[][]{ //Lance for midget corn
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{ //Locke for neato  on purpose
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{ //Finn for funny no reason
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{ //Alan for the token made of sand on purpose
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{ //Razzle needs two tacos
			new TalkingExchange[5]{
				new TalkingExchange(48, "NPC_CAKE_BASE_9_RAZZ_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_9_RAZZ_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_9_RAZZ_START_2"),
				new TalkingExchange(48, "NPC_CAKE_BASE_9_RAZZ_START_3"),
				new TalkingExchange(48, "NPC_CAKE_BASE_9_RAZZ_START_4"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_BASE_9_RAZZ_WRONG_0"),
				},
		},
		new TalkingExchange[][]{ //Bill needs sack of rocks
			new TalkingExchange[3]{
				new TalkingExchange(48, "NPC_CAKE_BASE_10_BILL_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_10_BILL_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_10_BILL_START_2"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_10_BILL_WRONG_0"),
				},
		},
		new TalkingExchange[][]{ //Valencia needs braid
			new TalkingExchange[6]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_2"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_3"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_4"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_5"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_WRONG_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_WRONG_1"),
				},
		},
		new TalkingExchange[][]{ //Donatello needs dart board
			new TalkingExchange[4]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_START_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_START_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_START_2"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_START_3"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_WRONG_0"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[4]{
				new TalkingExchange(48, "NPC_CAKE_BASE_14_CON_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_14_CON_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_14_CON_START_2"),
				new TalkingExchange(48, "NPC_CAKE_BASE_14_CON_START_3"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[6]{
				new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_2"),
				new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_3"),
				new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_4"),
				new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_5"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[6]{
				new TalkingExchange(48, "NPC_CAKE_BASE_16_SISCO_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_16_SISCO_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_16_SISCO_START_2"),
				new TalkingExchange(48, "NPC_CAKE_BASE_16_SISCO_START_3"),
				new TalkingExchange(48, "NPC_CAKE_BASE_16_SISCO_START_4"),
				new TalkingExchange(48, "NPC_CAKE_BASE_16_SISCO_START_5"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_17_JUFF_START_0"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{ //Dotz for speech adverb marker
			new TalkingExchange[5]{
				new TalkingExchange(48, "NPC_CAKE_BASE_22_DOTZ_START_0"),
				new TalkingExchange(48, "NPC_CAKE_BASE_22_DOTZ_START_1"),
				new TalkingExchange(48, "NPC_CAKE_BASE_22_DOTZ_START_2"),
				new TalkingExchange(48, "NPC_CAKE_BASE_22_DOTZ_START_3"),
				new TalkingExchange(48, "NPC_CAKE_BASE_22_DOTZ_START_4"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_START"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_OBJECT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_INTRO_0"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_BASE_24_BIGMOMMA_WRONG_0"),
				},
		},
	};

	/// <summary>
	/// Disguise NPCs by index. Only index 1 has the three sub-arrays ordered by the
	/// DISGUISE_EXCHANGE constants; the other six hold one default line.
	/// </summary>
	public static TalkingExchange[][][] disguiseTypeNPCExchange = {
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_DEFAULT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_1_MANLY_START_0"),
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_1_MANLY_START_1"),
				},
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_1_MANLY_RIGHT_0"),
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_1_MANLY_RIGHT_1"),
				},
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_1_MANLY_RETURN_0"),
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_1_MANLY_RETURN_1"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_DEFAULT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_DEFAULT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_DEFAULT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_DEFAULT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_DISGUISE_DEFAULT"),
				},
		},
	};

	/// <summary>
	/// Pieces for building a note: a start, an add joiner, four direction words and a vague
	/// fallback, each held as an identifier string.
	/// </summary>
	public static string notesMessagePartStart = "NPC_OBJECT_NOTE_START";
	public static string notesMessagePartAdd = "NPC_OBJECT_NOTE_ADD";
	public static string notesMessagePartLeft = "NPC_OBJECT_NOTE_LEFT";
	public static string notesMessagePartRight = "NPC_OBJECT_NOTE_RIGHT";
	public static string notesMessagePartUp = "NPC_OBJECT_NOTE_UP";
	public static string notesMessagePartDown = "NPC_OBJECT_NOTE_DOWN";
	public static string notesMessageVague = "NPC_OBJECT_NOTE_TEXT";

	/// <summary>
	/// Returns the same fixed identifier string on every call.
	/// </summary>
	public static string GetNoteName() {
		return "NPC_OBJECT_NOTE_NAME";
	}

	/// <summary>
	/// The key numbers match the positions; for example, the NPC_CAKE_OTHER_21 keys sit at index
	/// 21. Three-part entries 6, 8, 17 and 19 follow the EXCHANGE_START, EXCHANGE_SUCCESS and
	/// EXCHANGE_SUCCESS_REPEAT order. Entries 7 and 15 repeat their WON lines at index 2, which
	/// puts RETURN at 3. Entries 21 and 23 use all five QUEST_EXCHANGE slots, and the remaining
	/// entries hold one default line.
	/// </summary>
	public static TalkingExchange[][][] otherQuestNPCExchange = {
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Izzy for toshi broken memory chip
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Izzy for toshi broken memory chip
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Izzy for toshi broken memory chip
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Toshi for meet-up notification from father
			new TalkingExchange[3]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_6_TOSHI_START_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_6_TOSHI_START_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_6_TOSHI_START_2"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_6_TOSHI_WON_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_6_TOSHI_WON_1"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_6_TOSHI_RETURN_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_6_TOSHI_RETURN_1"),
				},
		},
		new TalkingExchange[][]{ //Marvin for the pants
			new TalkingExchange[3]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_START_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_START_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_START_2"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_WON_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_WON_1"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_WON_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_WON_1"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_RETURN_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_7_MARV_RETURN_1"),
				},
		},
		new TalkingExchange[][]{ //Queen Pixellia for for messages from her 
			new TalkingExchange[4]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_START_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_START_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_START_2"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_START_3"),
				},
			new TalkingExchange[3]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_WON_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_WON_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_WON_2"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_RETURN_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_8_QP_RETURN_1"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Jitters for fish bone smile
			new TalkingExchange[6]{
					new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_0"),
					new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_1"),
					new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_2"),
					new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_3"),
					new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_4"),
					new TalkingExchange(48, "NPC_CAKE_BASE_15_JITTERS_START_5"),
				},
			new TalkingExchange[4]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_WON_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_WON_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_WON_2"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_WON_3"),
				},
			new TalkingExchange[4]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_WON_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_WON_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_WON_2"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_WON_3"),
				},
			new TalkingExchange[3]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_RETURN_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_RETURN_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_15_JITTERS_RETURN_2"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Juffies recipe for yummy
			new TalkingExchange[11]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_00"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_01"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_02"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_03"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_04"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_05"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_06"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_07"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_08"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_09"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_START_10"),
				},
			new TalkingExchange[5]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_WON_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_WON_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_WON_2"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_WON_3"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_WON_4"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_17_JUFF_RETURN_0"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[3]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_19_LATZ_START_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_19_LATZ_START_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_19_LATZ_START_2"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_19_LATZ_WON_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_19_LATZ_WON_1"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_19_LATZ_RETURN_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_19_LATZ_RETURN_1"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Hank for double level racetrack
			new TalkingExchange[4]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_START_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_START_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_START_2"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_START_3"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_WRONG_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_WRONG_1"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_RIGHT_COMPLETE_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_RIGHT_COMPLETE_1"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_REPEAT_RIGHT_0"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_21_HANK_NEED_MORE_0"),
				},
		},
		new TalkingExchange[][]{ //Dotz for no reason on purpose
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Earnest for heart
			new TalkingExchange[4]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_START_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_START_1"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_START_2"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_START_3"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_WRONG_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_WRONG_1"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_RIGHT_COMPLETE_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_RIGHT_COMPLETE_1"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_REPEAT_RIGHT_0"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_NEED_MORE_0"),
					new TalkingExchange(48, "NPC_CAKE_OTHER_23_EARNEST_NEED_MORE_1"),
				},
		},
	};

	/// <summary>
	/// Two four-line exchanges on the shrimp head, indexed [exchange][line].
	/// </summary>
	public static TalkingExchange[][] respawnNPCExchange = {
		new TalkingExchange[]{ //Respawn Goblin Found Yer Balls mid hub
			new TalkingExchange(48, "NPC_RESPAWN_GOBLIN_FOUND_SOME_01"),
			new TalkingExchange(48, "NPC_RESPAWN_GOBLIN_FOUND_SOME_02"),
			new TalkingExchange(48, "NPC_RESPAWN_GOBLIN_FOUND_SOME_03"),
			new TalkingExchange(48, "NPC_RESPAWN_GOBLIN_FOUND_SOME_04"),
		},
		new TalkingExchange[]{ //Respawney
			new TalkingExchange(48, "NPC_RESPAWN_GOBLIN_INTRO_01"),
			new TalkingExchange(48, "NPC_RESPAWN_GOBLIN_INTRO_02"),
			new TalkingExchange(48, "NPC_RESPAWN_GOBLIN_INTRO_03"),
			new TalkingExchange(48, "NPC_RESPAWN_GOBLIN_INTRO_04"),
		},
	};

	/// <summary>
	/// Quest NPCs by index, with NPC_CAKE_QUEST_n keys at index n. Indices 0 and 3 hold one default
	/// line. Entries 4 and 8 fill all five QUEST_EXCHANGE slots, and entries 1, 2, 5, 6 and 7 fill
	/// the first four.
	/// </summary>
	public static TalkingExchange[][][] cakeQuestNPCExchange = {
		new TalkingExchange[][]{
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Kim for no reason on purpose
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_1_KIM_START_0"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_1_KIM_WRONG_0"),
				},
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_1_KIM_RIGHT_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_1_KIM_RIGHT_1"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_1_KIM_RETURN_0"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_2_LILGUS_START_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_2_LILGUS_START_1"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_2_LILGUS_WRONG_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_2_LILGUS_WRONG_1"),
				},
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_2_LILGUS_RIGHT_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_2_LILGUS_RIGHT_1"),
				},
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_2_LILGUS_RETURN_0"),
				},
		},
		new TalkingExchange[][]{
			new TalkingExchange[1]{
				new TalkingExchange(48, "NPC_CAKE_DEFAULT"),
				},
		},
		new TalkingExchange[][]{ //Scat for pillbugs chop chop
			new TalkingExchange[7]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_START_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_START_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_START_2"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_START_3"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_START_4"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_START_5"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_START_6"),
				},
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_WRONG_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_WRONG_1"),
				},
			new TalkingExchange[3]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_RIGHT_COMPLETE_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_RIGHT_COMPLETE_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_RIGHT_COMPLETE_2"),
				},
			new TalkingExchange[3]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_RETURN_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_RETURN_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_RETURN_2"),
				},
			new TalkingExchange[2]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_NEED_MORE_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_4_SCAT_NEED_MORE_1"),
				},
		},
		new TalkingExchange[][]{ //Donatello needs dart board
			new TalkingExchange[4]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_START_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_START_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_START_2"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_START_3"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_WRONG_0"),
				},
			new TalkingExchange[4]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_RIGHT_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_RIGHT_1"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_RIGHT_2"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_RIGHT_3"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_5_DON_RETURN_0"),
				},
		},
		new TalkingExchange[][]{ //Valencia needs braid
			new TalkingExchange[6]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_2"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_3"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_4"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_START_5"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_WRONG_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_WRONG_1"),
				},
			new TalkingExchange[4]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_RIGHT_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_RIGHT_1"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_RIGHT_2"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_RIGHT_3"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_6_VAL_RETURN_0"),
				},
		},
		new TalkingExchange[][]{ //Alto needs Alto Hat
			new TalkingExchange[6]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_START_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_START_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_START_2"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_START_3"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_START_4"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_START_5"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_WRONG_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_WRONG_1"),
				},
			new TalkingExchange[4]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_RIGHT_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_RIGHT_1"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_RIGHT_2"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_RIGHT_3"),
				},
			new TalkingExchange[1]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_7_ALTO_RETURN_0"),
				},
		},
		new TalkingExchange[][]{ //Sugar needs Cake Bat
			new TalkingExchange[5]{
				new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_START_0"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_START_1"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_START_2"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_START_3"),
				new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_START_4"),
				},
			new TalkingExchange[3]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_WRONG_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_WRONG_1"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_WRONG_2"),
				},
			new TalkingExchange[3]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_RIGHT_COMPLETE_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_RIGHT_COMPLETE_1"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_RIGHT_COMPLETE_2"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_RETURN_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_RETURN_1"),
				},
			new TalkingExchange[2]{
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_NEED_MORE_0"),
					new TalkingExchange(48, "NPC_CAKE_QUEST_8_SUG_NEED_MORE_1"),
				},
		},
	};

	/// <summary>
	/// Builds a head for one type and group, and the order of steps matters. The anims array must
	/// exist before LoadContent fills it. LoadContent changes the cell size while loading and
	/// restores 128 by 96 at the end. activeGroup must be set before InitialSetup picks its
	/// targets. A value that is not a HEAD_TYPE constant still gets name index 0 and is used as an
	/// animation slot as given.
	/// </summary>
	public TalkingHead(int newHeadType, int newActiveGroup) {
		// Cell size for the small-head grid. The hit half-sizes below are half of it: 64 of 128
		// and 48 of 96.
		cellWidth = 128;
		cellHeight = 96;
		hitWidthHalf = 64f;
		hitHeightHalf = 48f;
		origin.set(0.5f);
		// Starting scale before any easing. It equals idleScale, so a second-group head keeps its
		// size on its first frames, while a first-group head grows toward 2.5.
		scale.set(2f);
		// The name index comes through the _INC mapping. Using the type directly would run past
		// the nine-entry headNames for every type above 8, such as the king at 18.
		headName = headNames[GetHeadTypeInc(newHeadType)];

		//per-character offset of the talking positions
		PigGameObj.scrapVec1.set(0f, 0f);
		// The king and Ashley heads are offset -100 on y, and the dean +200 on x. Every other head
		// keeps (0, 0), set just above.
		if (newHeadType == HEAD_TYPE_KING || newHeadType == HEAD_TYPE_ASHLEY) {
			PigGameObj.scrapVec1.set(0f, -100f);
		}
		else if (newHeadType == HEAD_TYPE_DEAN) {
			PigGameObj.scrapVec1.set(200f, 0f);
		}

		// Layout distances shared by both groups. Active spots sit 100 either side of centre and
		// 200 less on y. Idle spots sit 250 either side and 60 back from that y.
		float raiseY = 200f;
		float activeSpreadX = 100f;
		float idleDropY = 60f;
		float idleSpreadX = 250f;
		// With a 1280 by 720 game area and no offset, group 0 gets active (740, 160), idle (890,
		// 220) and off (1580, 160). Group 1 gets active (540, 160), idle (390, 220) and off (-300,
		// 160).
		talkingPos1Active.set(CalnoLioBase.GameWidth / 2 + activeSpreadX + PigGameObj.scrapVec1.x, CalnoLioBase.GameHeight / 2 - raiseY + PigGameObj.scrapVec1.y);
		// Mirrors group 0 about the centre: centre minus 100 rather than plus, with the same
		// offset added.
		talkingPos2Active.set(CalnoLioBase.GameWidth / 2 - activeSpreadX + PigGameObj.scrapVec1.x, CalnoLioBase.GameHeight / 2 - raiseY + PigGameObj.scrapVec1.y);
		// The off spots take only the y offset. Their x is fixed 300 past each side, so the dean's
		// +200 x shift does not apply when leaving.
		talkingPos1Off.set(CalnoLioBase.GameWidth + 300f, CalnoLioBase.GameHeight / 2 - raiseY + PigGameObj.scrapVec1.y);
		// Idle spots sit further out (250 instead of 100) and 60 further along y than the active
		// ones, so a background head stands apart from the speaker.
		talkingPos1Idle.set(CalnoLioBase.GameWidth / 2 + idleSpreadX + PigGameObj.scrapVec1.x, CalnoLioBase.GameHeight / 2 + idleDropY - raiseY + PigGameObj.scrapVec1.y);
		talkingPos2Idle.set(CalnoLioBase.GameWidth / 2 - idleSpreadX + PigGameObj.scrapVec1.x, CalnoLioBase.GameHeight / 2 + idleDropY - raiseY + PigGameObj.scrapVec1.y);
		// Group 1 leaves to x -300 for every head type.
		talkingPos2Off.set(-300f, CalnoLioBase.GameHeight / 2 - raiseY + PigGameObj.scrapVec1.y);

		// Loaded once for all instances; later constructors skip the load.
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet("data/clamchars.png");
		}
		// Each head owns its 100-slot anims array. The shared frame data lives in the static
		// table, which is created only once.
		anims = new SpriteAnim[ANIMS_MAX];
		// Created once. Its entries start null and are filled by InitAnim as the first head loads.
		if (spriteAnimShared == null) {
			spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		}
		// Fills every head type's slots, not only this head's, so any head can later play any
		// loaded slot.
		LoadContent();

		// headType is assigned only after LoadContent, which does not read it.
		headType = newHeadType;
		// Starts on the head's base slot (offset 0, idle) at speed 1, until SetState switches to
		// idleSpeed or talkSpeed.
		PlayAnim(headType, 1f);
		activeGroup = newActiveGroup;
		// Sets targets only. This constructor never sets pos, so the head eases in from wherever
		// pos starts unless SnapToTarget is called.
		InitialSetup();
	}

	/// <summary>
	/// Maps a head type to its headNames index with a switch. Values that are not HEAD_TYPE
	/// constants, such as 7 or 30, reach the default and get index 0, the clam name.
	/// </summary>
	public static int GetHeadTypeInc(int headTypeCheck) {
		switch (headTypeCheck) {
			case HEAD_TYPE_CLAM:
				return HEAD_TYPE_CLAM_INC;
			case HEAD_TYPE_BOW:
				return HEAD_TYPE_BOW_INC;
			case HEAD_TYPE_BOW_NO_GLASSES:
				return HEAD_TYPE_BOW_NO_GLASSES_INC;
			case HEAD_TYPE_GUARD:
				return HEAD_TYPE_GUARD_INC;
			case HEAD_TYPE_KING:
				return HEAD_TYPE_KING_INC;
			case HEAD_TYPE_ASHLEY:
				return HEAD_TYPE_ASHLEY_INC;
			case HEAD_TYPE_DEAN:
				return HEAD_TYPE_DEAN_INC;
			case HEAD_TYPE_SHRIMP:
				return HEAD_TYPE_SHRIMP_INC;
			case HEAD_TYPE_PILLBUGS:
				return HEAD_TYPE_PILLBUGS_INC;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Sets the starting targets from activeGroup. Group 0 starts at its active spot at scale 2.5
	/// and alpha 1. Any other group starts at the second idle spot at scale 2 and alpha 0.6. The
	/// two groups therefore begin in different roles, speaker and listener.
	/// </summary>
	public void InitialSetup() {
		if (activeGroup == 0) {
			targetPos.set(talkingPos1Active);
			targetScale.set(activeScale);
			targetAlpha = activeAlpha;
		}
		else {
			// Every non-zero group lands here, including negative values.
			targetPos.set(talkingPos2Idle);
			targetScale.set(idleScale);
			targetAlpha = idleAlpha;
		}
		// targetScale has just been copied from a positive scale, so this negation flips it once.
		// Calling the method again never double-flips.
		if (flipHoriz) {
			targetScale.x = -targetScale.x;
		}
	}

	/// <summary>
	/// Changes only the position target. Scale and alpha keep their last targets while the head
	/// slides out.
	/// </summary>
	public void SetToOff() {
		// Group 0 exits 300 past the game width, any other group to x -300.
		if (activeGroup == 0) {
			targetPos.set(talkingPos1Off);
		}
		else {
			targetPos.set(talkingPos2Off);
		}
	}

	/// <summary>
	/// Moves to the group's active spot at scale 2.5, mirrored if flipHoriz is set, and leaves
	/// targetAlpha as it was.
	/// </summary>
	public void ComeToForeground() {
		if (activeGroup == 0) {
			targetPos.set(talkingPos1Active);
		}
		else {
			targetPos.set(talkingPos2Active);
		}
		// The scale target is reset on every call, so a head brought forward always aims at 2.5,
		// or -2.5 when flipped.
		targetScale.set(activeScale);
		if (flipHoriz) {
			targetScale.x = -targetScale.x;
		}
	}

	/// <summary>
	/// Moves to the group's idle spot at scale 2 and alpha 0.6. SetState calls this for
	/// STATES_IDLE.
	/// </summary>
	public void GoToBackground() {
		if (activeGroup == 0) {
			targetPos.set(talkingPos1Idle);
		}
		else {
			targetPos.set(talkingPos2Idle);
		}
		// As in ComeToForeground, the copy from a positive scale comes before the flip, so
		// mirroring is applied exactly once.
		targetScale.set(idleScale);
		targetAlpha = idleAlpha;
		if (flipHoriz) {
			targetScale.x = -targetScale.x;
		}
	}

	/// <summary>
	/// Jumps straight to the current targets, skipping the easing in Update. Alpha is not touched.
	/// </summary>
	public void SnapToTarget() {
		pos.set(targetPos);
		scale.set(targetScale);
	}

	/// <summary>
	/// -1 means no special animation, so talking falls back to ANIMS_TALKING.
	/// </summary>
	public override void SetState(int newState) {
		SetState(newState, -1);
	}

	/// <summary>
	/// Stores the state, then sets the matching targets and animation. specialAnim is an offset
	/// from the head base, not a slot. An offset of 3 on a clam plays slot 3 (spit), while the same
	/// 3 on a king asks for slot 21, which LoadContent never fills.
	/// </summary>
	public void SetState(int newState, int specialAnim) {
		// currentState is stored even for codes the switch does not handle; those codes change
		// nothing else.
		currentState = newState;
		switch (currentState) {
			// Idle sends the head to the background, stops further timed bubbles and plays the
			// base slot at 0.4 speed.
			case STATES_IDLE:
				updateBubbles = false;
				GoToBackground();
				PlayAnimHead(ANIMS_IDLE, idleSpeed);
				break;
			case STATES_TALK:
				// Only clam heads turn bubbles on here, with an immediate burst of 10. Update
				// would also run the timer for a shrimp, but this class never sets updateBubbles
				// for one.
				if (headType == HEAD_TYPE_CLAM) {
					updateBubbles = true;
					LaunchMoveBubbles(10);
				}
				// The burst above uses the current pos. ComeToForeground changes only targets, so
				// this order does not move the burst.
				ComeToForeground();
				// A clam talking with no special animation plays slot 0 plus 1 = 1. A dean plays
				// 36 plus 1 = 37.
				PlayAnimHead(specialAnim != -1 ? specialAnim : ANIMS_TALKING, talkSpeed);
				break;
		}
	}

	/// <summary>
	/// Plays the slot at head base plus offset. A bow (6) talking (1) plays slot 7, and a dean (36)
	/// idling plays slot 36.
	/// </summary>
	public void PlayAnimHead(int index, float playSpeed) {
		PlayAnim(headType + index, playSpeed);
	}

	/// <summary>
	/// Builds a grid animation in slot newAnimIndex from the current cellWidth and cellHeight. It
	/// passes in the shared data already stored for that slot, which is null on the first build.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		// Stores the shared data back, so the next instance's InitAnim for this slot passes it in
		// instead of null.
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Builds a looping animation whose first frame starts at a pixel position on the sheet. It
	/// uses whatever cellWidth and cellHeight hold at the moment of the call, and LoadContent sets
	/// them just before each use.
	/// </summary>
	private void InitPixelAnim(int newAnimIndex, Point startPixel, int frames) {
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, startPixel, frames, animTimePerFrame);
	}

	/// <summary>
	/// Fills the animation slots for every head. Small heads use a 128 by 96 grid. Larger heads are
	/// cut by pixel, each with its own cell size set through the cellWidth and cellHeight fields,
	/// which are put back to 128 by 96 at the end.
	/// </summary>
	public override void LoadContent() {
		base.LoadContent();

		// Passed unchanged to every grid animation below.
		int rowEnd = 10;
		int columnEnd = 8;

		// Clam frames share second coordinate 0, and the first coordinate advances by frame count.
		// Idle takes two cells from 0, talking two from 2, and spit one at 4.
		int animBase = HEAD_TYPE_CLAM;
		InitAnim(animBase + ANIMS_IDLE, true, rowEnd, columnEnd, new Point(0, 0), 2);
		// Slot 54, the pillbugs base, gets the clam idle cells. Draw never renders a pillbugs
		// head, but this gives the slot an animation for the constructor's PlayAnim.
		InitAnim(HEAD_TYPE_PILLBUGS, true, rowEnd, columnEnd, new Point(0, 0), 2);
		InitAnim(animBase + ANIMS_TALKING, true, rowEnd, columnEnd, new Point(2, 0), 2);
		InitAnim(animBase + ANIMS_SPIT, true, rowEnd, columnEnd, new Point(4, 0), 1);
		// Start-spit reuses the single cell at 2, the first talking frame.
		InitAnim(animBase + ANIMS_START_SPIT, true, rowEnd, columnEnd, new Point(2, 0), 1);

		// The bow, glasses-free bow and guard heads each use the same layout with second
		// coordinate 1, 2 and 3: idle from 0, talking from 2.
		animBase = HEAD_TYPE_BOW;
		InitAnim(animBase + ANIMS_IDLE, true, rowEnd, columnEnd, new Point(0, 1), 2);
		InitAnim(animBase + ANIMS_TALKING, true, rowEnd, columnEnd, new Point(2, 1), 2);

		animBase = HEAD_TYPE_BOW_NO_GLASSES;
		InitAnim(animBase + ANIMS_IDLE, true, rowEnd, columnEnd, new Point(0, 2), 2);
		InitAnim(animBase + ANIMS_TALKING, true, rowEnd, columnEnd, new Point(2, 2), 2);

		animBase = HEAD_TYPE_GUARD;
		InitAnim(animBase + ANIMS_IDLE, true, rowEnd, columnEnd, new Point(0, 3), 2);
		InitAnim(animBase + ANIMS_TALKING, true, rowEnd, columnEnd, new Point(2, 3), 2);

		//larger heads are placed by pixel on a 32 pixel grid
		int tile = 32;

		// King cells are 128 by 160. The pixel heads stack below the four 96-pixel rows: king from
		// y 384 (12 tiles), Ashley from 544 (17 tiles, 384 + 160), and dean from 704 (22 tiles,
		// 544 + 160).
		cellWidth = tile * 4;
		cellHeight = tile * 5;
		// Talking starts after the two idle frames: 8 tiles = 256 pixels = two 128-wide cells.
		InitPixelAnim(HEAD_TYPE_KING + ANIMS_IDLE, new Point(0 * tile, 12 * tile), 2);
		InitPixelAnim(HEAD_TYPE_KING + ANIMS_TALKING, new Point(8 * tile, 12 * tile), 2);

		// Ashley uses the same 128 by 160 cell as the king, one cell-height lower.
		cellWidth = tile * 4;
		cellHeight = tile * 5;
		InitPixelAnim(HEAD_TYPE_ASHLEY + ANIMS_IDLE, new Point(0 * tile, 17 * tile), 2);
		InitPixelAnim(HEAD_TYPE_ASHLEY + ANIMS_TALKING, new Point(8 * tile, 17 * tile), 2);

		// Dean cells are 256 by 128, so talking starts 16 tiles (512 pixels, two 256-wide cells)
		// along.
		cellWidth = tile * 8;
		cellHeight = tile * 4;
		InitPixelAnim(HEAD_TYPE_DEAN + ANIMS_IDLE, new Point(0 * tile, 22 * tile), 2);
		InitPixelAnim(HEAD_TYPE_DEAN + ANIMS_TALKING, new Point(16 * tile, 22 * tile), 2);

		// Shrimp cells are 96 by 160, starting at x 640 (20 tiles, five 128-wide cells).
		cellWidth = tile * 3;
		cellHeight = tile * 5;
		// Idle is one frame and talking two, both starting at the same pixel, so the idle head
		// shows talking's first frame.
		InitPixelAnim(HEAD_TYPE_SHRIMP + ANIMS_IDLE, new Point(20 * tile, 0 * tile), 1);
		InitPixelAnim(HEAD_TYPE_SHRIMP + ANIMS_TALKING, new Point(20 * tile, 0 * tile), 2);

		// Restores the grid size, so the instance's own cell size matches the constructor's 128 by
		// 96 after loading.
		cellWidth = 128;
		cellHeight = 96;
	}

	/// <summary>
	/// Spawns bubble particles around the head. It fills the shared FxInfoPack.staticPack, then
	/// asks FxChunksGeneral to launch launchCount of them. Because the pack is shared, it is
	/// cleared and fully set right before the launch call.
	/// </summary>
	protected void LaunchMoveBubbles(int launchCount) {
		// Nothing spawns at PARTICLE_OPTION_SOME or below; only higher particle settings show
		// bubbles.
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_SOME) {
			return;
		}
		// Clears first so values left by an earlier user of the static pack do not leak into these
		// bubbles.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.fxType = 1;
		// Starts from the head's current eased position, not its target.
		FxInfoPack.staticPack.startPos.set(pos);
		// A small constant acceleration of -0.00002, on y only.
		FxInfoPack.staticPack.acc.set(0f, -0.00002f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.15f;
		FxInfoPack.staticPack.speedMin = 0.02f;
		// Particles spawn within a 250 by 80 area around the start position.
		FxInfoPack.staticPack.spawnRangeX = 250f;
		FxInfoPack.staticPack.spawnRangeY = 80f;
		// 270 is the centre launch direction, and 30 is the range the launch angle may vary
		// within.
		FxInfoPack.staticPack.velLaunchAngle = 270f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.newIdleAnimIndex = 6;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 2f;
		// Each bubble lives for 1500 and keeps scale 2 throughout, since the start and end scales
		// match.
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	/// <summary>
	/// Per-frame step: advances state time and the current animation, runs timed bubbles, then
	/// eases scale and position toward their targets.
	/// </summary>
	public override void Update(FrameTime frameTime) {
		currentStateTime += frameTime.GetStep();
		if (currentAnim != null) {
			currentAnim.Update(frameTime);
		}

		// Runs for clam or shrimp heads while updateBubbles is on. The timer counts frame steps,
		// and each time it is ready it resets and launches bubbleCount bubbles (1 by default).
		if ((headType == HEAD_TYPE_CLAM || headType == HEAD_TYPE_SHRIMP) && updateBubbles) {
			bubblesTimer.update(frameTime.GetStep());
			if (bubblesTimer.isReady()) {
				bubblesTimer.reset();
				LaunchMoveBubbles(bubbleCount);
			}
		}

		// Skipped entirely when doesUpdateLerp is false, which freezes pos and scale at their
		// current values.
		if (doesUpdateLerp) {
			// Each axis moves 20 percent of the way per call: scale.y from 2 toward 2.5 reaches
			// 2.1, then 2.18, then 2.244. A negative x target is eased through zero, so a flip
			// shows the head narrowing and widening again rather than snapping.
			scale.x = MathHelp.Lerp(scale.x, targetScale.x, targetLerp);
			scale.y = MathHelp.Lerp(scale.y, targetScale.y, targetLerp);
			pos.x = MathHelp.Lerp(pos.x, targetPos.x, targetLerp);
			pos.y = MathHelp.Lerp(pos.y, targetPos.y, targetLerp);
		}
	}

	/// <summary>
	/// Draws the current frame again as a shadow at pos plus shadowOfsHigh, with shadowAlpha. The
	/// offset is applied to the shared scratch vector, so pos itself does not move.
	/// </summary>
	public override void DrawShadow() {
		PigGameObj.scrapDrawVec1.set(pos);
		PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
		currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
	}

	/// <summary>
	/// Same as DrawShadow but with the shadowOfsExtraHigh offset. Neither shadow method skips
	/// pillbugs heads the way Draw does.
	/// </summary>
	public void DrawShadowWinScreen() {
		PigGameObj.scrapDrawVec1.set(pos);
		PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsExtraHigh);
		currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
	}

	/// <summary>
	/// Draws nothing for a pillbugs head. Otherwise it clamps the frame number, then draws at pos
	/// with the current scale and color.
	/// </summary>
	public override void Draw() {
		if (headType == HEAD_TYPE_PILLBUGS) {
			return;
		}
		currentAnim.ClampFrameNum();
		currentAnim.Draw(pos, angle, origin, scale, color, 0);
	}
};
