/*
 * Implements a fog patch. A master fog, one with no masterFog, spreads on its first non-editor
 * update into a 3 by 3 grid of child fogs that point back at it. The master then goes idle and is
 * never drawn itself. Bumping or barfing on any piece sends the fade to the master, which lowers
 * the alpha of itself and its children over fadingTime and then enters STATE_FADED. Update does
 * work only once after each Draw because of hasDrawn. Every piece bobs in scale and position from
 * its state timer.
 */
using System.IO;

public sealed class WallFogBlock : WallBlock
{
	/// <summary>
	/// States normally run in the order spread, idle, fade, faded.
	/// </summary>
	public const int STATE_SPREAD = 0;
	public const int STATE_IDLE = 1;
	public const int STATE_FADE = 2;
	public const int STATE_FADED = 3;

	private const float fadingTime = 1000;
	private float xFadingOffset = 0;
	private float yFadingOffset = 0;
	/// <summary>
	/// Each entry into STATE_IDLE starts its timer at this shared offset and then adds 500, so
	/// neighbouring fogs bob out of phase. The offset takes the values 0, 500 and so on up to
	/// 10000; the next step reaches 10500, which exceeds the maximum, so it resets to 0.
	/// </summary>
	private static float fogTimeOffset = 0f;
	private static float fogTimeOffsetAdd = 500f;
	private static float fogTimeOffsetMax = 10000f;
	private float offsetTime = fadingTime;
	private WallFogBlock masterFog = null;
	private bool expanded = false;
	private bool masterFading = false;

	private static int nextAnimFrame = 0;
	private int shapeType = 0;
	private bool editorDisableSpread = false;
	public float playSpeed = 0.041666668f;

	/// <summary>
	/// Child fogs, filled as row times 3 plus column during spreading, and null for a child fog
	/// itself.
	/// </summary>
	WallFogBlock[] exp = new WallFogBlock[9];

	Vec2 startPos = new Vec2();
	Vec2 offsetPos = new Vec2();

	float darkColorMod = 0.4f;
	float darkPlayerColorMod = 0.3f;

	float idleScale = 1.5f;
	float bumpScale = 2.3f;
	float bumpPlayerScale = 1.2f;

	/// <summary>
	/// Gates Update so its logic runs once per Draw.
	/// </summary>
	bool hasDrawn = true;

	/// <summary>
	/// editorSinglePlacement and wallBlockType set here mark this as a single non-wall placement
	/// for the level.
	/// </summary>
	public WallFogBlock()	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		//
		collFlags = 14;

		playerCanJumpAgainOnMe = false;
		layerType = LAYER_TYPE.GROUND_NEAR;

