/*
 * Runs a door that opens a hole in the level's walls, pooled in two sets of 50 for game and editor
 * like the other pooled objects. Launch stores the facing in thrustAngle but keeps angle at 0. The
 * facing then picks the art, the draw offset, the thruster spots and the walls to clear. Update
 * moves from STATE_INIT to STATE_WAIT once gameplay runs. StartOpening enters STATE_START_OPEN,
 * which plays a sound and clears walls each frame until more than 200 units of state time pass. It
 * then reaches STATE_OPEN_DONE, which FinishedUnlock reports. Two UnlockDoorThrust objects follow
 * the door and are drawn under it.
 */
using System.IO;

public sealed class UnlockMoverDoor : UnlockBaseObj
{

public LevelObj connectLevelObj = null;
int lastLevelNodeIndex;  // For comparison in Update loop
LevelObj lastActiveLevel = null;  // To compare when scrolling

const int ANIMS_GO_RIGHT = 0;
const int ANIMS_GO_LEFT = 1;
const int ANIMS_GO_DOWN = 2;
const int ANIMS_GO_UP = 3;
const int ANIMS_OPEN_LEFTRIGHT = 4;
const int ANIMS_OPEN_UPDOWN = 5;
const int ANIMS_MAX = 6;

UnlockDoorThrust thrust1;
UnlockDoorThrust thrust2;
/// <summary>
/// Facing in degrees; used in place of angle, which stays 0 so the sprite itself is never rotated.
/// </summary>
float thrustAngle;

public const int STATE_INIT = 100;
public const int STATE_DO_THRUST = 0;
public const int STATE_START_OPEN = 1;
public const int STATE_OPEN_DONE = 2;
public const int STATE_WAIT = 3;

/// <summary>
/// Draw-time offset added to pos only while drawing; PickArchAnim sets it from artOfsX.
/// </summary>
Vec2 artOfs = new Vec2(0f);
float artOfsX = -32f;
public float playSpeed = 0.25f;

Vec2 origPos = new Vec2();
Vec2 startJetPos = new Vec2();

public UnlockMoverDoor()
{
anims = new SpriteAnim[ANIMS_MAX];

// The static shared-animation array is allocated by the first instance and reused by every later
// one.
if (spriteAnimShared == null)
    spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

cellWidth = 64;
cellHeight = 192;

// These hit sizes are replaced in LoadContent.
hitWidthHalf = cellWidth / 2;
hitHeightHalf = cellHeight / 2;

worldType = 6;

editorCanRotate = true;

layerType = LAYER_TYPE.GROUND_NEAR;
}

public override void SetState(int newState)
{
currentState = newState;
// Resetting the timer here makes timed states count from their own entry.
currentStateTime = 0;
int oldState = currentState;

// State stuff
switch (currentState)
{
case STATE_START_OPEN:
    
float vol = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
// The sound is skipped when fakeUnlockBeforeLevel is set, but the state still changes.
if (!fakeUnlockBeforeLevel)
    PlaySound(SoundType.SOUND_SECRET_DOOR, vol);
	break;
}  // end switch

}  // end SetState




/////////////////////////////////
static UnlockMoverDoor[] objList = null;  // list pointer
static UnlockMoverDoor[] objListGame = null;
static UnlockMoverDoor[] objListEditor = null;

public const int objMax = 50;
static SpriteSheet spriteSheet = null;
static SpriteAnimShared[] spriteAnimShared = null;


public static void StaticLoad()
{
   if (spriteSheet == null)
   spriteSheet = new SpriteSheet("data/levelobjs.png");

// The pools are built once; every call still frees all slots below.
if (objListGame == null)
{
   objListGame = new UnlockMoverDoor[objMax];

   for (int i = 0; i < objListGame.Length; ++i)
   {
   objListGame[i] = new UnlockMoverDoor();
   objListGame[i].LoadContent();
   }

   objListEditor = new UnlockMoverDoor[objMax];

   for (int i = 0; i < objListEditor.Length; ++i)
   {
   objListEditor[i] = new UnlockMoverDoor();
   objListEditor[i].LoadContent();
   }
}

// Delete all objects here
objList = objListGame;
for (int i = 0; i < objList.Length; ++i)
   objList[i].SetDeleted();

objList = objListEditor;
for (int i = 0; i < objList.Length; ++i)
   objList[i].SetDeleted();
}


override public void SetDeleted()
{
base.SetDeleted();
// Deleting the door also deletes its thrusters and drops the references, so a reused slot cannot
// move stale thruster objects.
ClearThrusts();
}

void ClearThrusts()
{
if (thrust1 != null)
{
thrust1.SetDeleted();
thrust1 = null;
}


if (thrust2 != null)
{
thrust2.SetDeleted();
thrust2 = null;
}
}


public override void LoadContent()
{
int pixel = 32;

int animIndex = ANIMS_GO_RIGHT;
// Left/right art uses 96x128 cells starting at (1216, 576). Up/down art uses 128x96 cells at
// (1216, 480). The opening animations have 6 frames and the others have 1.
cellWidth = pixel * 3;
cellHeight = pixel * 4;

anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(38*pixel, 18*pixel), 1, animTimePerFrame);

animIndex = ANIMS_GO_LEFT;
anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(38*pixel, 18*pixel), 1, animTimePerFrame);

