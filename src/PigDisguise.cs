/// <summary>
/// Holds the disguise a pig wears: its sprite, a table of name, pro, con and height offset per
/// type, and the gameplay modifiers that type grants. SetNewDisguise is the entry point: it takes
/// an animation index (type plus 51), plays that sprite, stores the type, and rebuilds the
/// modifiers through SetupGameplay, which first resets every modifier with ClearAllGameplay. It
/// then applies the table's height offset as the attach offset. The getters expose the modifiers, a
/// few of them scaled. SpecialCleanup respawns pillbug helpers around the owner, and DrawUnder and
/// DrawOver split drawing so each disguise is drawn in exactly one pass.
/// </summary>
public sealed class PigDisguise: PigPart
{
	public const int DISGUISE_MAX=100;
	public const int DISGUISE_SASSY_GLASSES=0;
	public const int DISGUISE_CURLY_MUSTACHE=1;
	public const int DISGUISE_WAX_LIPS=2;
	public const int DISGUISE_SWEAT_BAND=3;
	public const int DISGUISE_JET_FIGHTER=4;
	public const int DISGUISE_BABY_BONNET=5;
	
	public const int DISGUISE_ARMY_HELMET=6;
	public const int DISGUISE_MOHAWK=7;
	public const int DISGUISE_HEADPHONES=8;
	public const int DISGUISE_EARMUFFS=9;
	public const int DISGUISE_HIPHOP_NECKLACE=10;
	public const int DISGUISE_SNORKEL=11;
	
	public const int DISGUISE_SWIM_GOGGLES=12;
	public const int DISGUISE_BUNNY_EARS=13;
	
	public const int DISGUISE_ELEPHANT_EARS=14;
	public const int DISGUISE_STOVE_PIPE_HAT=15;
	public const int DISGUISE_ROBOT_HEAD=16;
	
	public const int DISGUISE_GHOST_SHEET=17;
	public const int DISGUISE_MOLE_FACE=18;
	public const int DISGUISE_BIRD_MASK=19;
	public const int DISGUISE_BIRTHDAY_CANDLE=20;
	public const int DISGUISE_ELF_EARS=21;
	public const int DISGUISE_BIG_EYEBROWS=22;
	public const int DISGUISE_CHEF_HAT=23;
	public const int DISGUISE_FARMER_HAT=24;
	public const int DISGUISE_HOCKEY_MASK=25;
	public const int DISGUISE_COW_HORNS=26;
	public const int DISGUISE_ASTRO_HELM=27;
	public const int DISGUISE_WRAP_SUNGLASSES=28;
	public const int DISGUISE_VR_HEADSET=29;
	public const int DISGUISE_HARDHAT=30;
	public const int DISGUISE_FIRE_CHIEF=31;
	
