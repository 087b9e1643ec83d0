#if PC_VERSION
#endif
using UnityEngine;

public sealed class UnlockDoorThrust : AnimSpriteObj
{
const int ANIMS_IDLE = 0;
const int ANIMS_ENGINE = 1;
const int ANIMS_MAX = 2;
SpriteAnim engineAnim;

public UnlockDoorThrust() 
{
anims = new SpriteAnim[ANIMS_MAX];
spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

cellWidth = 32;
cellHeight = 32;

hitWidthHalf = 16f;
hitHeightHalf = 16f;
}

public override void LoadContent()
{
int x = 32;
int y = 32;  // 32x32 pixel cells

InitAnim(ANIMS_IDLE, true, x, y, new Point(16, 17), 2);
InitAnim(ANIMS_ENGINE, true, x, y, new Point(18, 17), 1);

engineAnim = PlayAnimExternal(ANIMS_ENGINE, 1f);

scale.set(2f);
origin.set(0.5f);
}


void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
{
anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
}



///////////////////////////// Spawn and Launch, OOP

const int objMax = 8;
static UnlockDoorThrust[] objList = null;  // list pointer
static SpriteSheet spriteSheet = null;
static SpriteAnimShared[] spriteAnimShared = null;


public static UnlockDoorThrust LaunchObj(Vec2 newPos)
{
scrapVec1.set(newPos);

// Look for an inactive spot in the list
for (int i = 0; i < objList.Length; ++i)
{
	if (objList[i] != null && objList[i].Deleted() == true)
	{
		objList[i].Launch(newPos);

		return objList[i];
	}
}
return null;  // Not found
}

void Launch(Vec2 newPos)
{
Spawn();

pos.set(newPos);
angle = 0f;

PlayAnim(ANIMS_IDLE, playSpeed);

collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
UpdateCollExtents();

CollOn(false);  // Don't do weird AI collisions first!
}

public static void StaticLoad()
{
	if (spriteSheet == null)  // Only have to load this once
	{
		spriteSheet = new SpriteSheet("data/levelobjs.png");

		objList = new UnlockDoorThrust[objMax];

		for (int i = 0; i < objList.Length; ++i)
		{
			objList[i] = new UnlockDoorThrust();
			objList[i].LoadContent();
			objList[i].SetDeleted();
		}
	}
}

static float playSpeed = 1f;
static int nextAnimFrame = 0;

static Vec2 engineOfs = new Vec2(-38f, 0f);
static Vec2 engineOfsBack = new Vec2(38f, 0f);
static Vec2 engineScale = new Vec2(2f);


public override void Update(FrameTime frameTime)
{
base.Update(frameTime);


float effectStep = frameTime.GetStepPlayer() * lm;

// Do our state thing
currentStateTime += effectStep;

float mult = 0.01f;
float range = 0.4f;
float baseX = 2f;

float offer = range * Mathf.Sin(mult * currentStateTime);

Scale( baseX, baseX + offer );

engineAnim.Update(frameTime);
}


public override void Draw()
{
currentAnim.ClampFrameNum();
DrawSpriteAnimCamera(currentAnim, 0);

// Engine
scrapDrawVec1.set(engineOfs);
MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians(angle));
scrapDrawVec1.add(pos);
engineAnim.Draw(scrapDrawVec1, angle, origin, engineScale, color);



}  // end Draw


} // end class
