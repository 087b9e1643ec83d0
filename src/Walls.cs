/*
 * Defines two wall tile kinds, kitchen and library, that work the same way. Each builds one static
 * sprite animation set from a shared sheet and keeps it for all instances. Launch picks a
 * foreground animation by shape index and a background "under" animation from a switch, then
 * places the sprite and sets up collision. The LaunchObj factories construct a tile, call
 * LoadContent, register it with the current level, and launch it only if registration succeeds.
 * StaticLoad must run before any Launch or CycleAnim, because both read the static set.
 */
using System.IO;

public sealed class WallKitchenTile : WallBlock
{
	/// <summary>
	/// Hides the base set with one static per class. It stays null until StaticLoad builds it.
	/// </summary>
	new private static SpriteAnimationSet spriteAnimSet = null;
	/// <summary>
	/// Starting frame for the next launched tile, shared by every kitchen tile, so tiles launched
	/// one after another begin on staggered frames.
	/// </summary>
	private			static int	nextAnimFrame=0;
	private	int					shapeType=0;
	public	float				playSpeed = 1f/24f;

	/// <summary>
	/// Half extents start at 16, and LoadContent recomputes them for the doubled scale.
	/// </summary>
	public WallKitchenTile ()
	{
		useStaticRendering = true;

		animEditorCycleMax = animUpMax;
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		worldType = WORLD_TYPE_KITCHEN;
		classType = LevelObj.WALLKITCHENTILE;
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;
	}
	/// <summary>
	/// The null check makes repeat calls do nothing. Source position follows call order, not index,
	/// since ox advances by i after each call: starting at 47, index 4 gets 50 and index 3 gets 51,
	/// and the last index, 23, gets 61. Indices 6–8 and 14–19 stay unregistered.
	/// </summary>
	public	static	void	StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);

			int			aW,aH,ox,oy,i;

			aW = 64;
			aH = 64;

			ox = 47;
			oy = 0;
			i = 1;

			//dragon  (0)
			spriteAnimSet.InitAnimData(0, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//lightening	(1)
			spriteAnimSet.InitAnimData(1, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//basketball	(2)
			spriteAnimSet.InitAnimData(2, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//stocking	(4)
			spriteAnimSet.InitAnimData(4, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//globe	(3)
			spriteAnimSet.InitAnimData(3, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//pants	(5)
			spriteAnimSet.InitAnimData(5, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;

			//chips	(9)
			spriteAnimSet.InitAnimData(9, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//ice cream cone	(10)
			spriteAnimSet.InitAnimData(10, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//hot dog	(11)
			spriteAnimSet.InitAnimData(11, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//pizza	(12)
			spriteAnimSet.InitAnimData(12, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//Ice Cream Sundae	(13)
			spriteAnimSet.InitAnimData(13, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;


			//backGround Slanted	(20)
			spriteAnimSet.InitAnimData(20, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//backGround Left Flat	(21)
			spriteAnimSet.InitAnimData(21, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//backGround Right Flat	(22)
			spriteAnimSet.InitAnimData(22, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//backGround Three Quarter	(23)
			spriteAnimSet.InitAnimData(23, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
		}
	}

	/// <summary>
	/// Resets the half extents to 16 before scaling, so a second call does not compound them: 16 ×
	/// 2 gives 32, a 64-unit box.
	/// </summary>
	public override void	LoadContent()
	{
		//just incase the creation didn't use launch, init pos and shapeType here
		pos.x = 800;
		pos.y = 800;
		scale.set (1.0f*2f);

		origin.set(.5f);

		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	/// <summary>
	/// currentAnimation must be assigned before SetAnimFrame and NumFrames use it.
	/// </summary>
	public	void	Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();

		shapeType = newShapeType;
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);

		pos.set(spawnPos);
		angle = newAngle;
		SetAnimFrame(nextAnimFrame);
		// The counter is advanced and wrapped after use. With a one-frame animation it goes 0, 1,
		// then back to 0.
		nextAnimFrame += 1;
		if (nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}

		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);


		
		// Maps the shape to a background: for example 9 gives 21 and 11 gives 22. Case 0, and any
		// shape not listed such as 12, falls to 20.
		switch (shapeType)
		{
			//left flat
			case 2:
			case 3:
			case 9:
				currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
				break;
				//right flat
			case 1:
			case 4:
			case 11:
				currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
				break;
				//three quarter
			case 5:
			case 10:
			case 13:
				currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
				break;

			case 0:
			default:
				currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
				break;
		}

		SetupAnimUnder();

		//setup coll
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
	/// <summary>
	/// Launches with pos, angle and loadAnimIndex as they stand after LoadLevelData. If
	/// registration returns a negative value, the scanner is not read and null is returned.
	/// </summary>
	static	public	WallKitchenTile LaunchObj(StringReader scanner, bool verbose)
	{
		WallKitchenTile	newObj = new WallKitchenTile();
		newObj.LoadContent();

		if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
			newObj.LoadLevelData(scanner, verbose);

			newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);

			return (newObj);
		}

		return (null);
	}
	/// <summary>
	/// Same as the reader overload, but with caller-given values and no level data.
	/// </summary>
	static	public	WallKitchenTile LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallKitchenTile	newObj = new WallKitchenTile();
		newObj.LoadContent();

		if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
			newObj.Launch(spawnPos, newAngle, newShapeType);
			
			return (newObj);
		}
		
		return (null);
	}
	/// <summary>
	/// Steps from the current index by dir, wrapping within 0–13, for at most 14 probes, and plays
	/// the first registered index at the current speed. From 5 with +1, it skips the empty slots
	/// 6–8 and lands on 9. Indices 20–23 are never reached. If no probe hits, the last probed index
	/// is returned and the animation is unchanged.
	/// </summary>
	public override	int	CycleAnim(int dir)
	{
		int	next;
		int	tries = 0;

		next = currentAnimation.AnimIndex();

		for (bool done=false; !done && tries < 14; tries++)
		{
			next += dir;
			if (next >= 14) next = 0;
			else if (next < 0) next = 13;
			if (WallKitchenTile.spriteAnimSet.animations[next] != null)
			{
				done = true;
				PlayAnim(next, currentAnimation.GetPlaySpeed());
			}
		}
		
		return (next);
	}
	/// <summary>
	/// Draws the background animation that Launch chose.
	/// </summary>
	public override void	DrawUnder()
	{
		DoDrawUnder();
	}
}
/// <summary>
/// Same pattern as the kitchen tile, with its own sprite set, frame counter and playSpeed of 1/2.
/// It sets no worldType.
/// </summary>
public sealed class WallLibrary : WallBlock
{
	new private static SpriteAnimationSet spriteAnimSet = null;
	/// <summary>
	/// Separate from the kitchen tile's counter.
	/// </summary>
	private			static int	nextAnimFrame=0;
	private	int					shapeType=0;
	public	float				playSpeed = 1f/2f;

	public WallLibrary ()
	{
		classType = LevelObj.WALLLIBRARY;
		useStaticRendering = true;

		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;
	}
	/// <summary>
	/// Calls that skip the ox increment share a position with the next call: from 46 (i=2), index 0
	/// lands at 46; then 5, 2, 1 and 10 at 48; 9 and 3 at 49; 11 and 4 at 50; 12 at 51; 13 at 52.
	/// The backgrounds run 23, 22, 21 at 53–55 and 20 at 56.
	/// </summary>
	public	static	void	StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);

			int		aW,aH,ox,oy,i;

			aW = 64;
			aH = 64;
			ox = 46;
			oy = 46-3;
			i = 2;
			spriteAnimSet.InitAnimData(0, false, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//bookcase shelf flat (side) (horizontal)	(5)
			i = 1;
			spriteAnimSet.InitAnimData(5, false, aW, aH, 32,32, new Point(ox,oy), i);
			//bookcase shelf on wall  (vertical)	(2)
			spriteAnimSet.InitAnimData(2, true, aW, aH, 32,32, new Point(ox,oy), i);
			//bookcase shelf on wall  (vertical pole)	(1)
			spriteAnimSet.InitAnimData(1, true, aW, aH, 32,32, new Point(ox,oy), i);
			//red books	(10)
			spriteAnimSet.InitAnimData(10, false, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//blue books	(9)
			spriteAnimSet.InitAnimData(9, true, aW, aH, 32,32, new Point(ox,oy), i);
			//book case glass	(3)
			spriteAnimSet.InitAnimData(3, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//book end big pole	(11)
			spriteAnimSet.InitAnimData(11, true, aW, aH, 32,32, new Point(ox,oy), i);
			//book case glass	(4)
			spriteAnimSet.InitAnimData(4, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//ebola book	(12)
			spriteAnimSet.InitAnimData(12, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//library books	(13)
			spriteAnimSet.InitAnimData(13, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;

			

			//backGround Slanted	(23)
			i = 1;
			spriteAnimSet.InitAnimData(23, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//backGround Left Flat	(22)
			spriteAnimSet.InitAnimData(22, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//backGround Right Flat	(21)
			spriteAnimSet.InitAnimData(21, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
			//backGround Three Quarter	(20)
			i = 2;
			spriteAnimSet.InitAnimData(20, true, aW, aH, 32,32, new Point(ox,oy), i); ox += i;
		}
	}

	/// <summary>
	/// Same placeholder position and doubled 64-unit hit box as the kitchen tile.
	/// </summary>
	public override void	LoadContent()
	{
		//just incase the creation didn't use launch, init pos and shapeType here
		pos.x = 800;
		pos.y = 800;
		scale.set (1.0f*2f);

		origin.set(.5f);

		hitHeightHalf = 16f;
		hitWidthHalf = 16f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	public	void	Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();

		shapeType = newShapeType;
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);

		pos.set(spawnPos);
		angle = newAngle;
		// Here the wrap check comes before use, so a counter left high by a longer animation is
		// reset to 0 before SetAnimFrame reads it.
		if (nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame += 1;
		
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);


		
		// 0 and unlisted shapes, including 12 and 6–8, get background 20.
		switch (shapeType)
		{
		case 0:
			currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
			break;
			//left flat
		case 2:
		case 3:
		case 9:
			currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
			break;
			//right flat
		case 1:
		case 4:
		case 11:
			currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
			break;
			//three quarter
		case 5:
		case 10:
		case 13:
			currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
			break;

		default:
			currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
			break;
		}

		SetupAnimUnder();

		//setup coll
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
	/// <summary>
	/// Returns null without reading the scanner when the level refuses the object.
	/// </summary>
	static	public	WallLibrary LaunchObj(StringReader scanner, bool verbose)
	{
		WallLibrary	newObj = new WallLibrary();
		newObj.LoadContent();

		if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
			newObj.LoadLevelData(scanner, verbose);

			newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);

			return (newObj);
		}

		return (null);
	}
	static	public	WallLibrary LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallLibrary	newObj = new WallLibrary();
		newObj.LoadContent();

		if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
			newObj.Launch(spawnPos, newAngle, newShapeType);
			
			return (newObj);
		}
		
		return (null);
	}
	/// <summary>
	/// Same wrapping search over 0–13, so it skips the unregistered 6–8.
	/// </summary>
	public override	int	CycleAnim(int dir)
	{
		int	next;
		int	tries = 0;

		next = currentAnimation.AnimIndex();

		for (bool done=false; !done && tries < 14; tries++)
		{
			next += dir;
			if (next >= 14) next = 0;
			else if (next < 0) next = 13;
			if (WallLibrary.spriteAnimSet.animations[next] != null)
			{
				done = true;
				PlayAnim(next, currentAnimation.GetPlaySpeed());
			}
		}
		
		return (next);
	}
	public override void	DrawUnder()
	{
		DoDrawUnder();
	}
}
