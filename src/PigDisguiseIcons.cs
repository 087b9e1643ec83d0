/// <summary>
/// Loads 38 single-frame, 32-by-32 icons from one sheet into slots 0 to 37, in the same order as
/// PigDisguise's DISGUISE_ constants, so a disguise type doubles as its icon index. The sheet is
/// static and is created only by the first LoadContent. InitAnim passes each slot's shared data
/// into the new animation and keeps the returned sharedData in the static array.
/// </summary>
public sealed class PigDisguiseIcons: AnimSpriteObj
{
	private static int ANIMS_MAX=38;
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	public PigDisguiseIcons()
	{
		this.anims=new SpriteAnim[PigDisguiseIcons.ANIMS_MAX];

		spriteAnimShared=new SpriteAnimShared[PigDisguiseIcons.ANIMS_MAX];
		this.cellWidth=32;
		this.cellHeight=32;
		this.hitWidthHalf=16;
		this.hitHeightHalf=16;
		this.origin.set(0.5f);
	}
	private void InitAnim(int newAnimIndex,bool newLooping,int rowEnd,int columnEnd,Point startFrame,int frames)
	{
		this.anims[newAnimIndex]=new SpriteAnim(spriteAnimShared[newAnimIndex],newAnimIndex,newLooping,
			spriteSheet,cellWidth,cellHeight,0,rowEnd,columnEnd,startFrame,frames,animTimePerFrame);
		spriteAnimShared[newAnimIndex]=this.anims[newAnimIndex].sharedData;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		if(spriteSheet==null)
		{
			spriteSheet=new SpriteSheet("data/playeranims.png");
		}
		int rowEnd=32;
		int columnEnd=32;
		//from start of spritesheet
		int posX=0;
		int posY=19;
		// currAnim carries the slot number across all five loops; the loop counters only mirror
		// the disguise numbers.
		int currAnim=0;
		// Types 0 to 11 at (0,19) to (11,19); the next loops cover 12 to 22 on row 23 and 23 to 32
		// on row 25, each from x 0.
		for (int i = 0; i <= 11; i++)
		{
			InitAnim(currAnim,
			true,
			rowEnd,
			columnEnd,
			new Point(posX,posY),
			1);
			posX++;
			currAnim++;
		}

		posX=0;
		posY=23;
		for(int i=12; i<=22; i++)
		{
			InitAnim(currAnim,
				true,
				rowEnd,columnEnd,
				new Point(posX,posY),
			1);
			posX++;
			currAnim++;
		}
		posX=0;
		posY=25;
		for(int i=23; i<=32; i++)
		{
			InitAnim(currAnim,
				true,
				rowEnd,columnEnd,
				new Point(posX,posY),
			1);
			posX++;
			currAnim++;
		}
		posX=4;
		posY=26;
		// Types 33 to 36 take every other cell on row 26, at x 4, 6, 8 and 10.
		for(int i=33; i<37; i++)
		{
			InitAnim(currAnim,
				true,
				rowEnd,columnEnd,
				new Point(posX,posY),
			1);
			posX+=2;
			currAnim++;
			
		}
		posX=1;
		posY=20;
		// Runs once: the wizard hat, slot 37, at (1,20).
		for (int i = 37; i < 38; i++)
		{
			InitAnim(currAnim,
				true,
				rowEnd,columnEnd,
				new Point(posX,posY),
			1);
			posX+=2;
			currAnim++;
		}
	}
}
