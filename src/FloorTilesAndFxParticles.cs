/*
 * Builds pooled floor tiles and particle effects for a level. Unlock tubes live in two fixed
 * pools, one for the game and one for the editor. A tube is launched hidden and unfolds when
 * triggered. When it finishes, it triggers any tube lying 64 units away in the four axis
 * directions, so an unlock spreads along a chain of tubes. Wheat tiles are created fresh on each
 * launch, and each one starts its timer a step later than the last. The particle classes fill a
 * fixed static pool in PreLoad, then Launch reads its parameters from the shared
 * FxInfoPack.staticPack and takes the first dead or deleted slot. PreLoad or StaticLoad has to run
 * before Launch, and LevelDestroyStatic drops a pool so that the next PreLoad rebuilds it.
 */
using System;
using System.IO;

/// <summary>
/// Floor tube segment that stays hidden until triggered, then grows from its neighbor's position
/// into its resting cell and passes the trigger on.
/// </summary>
public sealed class FloorTilesUnlockTube : FloorTiles {
	/// <summary>
	/// Animation indices into spriteAnimSet. The shapeType given to Launch selects one of them, and
	/// StaticLoad sets up all ten.
	/// </summary>
	private const int ANIMS_GREY_FOSSIL1 = 0;
	private const int ANIMS_GREY_FOSSIL2 = 1;
	private const int ANIMS_GREY_FOSSIL3 = 2;
	private const int ANIMS_GREY_FOSSIL4 = 3;
	private const int ANIMS_GREY_NO_FOSSILS = 4;
	private const int ANIMS_GLASS1 = 5;
	private const int ANIMS_GLASS2 = 6;
	private const int ANIMS_GLASS3 = 7;
	private const int ANIMS_GLASS4 = 8;
	private const int ANIMS_GLASS5 = 9;
	private const int ANIMS_MAX = 10;
	/// <summary>
	/// States handled by SetState and Update. HIDDEN waits for a trigger, UNFOLD animates, and
	/// VISIBLE is final.
	/// </summary>
	private const int STATE_HIDDEN = 0;
	private const int STATE_UNFOLD = 1;
	private const int STATE_VISIBLE = 2;
	/// <summary>
	/// 0 grows uniformly from the center. The codes 1 to 4 come from TriggerNeighbors: 1 and 2 mean
	/// the tube lies at +x or -x of its trigger and grows in x, while 3 and 4 mean it lies at -y or
	/// +y and grows in y.
	/// </summary>
	private int extendDirection;
	/// <summary>
	/// Resting position set in Launch. It is the unfold target, the point TriggerNeighborHere
	/// matches against, and the origin passed to this tube's own neighbors.
	/// </summary>
	private Vec2 finalPos = new Vec2();
	private Vec2 unfoldStartPos = new Vec2();
	public static int objMax = FloorTiles.bigMax;
	private static SpriteAnimationSet spriteAnimSet;
	/// <summary>
	/// Points at whichever pool was last selected. StaticLoad and both LaunchObj overloads reassign
	/// it, so it must be reselected before every use.
	/// </summary>
	private static FloorTilesUnlockTube[] objList;
	private static FloorTilesUnlockTube[] objListGame;
	private static FloorTilesUnlockTube[] objListEditor;
	private static Vec2 scrapVecLocal1 = new Vec2();
	/// <summary>
	/// Scratch vector reused for each of the four neighbor test positions. TriggerNeighborHere only
	/// compares against it and never stores it, so overwriting it between calls is harmless.
	/// </summary>
	private static Vec2 scrapVecLocal2 = new Vec2();
	/// <summary>
	/// Full scale once unfolded. It turns the 32-pixel frame into a 64-unit tile, which matches
	/// neighborDist in TriggerNeighbors.
	/// </summary>
	private static float finalScale = 2f;
	/// <summary>
	/// Passed unchanged from each tube to the neighbors it triggers.
	/// </summary>
	public bool fakeUnlock;
	public float playSpeed = 1f;
	public FloorTilesUnlockTube() {
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 6;
		layerType = PigGameObj.LAYER_TYPE.FLOOR_MID;
	}
	/// <summary>
	/// Base state change first. VISIBLE then snaps scale and position to their final values, which
	/// covers any overshoot from the last unfold frame.
	/// </summary>
	public override void SetState(int newState) {
		base.SetState(newState);
		switch(this.currentState) {
			case STATE_VISIBLE:
				this.Scale(FloorTilesUnlockTube.finalScale);
				pos.@set(this.finalPos);
				break;
			case STATE_HIDDEN:
				// Outside the editor a hidden tube shrinks to zero and cannot be seen. Inside the
				// editor it keeps its scale so it can still be placed and edited.
				if(!PigGameBase.editorActive) {
					this.Scale(0f);
				}
			break;
		}
	}
	/// <summary>
	/// Builds the animation set and both pools only once, then marks every slot in both pools
	/// deleted on every call. LaunchObj finds free slots by the deleted flag.
	/// </summary>
	public static void StaticLoad() {
		if(FloorTilesUnlockTube.spriteAnimSet == null) {
			int frameWidth = 32;
			int frameHeight = 32;
			FloorTilesUnlockTube.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 10, frameWidth, frameHeight);
			int frameSize = 32;
			int sheetColumn = 27;
			int sheetRow = 3;
			// Frames are taken from the shared sheet by cell. Indices 0 to 3 come from columns 27
			// to 30 of row 3, and index 4 from column 31 of row 2.
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(0, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(1, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(2, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(3, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
			sheetColumn = 31;
			sheetRow = 2;
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(4, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
			sheetColumn = 27;
			sheetRow = 1;
			// Indices 5 to 7 come from columns 27 to 29 of row 1.
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(5, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(6, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(7, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
			// The second increment skips column 30, so index 8 reads column 31 of row 1. Index 9
			// then comes from column 29 of row 6.
			sheetColumn++;
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(8, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn = 29;
			sheetRow = 6;
			FloorTilesUnlockTube.spriteAnimSet.InitAnimData(9, true, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
		}
		if(FloorTilesUnlockTube.objListGame == null) {
			FloorTilesUnlockTube.objListGame = new FloorTilesUnlockTube[FloorTilesUnlockTube.objMax];
			for(int i = 0; i < FloorTilesUnlockTube.objListGame.Length; i++) {
				FloorTilesUnlockTube.objListGame[i] = new FloorTilesUnlockTube();
				FloorTilesUnlockTube.objListGame[i].LoadContent();
			}
			FloorTilesUnlockTube.objListEditor = new FloorTilesUnlockTube[FloorTilesUnlockTube.objMax];
			for(int j = 0; j < FloorTilesUnlockTube.objListEditor.Length; j++) {
				FloorTilesUnlockTube.objListEditor[j] = new FloorTilesUnlockTube();
				FloorTilesUnlockTube.objListEditor[j].LoadContent();
			}
		}
		// After both loops objList points at the editor pool. The LaunchObj overloads choose the
		// pool again themselves.
		FloorTilesUnlockTube.objList = FloorTilesUnlockTube.objListGame;
		for(int k = 0; k < FloorTilesUnlockTube.objList.Length; k++) {
			FloorTilesUnlockTube.objList[k].SetDeleted();
		}
		FloorTilesUnlockTube.objList = FloorTilesUnlockTube.objListEditor;
		for(int l = 0; l < FloorTilesUnlockTube.objList.Length; l++) {
			FloorTilesUnlockTube.objList[l].SetDeleted();
		}
	}
	public override void LoadContent() {
		this.pos.x = 600f;
		this.pos.y = 600f;
		scale.@set(2f);
		origin.@set(0.5f);
	}
	/// <summary>
	/// Uses the editor pool while the editor is active and the game pool otherwise. It takes the
	/// first deleted slot that the current level accepts, and if the level refuses a slot it moves
	/// on to the next one. It returns null when no slot is both free and accepted.
	/// </summary>
	public static FloorTilesUnlockTube LaunchObj(Vec2 spawnPos, int newShapeType) {
		if(PigGameBase.editorActive) {
			FloorTilesUnlockTube.objList = FloorTilesUnlockTube.objListEditor;
		} else {
			FloorTilesUnlockTube.objList = FloorTilesUnlockTube.objListGame;
		}
		for(int i = 0; i < FloorTilesUnlockTube.objList.Length; i++) {
			if(FloorTilesUnlockTube.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorDynamicObj(FloorTilesUnlockTube.objList[i]) >= 0) {
				FloorTilesUnlockTube.objList[i].Launch(spawnPos, newShapeType);
				return FloorTilesUnlockTube.objList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Level-file path, always into the game pool. LoadLevelData fills pos and loadAnimIndex from
	/// the reader first, and Launch then receives them as spawn position and shape.
	/// </summary>
	public static FloorTilesUnlockTube LaunchObj(StringReader scanner, bool verbose) {
		FloorTilesUnlockTube.objList = FloorTilesUnlockTube.objListGame;
		for(int i = 0; i < FloorTilesUnlockTube.objList.Length; i++) {
			if(FloorTilesUnlockTube.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorDynamicObj(FloorTilesUnlockTube.objList[i]) >= 0) {
				FloorTilesUnlockTube.objList[i].LoadLevelData(scanner, verbose);
				FloorTilesUnlockTube.objList[i].Launch(FloorTilesUnlockTube.objList[i].pos, FloorTilesUnlockTube.objList[i].loadAnimIndex);
				return FloorTilesUnlockTube.objList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Resets the per-launch state and puts the collision rectangle at the spawn point. It ends in
	/// HIDDEN, so in the game a tube stays invisible until something triggers it.
	/// </summary>
	public void Launch(Vec2 spawnPos, int newShapeType) {
		this.Spawn();
		this.fakeUnlock = false;
		this.extendDirection = 0;
		this.pos.@set(spawnPos);
		// The tube always unfolds back to the point it was spawned at, whatever start position a
		// trigger gives later.
		this.finalPos.@set(spawnPos);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.shapeType = newShapeType;
		this.currentAnimation = FloorTilesUnlockTube.spriteAnimSet.NewAnimation(this.shapeType, this.animTimePerFrame, this.playSpeed);
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		SetState(STATE_HIDDEN);
	}
	/// <summary>
	/// Once triggered is true, repeat calls do nothing. This ends a chain that reaches back to a
	/// tube that has already unfolded.
	/// </summary>
	public override void TriggerActivate() {
		if(!this.triggered) {
			base.TriggerActivate();
			this.SetState(STATE_UNFOLD);
		}
	}
	/// <summary>
	/// Moves the tube to the triggering tube's position before unfolding, so it slides from there
	/// toward finalPos. Both values are set before TriggerActivate because Update reads them once
	/// the state is UNFOLD.
	/// </summary>
	public void TriggerActivate(int newExtendDir, Vec2 startPos) {
		if(!this.triggered) {
			this.extendDirection = newExtendDir;
			this.pos.@set(startPos);
			this.unfoldStartPos.@set(startPos);
			this.TriggerActivate();
		}
	}
	/// <summary>
	/// Scans the game pool for a live tube in the current level whose finalPos lies strictly within
	/// 1 unit of extendTestPos on both axes, and triggers only the first match. For a test point
	/// (164,100), a tube at (164.5,100) matches but one at (165,100) does not.
	/// </summary>
	public static void TriggerNeighborHere(Vec2 thisPos, Vec2 extendTestPos, int newExtendDir, bool newFakeUnlock) {
		float matchTolerance = 1f;
		LevelObj levelObj = MidGame.CurrentLevel();
		// Only the game pool is searched, so tubes placed in the editor never chain.
		for(int i = 0; i < FloorTilesUnlockTube.objListGame.Length; i++) {
			FloorTilesUnlockTube floorTilesUnlockTube = FloorTilesUnlockTube.objListGame[i];
			if(floorTilesUnlockTube != null && !floorTilesUnlockTube.Deleted() && floorTilesUnlockTube.currentLevel == levelObj && floorTilesUnlockTube.finalPos.x > extendTestPos.x - matchTolerance && floorTilesUnlockTube.finalPos.x < extendTestPos.x + matchTolerance && floorTilesUnlockTube.finalPos.y > extendTestPos.y - matchTolerance && floorTilesUnlockTube.finalPos.y < extendTestPos.y + matchTolerance) {
				floorTilesUnlockTube.fakeUnlock = newFakeUnlock;
				floorTilesUnlockTube.TriggerActivate(newExtendDir, thisPos);
				break;
			}
		}
	}
	/// <summary>
	/// Tests the four cells 64 units away. Direction codes go 1 for +x, 2 for -x, 3 for -y and 4
	/// for +y, so each neighbor knows which axis to stretch along.
	/// </summary>
	private static void TriggerNeighbors(Vec2 checkPos, bool newFakeUnlock) {
		float neighborDist = 64f;
		FloorTilesUnlockTube.scrapVecLocal2.@set(checkPos.x + neighborDist, checkPos.y);
		FloorTilesUnlockTube.TriggerNeighborHere(checkPos, FloorTilesUnlockTube.scrapVecLocal2, 1, newFakeUnlock);
		FloorTilesUnlockTube.scrapVecLocal2.@set(checkPos.x - neighborDist, checkPos.y);
		FloorTilesUnlockTube.TriggerNeighborHere(checkPos, FloorTilesUnlockTube.scrapVecLocal2, 2, newFakeUnlock);
		FloorTilesUnlockTube.scrapVecLocal2.@set(checkPos.x, checkPos.y - neighborDist);
		FloorTilesUnlockTube.TriggerNeighborHere(checkPos, FloorTilesUnlockTube.scrapVecLocal2, 3, newFakeUnlock);
		FloorTilesUnlockTube.scrapVecLocal2.@set(checkPos.x, checkPos.y + neighborDist);
		FloorTilesUnlockTube.TriggerNeighborHere(checkPos, FloorTilesUnlockTube.scrapVecLocal2, 4, newFakeUnlock);
	}
	/// <summary>
	/// Unfold time advances only while level gameplay runs, scaled by lm.
	/// </summary>
	public override void Update(FrameTime frameTime) {
		base.Update(frameTime);
		if(MidGame.staticMidGame.LevelGameplayRunning()) {
			float step = frameTime.GetStep() * this.lm;
			this.currentStateTime += step;
			switch(this.currentState) {
				case STATE_HIDDEN:
					break;
				case STATE_UNFOLD:
				{
					// Fraction of the unfold completed. With unfoldTime 500 and 250 elapsed it is
					// 0.5, so direction 1 scales to (1, 2). It can pass 1 on the last frame before
					// the state switches.
					float unfoldFraction = this.currentStateTime / WallUnlockTube.unfoldTime;
					// A fake unlock before the level jumps straight to full size. The check
					// further down also completes the tube on the same Update, so each tube it
					// triggers finishes on its own next Update.
					if(UnlockBaseObj.fakeUnlockBeforeLevel) {
						unfoldFraction = 1f;
					}
					// Directions 1 and 2 stretch only x, directions 3 and 4 stretch only y, and 0
					// scales both axes.
					switch(this.extendDirection) {
						case 1:
							this.Scale(FloorTilesUnlockTube.finalScale * unfoldFraction, FloorTilesUnlockTube.finalScale);
							break;
						case 2:
							this.Scale(FloorTilesUnlockTube.finalScale * unfoldFraction, FloorTilesUnlockTube.finalScale);
							break;
						case 3:
							this.Scale(FloorTilesUnlockTube.finalScale, FloorTilesUnlockTube.finalScale * unfoldFraction);
							break;
						case 4:
							this.Scale(FloorTilesUnlockTube.finalScale, FloorTilesUnlockTube.finalScale * unfoldFraction);
							break;
						case 0:
							this.Scale(FloorTilesUnlockTube.finalScale * unfoldFraction);
							break;
					}
					if(this.extendDirection != 0) {
						// Interpolates from the current pos, which the previous frame already
						// moved, rather than from unfoldStartPos. Each frame therefore closes a
						// growing share of the remaining gap.
						this.pos.x = MathHelp.Lerp(this.pos.x, this.finalPos.x, unfoldFraction);
						this.pos.y = MathHelp.Lerp(this.pos.y, this.finalPos.y, unfoldFraction);
					}
					// On completion the tube snaps to its final state, then offers the trigger to
					// its four neighbors from its resting position, passing fakeUnlock along.
					if(this.currentStateTime >= WallUnlockTube.unfoldTime || UnlockBaseObj.fakeUnlockBeforeLevel) {
						this.SetState(STATE_VISIBLE);
						FloorTilesUnlockTube.TriggerNeighbors(this.finalPos, this.fakeUnlock);
					}
					break;
				}
			}
		}
	}
}
/// <summary>
/// Decorative floor tile. Each launch creates a new object instead of taking one from a pool.
/// </summary>
public sealed class FloorTilesWheat : FloorTiles {
	private const int ANIMS_BRUSH = 0;
	private const int ANIMS_MAX = 1;
	/// <summary>
	/// Step added to staticStartTime on each launch. Successive tiles start their timers at 0, 1, 2
	/// and so on, which offsets their state times.
	/// </summary>
	private static float staticStartTimeAdd = 1f;
	private static SpriteAnimationSet spriteAnimSet;
	private static float staticStartTime;
	public WallWheat connectedWallWheat;
	public float playSpeed = 1f;
	public FloorTilesWheat() {
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 8;
		layerType = PigGameObj.LAYER_TYPE.GROUND_FAR;
	}
	/// <summary>
	/// Only stores the state and resets the timer, with no scaling or positioning side effects.
	/// </summary>
	public void SetState(int newState) {
		this.currentState = newState;
		this.currentStateTime = 0f;
	}
	public static void StaticLoad() {
		if(FloorTilesWheat.spriteAnimSet == null) {
			int spriteWidth = 64;
			int frameSize = 32;
			FloorTilesWheat.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 1, frameSize, frameSize);
			int sheetColumn = 53;
			int sheetRow = 7;
			// One animation, taken from column 53 of row 7 of the shared sheet.
			FloorTilesWheat.spriteAnimSet.InitAnimData(0, true, spriteWidth, spriteWidth, frameSize, frameSize, new Point(sheetColumn, sheetRow), 1);
			sheetColumn++;
		}
	}
	public override void LoadContent() {
		this.pos.x = 600f;
		this.pos.y = 600f;
		scale.@set(2f);
		origin.@set(0.5f);
	}
	/// <summary>
	/// Builds and registers a new tile with the level. If the level refuses it, null is returned
	/// and the new object is left unused.
	/// </summary>
	public static FloorTilesWheat LaunchObj(Vec2 spawnPos) {
		FloorTilesWheat floorTilesWheat = new FloorTilesWheat();
		floorTilesWheat.LoadContent();
		if(MidGame.CurrentLevel().GetNewFloorObj(floorTilesWheat) >= 0) {
			floorTilesWheat.Launch(spawnPos);
			return floorTilesWheat;
		}
		return null;
	}
	/// <summary>
	/// Same as above, except LoadLevelData supplies the position before Launch uses it.
	/// </summary>
	public static FloorTilesWheat LaunchObj(StringReader scanner, bool verbose) {
		FloorTilesWheat floorTilesWheat = new FloorTilesWheat();
		floorTilesWheat.LoadContent();
		if(MidGame.CurrentLevel().GetNewFloorObj(floorTilesWheat) >= 0) {
			floorTilesWheat.LoadLevelData(scanner, verbose);
			floorTilesWheat.Launch(floorTilesWheat.pos);
			return floorTilesWheat;
		}
		return null;
	}
	/// <summary>
	/// Always uses shape 0, the only animation. It clears any link to a wall left from earlier use.
	/// </summary>
	public void Launch(Vec2 spawnPos) {
		this.Spawn();
		this.connectedWallWheat = null;
		this.pos.@set(spawnPos);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.shapeType = 0;
		this.currentAnimation = FloorTilesWheat.spriteAnimSet.NewAnimation(this.shapeType, this.animTimePerFrame, this.playSpeed);
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		// Takes the shared running start time, then advances it for the next tile.
		this.currentStateTime = FloorTilesWheat.staticStartTime;
		FloorTilesWheat.staticStartTime += FloorTilesWheat.staticStartTimeAdd;
	}
	/// <summary>
	/// Drops the wall link before the base deletion runs.
	/// </summary>
	public override void SetDeleted() {
		this.connectedWallWheat = null;
		base.SetDeleted();
	}
	/// <summary>
	/// Draws at scale.x + 1.2 on both axes, so scale 2 draws at 3.2. The color is darkened to 70%
	/// and alpha to 80%.
	/// </summary>
	public override void Draw() {
		if(this.currentAnimation != null) {
			float shade = 0.7f;
			PigGameObj.scrapDrawVec2.@set(this.scale.x + 1.2f);
			this.currentAnimation.Draw(0, this.pos, this.angle, this.origin, PigGameObj.scrapDrawVec2, shade * this.Red(), shade * this.Green(), shade * this.Blue(), 0.8f * this.Alpha());
		}
	}
	/// <summary>
	/// Adds a quad to the shared mesh. The y axis is flipped against GameHeight, so pos.y 100
	/// becomes GameHeight - 100, and the angle is given as 360 - angle in radians, which reverses
	/// its direction.
	/// </summary>
	public override void DrawFirst(solnoroMesh sprite) {
		sprite.AddQuad(this.currentAnimation.GetCurrentRect(), this.origin.x, this.origin.y, this.pos.x, CalnoLioBase.GameHeight - this.pos.y, this.scale.x, this.scale.y, MathHelp.toRadians(360f - this.angle));
	}
}
/// <summary>
/// Pooled particle whose alpha pulses on a sine wave. Unlike the other particle classes here, it is
/// not registered with a spark list on launch.
/// </summary>
public sealed class FxAirSuck : ChunksObj {
	/// <summary>
	/// Not assigned in the shown code, so it keeps its default value of 0.
	/// </summary>
	public static int ANIMS_SPARK_IDLE;
	public const int ANIMS_HOVER = 1;
	public const int ANIMS_MAX = 2;
	public static FxAirSuck[] fxList;
	private static int fxMax = 80;
	protected static SpriteAnimationSet spriteAnimSet;
	private bool attachValid;
	private float fadeTime;
	public AttachInfo attachInfo = new AttachInfo();
	public FxAirSuck() {
		cellWidth = 32;
		cellHeight = cellWidth;
	}
	/// <summary>
	/// Releases the pool. The next PreLoad creates a fresh one.
	/// </summary>
	public static void LevelDestroyStatic() {
		FxAirSuck.fxList = null;
	}
	/// <summary>
	/// Turns drawing off for every slot instead of deleting it.
	/// </summary>
	public static void LevelResetStatic() {
		if(FxAirSuck.fxList != null) {
			for(int i = 0; i < FxAirSuck.fxList.Length; i++) {
				FxAirSuck.fxList[i].DrawOn(false);
			}
		}
	}
	public override void PlayIdle() {
		PlayAnim(FxAirSuck.ANIMS_SPARK_IDLE, this.kn);
	}
	public static void PreLoad() {
		if(FxAirSuck.spriteAnimSet == null) {
			FxAirSuck.spriteAnimSet = new SpriteAnimationSet("data/playeranims.png", 2, 32, 32);
			int spriteWidth = 16;
			// A single 10-frame animation starting at cell (2, 15).
			FxAirSuck.spriteAnimSet.InitAnimData(FxAirSuck.ANIMS_SPARK_IDLE, true, spriteWidth, spriteWidth, 32, 32, new Point(2, 15), 10);
		}
		if(FxAirSuck.fxList == null) {
			FxAirSuck.fxList = new FxAirSuck[FxAirSuck.fxMax];
			for(int i = 0; i < FxAirSuck.fxList.Length; i++) {
				FxAirSuck.fxList[i] = new FxAirSuck();
				FxAirSuck.fxList[i].LoadContent();
			}
		}
	}
	public override void LoadContent() {
		// 1000 divided by 12 per animation frame.
		float newAnimTimePerFrame = 83.333336f;
		this.currentAnimation = FxAirSuck.spriteAnimSet.NewAnimation(0, newAnimTimePerFrame, this.kn);
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		// Starts dead so that LaunchInternal treats the slot as free.
		SetState(STATES_DEAD);
	}
	public static FxAirSuck Launch() {
		return FxAirSuck.LaunchInternal();
	}
	/// <summary>
	/// Takes the first dead or deleted slot and returns null when all 80 are busy. Speed falls in
	/// [speedMin, speedMin + speedAdd). The direction is velLaunchAngle plus or minus half of
	/// launchAngleRange, so angles of 90 and range 60 give 60 to 120 degrees. The spawn point is
	/// jittered by up to half of spawnRangeX and spawnRangeY around startPos.
	/// </summary>
	private static FxAirSuck LaunchInternal() {
		float halfAngleRange = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange * 0.5f);
		float angleRange = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
		float launchAngle = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);
		for(int i = 0; i < FxAirSuck.fxList.Length; i++) {
			if(FxAirSuck.fxList[i].IsDead() || FxAirSuck.fxList[i].Deleted()) {
				Random rand = CalnoLioBase.Rand;
				float newSpeed = FxInfoPack.staticPack.speedMin + FxInfoPack.staticPack.speedAdd * (float)rand.NextDouble();
				float spinSpeed = FxInfoPack.staticPack.spinSpeedMin + FxInfoPack.staticPack.spinSpeedAdd * (float)rand.NextDouble();
				// Coin flip for which way the particle spins.
				if(rand.NextDouble() > 0.5) {
					spinSpeed *= -1f;
				}
				float newAngle = launchAngle + angleRange * (float)rand.NextDouble() - halfAngleRange;
				// The velocity is a unit x vector rotated to newAngle and scaled by newSpeed. The
				// vector is a shared work vector in the pack, so it is consumed right away by the
				// launch call.
				FxInfoPack.staticPack.workLaunchVec.@set(1f, 0f);
				MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, newAngle);
				FxInfoPack.staticPack.workLaunchVec.multiply(newSpeed);
				FxInfoPack.staticPack.workLaunchVec2.@set(FxInfoPack.staticPack.startPos);
				FxInfoPack.staticPack.workLaunchVec2.x += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeX - 0.5f * FxInfoPack.staticPack.spawnRangeX;
				FxInfoPack.staticPack.workLaunchVec2.y += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeY - 0.5f * FxInfoPack.staticPack.spawnRangeY;
				// The sprite starts at angle 0 whatever direction it travels in. An fxType of 1
				// becomes the boolean flag.
				FxAirSuck.fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, Vec2.ZERO, FxInfoPack.staticPack.startScale, 0f, spinSpeed, FxInfoPack.staticPack.newAlpha, 0f, FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == 1, FxInfoPack.staticPack.decelSpeedSpin);
				FxAirSuck.fxList[i].SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen, FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);
				if(FxInfoPack.staticPack.newOwner != null) {
					FxAirSuck.fxList[i].attachValid = true;
					FxAirSuck.fxList[i].attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, FxAirSuck.fxList[i].pos, FxInfoPack.staticPack.attachMatchAngle, FxAirSuck.fxList[i].angle);
				} else {
					FxAirSuck.fxList[i].attachValid = false;
				}
				FxAirSuck.fxList[i].animLocked = FxInfoPack.staticPack.randomizeFrame;
				FxAirSuck.fxList[i].PlayIdle();
				// Offsets each slot's pulse phase by 500 time units, which is 2.5 radians at the
				// 0.005 rate used in Update, so neighboring slots don't pulse together.
				FxAirSuck.fxList[i].fadeTime = (float)i * 500f;
				return FxAirSuck.fxList[i];
			}
		}
		return null;
	}
	public override void Update(FrameTime frameTime) {
		base.Update(frameTime);
		float step = frameTime.GetStep() * this.lm;
		this.fadeTime += step;
		// Alpha peaks at 0.5 when fadeTime is about 314, with a period of about 1257. In the
		// negative half of the wave the sine gives negative alpha values.
		this.Alpha(0.5f * UnityEngine.Mathf.Sin(0.005f * this.fadeTime));
	}
	/// <summary>
	/// Empty override, so this particle does not run the base attachment follow.
	/// </summary>
	public override void AttachUpdate(FrameTime frameTime) {
	}
	/// <summary>
	/// Empty override, so nothing is drawn through Draw.
	/// </summary>
	public override void Draw() {
	}
}
/// <summary>
/// Pooled marker effect, such as an X, a check or a reticule. The pack picks its animation per
/// launch.
/// </summary>
public sealed class FxAirTarget : ChunksObj {
	private int idleAnimIndex;
	public const int ANIMS_X_MARK = 0;
	public const int ANIMS_CHECK_MARK = 1;
	public const int ANIMS_CROSS_RETICULE = 2;
	public const int ANIMS_CROSS_RETICULE_GREEN = 3;
	public const int ANIMS_MAX = 4;
	private static int fxMax = 60;
	public static FxAirTarget[] fxList;
	protected static SpriteAnimationSet spriteAnimSet;
	private bool attachValid;
	private AttachInfo attachInfo = new AttachInfo();
	public FxAirTarget() {
		cellWidth = 32;
		cellHeight = cellWidth;
	}
	public static void LevelDestroyStatic() {
		FxAirTarget.fxList = null;
	}
	public static void LevelResetStatic() {
		if(FxAirTarget.fxList != null) {
			for(int i = 0; i < FxAirTarget.fxList.Length; i++) {
				// Reset marks every slot deleted so that Launch can reuse them.
				FxAirTarget.fxList[i].Deleted(true);
			}
		}
	}
	public override void PlayIdle() {
		PlayAnim(this.idleAnimIndex, this.kn);
	}
	public static void PreLoad() {
		if(FxAirTarget.spriteAnimSet == null) {
			FxAirTarget.spriteAnimSet = new SpriteAnimationSet("data/playeranims.png", 4, 32, 32);
			int frameSize = 32;
			// Four animations from the player sheet. All of them loop, three have 2 frames and the
			// green reticule has 1.
			FxAirTarget.spriteAnimSet.InitAnimData(0, true, frameSize, frameSize, new Point(0, 12), 2);
			FxAirTarget.spriteAnimSet.InitAnimData(1, true, frameSize, frameSize, new Point(12, 14), 2);
			FxAirTarget.spriteAnimSet.InitAnimData(2, true, frameSize, frameSize, new Point(3, 21), 2);
			FxAirTarget.spriteAnimSet.InitAnimData(3, true, frameSize, frameSize, new Point(5, 21), 1);
		}
		if(FxAirTarget.fxList == null) {
			FxAirTarget.fxList = new FxAirTarget[FxAirTarget.fxMax];
			for(int i = 0; i < FxAirTarget.fxList.Length; i++) {
				FxAirTarget.fxList[i] = new FxAirTarget();
				FxAirTarget.fxList[i].LoadContent();
			}
		}
	}
	public override void LoadContent() {
		// 125 per frame, which is 1000 divided by 8.
		float newAnimTimePerFrame = 125f;
		this.currentAnimation = FxAirTarget.spriteAnimSet.NewAnimation(0, newAnimTimePerFrame, this.kn);
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		SetState(STATES_DEAD);
	}
	/// <summary>
	/// Same random speed, spin and angle as the other particles, but no spawn jitter: the particle
	/// starts exactly at startPos. The first free slot is registered with the spark list that
	/// fxType selects.
	/// </summary>
	public static FxAirTarget Launch() {
		float halfAngleRange = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange * 0.5f);
		float angleRange = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
		float launchAngle = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);
		for(int i = 0; i < FxAirTarget.fxList.Length; i++) {
			if(FxAirTarget.fxList[i].IsDead() || FxAirTarget.fxList[i].Deleted()) {
				Random rand = CalnoLioBase.Rand;
				float newSpeed = FxInfoPack.staticPack.speedMin + FxInfoPack.staticPack.speedAdd * (float)rand.NextDouble();
				float spinSpeed = FxInfoPack.staticPack.spinSpeedMin + FxInfoPack.staticPack.spinSpeedAdd * (float)rand.NextDouble();
				if(rand.NextDouble() > 0.5) {
					spinSpeed *= -1f;
				}
				float newAngle = launchAngle + angleRange * (float)rand.NextDouble() - halfAngleRange;
				FxInfoPack.staticPack.workLaunchVec.@set(1f, 0f);
				MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, newAngle);
				FxInfoPack.staticPack.workLaunchVec.multiply(newSpeed);
				bool sparkSlotTaken;
				// fxType 0 goes to the additive list, 3 to floor decals, 4 to wall decals and 6 to
				// over-wall decals. Every other value goes to the background list.
				if(FxInfoPack.staticPack.fxType == 0) {
					sparkSlotTaken = MidGame.fxSparkLists.NewFxSparkAdditive(FxAirTarget.fxList[i]);
				} else if(FxInfoPack.staticPack.fxType == 3) {
					sparkSlotTaken = MidGame.fxSparkLists.NewFxSparkFloorDecal(FxAirTarget.fxList[i]);
				} else if(FxInfoPack.staticPack.fxType == 4) {
					sparkSlotTaken = MidGame.fxSparkLists.NewFxSparkWallDecal(FxAirTarget.fxList[i]);
				} else if(FxInfoPack.staticPack.fxType == 6) {
					sparkSlotTaken = MidGame.fxSparkLists.NewFxSparkOverWallDecal(FxAirTarget.fxList[i]);
				} else {
					sparkSlotTaken = MidGame.fxSparkLists.NewFxSparkBackground(FxAirTarget.fxList[i]);
				}
				if(sparkSlotTaken) {
					FxAirTarget.fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.startPos, FxInfoPack.staticPack.workLaunchVec, Vec2.ZERO, FxInfoPack.staticPack.startScale, 0f, spinSpeed, FxInfoPack.staticPack.newAlpha, 0f, FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == 1, FxInfoPack.staticPack.decelSpeedSpin);
					FxAirTarget.fxList[i].SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen, FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);
					if(FxInfoPack.staticPack.newOwner != null) {
						FxAirTarget.fxList[i].attachValid = true;
						FxAirTarget.fxList[i].attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, FxAirTarget.fxList[i].pos, FxInfoPack.staticPack.attachMatchAngle, FxAirTarget.fxList[i].angle);
					} else {
						FxAirTarget.fxList[i].attachValid = false;
					}
					FxAirTarget.fxList[i].animLocked = FxInfoPack.staticPack.randomizeFrame;
					// The index must be stored before PlayIdle, which reads it.
					FxAirTarget.fxList[i].idleAnimIndex = FxInfoPack.staticPack.newIdleAnimIndex;
					FxAirTarget.fxList[i].PlayIdle();
					return FxAirTarget.fxList[i];
				}
				// If the spark list refuses the slot, this returns null at once instead of trying
				// later slots.
				return null;
			}
		}
		return null;
	}
}
/// <summary>
/// Pooled general particle that can follow the object it is attached to.
/// </summary>
public sealed class FxAttachParticles : FxChunksGeneral {
	private float growSpeedY;
	private float scaleY;
	private static int fxMax = 100;
	public static FxAttachParticles[] fxList;
	public FxAttachParticles() {
		cellWidth = 16;
		cellHeight = cellWidth;
	}
	public static void LevelDestroyStatic() {
		FxAttachParticles.fxList = null;
	}
	/// <summary>
	/// Reset marks every slot deleted.
	/// </summary>
	public static void LevelResetStatic() {
		if(FxAttachParticles.fxList != null) {
			for(int i = 0; i < FxAttachParticles.fxList.Length; i++) {
				FxAttachParticles.fxList[i].Deleted(true);
			}
		}
	}
	/// <summary>
	/// Builds only the pool. Sprite setup comes from LoadContent on each instance.
	/// </summary>
	public static void PreLoad() {
		if(FxAttachParticles.fxList == null) {
			FxAttachParticles.fxList = new FxAttachParticles[FxAttachParticles.fxMax];
			for(int i = 0; i < FxAttachParticles.fxList.Length; i++) {
				FxAttachParticles.fxList[i] = new FxAttachParticles();
				FxAttachParticles.fxList[i].LoadContent();
			}
		}
	}
	/// <summary>
	/// After the base idle update, the position is rebuilt as owner position plus attachOffset, so
	/// the particle moves with its owner every idle frame.
	/// </summary>
	public override void IdleUpdate(FrameTime frameTime) {
		float step = frameTime.GetStep() * this.lm;
		base.IdleUpdate(frameTime);
		if(this.attachInfo.attachObj != null) {
			this.pos.@set(this.attachInfo.attachOffset);
			this.pos.@add(this.attachInfo.attachObj.pos);
		}
	}
}
/// <summary>
/// Pooled particle that accelerates toward the object it is attached to and ends its life once it
/// gets close.
/// </summary>
public sealed class FxAttractParticles : ChunksObj {
	/// <summary>
	/// Not assigned in the shown code, so it is 0. The other animation indices run from 1 to 5.
	/// </summary>
	public static int ANIMS_BALL_IDLE;
	public const int ANIMS_MAX = 6;
	public static FxAttractParticles[] fxList;
	private static int fxMax = 200;
	protected static SpriteAnimationSet spriteAnimSet;
	private bool attachValid;
	/// <summary>
	/// Default only. LaunchInternal replaces it with the particle's launch speed.
	/// </summary>
	private float suckInSpeedMax = 0.55f;
	private float suckInSpeedMaxSquared;
	private AttachInfo attachInfo = new AttachInfo();
	/// <summary>
	/// Default only. LaunchInternal replaces it with accMin plus a random share of accAdd.
	/// </summary>
	private float accMag = 0.01f;
	public static int ANIMS_SPARK_IDLE = 1;
	public static int ANIMS_PINK_POP = 2;
	public static int ANIMS_TIMED_RACE_FX = 3;
	public static int ANIMS_BARF_CHUNKS = 4;
	public static int ANIMS_PUSH_WAVE = 5;
	/// <summary>
	/// Caches the square of the speed limit so that it can be compared with squared lengths.
	/// </summary>
	public FxAttractParticles() {
		this.suckInSpeedMaxSquared = this.suckInSpeedMax * this.suckInSpeedMax;
		cellWidth = 16;
		cellHeight = cellWidth;
	}
	public static void LevelDestroyStatic() {
		FxAttractParticles.fxList = null;
	}
	public static void LevelResetStatic() {
		if(FxAttractParticles.fxList != null) {
			for(int i = 0; i < FxAttractParticles.fxList.Length; i++) {
				FxAttractParticles.fxList[i].Deleted(true);
			}
		}
	}
	public void PlayIdle(int idleAnimIndex) {
		PlayAnim(idleAnimIndex, this.kn);
	}
	public static void PreLoad() {
		if(FxAttractParticles.spriteAnimSet == null) {
			FxAttractParticles.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 6, 16, 16);
			int gridEnd = 128;
			FxAttractParticles.spriteAnimSet.InitAnimData(FxAttractParticles.ANIMS_BALL_IDLE, true, gridEnd, gridEnd, 16, 16, new Point(27, 3), 1);
			FxAttractParticles.spriteAnimSet.InitAnimData(FxAttractParticles.ANIMS_SPARK_IDLE, true, gridEnd, gridEnd, 16, 16, new Point(28, 16), 2);
			FxAttractParticles.spriteAnimSet.InitAnimData(FxAttractParticles.ANIMS_PINK_POP, true, gridEnd, gridEnd, 16, 16, new Point(35, 41), 6);
			FxAttractParticles.spriteAnimSet.InitAnimData(FxAttractParticles.ANIMS_TIMED_RACE_FX, true, gridEnd, gridEnd, 16, 16, new Point(10, 36), 2);
			FxAttractParticles.spriteAnimSet.InitAnimData(FxAttractParticles.ANIMS_BARF_CHUNKS, true, gridEnd, gridEnd, 16, 16, new Point(58, 16), 3);
			FxAttractParticles.spriteAnimSet.InitAnimData(FxAttractParticles.ANIMS_PUSH_WAVE, true, gridEnd, gridEnd, 16, 16, new Point(28, 45), 6);
		}
		if(FxAttractParticles.fxList == null) {
			FxAttractParticles.fxList = new FxAttractParticles[FxAttractParticles.fxMax];
			for(int i = 0; i < FxAttractParticles.fxList.Length; i++) {
				FxAttractParticles.fxList[i] = new FxAttractParticles();
				FxAttractParticles.fxList[i].LoadContent();
			}
		}
	}
	public override void LoadContent() {
		float newAnimTimePerFrame = 83.333336f;
		this.currentAnimation = FxAttractParticles.spriteAnimSet.NewAnimation(0, newAnimTimePerFrame, this.kn);
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		SetState(STATES_DEAD);
	}
	public static FxAttractParticles Launch() {
		return FxAttractParticles.LaunchInternal();
	}
	private static FxAttractParticles LaunchInternal() {
		float halfAngleRange = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange * 0.5f);
		float angleRange = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
		float launchAngle = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);
		// Takes the first dead or deleted slot that the additive spark list accepts. If the list
		// refuses, it moves on to the next slot, and it returns null when no slot is both free and
		// accepted.
		for(int i = 0; i < FxAttractParticles.fxList.Length; i++) {
			if(FxAttractParticles.fxList[i].IsDead() || FxAttractParticles.fxList[i].Deleted()) {
				Random rand = CalnoLioBase.Rand;
				float newSpeed = FxInfoPack.staticPack.speedMin + FxInfoPack.staticPack.speedAdd * (float)rand.NextDouble();
				float spinSpeed = FxInfoPack.staticPack.spinSpeedMin + FxInfoPack.staticPack.spinSpeedAdd * (float)rand.NextDouble();
				if(rand.NextDouble() > 0.5) {
					spinSpeed *= -1f;
				}
				float newAngle = launchAngle + angleRange * (float)rand.NextDouble() - halfAngleRange;
				FxInfoPack.staticPack.workLaunchVec.@set(1f, 0f);
				MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, newAngle);
				FxInfoPack.staticPack.workLaunchVec.multiply(newSpeed);
				if(MidGame.fxSparkLists.NewFxSparkAdditive(FxAttractParticles.fxList[i])) {
					// Position jitter is rolled only after the slot is accepted, so refused slots
					// use no random values for it.
					FxInfoPack.staticPack.workLaunchVec2.@set(FxInfoPack.staticPack.startPos);
					FxInfoPack.staticPack.workLaunchVec2.x += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeX - 0.5f * FxInfoPack.staticPack.spawnRangeX;
					FxInfoPack.staticPack.workLaunchVec2.y += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeY - 0.5f * FxInfoPack.staticPack.spawnRangeY;
					// Passes newAngle as the starting angle, so the sprite faces its direction of
					// launch.
					FxAttractParticles.fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, Vec2.ZERO, FxInfoPack.staticPack.startScale, newAngle, spinSpeed, FxInfoPack.staticPack.newAlpha, 0f, FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == 1, FxInfoPack.staticPack.decelSpeedSpin);
					FxAttractParticles.fxList[i].SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen, FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);
					// Each particle's speed limit is its own launch speed.
					FxAttractParticles.fxList[i].suckInSpeedMax = newSpeed;
					FxAttractParticles.fxList[i].suckInSpeedMaxSquared = FxAttractParticles.fxList[i].suckInSpeedMax * FxAttractParticles.fxList[i].suckInSpeedMax;
					FxAttractParticles.fxList[i].accMag = FxInfoPack.staticPack.accMin + (float)CalnoLioBase.Rand.NextDouble() * FxInfoPack.staticPack.accAdd;
					if(FxInfoPack.staticPack.newOwner != null) {
						FxAttractParticles.fxList[i].attachValid = true;
						FxAttractParticles.fxList[i].attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, FxAttractParticles.fxList[i].pos, FxInfoPack.staticPack.attachMatchAngle, FxAttractParticles.fxList[i].angle);
						PigGameObj.scrapVec1.@set(FxInfoPack.staticPack.newOwner.pos);
						PigGameObj.scrapVec1.subtract(FxAttractParticles.fxList[i].pos);
						if(!PigGameObj.scrapVec1.isZero()) {
							PigGameObj.scrapVec1.normalize();
							PigGameObj.scrapVec1.multiply(newSpeed);
						}
					} else {
						FxAttractParticles.fxList[i].attachValid = false;
					}
					FxAttractParticles.fxList[i].animLocked = FxInfoPack.staticPack.randomizeFrame;
					FxAttractParticles.fxList[i].PlayIdle(FxInfoPack.staticPack.newIdleAnimIndex);
					return FxAttractParticles.fxList[i];
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Runs every attached frame. It points the acceleration at the owner with magnitude accMag.
	/// When no owner is set, acc is left as it was.
	/// </summary>
	public override void AttachUpdate(FrameTime frameTime) {
		// The shared scratch vector is reset, so stale contents from other objects are not read
		// when there is no owner.
		PigGameObj.scrapVec1.@set(0f, 0f);
		if(this.attachInfo.attachObj != null) {
			PigGameObj.scrapVec1.@set(this.attachInfo.attachObj.pos);
			PigGameObj.scrapVec1.subtract(this.pos);
			// A particle sitting exactly on its owner skips the normalize, which would divide by
			// zero. It gets no new acceleration and is not ended by the distance check.
			if(!PigGameObj.scrapVec1.isZero()) {
				float ownerDistSq = PigGameObj.scrapVec1.length2();
				// Within 10 units (squared distance under 100), the state timer jumps to lifeTime.
				// An offset of (6,7) gives 85 and triggers this, while (6,8) gives exactly 100 and
				// does not.
				if(ownerDistSq < 100f) {
					this.currentStateTime = this.lifeTime;
				}
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(this.accMag);
				this.acc.@set(PigGameObj.scrapVec1);
				if(!this.vel.isZero()) {
					float speedSq = this.vel.length2();
				}
			}
		}
	}
}