	public const int DISGUISE_PILLBUG_MASK=32;
	public const int DISGUISE_TOILET=33;
	public const int DISGUISE_PARTY_HAT=34;
	public const int DISGUISE_MAGNET_RADAR=35;
	public const int DISGUISE_FROG_HEAD=36;
	public const int DISGUISE_WIZARD_HAT=37;
	/// <summary>
	/// Count of defined disguise types; the DisguiseInfo table, the LoadContent loops and the
	/// SetupGameplay cases all cover indices 0 to 37.
	/// </summary>
	public const int DISGUISE_CURR_MAX=38;
	/// <summary>
	/// Disguise type index (0 to 37), not the animation index; the sprite sits at currentType+51.
	/// It starts at 0, the sassy glasses, whose SetupGameplay case adds nothing, so the field
	/// initializers already match a cleared glasses setup until the first change.
	/// </summary>
	private int currentType;
	/// <summary>
	/// Display strings and vertical attach offset for one disguise; each get...() and
	/// get...String() pair returns the same stored string.
	/// </summary>
	public struct DisguiseStats
	{
		private readonly string name;
		private readonly string pros;
		private readonly string cons;
		public readonly float heighOffset;
		public DisguiseStats(
			string newName,
			string newPros,
			string newCons,
			float newHeightOffset)
		{
			this.name=newName;
			this.pros=newPros;
			this.cons=newCons;
			this.heighOffset=newHeightOffset;
		}
		public string getName()
		{
			return(this.name);
		}
		public string getPros()
		{
			return(this.pros);
		}
		public string getCons()
		{
			return(this.cons);
		}
		public string getNameString()
		{
			return(this.name);
		}
		public string getProsString()
		{
			return(this.pros);
		}
		public string getConsString()
		{
			return(this.cons);
		}

	}
	/// <summary>
	/// Indexed by currentType, so entry order must follow the DISGUISE_ constants; the two-digit
	/// number in each name matches its index. The height offset goes straight to SetAttach, e.g. -4
	/// for the mohawk and +12 for the bird mask.
	/// </summary>
	public static readonly DisguiseStats[] DisguiseInfo=new[]{
		//  name,  pro,  con, height offset
		new DisguiseStats("DISGUISE_00_TYPE_GLASSES","DISGUISE_00_PRO","DISGUISE_00_CON",0.0f),
		new DisguiseStats("DISGUISE_01_TYPE_MUSTACHE","DISGUISE_01_PRO","DISGUISE_01_CON",0.0f),
		new DisguiseStats("DISGUISE_02_TYPE_WAXLIPS","DISGUISE_02_PRO","DISGUISE_02_CON",0.0f),
		new DisguiseStats("DISGUISE_03_TYPE_SWEATBAND","DISGUISE_03_PRO","DISGUISE_03_CON",0.0f),
		new DisguiseStats("DISGUISE_04_TYPE_JETHELMET","DISGUISE_04_PRO","DISGUISE_04_CON",0.0f),
		new DisguiseStats("DISGUISE_05_TYPE_BONNET","DISGUISE_05_PRO","DISGUISE_05_CON",0.0f),
		
		new DisguiseStats("DISGUISE_06_TYPE_ARMYHELMET","DISGUISE_06_PRO","DISGUISE_06_CON",0.0f),
		new DisguiseStats("DISGUISE_07_TYPE_MOHAWK","DISGUISE_07_PRO","DISGUISE_07_CON",-4),
		new DisguiseStats("DISGUISE_08_TYPE_HEADPHONES","DISGUISE_08_PRO","DISGUISE_08_CON",0.0f),
		new DisguiseStats("DISGUISE_09_TYPE_EARMUFFS","DISGUISE_09_PRO","DISGUISE_09_CON",0.0f),
		new DisguiseStats("DISGUISE_10_TYPE_NECKLACE","DISGUISE_10_PRO","DISGUISE_10_CON",0.0f),
		new DisguiseStats("DISGUISE_11_TYPE_SNORKEL","DISGUISE_11_PRO","DISGUISE_11_CON",0.0f),
		
		new DisguiseStats("DISGUISE_12_TYPE_GOGGLES","DISGUISE_12_PRO","DISGUISE_12_CON",-2),
		new DisguiseStats("DISGUISE_13_TYPE_BUNNY","DISGUISE_13_PRO","DISGUISE_13_CON",-5),
		
		new DisguiseStats("DISGUISE_14_TYPE_ELEPHANT","DISGUISE_14_PRO","DISGUISE_14_CON",0.0f),
		new DisguiseStats("DISGUISE_15_TYPE_STOVE","DISGUISE_15_PRO","DISGUISE_15_CON",-15),
		new DisguiseStats("DISGUISE_16_TYPE_ROBOT","DISGUISE_16_PRO","DISGUISE_16_CON",2),

		new DisguiseStats("DISGUISE_17_TYPE_GHOST","DISGUISE_17_PRO","DISGUISE_17_CON",0.0f),
		new DisguiseStats("DISGUISE_18_TYPE_MOLE","DISGUISE_18_PRO","DISGUISE_18_CON",2),
		new DisguiseStats("DISGUISE_19_TYPE_BIRD","DISGUISE_19_PRO","DISGUISE_19_CON",12),
		new DisguiseStats("DISGUISE_20_TYPE_CANDLE","DISGUISE_20_PRO","DISGUISE_20_CON",-13),

		new DisguiseStats("DISGUISE_21_TYPE_ELF","DISGUISE_21_PRO","DISGUISE_21_CON",-4),
		new DisguiseStats("DISGUISE_22_TYPE_EYEBROWS","DISGUISE_22_PRO","DISGUISE_22_CON",0.0f),
		new DisguiseStats("DISGUISE_23_TYPE_CHEF","DISGUISE_23_PRO","DISGUISE_23_CON",-10),
		new DisguiseStats("DISGUISE_24_TYPE_FARMER","DISGUISE_24_PRO","DISGUISE_24_CON",0.0f),
		new DisguiseStats("DISGUISE_25_TYPE_HOCKEY","DISGUISE_25_PRO","DISGUISE_25_CON",2),
		new DisguiseStats("DISGUISE_26_TYPE_COW","DISGUISE_26_PRO","DISGUISE_26_CON",+6),
		new DisguiseStats("DISGUISE_27_TYPE_ASTRONAUT","DISGUISE_27_PRO","DISGUISE_27_CON",0.0f),
		
		new DisguiseStats("DISGUISE_28_TYPE_SUNGLASSES","DISGUISE_28_PRO","DISGUISE_28_CON",0.0f),
		new DisguiseStats("DISGUISE_29_TYPE_VRSET","DISGUISE_29_PRO","DISGUISE_29_CON",0.0f),
		new DisguiseStats("DISGUISE_30_TYPE_HARDHAT","DISGUISE_30_PRO","DISGUISE_30_CON",-4),
		new DisguiseStats("DISGUISE_31_TYPE_FIRECHIEF","DISGUISE_31_PRO","DISGUISE_31_CON",-6),

		new DisguiseStats("DISGUISE_32_TYPE_PILLBUG","DISGUISE_32_PRO","DISGUISE_32_CON",0.0f),
		new DisguiseStats("DISGUISE_33_TYPE_TOILET","DISGUISE_33_PRO","DISGUISE_33_CON",0.0f),
		new DisguiseStats("DISGUISE_34_TYPE_PARTIER","DISGUISE_34_PRO","DISGUISE_34_CON",-15),
		new DisguiseStats("DISGUISE_35_TYPE_RADAR","DISGUISE_35_PRO","DISGUISE_35_CON",-8),
		new DisguiseStats("DISGUISE_36_TYPE_FROG","DISGUISE_36_PRO","DISGUISE_36_CON",0.0f),
		new DisguiseStats("DISGUISE_37_TYPE_WIZARD","DISGUISE_37_PRO","DISGUISE_37_CON",-15)
	};
	/// <summary>
	/// Shared scaling units for the boost and inertia modifiers; each case multiplies them, e.g.
	/// the jet fighter adds 0.2*2.0 = 0.4 boost and removes 0.004*0.5 = 0.002 inertia.
	/// </summary>
	private static float boostExtraBase=0.2f;
	private static float boostExtraBaseCon=0.2f;
	private static float inertiaExtraBase=0.004f;

