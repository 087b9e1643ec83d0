/*
 * Creates decoration tiles without a pool: every launch makes a new instance and hands it to the
 * current level. Shapes 0 and 1 (the beams) go to the level's far-back list and are drawn in a
 * parallax batch mode with a dimmed tint. Every higher shape goes to the decor list and is drawn
 * through the camera. When a random launch is asked for, a group's first shape is replaced by a
 * random variant from that group, and the tile is jittered or rotated. StaticLoad must build the
 * animation set before the first launch.
 */
using System.IO;

public sealed class DecorationTileSpace : DecorationTile
{
	private static SpriteAnimationSet spriteAnimSet;

	public const int ANIMS_DIAMOND_BEAMS = 0;
	public const int ANIMS_CROSS_BEAMS = 1;

	#region weirdly named STAGE 1 animations
	public const int ANIMS_FLOOR_TYPES_MAX = 1;

	public const int ANIMS_RANDOM_SPACE1 = 2;
	public const int ANIMS_RANDOM_SPACE2 = 3;
	public const int ANIMS_RANDOM_SPACE3 = 4;

	public const int ANIMS_RANDOM_SUSHI1 = 5;
	public const int ANIMS_RANDOM_SUSHI2 = 6;
	public const int ANIMS_RANDOM_SUSHI3 = 7;
	public const int ANIMS_RANDOM_SUSHI4 = 8;
	public const int ANIMS_RANDOM_SUSHI5 = 9;
	public const int ANIMS_RANDOM_SUSHI6 = 10;

	public const int ANIMS_RANDOM_POOL1 = 11;
	public const int ANIMS_RANDOM_POOL1_BEER = 12;
	public const int ANIMS_RANDOM_POOL2_BEER = 13;
	public const int ANIMS_RANDOM_POOL3_BEER = 14;
	public const int ANIMS_RANDOM_POOL4 = 15;
	public const int ANIMS_RANDOM_POOL5 = 16;
	public const int ANIMS_RANDOM_POOL6 = 17;
	public const int ANIMS_RANDOM_POOL7 = 18;

	public const int ANIMS_RANDOM_LEAVES1 = 19;
	public const int ANIMS_RANDOM_LEAVES2 = 20;

	public const int ANIMS_RANDOM_LIBRARY1 = 21;
	public const int ANIMS_RANDOM_LIBRARY2 = 22;
	public const int ANIMS_RANDOM_LIBRARY3 = 23;
	public const int ANIMS_RANDOM_LIBRARY4 = 24;
	public const int ANIMS_RANDOM_LIBRARY5 = 25;
	public const int ANIMS_RANDOM_LIBRARY6 = 26;
	public const int ANIMS_RANDOM_LIBRARY7 = 27;

	/// <summary>
	/// The groups fill every slot: 2 beams plus 3, 6, 8, 2 and 7 variants make 28.
	/// </summary>
	public const int ANIMS_MAX = 28;
	#endregion

	public static int makeDecorCount;
	public static int makeDecorChance = 8;

	public float playSpeed = 1.0f;
	/// <summary>
	/// Draw compares this exactly against 0.3f and 0.6f to pick a far-back batch mode. Any other
	/// value leaves the current mode in place.
	/// </summary>
	public float parallax = 0.6f;
	/// <summary>
	/// This multiplies the red, green and blue of far-back tiles, so 0.5 halves each channel.
	/// </summary>
	public float tintparallax = 0.5f;

	public const int objMax = 500;

