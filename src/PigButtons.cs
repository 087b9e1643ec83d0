/// <summary>
/// Shows one of four 128-by-128 profile pictures, each a looping one-frame animation taken from
/// cells (0,0) to (3,0) of one sheet. LoadContent must run before PigType or Draw because it builds
/// the animations, and it starts on picture 0. PigType then switches pictures, and Draw clamps the
/// frame before drawing with the object's position, angle, origin, scale and colour.
/// </summary>
public sealed class PigButtons: AnimSpriteObj
{
	public bool activePlayer;
	private int playerNum;
	const int ANIMS_BOW=0;
	const int ANIMS_LIGHTNING=1;
	const int ANIMS_LEAF=2;
	const int ANIMS_NINJA=3;
	const int ANIMS_MAX=4;
	private static float playSpeed=1.0f;
	private static string resourceIdNeeded="data/profile_pics.png";
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	public PigButtons()
	{
		this.anims=new SpriteAnim[4];
		if(spriteAnimShared==null)
		{
			spriteAnimShared=new SpriteAnimShared[4];
		}
		this.cellWidth=128;
		this.cellHeight=128;
		this.origin.set(0.5f);
	}

	public static void LoadTextures()
	{

	}
	public override void LoadContent()
	{
		if(spriteSheet==null)
		{
			spriteSheet=new SpriteSheet(resourceIdNeeded);
		}
		int rowEnd=2;
		int columnEnd=4;
		this.InitAnim(ANIMS_BOW,true,rowEnd,columnEnd,new Point(0,0),1);
		this.InitAnim(ANIMS_LIGHTNING,true,rowEnd,columnEnd,new Point(1,0),1);
		this.InitAnim(ANIMS_LEAF,true,rowEnd,columnEnd,new Point(2,0),1);
		this.InitAnim(ANIMS_NINJA,true,rowEnd,columnEnd,new Point(3,0),1);
		this.PlayAnim(0, playSpeed);
	}

	private void InitAnim(int newAnimIndex,bool newLooping,int rowEnd,int columnEnd,Point startFrame,int frames)
	{
		this.anims[newAnimIndex]=new SpriteAnim(spriteAnimShared[newAnimIndex],newAnimIndex,newLooping,
			spriteSheet,cellWidth,cellHeight,0,rowEnd,columnEnd,startFrame,frames,animTimePerFrame);
		// Keeping the returned shared data in the static array lets later instances pass it back
		// in; the first instance passes the array's null entries.
		spriteAnimShared[newAnimIndex]=this.anims[newAnimIndex].sharedData;
	}

	public void PigType(int newPigType)
	{
		// The argument is an animation slot, so only 0 to 3 (the ANIMS_ constants) name a loaded
		// picture.
		this.PlayAnim(newPigType, playSpeed);
	}

	public override void Draw()
	{

		if(this.currentAnim!=null)
		{
			this.currentAnim.ClampFrameNum();
			this.currentAnim.Draw(this.pos,this.angle,this.origin,this.scale,this.color);
		}
	}
}