	/// <summary>
	/// ClearAllGameplay puts each modifier it touches back to the value it is initialised with
	/// here, so a freshly built object and a cleared one agree; additive fields start at 0 or
	/// false, while multiplied ones such as conveyorTraction and extraSpikeSuctionMod start at
	/// non-zero bases.
	/// </summary>
	private float boostExtra=0;
	private int suctionExtra=0;
	
	private float eatingAddsTime=0;
	private float barfingRemovesTime=0;
	private int damageRemovesTime=0;

	private bool timeSlowOnBoost=false;
	private bool timeSlowOnBrakes=false;

	private int boostMagnetAdd=0;

	private bool greatTraction=false;

	private bool suctionDuringBoost=false;
	private bool invincibleToSpikes=false;
	private bool barfingMakesSpikeballs=false;
	private int noGrowBallCount=0;

	private float inertiaExtra=0;
	private int startHealthExtra=0;
	private int startTimeExtra=0;
	
	private int gagReflex=0;

	private int extraBallsToBarf=0;

	private float suctionWidthExtra=0;
	
	private float extraSpikeSuctionMod=1.0f;
	private float extraBallSpitSpeed=0.0f;
	private float extraBallSpitSpeedMod=0.25f;
	
	/// <summary>
	/// Base multiplier that SetupGameplay scales rather than adds to: snorkel gives 0.8*0.4 = 0.32,
	/// party hat 0.8*2.5 = 2.0, swim goggles 0.
	/// </summary>
	private float conveyorTraction=0.8f;

	/// <summary>
	/// Copied from DisguiseInfo by SetNewDisguise; ClearAllGameplay leaves it alone.
	/// </summary>
	private float heighOffset;

	private float magnetAdd;
	
	private int blockCrashMod;
	
	private bool slowInvis=false;

	private bool breaksFences=false;

	private bool cratesMakePowerups=false;
	private bool cratesMakeSpikeys=false;
	
	private int boostStageChange=0;
	
	private float scareDist=0;
	private float laughDist=0;

	private float speedPass=1.0f;
	private float speedMod=0.1f;
	
	private float attackWidthExtra=0;
	private int extraBallArrows=0;

	private bool exploOnBoostHit=false;

	private bool noFireDamage=false;
	
	private int pillbugHelper=0;
	/// <summary>
	/// Holds spawned helper references so ClearAllGameplay and SpecialCleanup can delete them.
	/// SpecialCleanup indexes it by helper count, so that count must stay at 4 or fewer; only the
	/// pillbug mask raises it, by one.
	/// </summary>
	private PillBugOnFoot[] pillbugHelperList=new PillBugOnFoot[4];

	private int barfBombs=0;
	private bool confettiBarf=false;
	private bool cantBreakThings=false;
	private bool barfsInstantly=false;

