/// <summary>
/// Holds one effect's launch parameters. Launchers read the single shared staticPack, so a caller
/// calls Clear, sets the fields it needs and then calls a launch method. Values persist between
/// launches, and Clear leaves startPos and attachMatchAngle as they were, so those must be set or
/// checked for each launch.
/// </summary>
public sealed class FxInfoPack
{
	/// <summary>
	/// fxType values; each launcher maps them to its own draw layers, and unmatched values fall to
	/// a default layer.
	/// </summary>
	public const int FX_TYPE_GAMEPLAY = 0;

	public const int FX_TYPE_HUD = 1;

	public const int FX_TYPE_BACKGROUND = 2;

	public const int FX_TYPE_DECAL_FLOOR = 3;

	public const int FX_TYPE_DECAL_WALL = 4;

	public const int FX_TYPE_MENU = 5;

	public const int FX_TYPE_DECAL_OVER_WALL = 6;
	public const int FX_TYPE_DECAL = FX_TYPE_DECAL_FLOOR;

	// the same types under the names the big chunks use (FxChunksGeneral reads them as numbers)
	public const int FX_BIGCHUNKS_ADDITIVE = FX_TYPE_GAMEPLAY;
	public const int FX_BIGCHUNKS_HUD = FX_TYPE_HUD;
	public const int FX_BIGCHUNKS_FINE = FX_TYPE_BACKGROUND;
	public const int FX_BIGCHUNKS_FLOOR_DECAL = FX_TYPE_DECAL_FLOOR;
	public const int FX_BIGCHUNKS_WALL_DECAL = FX_TYPE_DECAL_WALL;
	public const int FX_BIGCHUNKS_MENU = FX_TYPE_MENU;
	public const int FX_BIGCHUNKS_OVER_WALL_DECAL = FX_TYPE_DECAL_OVER_WALL;

	public enum FX_TYPE_ENUM
	{
		EFFECTS_SIDE_PARTICLES_PANIC = FX_TYPE_GAMEPLAY,
		EFFECTS_ROTATE_WALL = FX_TYPE_DECAL_WALL
	}

	/// <summary>
	/// The one instance that every launcher in these files reads.
	/// </summary>
	public static FxInfoPack staticPack = new FxInfoPack();

	public MidGame midGame;

	public PigGameObj newOwner;

	public bool attachMatchAngle = true;

	public float speedAdd;

	public float speedMin;

	public Vec2 startPos = new Vec2(0f);

	public Vec2 endPos = new Vec2(0f);

	public float accAdd;

	public float accMin;

	public float decelSpeed;

	public float decelSpeedSpin;

	public float decelWaitTime;

	public float decelActiveTime;

	public Vec2 acc = new Vec2(0f);

	public float speedZ;

	public float speedAddZ;

	public float speedMinZ;

	public float accZ;

	public float zPercentJump;

	public float spawnRangeX;

	public float spawnRangeY;

	/// <summary>
	/// When false, launchers face the effect along launchAngle instead of its velocity.
	/// </summary>
	public bool launchAngleIsVel;

	public float launchAngle;

	public float velLaunchAngle;

	/// <summary>
	/// Full spread in degrees, centered on the base angle: 40 means 20 either side.
	/// </summary>
	public float launchAngleRange;

	public int fxType;

	public int renderMode;

	public float playSpeed;

	public float timeMod = 1f;

	public bool testOffScreen = true;

	public int newIdleAnimIndex;

	public int extraIdleAnimIndex;

	public bool newLoopingAnim;

	public bool randomizeFrame;

	public float spinSpeedAdd;

	public float spinSpeedMin;

	public bool spinRandomDir;

	/// <summary>
	/// Scratch vectors written during each launch for velocity and spawn position; their values
	/// hold only until the next launch.
	/// </summary>
	public Vec2 workLaunchVec = new Vec2(0f);

	public Vec2 workLaunchVec2 = new Vec2(0f);

	public float startScale;

	public float endScale;

	public float lifetimeScaleMod = 1f;

	public float startScaleY;

	public float endScaleY;

	public bool useYScale;

	public float lifetime;

	public float newRed;

	public float newGreen;

	public float newBlue;

	public float newAlpha;

	public bool advColors;

	public float endRed;

	public float endGreen;

	public float endBlue;

	public float endAlpha;

	private float posZ;

	public FxInfoPack()
	{
	}

	/// <summary>
	/// Restores the defaults and takes midGame from MidGame.staticMidGame. The defaults include
	/// scale 2, lifetime 1000, opaque white fading to endAlpha 0, accZ -0.0026 and
	/// extraIdleAnimIndex -1.
	/// </summary>
	public void Clear()
	{
		midGame = MidGame.staticMidGame;
		newOwner = null;
		speedAdd = 0f;
		speedMin = 0f;
		endPos.set(0f);
		accAdd = 0f;
		accMin = 0f;
		decelSpeed = 0f;
		decelSpeedSpin = 0f;
		decelWaitTime = 0f;
		decelActiveTime = 0f;
		posZ = 0f;
		speedZ = 0f;
		speedAddZ = 0f;
		speedMinZ = 0f;
		accZ = -0.0026f;
		zPercentJump = 0f;
		launchAngleIsVel = false;
		launchAngle = 0f;
		velLaunchAngle = 0f;
		launchAngleRange = 0f;
		playSpeed = 1f;
		timeMod = 1f;
		fxType = 0;
		renderMode = 0;
		newIdleAnimIndex = 0;
		extraIdleAnimIndex = -1;
		newLoopingAnim = true;
		randomizeFrame = false;
		testOffScreen = true;
		spinSpeedAdd = 0f;
		spinSpeedMin = 0f;
		spinRandomDir = true;
		acc.set(0f);
		spawnRangeX = 0f;
		spawnRangeY = 0f;
		startScale = 2f;
		endScale = 2f;
		lifetimeScaleMod = 1f;
		startScaleY = 2f;
		endScaleY = 2f;
		useYScale = false;
		lifetime = 1000f;
		newRed = 1f;
		newGreen = 1f;
		newBlue = 1f;
		newAlpha = 1f;
		advColors = false;
		endRed = 1f;
		endGreen = 1f;
		endBlue = 1f;
		endAlpha = 0f;
	}

	/// <summary>
	/// Turns useYScale on; Clear turns it back off.
	/// </summary>
	public void SetScaleY(float newStartScaleY, float newEndScaleY)
	{
		startScaleY = newStartScaleY;
		endScaleY = newEndScaleY;
		useYScale = true;
	}
}