animIndex = ANIMS_OPEN_LEFTRIGHT;
anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(38*pixel, 18*pixel), 6, animTimePerFrame);

animIndex = ANIMS_GO_DOWN;
cellWidth = pixel * 4;
cellHeight = pixel * 3;
anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(38*pixel, 15*pixel), 1, animTimePerFrame);

animIndex = ANIMS_GO_UP;
anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(38*pixel, 15*pixel), 1, animTimePerFrame);

animIndex = ANIMS_OPEN_UPDOWN;
anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(38*pixel, 15*pixel), 6, animTimePerFrame);





PlayAnim(ANIMS_GO_RIGHT, playSpeed);

pos.x = 800f;
pos.y = 800f;
	
	this.scale.set(2f);

	this.origin.set(0.5f);
	// Uses the last cell size set, 128x96: the halves are 64 and 48, and both are multiplied by
	// scale.x, 2, giving 128 and 96.
	this.hitWidthHalf = (float)(this.cellWidth / 2);
	this.hitHeightHalf = (float)(this.cellHeight / 2);
	this.hitWidthHalf *= this.scale.x;
	this.hitHeightHalf *= this.scale.x;
}


public void Launch(Vec2 spawnPos, float newAngle)
{
Spawn();

// References are dropped without deleting, since Spawn on a pooled slot follows SetDeleted, which
// already cleared them.
thrust1 = null;
thrust2 = null;
// STATE_INIT makes the first running Update move the door to STATE_WAIT.
SetState(STATE_INIT);
RandomizeAnimFrame();

// Record as it can move/parent
pos.set(spawnPos);
origPos.set(pos);
thrustAngle = newAngle;
angle = 0f;

PickArchAnim();


// A point 1024 units from pos along the facing.
startJetPos.set(startJetDist, 0f);
MathHelp.RotateVector(startJetPos, MathHelp.toRadians(thrustAngle));
startJetPos.add(pos);

collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
UpdateCollExtents();
}

/// <summary>
/// Angles in [0,80) give left/right art with offset (0,-32), and angles in [80,170), including
/// negatives, give up/down with (32,0). Angles in [170,260) give left/right with (0,32), and the
/// rest give up/down with (-32,0). For example, 90 selects up/down with (32,0). StopAnim holds the
/// art still until opening.
/// </summary>
void PickArchAnim()
{
if (thrustAngle >= 0f && thrustAngle < 80f)  // 0-90
{
	PlayAnim(ANIMS_OPEN_LEFTRIGHT, playSpeed);
    StopAnim();
    
    artOfs.set(0f, artOfsX);
}
else if (thrustAngle < 170f)  // 90-180
{
	PlayAnim(ANIMS_OPEN_UPDOWN, playSpeed);
    StopAnim();
    
    artOfs.set(-artOfsX, 0f);
}
else if (thrustAngle < 260f)  // 180-270
{
	PlayAnim(ANIMS_OPEN_LEFTRIGHT, playSpeed);
    StopAnim();
    
    artOfs.set(0f, -artOfsX);
}
else  // 270-360
{
	PlayAnim(ANIMS_OPEN_UPDOWN, playSpeed);
    StopAnim();
    
    artOfs.set(artOfsX, 0f);
}
}