	private bool eatingDropsAsteroids=false;
	private bool eatMoreBalls=false;
	private bool boostingMakesSpikeWalls=false;
	private bool boostingMakesCrates=false;
	private bool boostingMakesConveyors=false;
	private bool boostingMakesSpikeballs=false;
	private bool spikeBallsEverywhere=false;
	private bool cantStopMoving=false;
	private bool canEatSpikeys=false;
	private float dancingDist=0;
	private int spikeMagnetAdd=0;
	private bool jumping=false;

	public PigDisguise()
	{

	}

	/// <summary>
	/// Registers one single-frame looping animation per disguise at slot type+51 on a 32-cell grid:
	/// types 0 to 11 at (0,18) to (11,18), 12 to 22 at (0,22) to (10,22), 23 to 32 at (0,24) to
	/// (9,24), 33 to 36 on every other cell from (5,26) to (11,26), and 37 at (2,20).
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();
		int rowEnd=32;
		int columnEnd=32;
		//from start of spritesheet
		int posX=0;
		int posY=18;
		for (int i = PigDisguise.DISGUISE_SASSY_GLASSES;
			i <= PigDisguise.DISGUISE_SNORKEL;
		i++)
		{
			InitAnim(i+51,true,
			rowEnd,columnEnd,
			new Point(posX,posY),1);
			posX++;
		}

		posX=0;
		posY=22;
		for (int i = PigDisguise.DISGUISE_SWIM_GOGGLES;
			i <= PigDisguise.DISGUISE_BIG_EYEBROWS;
		i++)
		{
			InitAnim(i+51,true,
			rowEnd,columnEnd,
			new Point(posX,posY),1);
			posX++;
		}

		posX=0;
		posY=24;
		for (int i = PigDisguise.DISGUISE_CHEF_HAT;
			i <= PigDisguise.DISGUISE_PILLBUG_MASK;
		i++)
		{
			InitAnim(i+51,true,
			rowEnd,columnEnd,
			new Point(posX,posY),1);
			posX++;
		}

		posX=5;
		posY=26;
		for (int i = PigDisguise.DISGUISE_TOILET;
			i <= PigDisguise.DISGUISE_FROG_HEAD;
		i++)
		{
			InitAnim(i+51,true,
			rowEnd,columnEnd,
			new Point(posX,posY),1);
			// Step of two: toilet at x 5, party hat at 7, magnet radar at 9, frog head at 11.
			posX+=2;
			
		}

		posX=2;
		posY=20;
		// Runs once: the wizard hat alone, at (2,20).
		for (int i = PigDisguise.DISGUISE_WIZARD_HAT;
			i < PigDisguise.DISGUISE_WIZARD_HAT+1;
		i++)
		{
			InitAnim(i+51,true,
			rowEnd,columnEnd,
			new Point(posX,posY),1);
			posX+=2;
		}

