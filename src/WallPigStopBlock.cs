/*
 * Creates 32x32 wall blocks on the far ground layer that answer true to every ball bump, false to
 * every player bump, and the player's testAirSuck flag to an air-suck bump. StaticLoad must build
 * the shared one-animation sprite set before any LaunchObj. LaunchObj allocates a fresh block,
 * registers it as a wall object, then calls Launch, which ends by entering the idle state. Update
 * only advances the state timer after the base update.
 */
using System.IO;
using UnityEngine;

public sealed class WallPigStopBlock : WallBlock
{
	public const int STATE_IDLE = 0;

	public const int STATE_BUMPED = 1;

	public const int STATE_BUMPED_PLAYER = 2;

	private static SpriteAnimationSet spriteAnimSet = null;

	private static int nextAnimFrame;

	public float playSpeed = 0.041666668f;

	private float darkColorMod = 1f;

	private float darkPlayerColorMod = 1f;

	private float idleScale = 1.5f;

	private float bumpScale = 2.3f;

	private float bumpPlayerScale = 1.2f;

	private float offsetTime = 1000f;

	private int shapeType;

	public WallPigStopBlock()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.collFlags = 2;
		this.layerType = PigGameObj.LAYER_TYPE.GROUND_FAR;
	}

	public override void SetState(int newState)
	{
		// Every state resets the timer and turns collision on. Only idle also passes darkColorMod
		// to Red, Green and Blue and sets the scale to idleScale, 1.5; the bumped states do
		// nothing more.
		this.currentState = newState;
		this.currentStateTime = 0f;
		this.CollOn(true);
		switch (this.currentState)
		{
		case WallPigStopBlock.STATE_IDLE:
		{
			float colorMod = this.darkColorMod;
			this.Red(colorMod);
			this.Green(colorMod);
			this.Blue(colorMod);
			this.Scale(this.idleScale);
			break;
		}
		case WallPigStopBlock.STATE_BUMPED:
			break;
		case WallPigStopBlock.STATE_BUMPED_PLAYER:
			break;
		}
	}

	public static void StaticLoad()
	{
		if (WallPigStopBlock.spriteAnimSet == null)
		{
			WallPigStopBlock.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int width = 32;
			WallPigStopBlock.spriteAnimSet.InitAnimData(10, true, width, width, new Point(15, 9), 1);
		}
	}

	public override void LoadContent()
	{
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		this.Spawn();
		this.shapeType = newShapeType;
		this.currentAnimation = WallPigStopBlock.spriteAnimSet.NewAnimation(10, this.animTimePerFrame, this.playSpeed);
		this.RandomizeAnimFrame();
		this.pos.set(spawnPos);
		this.angle = newAngle;
		// Both sprites are set up the same way using the scale of 2 from LoadContent; the SetState
		// call at the end then applies Scale(1.5) through the idle state.
		this.currentAnimation.CreateSprites(2);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.currentAnimation.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		// The collision rectangle uses the 32-unit half-extents set in LoadContent.
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.SetState(WallPigStopBlock.STATE_IDLE);
	}

	public static WallPigStopBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallPigStopBlock wallPigStopBlock = new WallPigStopBlock();
		wallPigStopBlock.LoadContent();
		// A new block is allocated on each call, and null is returned if the level will not take
		// it as a wall object.
		if (MidGame.CurrentLevel().GetNewWallObj(wallPigStopBlock) >= 0)
		{
			wallPigStopBlock.Launch(spawnPos, newAngle, newShapeType);
			return wallPigStopBlock;
		}
		return null;
	}

	public static WallPigStopBlock LaunchObj(StringReader scanner, bool verbose)
	{
		WallPigStopBlock wallPigStopBlock = new WallPigStopBlock();
		wallPigStopBlock.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(wallPigStopBlock) >= 0)
		{
			wallPigStopBlock.LoadLevelData(scanner, verbose);
			// LoadLevelData runs first so that Launch receives the loaded position, angle and
			// loadAnimIndex; the shape type is stored, but Launch always plays animation 10.
			wallPigStopBlock.Launch(wallPigStopBlock.pos, wallPigStopBlock.angle, wallPigStopBlock.loadAnimIndex);
			return wallPigStopBlock;
		}
		return null;
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		return true;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		return false;
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// currentStateTime is reset to 0 by SetState and grows by each frame's step.
		this.currentStateTime += frameTime.GetStep();
	}

	public override void Draw()
	{
		this.DrawSpriteAnimationCamera(0, this.currentAnimation);
	}
}