	public DecorationTileSpace ()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 20;
		hitHeightHalf = 20;
		worldType = 1;
	}

	public override void SetState (int newState)
	{
		currentState = newState;
		currentStateTime = 0;
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null) {
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);

			// Each frame is 32 by 32, and 64 is passed as the two speed-like arguments. Each x and
			// y here is a cell position, as noted below.
			int size = 64;
			int x = 10;
			int y = 0;

			//Anim 0 Diamond beams
			spriteAnimSet.InitAnimData(ANIMS_DIAMOND_BEAMS, true, size, size, 32, 32, new Point(x, y), 1);
			x++;

			//Anim 1 Cross beams
			spriteAnimSet.InitAnimData(ANIMS_CROSS_BEAMS, true, size, size, 32, 32, new Point(x, y), 1);
			// 13 is a texture column here, and the y values below are texture rows.
			x = 13;


			// The space variants are columns 13 to 15 of row 0. The later loops place sushi at
			// columns 9 to 14 of row 12, pool at 8 to 15 of row 13, leaves at 47 to 48 of row 2
			// and library at 57 to 63 of row 14.
			for (int i = 0; i < 3; i++) {
				spriteAnimSet.InitAnimData(ANIMS_RANDOM_SPACE1 + i, true, size, size, 32, 32, new Point(x, y), 1);
				x++;
			}

			x = 9;
			y = 12;
			for (int i = 0; i < 6; i++) {
				spriteAnimSet.InitAnimData(ANIMS_RANDOM_SUSHI1 + i, true, size, size, 32, 32, new Point(x, y), 1);
				x++;
			}

			x = 8;
			y = 13;
			for (int i = 0; i < 8; i++) {
				spriteAnimSet.InitAnimData(ANIMS_RANDOM_POOL1 + i, true, size, size, 32, 32, new Point(x, y), 1);
				x++;
			}

			x = 47;
			y = 2;
			for (int i = 0; i < 2; i++) {
				spriteAnimSet.InitAnimData(ANIMS_RANDOM_LEAVES1 + i, true, size, size, 32, 32, new Point(x, y), 1);
				x++;
			}

			x = 57;
			y = 14;
			for (int i = 0; i < 7; i++) {
				spriteAnimSet.InitAnimData(ANIMS_RANDOM_LIBRARY1 + i, true, size, size, 32, 32, new Point(x, y), 1);
				x++;
			}
		}
	}

	public override void LoadContent ()
	{
		pos.x = 600;
		pos.y = 600;
		
		scale.set(2);
		origin.set(0.5f);
	}

	/// <summary>
	/// A new instance is made and set up on every call. Shapes 0 and 1 are given to
	/// GetNewFarBackObj and all others to GetNewDecorObj. If the level refuses the instance, null
	/// is returned and the instance is dropped.
	/// </summary>
	public static DecorationTileSpace LaunchObj(Vec2 spawnPos, int newShapeType, bool randomObj)
	{
		DecorationTileSpace decorTile = new DecorationTileSpace();
		decorTile.LoadContent ();

		if (newShapeType <= 1) {
			if (MidGame.CurrentLevel().GetNewFarBackObj(decorTile) >= 0) {
				decorTile.Launch(spawnPos, newShapeType);
				// The random step runs after Launch, because it replaces the animation and adjusts
				// the position that Launch has just set.
				if (randomObj) {
					decorTile.LaunchRandom(newShapeType);
				}
				return decorTile;
			}
		} else {
			if (MidGame.CurrentLevel().GetNewDecorObj(decorTile) >= 0) {
				decorTile.Launch(spawnPos, newShapeType);
				if (randomObj) {
					decorTile.LaunchRandom(newShapeType);
				}
				return decorTile;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The list is chosen from kq as it stands after LoadLevelData, before Launch overwrites kq
	/// with loadAnimIndex.
	/// </summary>
	public static DecorationTileSpace LaunchObj(StringReader scanner, bool verbose)
	{
		DecorationTileSpace decorTile = new DecorationTileSpace();
		decorTile.LoadContent ();

		decorTile.LoadLevelData(scanner, verbose);
		if (decorTile.kq <= 1) {
			if (MidGame.CurrentLevel().GetNewFarBackObj(decorTile) >= 0) {
				decorTile.Launch(decorTile.pos, decorTile.loadAnimIndex);
				return decorTile;
			}
		} else {
			if (MidGame.CurrentLevel().GetNewDecorObj(decorTile) >= 0) {
				decorTile.Launch(decorTile.pos, decorTile.loadAnimIndex);
				return decorTile;
			}
		}
		return null;
	}

	/// <summary>
	/// Only the first index of each group does anything; any other shape falls to the default case.
	/// For example, SUSHI1 (5) plus Rand.Next(6) gives an index from 5 to 10. kq is then set to the
	/// played index, so Draw and later checks see the variant.
	/// </summary>
	public void LaunchRandom(int startShape)
	{
		switch (startShape) {
		case ANIMS_RANDOM_SPACE1:
			angle = 0;
			PlayAnim(ANIMS_RANDOM_SPACE1 + CalnoLioBase.Rand.Next(3), 1);
			// Parent kq to animation's animation index
			kq = currentAnimation.AnimIndex();
			// This shifts the tile by a random vector, with 10 passed as the bound.
			MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 10);
			pos.add(PigGameObj.scrapVec1);
			break;
		case ANIMS_RANDOM_SUSHI1:
			// The space, sushi and library groups reset the angle, but the pool and leaves groups
			// keep it.
			angle = 0;
			PlayAnim(ANIMS_RANDOM_SUSHI1 + CalnoLioBase.Rand.Next(6), 1);
			// Parent kq to animation's animation index
			kq = currentAnimation.AnimIndex();
			MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 10);
			pos.add(PigGameObj.scrapVec1);
			break;
		case ANIMS_RANDOM_LIBRARY1:
			angle = 0;
			PlayAnim(ANIMS_RANDOM_LIBRARY1 + CalnoLioBase.Rand.Next(7), 1);
			// Parent kq to animation's animation index
			kq = currentAnimation.AnimIndex();
			MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 10);
			pos.add(PigGameObj.scrapVec1);
			break;
		case ANIMS_RANDOM_POOL1:
			PlayAnim(ANIMS_RANDOM_POOL1 + CalnoLioBase.Rand.Next(8), 1);
			// Parent kq to animation's animation index
			kq = currentAnimation.AnimIndex();
			// The beer variants (12 to 14) get a random right-angle rotation and half alpha
			// instead of the position jitter.
			if (kq >= ANIMS_RANDOM_POOL1_BEER && kq <= ANIMS_RANDOM_POOL3_BEER)
			{
				RandomizeAngle90Degrees();
				Alpha(0.5f);
			}
			else {
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 10);
				pos.add(PigGameObj.scrapVec1);
			}
			break;
		case ANIMS_RANDOM_LEAVES1:
			PlayAnim(ANIMS_RANDOM_LEAVES1 + CalnoLioBase.Rand.Next(2), 1);
			// Parent kq to animation's animation index
			kq = currentAnimation.AnimIndex();
			MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 10);
			pos.add(PigGameObj.scrapVec1);
			break;
		default:
			break;
		}
	}
	
	public void Launch(Vec2 spawnPos, int newShapeType)
	{
		Spawn ();
		pos.set (spawnPos);
		// The collision rectangle is built around the spawn point from the constructor's half
		// sizes of 20.
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		// Draw tests this stored shape index to choose between the far-back and camera paths.
		kq = newShapeType;

		currentAnimation = NewAnimationFull(spriteAnimSet, kq, animTimePerFrame, playSpeed);
	}
	
	public override void Draw ()
	{
		// The batch mode is switched only for this draw and then set back to farBack, even if it
		// was something else before.
		if (kq <= 1) {
			if (parallax == 0.3f) {
				BatchQuad.mode = BatchQuad.DrawMode.farBack_3;
			}
			else if (parallax == 0.6f) {
				BatchQuad.mode = BatchQuad.DrawMode.farBack_6;
			}
			currentAnimation.Draw(0, pos, angle, origin, scale, tintparallax * Red(), tintparallax * Green(), tintparallax * Blue(), Alpha());
			BatchQuad.mode = BatchQuad.DrawMode.farBack;
		}
		else {
			DrawSpriteAnimationCamera(0, currentAnimation);
		}
	}
}