		editorSinglePlacement = true;
		wallBlockType = false;
	}

	public WallFogBlock(int state)	{
		SetState(state);
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
	}

	/// <summary>
	/// Every transition resets the state timer and turns collision back on before the
	/// state-specific setup.
	/// </summary>
	public override void SetState(int newState) {
		currentState = newState;
		currentStateTime = 0;
		CollOn(true);

		// Change things for certain states
		switch(currentState) {
			case STATE_IDLE:
				currentStateTime = fogTimeOffset;
				fogTimeOffset += fogTimeOffsetAdd;
				if(fogTimeOffset > fogTimeOffsetMax) {
					fogTimeOffset = 0;
				}
				break;
			// Runs only when all nine children exist. Each child gets a random per-update drift of
			// up to 2 pixels away from the grid's middle cell, index 4: corner cells drift on both
			// axes, edge cells on one axis, and the middle cell does not drift.
			case STATE_FADE:
				float offsetMax = 2;
				bool missingExp = false;
				for(int i = 0; i < 9; i++) {
					if(exp[i] == null) {
						missingExp = true;
					}
				}
				if(!missingExp) {
					exp[0].xFadingOffset = -(float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[0].yFadingOffset = -(float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[1].yFadingOffset = -(float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[2].xFadingOffset = (float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[2].yFadingOffset = -(float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[3].xFadingOffset = -(float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[5].xFadingOffset = (float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[6].xFadingOffset = -(float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[6].yFadingOffset = (float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[7].yFadingOffset = (float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[8].xFadingOffset = (float)CalnoLioBase.Rand.NextDouble() * offsetMax;
					exp[8].yFadingOffset = (float)CalnoLioBase.Rand.NextDouble() * offsetMax;
				}
				break;
			// Zeroes the alpha of the whole group, going through the master when called on a
			// child. It is skipped if this piece's alpha is already 0.
			case STATE_FADED:
				if(color.a != 0) {
					if(masterFog == null) {
						color.a = 0;
						if(expanded) {
							for(int i = 0; i < 9; i++) {
								if(exp[i] != null) {
									exp[i].color.a = 0;
								}
							}
						}
					} else {
						masterFog.color.a = 0;
						for(int i = 0; i < 9; i++) {
							if(masterFog.exp[i] != null) {
								masterFog.exp[i].color.a = 0;
							}
						}
					}
				}
				break;
		}
	}

	static SpriteAnimationSet spriteAnimSet;
	
	public static void StaticLoad() {
		if(spriteAnimSet == null) {
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int s = 32;
			int row = 9;
			int col = 16;
			// The fog has a single animation, index 10, which Launch always uses whatever shape
			// type is passed.
			spriteAnimSet.InitAnimData(10, true, s, s, new Point(col, row), 2);
		}
	}

	/// <summary>
	/// Only drops the child references; the children themselves are not deleted here.
	/// </summary>
	public override void SetDeleted() {
		base.SetDeleted();
		for(int i = 0; i < 9; i++) {
			exp[i] = null;
		}
	}

	public override void LoadContent() {
		pos.x = 800;
		pos.y = 800;
		scale.set(2);
		origin.set(0.5f);
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// newShapeType is kept only so it can be passed on to spread children. Alpha starts at 2, and
	/// the call ends in STATE_SPREAD. A child launched during spreading is moved to STATE_IDLE by
	/// its master right after this returns.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType) {
		// Spawn to make active again
		Spawn();
		shapeType = newShapeType;

		hasDrawn = true;

		currentAnimation = spriteAnimSet.NewAnimation(10, animTimePerFrame, playSpeed);
		RandomizeAnimFrame();
		pos.set(spawnPos);
		startPos.set(pos);
		angle = newAngle;

		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		for(int i = 0; i < 9; i++) {
			exp[i] = null;
		}
		color.a = 2;
		expanded = false;
		masterFading = false;

		SetState(STATE_SPREAD);
	}
	
	/// <summary>
	/// The fog is registered as one of the level's other objects, not as a wall object. Spreading
	/// also creates its children through this method.
	/// </summary>
	public static WallFogBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType) {
		// Create and load a new instance of WallFogBlock, this type of object
		WallFogBlock newObj = new WallFogBlock();
		newObj.LoadContent();
		if(MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0) {
			newObj.Launch(spawnPos, newAngle, newShapeType);
			return newObj;
		} else {
			return null;
		}
	}

	public static WallFogBlock LaunchObj(System.IO.StringReader scanner, bool verbose) {
		// Create and load a new instance of WallFogBlock, this type of object
		WallFogBlock newObj = new WallFogBlock();
		newObj.LoadContent();
		if(MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0) {
			newObj.LoadLevelData(scanner, verbose);
			newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);
			return newObj;
		} else {
			return null;
		}
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer) {
		// Try to remove my fog (my master's fog)
		TryRemoveFog();
	}

	/// <summary>
	/// A master with no fade under way starts fading, and a child forwards the request to its
	/// master, playing a sound if on screen. masterFading is only set by the master's next fade
	/// update, so a repeat bump before that restarts the fade timer.
	/// </summary>
	private void TryRemoveFog() {
		hasDrawn = true;
		if(masterFog == null && !masterFading) {
			SetState(STATE_FADE);
		} else if(masterFog != null && !masterFog.masterFading) {
			if(this.OnScreen()) {
				PigGameObj.PlaySound(MidGame.FOG_REMOVAL_SOUND);
			}
			masterFog.SetState(STATE_FADE);
		}
	}

	public override bool BallBumped(BallObj bumpBall) {
		return true;
	}

	/// <summary>
	/// Always reports the bump as handled without consulting the base class.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer) {
		TryRemoveFog();
		return true;
	}

	public override bool AirSuckBumped(Player bumpPlayer) {
		return bumpPlayer.testAirSuck;
	}

	public override void Update(FrameTime frameTime) {
		if(hasDrawn) {
			base.Update(frameTime);
			currentStateTime += frameTime.GetStep();
			// tmpTime is fixed at 1, so the bobbing frequencies below are the literal constants.
			float tmpTime = 1;
			if(!PigGameBase.editorActive) {
				switch(currentState) {
					case STATE_SPREAD:
						if(masterFog == null && !editorDisableSpread) {
							expanded = true;
							// Children go 96 pixels apart: x runs from pos.x minus 96 to pos.x
							// plus 96, and y from pos.y to pos.y plus 192. A LaunchObj that
							// returns null leaves its slot null, which also blocks the fade drift.
							int dim = 3;
							scrapDrawVec1 = new Vec2(pos);
							float xSpacing = 96f;
							float ySpacing = 96f;
							int index = 0;
							for (int r = 0; r < dim; r++) {
								scrapDrawVec1.x = pos.x - xSpacing;
								for (int c = 0; c < dim; c++) {
									exp[index] = LaunchObj(scrapDrawVec1, angle, shapeType);
									if(exp[index] != null) {
										exp[index].masterFog = this;
										exp[index].SetState(STATE_IDLE);
									}
									index++;
									scrapDrawVec1.x += xSpacing;
								}
								scrapDrawVec1.y += ySpacing;
							}
						}
						SetState(STATE_IDLE);
						break;
					case STATE_IDLE:
						break;
					case STATE_FADE:
						// The fade advances only while level gameplay is running. Alpha is 1 minus
						// t over 1000, so at t of 250 it is 0.75; after 1000 the state changes to
						// STATE_FADED, which zeroes it. A child in this state only passes the fade
						// up to its master.
						if(MidGame.staticMidGame.LevelGameplayRunning()) {
						if(masterFog == null) {
							masterFading = true;
							
							color.a = 1 - currentStateTime / fadingTime;
							if(expanded) {
								for(int i = 0; i < 9; i++) {
									if(exp[i] != null) {
										exp[i].color.a = 1 - currentStateTime / fadingTime;
										exp[i].pos.x += exp[i].xFadingOffset;
										exp[i].pos.y += exp[i].yFadingOffset;
									}
								}
							}
						} else if(!masterFog.masterFading) {
							masterFog.masterFading = true;
							masterFog.SetState(STATE_FADE);
						}
						if(currentStateTime > fadingTime) {
							SetState(STATE_FADED);
						}
						}
						break;
					case STATE_FADED:
						// END
						break;
				}
				// Scale swings between 3.3 and 3.7, replacing LoadContent's 2. Position wobbles up
				// to 16 pixels around startPos on two different frequencies and is recomputed from
				// startPos on every update.
				float glowMod = 0.2f * UnityEngine.Mathf.Sin(currentStateTime * 0.005f * tmpTime) + 3.5f;
				scale.set(glowMod, glowMod);
				offsetPos.x = 16 * UnityEngine.Mathf.Sin(currentStateTime * 0.0005f * tmpTime);
				offsetPos.y = 16 * UnityEngine.Mathf.Sin(currentStateTime * 0.0007f * tmpTime);
				pos.x = offsetPos.x + startPos.x;
				pos.y = offsetPos.y + startPos.y;
			}
			hasDrawn = false;
		}
	}

	/// <summary>
	/// Draw re-arms Update for every piece, but only children render, so the master is invisible.
	/// </summary>
	public override void Draw() {
		hasDrawn = true;
		if(masterFog != null) {
			base.Draw();
		}
	}
}