/// <summary>
/// Outside the editor, places the thrusters at (64,-64) and (64,64) rotated by the facing around
/// pos. Either may be null if the thruster pool of 8 is full.
/// </summary>
void SpawnThrusts()
{

if (!PigGameBase.editorActive)
{
	float tweak = 64f;
	scrapVec1.set(tweak, -tweak);
	MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
    scrapVec1.add(pos);

	thrust1 = UnlockDoorThrust.LaunchObj(scrapVec1);

    scrapVec1.set(tweak, tweak);
	MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
    scrapVec1.add(pos);

	thrust2 = UnlockDoorThrust.LaunchObj(scrapVec1);
}
}

/// <summary>
/// Recomputes the same offsets each frame so the thrusters follow pos and match the facing. Only
/// thrust1 is checked for null.
/// </summary>
void UpdateThrust(FrameTime frameTime)
{
if (thrust1 != null)
{

	float tweak = 64f;
	scrapVec1.set(tweak, -tweak);
	MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
    scrapVec1.add(pos);

	thrust1.pos.set(scrapVec1);
	thrust1.angle = thrustAngle;
	thrust1.Update(frameTime);




    scrapVec1.set(tweak, tweak);
	MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
    scrapVec1.add(pos);

	thrust2.pos.set(scrapVec1);
	thrust2.angle = thrustAngle;
	thrust2.Update(frameTime);
}
}

public static UnlockMoverDoor LaunchObj(Vec2 spawnPos, float newAngle)
{
   // Look for an inactive spot in the list
   if (PigGameBase.editorActive)
   UnlockMoverDoor.objList = UnlockMoverDoor.objListEditor;
else
   UnlockMoverDoor.objList = UnlockMoverDoor.objListGame;

   // The editor flag picks the pool; registration uses the level's decor list.
   for (int i = 0; i < UnlockMoverDoor.objList.Length; ++i)
   {
   if (UnlockMoverDoor.objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(UnlockMoverDoor.objList[i]) >= 0)
   {
       UnlockMoverDoor.objList[i].Launch(spawnPos, newAngle);

       return UnlockMoverDoor.objList[i];
   }
   }
   return null;  // Not found
}

/// <summary>
/// The level-file path always uses the game pool. The slot is filled from the reader first, then
/// relaunched with its loaded pos and angle, so the loaded angle becomes thrustAngle and angle
/// returns to 0.
/// </summary>
public static UnlockMoverDoor LaunchObj(StringReader scanner, bool verbose)
{
   // Look for an inactive spot in the list
   UnlockMoverDoor.objList = UnlockMoverDoor.objListGame;

   for (int i = 0; i < UnlockMoverDoor.objList.Length; ++i)
   {
   if (UnlockMoverDoor.objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(UnlockMoverDoor.objList[i]) >= 0)
   {
   	   // Load
	   UnlockMoverDoor.objList[i].LoadLevelData(scanner, verbose);
	       
       UnlockMoverDoor.objList[i].Launch(UnlockMoverDoor.objList[i].pos, UnlockMoverDoor.objList[i].angle);

       return UnlockMoverDoor.objList[i];
   }
   }
   return null;  // Not found
}