		this.hitWidthHalf=16;
		this.hitHeightHalf=16;
		// Starts idle on the current type's sprite, slot 51 for the default glasses.
		this.idleAnimIndex=this.currentType+51;
	}

	/// <summary>
	/// Returns every per-disguise modifier to its neutral value so SetupGameplay adds and
	/// multiplies onto a clean base; without it, switching disguises would stack the old bonuses.
	/// It also calls SetDeleted on any spawned pillbug helpers and nulls their slots.
	/// </summary>
	private void ClearAllGameplay()
	{
		this.boostExtra=0;
		this.suctionExtra=0;

		this.noGrowBallCount=0;

		this.inertiaExtra=0;
		this.startHealthExtra=0;
		this.extraSpikeSuctionMod=1.0f;
		this.startTimeExtra=0;
		
		this.conveyorTraction=0.8f;

		this.gagReflex=0;

		this.extraBallsToBarf=0;
		
		this.suctionWidthExtra=0;
		this.extraBallSpitSpeed=0.0f;

		this.magnetAdd=0;
		
		this.blockCrashMod=0;

		this.eatingAddsTime=0;
		this.barfingRemovesTime=0;
		this.damageRemovesTime=0;

		this.timeSlowOnBoost=false;
		this.greatTraction=false;
		this.timeSlowOnBrakes=false;

		this.boostMagnetAdd=0;

		this.suctionDuringBoost=false;
		this.invincibleToSpikes=false;
		this.barfingMakesSpikeballs=false;

		this.slowInvis=false;

		this.breaksFences=false;

		this.cratesMakePowerups=false;
		this.cratesMakeSpikeys=false;
		
		this.boostStageChange=0;
		
		this.scareDist=0;
		this.laughDist=0;

		this.speedPass=1.0f;

		this.attackWidthExtra=0;
		this.extraBallArrows=0;

		this.exploOnBoostHit=false;

		this.noFireDamage=false;

		this.pillbugHelper=0;

		this.barfBombs=0;
		this.confettiBarf=false;
		this.cantBreakThings=false;
		this.barfsInstantly=false;

		this.eatingDropsAsteroids=false;
		this.eatMoreBalls=false;
		this.boostingMakesSpikeWalls=false;
		this.boostingMakesCrates=false;
		this.boostingMakesConveyors=false;
		this.boostingMakesSpikeballs=false;
		this.spikeBallsEverywhere=false;
		this.cantStopMoving=false;
		this.canEatSpikeys=false;
		this.dancingDist=0;
		
		this.spikeMagnetAdd=0;
		
		this.jumping=false;

		for(int i=0;i<this.pillbugHelperList.Length;i++)
		{
			if(this.pillbugHelperList[i]!=null)
			{
				this.pillbugHelperList[i].SetDeleted();
				this.pillbugHelperList[i]=null;
			}
		}
	}

	/// <summary>
	/// Clears, then applies the bonuses and penalties for currentType. Additive cases scale the
	/// static bases, e.g. curly mustache: boost 0.2*0.25 = 0.05, inertia 0.004*2 = 0.008, suction
	/// -1. Multiplicative cases rely on the reset bases, e.g. elephant ears take
	/// extraSpikeSuctionMod from 1 to 3 and the mohawk takes it to 0. A type outside 0 to 37
	/// matches no case and keeps the cleared values.
	/// </summary>
	public void SetupGameplay()
	{
		this.ClearAllGameplay();
		switch(this.currentType)
		{
			// Glasses grant nothing, leaving the neutral setup.
			case PigDisguise.DISGUISE_SASSY_GLASSES:
				break;
			
			case PigDisguise.DISGUISE_CURLY_MUSTACHE:
				this.boostExtra+=PigDisguise.boostExtraBase*0.25f;
				this.inertiaExtra+=PigDisguise.inertiaExtraBase*2;
				this.suctionExtra-=1;
				break;
			case PigDisguise.DISGUISE_SWEAT_BAND:
				this.noGrowBallCount+=5;
				this.extraBallsToBarf+=2;
				break;
			case PigDisguise.DISGUISE_JET_FIGHTER:
				this.boostExtra+=PigDisguise.boostExtraBase*2.0f;
				this.inertiaExtra-=PigDisguise.inertiaExtraBase*0.5f;
				break;
			case PigDisguise.DISGUISE_WAX_LIPS:
				this.suctionExtra+=1;
				this.gagReflex-=1;
				break;
			case PigDisguise.DISGUISE_BABY_BONNET:
				this.spikeMagnetAdd-=1;
				this.gagReflex-=2;
				break;
			case PigDisguise.DISGUISE_ELEPHANT_EARS:
				this.suctionExtra+=3;
				this.extraSpikeSuctionMod+=2;
				break;
			case PigDisguise.DISGUISE_ARMY_HELMET:
				this.startHealthExtra+=1;
				this.boostExtra-=PigDisguise.boostExtraBaseCon;
				break;
			case PigDisguise.DISGUISE_MOHAWK:
				this.extraSpikeSuctionMod*=0;
				this.startHealthExtra-=1;
				break;
			case PigDisguise.DISGUISE_HEADPHONES:
				this.suctionExtra+=2;
				
				this.eatingAddsTime-=0.8f;
				break;
			case PigDisguise.DISGUISE_EARMUFFS:
				this.startTimeExtra+=20;
				
				this.barfsInstantly=true;
				break;
			case PigDisguise.DISGUISE_HIPHOP_NECKLACE:
				this.eatingAddsTime+=3;
				this.barfingRemovesTime+=3;
				break;
			case PigDisguise.DISGUISE_SNORKEL:
				this.conveyorTraction*=0.4f;
				
				this.suctionExtra-=1;

				break;
			case PigDisguise.DISGUISE_SWIM_GOGGLES:
				// Zero conveyor traction, paired with greatTraction.
				this.conveyorTraction*=0.0f;
				
				this.greatTraction=true;
				
				this.boostMagnetAdd-=2;
				
				break;
			
			case PigDisguise.DISGUISE_BUNNY_EARS:
				this.boostExtra+=PigDisguise.boostExtraBase*0.75f;
				this.inertiaExtra+=PigDisguise.inertiaExtraBase*4;

				this.startTimeExtra-=15;
				break;	
			case PigDisguise.DISGUISE_STOVE_PIPE_HAT:
				this.timeSlowOnBoost=true;
				this.boostingMakesSpikeballs=true;

				break;
			case PigDisguise.DISGUISE_ROBOT_HEAD:
				this.magnetAdd+=0.8f;

				this.suctionExtra-=2;

				break;
			case PigDisguise.DISGUISE_GHOST_SHEET:
				this.slowInvis=true;
				
				this.inertiaExtra-=PigDisguise.inertiaExtraBase*1;
			
				break;
			case PigDisguise.DISGUISE_MOLE_FACE:
				this.blockCrashMod+=10;
				this.barfsInstantly=true;
				break;
			case PigDisguise.DISGUISE_BIRD_MASK:
				this.scareDist+=10;
				
				this.startHealthExtra-=1;
				break;
			case PigDisguise.DISGUISE_BIRTHDAY_CANDLE:
				this.extraSpikeSuctionMod*=0.75f;
				this.suctionExtra+=1;
				this.suctionDuringBoost=true;
				this.noGrowBallCount-=3;
				break;
			case PigDisguise.DISGUISE_ELF_EARS:
				this.boostMagnetAdd+=2;
				this.boostingMakesConveyors=true;
				break;
			case PigDisguise.DISGUISE_BIG_EYEBROWS:
				this.laughDist+=10;

				this.extraBallsToBarf+=3;
				
				break;
			case PigDisguise.DISGUISE_CHEF_HAT:
				this.noGrowBallCount+=10;
				this.gagReflex-=2;
				
				break;
			case PigDisguise.DISGUISE_FARMER_HAT:
				this.canEatSpikeys=true;
				this.barfingMakesSpikeballs=true;
				
				break;
			case PigDisguise.DISGUISE_HOCKEY_MASK:
				this.scareDist+=5;
				this.startHealthExtra+=2;
				this.spikeBallsEverywhere=true;
				break;
			case PigDisguise.DISGUISE_COW_HORNS:
				this.breaksFences=true;
				this.boostStageChange-=2;
				break;
			case PigDisguise.DISGUISE_ASTRO_HELM:
				this.magnetAdd+=1.75f;
				this.eatingDropsAsteroids=true;
				break;
			case PigDisguise.DISGUISE_WRAP_SUNGLASSES:
				this.timeSlowOnBrakes=true;

				this.spikeBallsEverywhere=true;
				

				break;
			case PigDisguise.DISGUISE_VR_HEADSET:
				this.extraBallArrows+=10;
				this.magnetAdd-=1;

				break;
				
			case PigDisguise.DISGUISE_HARDHAT:
				this.exploOnBoostHit=true;
				this.boostingMakesSpikeWalls=true;
				
				break;
			case PigDisguise.DISGUISE_FIRE_CHIEF:
				this.noFireDamage=true;
				this.cantStopMoving=true;
				this.inertiaExtra-=PigDisguise.inertiaExtraBase*0.3f;
				break;
			
			case PigDisguise.DISGUISE_PILLBUG_MASK:
				// The only case that raises the helper count, so SpecialCleanup spawns one helper
				// for this disguise.
				this.pillbugHelper++;
				this.cantBreakThings=true;
				break;
			case PigDisguise.DISGUISE_TOILET:
				this.barfBombs++;
				this.gagReflex+=3;
				this.extraSpikeSuctionMod+=1;
				
				this.startHealthExtra-=2;
				
				break;
			case PigDisguise.DISGUISE_PARTY_HAT:
				this.confettiBarf=true;
				this.dancingDist+=10;
				this.conveyorTraction*=2.5f; //let move
				
				break;
			case PigDisguise.DISGUISE_MAGNET_RADAR:
				this.extraBallArrows+=4;
				this.magnetAdd+=3;
				
				this.eatMoreBalls=true;
				
				break;
			case PigDisguise.DISGUISE_FROG_HEAD:
				this.jumping=true;
				this.spikeMagnetAdd+=3;
				this.barfsInstantly=true;
				
				this.noGrowBallCount-=4;
				break;
			case PigDisguise.DISGUISE_WIZARD_HAT:
				this.cratesMakePowerups=true;
				this.cratesMakeSpikeys=true;
				break;
		}		
		

	}

	public float GetBoostExtra()
	{
		return(this.boostExtra);
	}
	public int GetSuctionExtra()
	{
		return(this.suctionExtra);
	}
	public float GetEatingAddsGoalTime()
	{
		return(this.eatingAddsTime);
	}
	public float GetBarfingRemovesGoalTime()
	{
		return(this.barfingRemovesTime);
	}
	public int GetDamageRemovesGoalTime()
	{
		return(this.damageRemovesTime);
	}
	public bool GetTimeSlowOnBoost()
	{
		return(this.timeSlowOnBoost);
	}
	public bool GetGreatTraction()
	{
		return(this.greatTraction);
	}
	public bool GetTimeSlowOnBrakes()
	{
		return(this.timeSlowOnBrakes);
	}
	public int GetBoostMagnetAdd()
	{
		return(this.boostMagnetAdd);
	}
	public bool GetSuctionDuringBoost()
	{
		return(this.suctionDuringBoost);
	}
	public bool GetInvincibleToSpikes()
	{
		return(this.invincibleToSpikes);
	}
	public bool GetBarfingMakesSpikeballs()
	{
		return(this.barfingMakesSpikeballs);
	}
	public int GetNoGrowBallCount()
	{
		return(this.noGrowBallCount);
	}
	public int GetStartHealthExtra()
	{
		return(this.startHealthExtra);
	}
	public int GetStartTimeExtra()
	{
		return(this.startTimeExtra);
	}
	public float getextraSpikeSuctionMod()
	{
		return(this.extraSpikeSuctionMod);
	}
	public float GetInertiaExtra()
	{
		return(this.inertiaExtra);
	}
	public float GetConveyorTraction()
	{
		return(this.conveyorTraction);
	}
	public int GetGagReflex()
	{
		return(this.gagReflex);
	}
	public int GetBarfExtra()
	{
		return(this.extraBallsToBarf);
	}
	public float GetSuckWidth()
	{
		return(this.suctionWidthExtra);
	}
	public float GetExtraBallSpitSpeedMod()
	{
		return(this.extraBallSpitSpeed);
	}

	public float GetMagnetAdd()
	{
		return(this.magnetAdd);
	}
	public int GetBlockCrashMod()
	{
		return(this.blockCrashMod);
	}
	public bool GetSlowInvis()
	{
		return(this.slowInvis);
	}
	public bool GetBreaksFences()
	{
		return(this.breaksFences);
	}
	public bool GetCratesMakePowerups()
	{
		return(this.cratesMakePowerups);
	}
	public bool GetCratesMakeSpikeys()
	{
		return(this.cratesMakeSpikeys);
	}
	public int GetBoostStageChange()
	{
		return(this.boostStageChange);
	}
	/// <summary>
	/// Multipliers that turn the unit counts set in SetupGameplay into distances: bird mask 10*32 =
	/// 320, hockey mask 5*32 = 160. laughDistMod also scales dancingDist.
	/// </summary>
	private float scareDistMod=32;
	private float laughDistMod=32;
	public float GetScareDist()
	{
		return(this.scareDist*this.scareDistMod);
	}
	public float GetLaughDist()
	{
		return(this.laughDist*this.laughDistMod);
	}
	public float GetSpeedPass()
	{
		return(this.speedPass);
	}
	public float GetAttackWidth()
	{
		return(this.attackWidthExtra);
	}
	public int GetExtraBallArrows()
	{
		return(this.extraBallArrows);
	}
	public bool GetExplosionsOnBoostHit()
	{
		return(this.exploOnBoostHit);
	}
	public bool GetNoFireDamage()
	{
		return(this.noFireDamage);
	}
	public int GetPillbugHelper()
	{
		return(this.pillbugHelper);
	}
	public int GetBarfBombs()
	{
		return(this.barfBombs);
	}
	public bool BoostingMakesConveyors()
	{
		return(this.boostingMakesConveyors);
	}
	public bool SpikeBallsEverywhere()
	{
		return(this.spikeBallsEverywhere);
	}
	public bool CantStopMoving()
	{
		return(this.cantStopMoving);
	}
	public bool CanEatSpikeys()
	{
		return(this.canEatSpikeys);
	}
	public bool BoostingMakesSpikeballs()
	{
		return(this.boostingMakesSpikeballs);
	}
	public bool BoostingMakesCrates()
	{
		return(this.boostingMakesCrates);
	}
	public bool BoostingMakesSpikeWalls()
	{
		return(this.boostingMakesSpikeWalls);
	}
	public bool EatingDropsAsteroids()
	{
		return(this.eatingDropsAsteroids);
	}
	public bool EatMoreBalls()
	{
		return(this.eatMoreBalls);
	}
	public bool GetBarfsInstantly()
	{
		return(this.barfsInstantly);
	}
	public bool GetCantBreakThings()
	{
		return(this.cantBreakThings);
	}
	public bool GetConfettiBarf()
	{
		return(this.confettiBarf);
	}
	/// <summary>
	/// True only for the party hat, the sole case that raises dancingDist.
	/// </summary>
	public bool GetDancingPillbugs()
	{
		return(this.dancingDist>0);
	}
	/// <summary>
	/// Reuses laughDistMod, so the party hat's 10 becomes 320.
	/// </summary>
	public float GetDancingDist()
	{
		return(this.dancingDist*this.laughDistMod);
	}
	public int GetSpikeMagnetAdd()
	{
		return(this.spikeMagnetAdd);
	}
	public bool GetJumping()
	{
		return(this.jumping);
	}
	/// <summary>
	/// Deletes any helpers from an earlier call first, so repeated calls replace helpers rather
	/// than pile them up, then spawns pillbugHelper new ones around ownerPlayer. Each helper tries
	/// a spot at local x = -64 with a random sideways offset, then one at local x = +64, then the
	/// owner's own position, keeping the first spot the wall probe reports clear.
	/// </summary>
	public void SpecialCleanup()
	{
		for(int i=0;i<this.pillbugHelperList.Length;i++)
		{
			if(this.pillbugHelperList[i]!=null)
			{
				this.pillbugHelperList[i].SetDeleted();
				this.pillbugHelperList[i]=null;
			}
		}
		if(this.pillbugHelper>0)
		{
			for(int i=0;i<this.pillbugHelper;i++)
			{
				// Local offset (-64, r) with r = random*64 - 32, centred on the owner's axis; it
				// is rotated by the owner's angle (degrees converted to radians) and moved to the
				// owner's position. With angle 0 and the owner at (100,100) the spot is (36,
				// 100+r).
				scrapVec1.set(
					-64,
					(float)CalnoLioBase.Rand.NextDouble()*64-32
				);
				MathHelp.RotateVector(
					scrapVec1,
					MathHelp.toRadians(this.ownerPlayer.angle)
				);
				scrapVec1.add(this.ownerPlayer.pos);
				lineStartPos.set(scrapVec1);
				lineEndPos.set(scrapVec1);			
				// Start and end are the same point, so the line test only checks whether that
				// point touches a wall object; a non-null result means the spot is blocked.
				PigGameObj rayhit=MidGame.CurrentLevel().LineHitWallObjs4(
					lineStartPos,lineEndPos,
					1,129,
					-1,-1);
				if(rayhit!=null)
				{
					// Second try: 64 units the other way along the owner's axis, with no sideways
					// offset.
					scrapVec1.set(
						64,
						0
					);
					MathHelp.RotateVector(
						scrapVec1,
						MathHelp.toRadians(this.ownerPlayer.angle)
					);
					scrapVec1.add(this.ownerPlayer.pos);
					lineStartPos.set(scrapVec1);
					lineEndPos.set(scrapVec1);			
					rayhit=MidGame.CurrentLevel().LineHitWallObjs4(
						lineStartPos,lineEndPos,
						1,129,
						-1,-1);
					if(rayhit!=null)
					{
						// Both spots blocked: fall back to the owner's own position.
						scrapVec1.set(this.ownerPlayer.pos);
					}
				}
				// Stored so the next cleanup or disguise change can delete it.
				this.pillbugHelperList[i]=PillBugOnFoot.LaunchObj(
					scrapVec1
				);
			}
		}

	}

	/// <summary>
	/// Takes the animation index, 51 plus a DISGUISE_ constant, not the type. Passing the current
	/// one returns false and changes nothing, so modifiers and helpers are not reset. Otherwise it
	/// plays the sprite, sets currentType before SetupGameplay reads it (newType 58 gives 7, the
	/// mohawk), and passes that type's height offset, -4 here, to SetAttach. newType must lie in 51
	/// to 88 for the DisguiseInfo lookup.
	/// </summary>
	public bool SetNewDisguise(int newType)
	{
		if(newType!=this.currentType+51)
		{
			this.PlayAnim(newType, playSpeed);
			this.currentType=newType-51;
			this.SetupGameplay();

			string name=PigDisguise.DisguiseInfo[this.currentType].getName();
			this.heighOffset=PigDisguise.DisguiseInfo[this.currentType].heighOffset;
			this.SetAttach(this.heighOffset,0.0f);
			
			return(true);
		}
		return(false);
	}
	private bool DrawThisUnder()
	{
		// Only the hip-hop necklace is drawn in the under pass.
		return(this.currentType==PigDisguise.DISGUISE_HIPHOP_NECKLACE);
	}
	/// <summary>
	/// Paired with DrawOver: a caller that runs both passes draws each disguise exactly once, the
	/// necklace here and every other type there.
	/// </summary>
	public void DrawUnder()
	{
		if(this.DrawThisUnder())
		{
			this.Draw();
		}
	}
	public void DrawOver()
	{
		if(!this.DrawThisUnder())
		{
			this.Draw();
		}
	}
}