void InitAnim (int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
{
anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
}

public void StartOpening()
{
// Door sound
SetState(STATE_START_OPEN);

// Clears the walls at once; Update repeats this every frame while opening.
DestroyWalls();
}

public override bool PlayerBumped(Player bumpPlayer)
{
	return true;
}



/// <summary>
/// Flashes at scrapVec1 and deletes the first wall object and first decor object found by a
/// zero-length line there. Callers must set scrapVec1 before each call.
/// </summary>
void DeleteSpotAtScrapVec1()
{
FxInfoPack.staticPack.Clear();
FxInfoPack.staticPack.startPos.set(scrapVec1);
FxInfoPack.staticPack.newIdleAnimIndex = 0;
FxInfoPack.staticPack.newLoopingAnim = false;

FxInfoPack.staticPack.startScale = 3f;  // The door is not aligned to the grid, so make it bigger to hit 2 walls
FxInfoPack.staticPack.endScale = 3f;  // No shrinking

FlashObj.LaunchGroupSpread(1);

	PigGameObj sprite = MidGame.CurrentLevel().LineHitWallObjs4(scrapVec1, scrapVec1, 1, 68, -1, -1);
	if (sprite != null && !sprite.Deleted())
		sprite.SetDeleted();
		
	sprite = MidGame.CurrentLevel().LineHitDecor(scrapVec1, scrapVec1, 72, 69);
	if (sprite != null && !sprite.Deleted())
		sprite.SetDeleted();
}


/// <summary>
/// Clears four corners of a 64x64 square: pos, pos+a, pos+b and pos+a+b, where a=(-64,0) and
/// b=(0,-64) are rotated by the facing. At facing 0 these are pos, pos+(-64,0), pos+(0,-64) and
/// pos+(-64,-64).
/// </summary>
void DestroyWalls()
{
float radians = MathHelp.toRadians(thrustAngle);

// These two walls are parallel going in the "x" pattern
scrapVec2.set(-64f, 0f);  // So the opening can be rotated, x will be length on the new angle
MathHelp.RotateVector(scrapVec2, radians);

// Find the doors position
scrapVec1.set(pos);
DeleteSpotAtScrapVec1();


// Find the wall 64 in front of the door
scrapVec1.set(pos);
scrapVec1.add(scrapVec2);
DeleteSpotAtScrapVec1();


// This is the perpendicular length above/behind the first
scrapVec3.set(0f, -64f);
MathHelp.RotateVector(scrapVec3, radians);

// Here is the wall above
scrapVec1.set(pos);
scrapVec1.add(scrapVec3);
DeleteSpotAtScrapVec1();

// TO go 45 degrees along the x/y curve, we need the x on one axis (64), and the y on the perpendicular axis (64)
scrapVec1.set(pos);
scrapVec1.add(scrapVec2);
scrapVec1.add(scrapVec3);
DeleteSpotAtScrapVec1();
}


override public bool FinishedUnlock()
{
return (currentState == STATE_OPEN_DONE);
}


override public void Update(FrameTime frameTime)
{
	base.Update(frameTime);
	
	float effectStep = frameTime.GetStepPlayer() * lm;
	
	
	// Until gameplay runs, only base.Update happens; the state timer, the thrusters and the state
	// logic wait.
	if (!MidGame.staticMidGame.LevelGameplayRunning())  // Doesn't trigger before game loads, unlike winInLevel
		return;
		
	// Do our state thing
	currentStateTime += effectStep;
	
	UpdateThrust(frameTime);
	
	switch (currentState)
	{
	case STATE_INIT:
	
	SetState(STATE_WAIT);
	break;
	
	case STATE_START_OPEN:
	// Runs every frame while opening, next to the repeated wall clearing.
	PlayAnim();

	DestroyWalls();
	
	// The timer is measured in player steps times lm, counted since SetState.
	if (currentStateTime > 200f)
	{
		SetState(STATE_OPEN_DONE);
	}
	break;
	
	case STATE_OPEN_DONE:
	break;
	}  // end switch
}


/// <summary>
/// Static scratch shared by all doors; its value is only meaningful within one call.
/// </summary>
protected static Vec2 scrapVec3 = new Vec2(0f);
static Vec2 topShadowOfs = new Vec2(40f);
static float startJetDist = 1024f;


public override void Draw()
{
	// Thrusters are drawn before the door so the door art covers them, and only outside the
	// editor.
	if (!PigGameBase.editorActive)
	{
		if (thrust1 != null)
		thrust1.Draw();

		if (thrust2 != null)
		thrust2.Draw();
	}

	if (currentAnim != null)
		currentAnim.Update(MidGame.staticMidGame.frameTime);
	currentAnim.ClampFrameNum();
		
	scrapDrawVec3.set(artOfs);
	// The offset is added for this draw and subtracted after it, leaving pos unchanged.
	pos.add(scrapDrawVec3);
	
	DrawSpriteAnimCamera(currentAnim, 0);
	pos.subtract(scrapDrawVec3);
}

/// <summary>
/// The editor rotates angle directly. This copies it into thrustAngle, zeroes it to re-pick the art
/// and draw unrotated, restores it, and then draws a 128-long arrow showing the facing.
/// </summary>
public override void EditorDraw()
{
	// Draw the pseudo-angle
	thrustAngle = angle;
	angle = 0f;
	
	PickArchAnim();
	
	
	Draw();
		
	angle = thrustAngle;

	PigGameBase.debugDraw.DrawArrow(pos, thrustAngle, 128f, 1f, 0.5f, 0f);
}



} // end class
