/*
 * A 3x3 "mover" block is placed in a level, either from level data or from the editor, and slides
 * a rectangle of level objects from its own position to a linked destination object once the
 * player has enough pearls or balls, or once it is triggered. Launch and FinalLevelPrep set it up:
 * they resolve two linked objects, a far-right corner that bounds the area and a destination.
 * Update then runs a state machine from STATE_INIT through the camera intro and the slide to
 * STATE_OPEN. MarkContainedObjects gathers the area's contents into the static moverList, and
 * PostUpdate shifts them by each frame's position change. The static moverInUse field lets only
 * one group run its sequence at a time. SaveEditorData, LoadLevelData and the InfoBox methods read
 * and write the same seven editor values in the same order.
 */
using System;
using System.IO;

    public sealed class UnlockMoverGroup : UnlockBaseObj {
        private static SpriteSheet spriteSheet = null;
        private static SpriteAnimShared[] spriteAnimShared = null;
        public LevelObj connectLevelObj;

        private int lastLevelNodeIndex;
        private LevelObj lastActiveLevel = null;

        // editor state
        private static string[] editorNames = new string[] {
                                "Unlock Type", "Hidden on Start", "Pearls/Balls Needed", "Far Right Obj", "Destination Obj", "Camera Intro", "World Pearls Needed" //Editor,not translated
                            };

        // animations
        public const int ANIMS_GO_RIGHT = 0;
        public const int ANIMS_GO_LEFT = 1;
        public const int ANIMS_GO_DOWN = 2;
        public const int ANIMS_GO_UP = 3;
        public const int ANIMS_MAX = 4;

        private UnlockDoorThrust thrust1 = null;
        private UnlockDoorThrust thrust2 = null;
        private float thrustAngle = 0;
        /// <summary>
        /// Distance of startJetPos from the spawn point, measured along thrustAngle. Launch
        /// computes it, but nothing shown here reads it.
        /// </summary>
        private static float startJetDist = 1024.0f;

        // states
        public const int STATE_INIT = 100;
        /// <summary>
        /// The opening sequence runs CLOSED, CLOSED_WAIT, CLOSED_CAMERA_START, OPENING,
        /// CAMERA_FOLLOW, PRE_FINISH, FOLLOW_FINISH, CAMERA_WAIT and then OPEN. Update never moves
        /// back to an earlier state. STATE_INIT lasts one frame, after which Update moves to
        /// CLOSED.
        /// </summary>
        public const int STATE_CLOSED = 0;
        public const int STATE_CLOSED_WAIT = 1;
        public const int STATE_CLOSED_CAMERA_START = 2;
        public const int STATE_OPENING = 3;
        public const int STATE_OPENING_CAMERA_FOLLOW = 4;
        public const int STATE_OPENING_CAMERA_FOLLOW_PRE_FINISH = 5;
        public const int STATE_OPENING_CAMERA_FOLLOW_FINISH = 6;
        public const int STATE_OPENING_CAMERA_WAIT = 7;
        public const int STATE_OPEN = 8;

        /// <summary>
        /// Zoom level targeted while the camera follows the slide. oldCameraZoom holds the zoom
        /// captured on entering CLOSED_WAIT, and CAMERA_WAIT restores it.
        /// </summary>
        private float cameraZoom = 0.8f;
        private float oldCameraZoom = 1.0f;
        public float playSpeed = 1.0f / 24.0f;

        /// <summary>
        /// Shared by every group. It holds the objects captured by MarkContainedObjects, and
        /// moverListCurr counts the filled slots. Because moverInUse allows only one running
        /// sequence, a single static list is enough.
        /// </summary>
        public static PigGameObj[] moverList;
        /// <summary>
        /// Set on entering CLOSED_WAIT and cleared on entering OPEN. CheckBeginUnlocking refuses to
        /// start while it is non-null, so two groups never slide at once.
        /// </summary>
        public static PigGameObj moverInUse = null;
        private static int moverListCurr = 0;
        private PigGameObj farRightCheckObj;
        private PigGameObj destinationObj;
        private PigGameObj connectDoorObj;

        /// <summary>
        /// Interval between dust bursts during CAMERA_FOLLOW, in the same units as stepTime.
        /// </summary>
        private DelayTimer moveDustTimer = new DelayTimer(60.0f);
        private static int nextAnimFrame = 0;

        /// <summary>
        /// Size of each of the two preallocated pools, one for the game and one for the editor.
        /// LaunchObj returns null once all 50 in the active pool are in use.
        /// </summary>
        public const int objMax = 50;
        public static UnlockMoverGroup[] objList;
        private static UnlockMoverGroup[] objListGame;
        private static UnlockMoverGroup[] objListEditor;

        private Vec2 cameraFocusPos = new Vec2();
        private Vec2 connectPos = new Vec2();

        /// <summary>
        /// Position before the latest move step. MoveContainedObjects shifts every captured object
        /// by pos minus oldPos.
        /// </summary>
        private Vec2 oldPos = new Vec2();
        private bool requiresLeave = false;

        private DelayTimer startupTimer = new DelayTimer(1000.0f);
        public bool fakeUnlock = false;

        /// <summary>
        /// Durations compared against currentStateTime, which Update advances by stepTime.
        /// closedInitialWaitTime bounds CLOSED_WAIT, cameraStartPauseTime bounds CAMERA_START,
        /// cameraFollowToEndTime is the length of the slide, and cameraEndPauseTime bounds
        /// CAMERA_WAIT.
        /// </summary>
        private float closedInitialWaitTime = 2000.0f;
        private float cameraStartPauseTime = 2000.0f;
        private float cameraFollowToEndTime = 5000.0f;
        private float cameraEndPauseTime = 1000.0f;


        /// <summary>
        /// Editor button indices. They must match the order in which InfoBoxPopulateExtra appends
        /// its seven buttons, and InfoBoxUpdateExtra and InfoBoxEditValueExtra address those
        /// buttons by these values.
        /// </summary>
        public const int EDITOR_UNLOCK_TYPE = 8;
        public const int EDITOR_HIDDEN_ON_START = 9;
        public const int EDITOR_PEARLS_NEEDED = 10;
        public const int EDITOR_FAR_RIGHT_CHECK_OBJ = 11;
        public const int EDITOR_CONNECT_POINT_OBJ = 12;
        public const int EDITOR_CAMERA_INTRO = 13;
        public const int EDITOR_WORLD_PEARLS = 14;


        // variables saved for editor.
        private Vec2 origPos = new Vec2();
        private Vec2 startJetPos = new Vec2();

        private Vec2 cameraStartPos = new Vec2();
        private Vec2 cameraPos = new Vec2();
        private int unlockType = 1;
        private bool hiddenOnStart = true;
        /// <summary>
        /// Level ids resolved in FinalLevelPrep. A value of -1 means no link, and EditorDraw writes
        /// -1 back whenever the linked object cannot be found.
        /// </summary>
        private int farRightObjLink = -1;
        private int destinationObjLink = -1;
        private bool cameraIntro = true;
        /// <summary>
        /// A value of -1 disables the world-pearl check in STATE_CLOSED, because that check only
        /// runs when the value is 0 or more.
        /// </summary>
        private int worldPearlsNeeded = -1;

        /// <summary>
        /// Allocates the instance's animation slots and, on first construction, the static
        /// shared-animation array. The 64-pixel cell size set here is overwritten by LoadContent.
        /// </summary>
        public UnlockMoverGroup() {
            anims = new SpriteAnim[ANIMS_MAX];
            if (spriteAnimShared == null) {
                spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
            }

            cellWidth = 64;
            cellHeight = 64;
            hitWidthHalf = cellWidth / 2;
            hitHeightHalf = cellHeight / 2;
            worldType = 6;
            layerType = LAYER_TYPE.GROUND_NEAR;
        }  //UnlockMoverGroup()

        public override void SetState(int newState) {
            // This switch runs on the state being left, before currentState changes. Leaving
            // FOLLOW snaps pos to connectPos while oldPos keeps the pos from before the last
            // FOLLOW step, so the PRE_FINISH PostUpdate moves the contents by the remaining gap.
            switch (currentState) {
                case STATE_OPENING_CAMERA_FOLLOW_FINISH: {
                        ClearMoverList();
                    } break;
                case STATE_OPENING_CAMERA_FOLLOW: {
                        pos.set(connectPos);
                    } break;
            }

            currentState = newState;
            currentStateTime = 0.0f;

            switch (currentState) {
                // Runs on entry to the new state, once currentState and the state timer have been
                // reset.
                case STATE_CLOSED_WAIT: {
                        moverInUse = this;
                        // Captures the zoom in effect before the intro changes it, so CAMERA_WAIT
                        // can return to it.
                        oldCameraZoom = PigGameBase.camera2D.zoomTarget;
                    } break;
                case STATE_CLOSED_CAMERA_START: {
                        // Jets appear only while the camera shows the closed block. Entering
                        // OPENING removes them again.
                        SpawnThrusts();
                    } break;
                case STATE_OPENING: {
                        // Puts the block back at its spawn point before the slide. The lerp in
                        // CAMERA_FOLLOW then starts from origPos.
                        pos.set(origPos);
                        ClearThrusts();
                    } break;
                case STATE_OPENING_CAMERA_FOLLOW: {
                        float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                        // A fake unlock slides silently. The slide itself still happens, in a
                        // single frame, through PRE_FINISH.
                        if (!fakeUnlockBeforeLevel) {
                            PlaySound(MidGame.SPACE_DOOR_MOVE_ALL1_SOUND, volume);
                        }
                    } break;
                case STATE_OPEN: {
                        // Only the owning group frees the shared slot, so a group that reaches
                        // OPEN cannot release a slot another group holds.
                        if (moverInUse == this) {
                            moverInUse = null;
                        }
                    } break;
            }
        }  //SetState()

        /// <summary>
        /// Loads the sprite sheet and allocates the mover list and both pools on the first call
        /// only. On every call it marks all pool entries deleted, which frees every slot. It leaves
        /// objList pointing at the editor pool until LaunchObj selects a pool.
        /// </summary>
        public static void StaticLoad() {
            if (spriteSheet == null) {
                spriteSheet = new SpriteSheet("data/levelobjs.png");
            }

            if (moverList == null) {
                moverList = new PigGameObj[2000];
            }

            if (objListGame == null) {
                objListGame = new UnlockMoverGroup[objMax];
                for (int i = 0; i < objListGame.Length; i++) {
                    objListGame[i] = new UnlockMoverGroup();
                    objListGame[i].LoadContent();
                }

                objListEditor = new UnlockMoverGroup[objMax];
                for (int i = 0; i < objListEditor.Length; i++) {
                    objListEditor[i] = new UnlockMoverGroup();
                    objListEditor[i].LoadContent();
                }
            }

            objList = objListGame;
            for (int i = 0; i < objList.Length; i++) {
                objList[i].SetDeleted();
            }

            objList = objListEditor;
            for (int i = 0; i < objList.Length; i++) {
                objList[i].SetDeleted();
            }
        }  //StaticLoad()

        /// <summary>
        /// Hands every live captured object back to normal play. It finishes each big move and
        /// restores the time modifier and collision state kept in oldTimeMod and collOnOld. Entries
        /// with classType 72 are cast to UnlockMoverDoor and told to start opening. It then empties
        /// the list.
        /// </summary>
        private void ClearMoverList() {
            for (int i = 0; i < moverList.Length; i++) {
                if (moverList[i] != null &&
                    !moverList[i].Deleted()) {
                    moverList[i].FinishBigMove();
                    moverList[i].TimeMod(moverList[i].oldTimeMod);
                    moverList[i].CollOn(moverList[i].collOnOld);

                    if (moverList[i].classType == 72) {
                        ((UnlockMoverDoor)moverList[i]).StartOpening();
                    }

                    moverList[i] = null;
                }
            }

            // Resets the count even though only live entries were nulled. Deleted entries stay in
            // the array and are overwritten by the next capture.
            moverListCurr = 0;
        }  //ClearMoverList()

        /// <summary>
        /// Besides the base deletion, removes the jets, drops the resolved links, releases all
        /// captured objects and sets the shared moverInUse to null.
        /// </summary>
        public override void SetDeleted() {
            base.SetDeleted();
            ClearThrusts();
            farRightCheckObj = null;
            destinationObj = null;
            ClearMoverList();
            moverInUse = null;
        }  //SetDeleted()

        /// <summary>
        /// Deletes both jet objects and nulls the references, so UpdateThrust, which tests thrust1,
        /// stops touching them.
        /// </summary>
        private void ClearThrusts() {
            if (thrust1 != null) {
                thrust1.SetDeleted();
                thrust1 = null;
            }

            if (thrust2 != null) {
                thrust2.SetDeleted();
                thrust2 = null;
            }
        }  //ClearThrusts()


        /// <summary>
        /// Builds four single-frame animations from 32-pixel cells on the shared sheet, one per
        /// direction. For example, ANIMS_GO_RIGHT starts at pixel (15*32, 16*32) = (480, 512).
        /// </summary>
        public override void LoadContent() {
            int size = 32;
            int animIndex = 0;

            cellWidth = size;
            cellHeight = size;
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true,
                                                 spriteSheet, cellWidth, cellHeight,
                                                 0, new Point(15 * size, 16 * size), 1, animTimePerFrame);
            animIndex = 1;
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true,
                                                 spriteSheet, cellWidth, cellHeight,
                                                 0, new Point(14 * size, 16 * size), 1, animTimePerFrame);
            animIndex = 2;
            cellWidth = size;
            cellHeight = size;
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true,
                                                 spriteSheet, cellWidth, cellHeight,
                                                 0, new Point(11 * size, 17 * size), 1, animTimePerFrame);
            animIndex = 3;
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true,
                                                 spriteSheet, cellWidth, cellHeight,
                                                 0, new Point(11 * size, 18 * size), 1, animTimePerFrame);
            PlayAnim(ANIMS_GO_RIGHT, playSpeed);

            pos.x = 800.0f;
            pos.y = 800.0f;
            scale.set(2.0f);

            origin.set(0.5f);

            // The hit box follows the 32-pixel cell scaled by 2: 32 / 2 = 16, and 16 * 2 = 32
            // half-width and half-height.
            hitWidthHalf = cellWidth / 2;
            hitHeightHalf = cellHeight / 2;
            hitWidthHalf *= scale.x;
            hitHeightHalf *= scale.x;
        }  //LoadContent()

        /// <summary>
        /// Resets a pooled instance for a new placement. It spawns the instance, forgets old jets
        /// and the fake flag, and enters STATE_INIT. It then records the spawn as origPos, which is
        /// both the slide's start and the position OPENING returns to.
        /// </summary>
        public void Launch(Vec2 spawnPos, float newAngle) {
            Spawn();
            thrust1 = null;
            thrust2 = null;
            fakeUnlock = false;
            SetState(STATE_INIT);
            // randomize animation frame
            RandomizeAnimFrame();
            pos.set(spawnPos);
            origPos.set(pos);

            thrustAngle = newAngle;
            // The given angle is kept only as thrustAngle, which sets the jet direction and the
            // arch sprite, while the block itself is drawn unrotated.
            angle = 0;
            PickArchAnim();

            // For an angle of 0 this puts startJetPos 1024 units along +x from pos. Other angles
            // rotate that offset about pos.
            startJetPos.set(startJetDist, 0);
            MathHelp.RotateVector(startJetPos, MathHelp.toRadians(thrustAngle));
            startJetPos.add(pos);

            // The collision rectangle is built around spawnPos with the scaled hit half-sizes set
            // in LoadContent.
            collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtents();
        }  //Launch()

        /// <summary>
        /// Maps thrustAngle in degrees to a facing: [0, 80) is right, then up below 170, left below
        /// 260, and down otherwise. A negative angle fails the first test and falls into
        /// ANIMS_GO_UP, and an angle of 300 falls into ANIMS_GO_DOWN.
        /// </summary>
        private void PickArchAnim() {
            if (thrustAngle >= 0 && thrustAngle < 80) {
                PlayAnim(ANIMS_GO_RIGHT, playSpeed);
            } else if (thrustAngle < 80 + 90) {
                PlayAnim(ANIMS_GO_UP, playSpeed);
            } else if (thrustAngle < 80 + 90 + 90) {
                PlayAnim(ANIMS_GO_LEFT, playSpeed);
            } else {
                PlayAnim(ANIMS_GO_DOWN, playSpeed);
            }
        }  //PickArchAnim()

        /// <summary>
        /// Places two jets at the local offsets (64, -64) and (64, 64), rotated by thrustAngle
        /// about pos. No jets are created while the editor is active.
        /// </summary>
        private void SpawnThrusts() {
            if (!PigGameBase.editorActive) {
                float jetLinearOfs = 64.0f;
                scrapVec1.set(jetLinearOfs, -jetLinearOfs);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
                scrapVec1.add(pos);
                thrust1 = UnlockDoorThrust.LaunchObj(scrapVec1);

                scrapVec1.set(jetLinearOfs, jetLinearOfs);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
                scrapVec1.add(pos);
                thrust2 = UnlockDoorThrust.LaunchObj(scrapVec1);
            }
        }  //SpawnThrusts()

        /// <summary>
        /// Each frame it re-places both jets at the same rotated offsets used by SpawnThrusts and
        /// points them along thrustAngle. Only thrust1 is tested, because SpawnThrusts and
        /// ClearThrusts always set or clear the two together.
        /// </summary>
        private void UpdateThrust(FrameTime frameTime) {

            if (thrust1 != null) {
                float jetLinearOfs = 64.0f;
                scrapVec1.set(jetLinearOfs, -jetLinearOfs);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
                scrapVec1.add(pos);
                thrust1.pos.set(scrapVec1);
                thrust1.angle = thrustAngle;
                thrust1.Update(frameTime);

                scrapVec1.set(jetLinearOfs, jetLinearOfs);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
                scrapVec1.add(pos);
                thrust2.pos.set(scrapVec1);
                thrust2.angle = thrustAngle;
                thrust2.Update(frameTime);
            }
        }  //UpdateThrust()

        /// <summary>
        /// Picks the editor or game pool from the current mode. It takes the first deleted entry
        /// the current level accepts as a decor object, registers that entry for post-update, and
        /// launches it.
        /// </summary>
        public static UnlockMoverGroup LaunchObj(Vec2 spawnPos, float newAngle) {
            if (PigGameBase.editorActive) {
                objList = objListEditor;
            } else {
                objList = objListGame;
            }

            for (int i = 0; i < objList.Length; i++) {
                // The level-acceptance call comes after the Deleted test, so it runs only for free
                // entries. If the level refuses, the search moves on to the next entry.
                if (objList[i].Deleted() &&
                    MidGame.CurrentLevel().GetNewDecorObj(objList[i]) >= 0) {
                    MidGame.CurrentLevel().GetNewPostObj(objList[i]);
                    objList[i].Launch(spawnPos, newAngle);
                    return objList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Always uses the game pool. The instance reads its saved fields first, so that Launch can
        /// take the loaded pos and angle as the spawn point and thrust angle.
        /// </summary>
        public static UnlockMoverGroup LaunchObj(StringReader scanner, bool verbose) {
            objList = objListGame;

            for (int i = 0; i < objList.Length; i++) {
                if (objList[i].Deleted() &&
                    MidGame.CurrentLevel().GetNewDecorObj(objList[i]) >= 0) {
                    MidGame.CurrentLevel().GetNewPostObj(objList[i]);

                    objList[i].LoadLevelData(scanner, verbose);
                    objList[i].Launch(objList[i].pos, objList[i].angle);
                    return objList[i];
                }
            }

            return null;
        }


        /// <summary>
        /// Stores the new animation's shared data back into the static array, so instances built
        /// later pass it to their own animations.
        /// </summary>
        private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
            anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping,
                                                 spriteSheet, cellWidth, cellHeight,
                                                 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
            spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
        }

        public override bool PlayerBumped(Player bumpPlayer) {
            return true;
        }

        /// <summary>
        /// A trigger can start the unlock without the pearl or ball count. It still needs both
        /// links resolved and the same conditions as any other start.
        /// </summary>
        public override void TriggerActivate() {
            if (!triggered && destinationObj != null && farRightCheckObj != null) {
                CheckBeginUnlocking();
            }
            base.TriggerActivate();
        }

        /// <summary>
        /// Needs the link to destinationObj resolved. The STATE_CLOSED caller checks both links,
        /// and so does TriggerActivate.
        /// </summary>
        private void CheckBeginUnlocking() {
            // Starts only from CLOSED, while no other group owns moverInUse and the player can
            // enter a camera wait. Otherwise the call does nothing, and STATE_CLOSED simply
            // retries on the next frame.
            if (currentState == STATE_CLOSED &&
                moverInUse == null &&
                MidGame.CurrentPlayer().CanDoCameraWait()) {
                connectPos.set(destinationObj.pos);
                SetState(STATE_CLOSED_WAIT);
                // The destination is copied into connectPos before capturing. The capture must run
                // after the state change, because MarkContainedObjects sets oldPos, which later
                // move steps rely on.
                MarkContainedObjects();
            }
        }
        /// <summary>
        /// Visits a 3x3 grid of points spaced 64 apart and centred on pos. It triggers neighbouring
        /// unlock tubes unless deleteBlocksOnly is set, and deletes any wall object that the
        /// level's line test finds at each point.
        /// </summary>
        private void StartOpening(bool deleteBlocksOnly) {
            float jetLinearOfs = 64.0f;
            int sideCount = 3;
            scrapVec1.set(pos);
            // The integer division gives (3 - 1) / 2 = 1, so the grid starts 64 units left of and
            // above pos. For pos (200, 200) it covers x and y values of 136, 200 and 264.
            scrapVec1.subtract((sideCount - 1) / 2 * jetLinearOfs, (sideCount - 1) / 2 * jetLinearOfs);
            float startX = (float)scrapVec1.x;

            fakeUnlock = fakeUnlockBeforeLevel;

            for (int j = 0; j < sideCount; j++) {
                scrapVec1.x = startX;
                for (int i = 0; i < sideCount; i++) {
                    if (!deleteBlocksOnly) {
                        WallUnlockTube.TriggerNeighborHere(scrapVec1, scrapVec1, 0, fakeUnlock);
                        FloorTilesUnlockTube.TriggerNeighborHere(scrapVec1, scrapVec1, 0, fakeUnlock);
                    }

                    PigGameObj obj = MidGame.CurrentLevel().LineHitWallObjs4(scrapVec1, scrapVec1, 1, 68, -1, -1);
                    if (obj != null && !obj.Deleted()) {
                        obj.SetDeleted();

                        FxInfoPack.staticPack.Clear();
                        FxInfoPack.staticPack.startPos.set(obj.pos);
                        FxInfoPack.staticPack.newIdleAnimIndex = 0;
                        FxInfoPack.staticPack.newLoopingAnim = false;
                        FxInfoPack.staticPack.startScale = 3.0f;
                        FxInfoPack.staticPack.endScale = 3.0f;

                        FlashObj.LaunchGroupSpread(1);
                    }

                    scrapVec1.add(jetLinearOfs, 0);
                }
                scrapVec1.add(0, jetLinearOfs);
            }
        }  //StartOpening()

        private void SetAsContactDoor() {
            SetState(STATE_CLOSED_WAIT);
        }

        /// <summary>
        /// Shakes the camera and fires four large grey dust chunks at half alpha within 32 units of
        /// newPos. It fills the shared FxInfoPack first, because the launch call reads from it.
        /// </summary>
        private void SpawnDust(Vec2 newPos) {
            PigGameBase.camera2D.CameraShake(300, 4.0f);

            FxInfoPack.staticPack.Clear();

            FxInfoPack.staticPack.startPos.set(newPos);
            FxInfoPack.staticPack.spawnRangeX = 32;
            FxInfoPack.staticPack.spawnRangeY = 32;
            FxInfoPack.staticPack.speedAdd = 0.02f;
            FxInfoPack.staticPack.speedMin = 0.02f;
            FxInfoPack.staticPack.launchAngleRange = 360;
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
            FxInfoPack.staticPack.spinSpeedMin = 0.01f;
            FxInfoPack.staticPack.newAlpha = 0.5f;
            float color = 0.8f;
            FxInfoPack.staticPack.newRed = color;
            FxInfoPack.staticPack.newGreen = color;
            FxInfoPack.staticPack.newBlue = color;

            FxInfoPack.staticPack.startScale = 2.0f;
            FxInfoPack.staticPack.endScale = 2.0f;
            FxInfoPack.staticPack.lifetime = 1500.0f;
            FxChunksGeneralBig.LaunchGroupSpread(4);

        }  //SpawnDust()

        /// <summary>
        /// Converts the saved level ids into object references once the level has loaded. Either
        /// link can end up null, and STATE_CLOSED does nothing until both are set.
        /// </summary>
        public override void FinalLevelPrep() {
            base.FinalLevelPrep();
            farRightCheckObj = MidGame.CurrentLevel().FindObjByIdLevel(farRightObjLink);
            destinationObj = MidGame.CurrentLevel().FindObjByIdLevel(destinationObjLink);
        }  //FinalLevelPrep()

        public override void Update(FrameTime frameTime) {
            base.Update(frameTime);

            // Time is scaled by the player step and by lm. Timers and state durations advance only
            // while level gameplay is running.
            float stepTime = frameTime.GetStepPlayer() * lm;
            if (MidGame.staticMidGame.LevelGameplayRunning()) {
                currentStateTime += stepTime;

                startupTimer.update(stepTime);
                if (startupTimer.isReady()) {
                    startupTimer.reset();
                }
                UpdateThrust(frameTime);

                switch (currentState) {
                    case STATE_INIT: {
                            SetState(STATE_CLOSED);
                        } break;
                    case STATE_CLOSED: {
                            // On the map, two independent checks can start the unlock: the pearls
                            // collected in this map level, and the pearls collected in the whole
                            // world. A negative threshold skips that check.
                            if (destinationObj != null && farRightCheckObj != null) {
                                if (MidGame.MapActive()) {
                                    if (pearlsBallsNeeded >= 0 &&
                                        MidGame.playerProgress.PearlCountMapLevel(currentLevel.levelFileName) >= pearlsBallsNeeded) {
                                        CheckBeginUnlocking();
                                    }
                                    if (worldPearlsNeeded >= 0 &&
                                       MidGame.playerProgress.PearlCountWorld() >= worldPearlsNeeded) {
                                        CheckBeginUnlocking();
                                    }
                                } else {
                                    // Outside the map, the player's balls plus checkpoints are
                                    // compared with the same pearlsBallsNeeded threshold.
                                    if (MidGame.CurrentPlayer().BallCountPlusCheckpoints() >= pearlsBallsNeeded) {
                                        CheckBeginUnlocking();
                                    }
                                }
                            }
                        } break;
                    case STATE_CLOSED_WAIT: {
                            // Without a camera intro, or for a fake unlock, it skips the wait and
                            // clears cameraIntro for the rest of the sequence. Later states then
                            // take their no-camera branches.
                            if (!cameraIntro ||
                                fakeUnlockBeforeLevel) {
                                cameraIntro = false;
                                SetState(STATE_CLOSED_CAMERA_START);
                            } else if (currentStateTime > closedInitialWaitTime ||
                                       !MidGame.menuLevelActive) {
                                // With an intro, it waits out closedInitialWaitTime only while the
                                // menu level is active; otherwise it moves on at the next update.
                                // At that point it puts the player into a camera wait and aims the
                                // camera at the spawn point.
                                SetState(STATE_CLOSED_CAMERA_START);
                                MidGame.CurrentPlayer().StartCameraWait();

                                cameraStartPos.set(PigGameBase.camera2D.oldFollowPos);
                                cameraPos.set(origPos);
                            }
                        } break;
                    case STATE_CLOSED_CAMERA_START: {
                            MidGame.mouseDrawCursorReset = false;
                            if (!cameraIntro ||
                                fakeUnlockBeforeLevel) {
                                SetState(STATE_OPENING);
                            } else {
                                // Holds the camera on the block, clamped to the level extents, for
                                // cameraStartPauseTime.
                                PigGameBase.camera2D.FollowPos(pos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);

                                if (currentStateTime > cameraStartPauseTime) {
                                    SetState(STATE_OPENING);
                                }
                            }
                        } break;
                    case STATE_OPENING: {
                            MidGame.mouseDrawCursorReset = false;
                            if (!cameraIntro ||
                                fakeUnlockBeforeLevel) {
                                SetState(STATE_OPENING_CAMERA_FOLLOW);
                            } else {
                                PigGameBase.camera2D.FollowPos(pos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
                                cameraStartPos.set(origPos);
                                SetState(STATE_OPENING_CAMERA_FOLLOW);
                            }
                        } break;
                    case STATE_OPENING_CAMERA_FOLLOW: {
                            MidGame.mouseDrawCursorReset = false;
                            // Every 60 units of stepTime, it raises dust under one captured object
                            // chosen at random from the first moverListCurr entries.
                            moveDustTimer.update(stepTime);
                            if (moveDustTimer.isReady()) {
                                moveDustTimer.reset();

                                int moverIndex = CalnoLioBase.Rand.Next(moverListCurr);
                                if (moverList[moverIndex] != null) {
                                    SpawnDust(moverList[moverIndex].pos);
                                }
                            }

                            // A fake unlock leaves FOLLOW on its first frame. The snap to
                            // connectPos in SetState, together with the oldPos of origPos set in
                            // MarkContainedObjects, makes PostUpdate move everything the full
                            // distance in one step.
                            if (fakeUnlockBeforeLevel) {
                                SetState(STATE_OPENING_CAMERA_FOLLOW_PRE_FINISH);
                            } else if (!cameraIntro) {
                                // moveDest is the fraction of the slide done. For example, 2500 /
                                // 5000 = 0.5 places pos halfway between origPos and connectPos.
                                float moveDest = currentStateTime / cameraFollowToEndTime;
                                oldPos.set(pos);
                                pos.x = MathHelp.Lerp(origPos.x, connectPos.x, moveDest); //Lerp does not create garbage.
                                pos.y = MathHelp.Lerp(origPos.y, connectPos.y, moveDest); //Lerp does not create garbage.

                                if (currentStateTime > cameraFollowToEndTime) {
                                    SetState(STATE_OPENING_CAMERA_FOLLOW_PRE_FINISH);
                                }
                            } else {
                                float moveDest = currentStateTime / cameraFollowToEndTime;
                                // Computes ((pos + far) / 2 + pos) / 2, which equals 0.75 * pos +
                                // 0.25 * far. With pos.x = 0 and far.x = 400 the camera aims at x
                                // = 100, leaning toward the block's own corner.
                                cameraFocusPos.set(pos);
                                cameraFocusPos.add(farRightCheckObj.pos);
                                cameraFocusPos.multiply(0.5f);
                                cameraFocusPos.add(pos);
                                cameraFocusPos.multiply(0.5f);
                                cameraPos.set(cameraFocusPos);

                                oldPos.set(pos);
                                pos.x = MathHelp.Lerp(origPos.x, connectPos.x, moveDest); //Lerp does not create garbage.
                                pos.y = MathHelp.Lerp(origPos.y, connectPos.y, moveDest); //Lerp does not create garbage.

                                PigGameBase.camera2D.ZoomTarget(cameraZoom);
                                PigGameBase.camera2D.FollowPos(cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
                                if (currentStateTime > cameraFollowToEndTime) {
                                    SetState(STATE_OPENING_CAMERA_FOLLOW_PRE_FINISH);
                                }
                            }
                        } break;
                    // A one-frame state in which PostUpdate applies the final gap to connectPos
                    // before FOLLOW_FINISH clears the mover list.
                    case STATE_OPENING_CAMERA_FOLLOW_PRE_FINISH: {
                            SetState(STATE_OPENING_CAMERA_FOLLOW_FINISH);
                        } break;
                    // Leaving this state runs ClearMoverList, which hands the objects back and
                    // starts any captured doors opening.
                    case STATE_OPENING_CAMERA_FOLLOW_FINISH: {
                            SetState(STATE_OPENING_CAMERA_WAIT);
                        } break;
                    case STATE_OPENING_CAMERA_WAIT: {
                            MidGame.mouseDrawCursorReset = false;
                            // Restores the pre-intro zoom, keeps the camera on the block, and ends
                            // the player's camera wait after cameraEndPauseTime. Without an intro
                            // it goes straight to OPEN.
                            if (cameraIntro || fakeUnlockBeforeLevel) {
                                PigGameBase.camera2D.ZoomTarget(oldCameraZoom);
                                PigGameBase.camera2D.FollowPos(pos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
                                if (currentStateTime > cameraEndPauseTime) {
                                    MidGame.CurrentPlayer().EndCameraWait();
                                    SetState(STATE_OPEN);
                                }
                            } else {
                                SetState(STATE_OPEN);
                            }
                        } break;
                }
            }
        }  //Update()

        /// <summary>
        /// Empties the shared list and then collects objects of class 71 on a 64-unit grid from pos
        /// to the far-right corner, with up to 100 steps on each axis. It also collects shadows in
        /// one column just right of the corner and one row just below it. Every collected object
        /// has its collision and time modifier switched off.
        /// </summary>
        private void MarkContainedObjects() {
            for (int i = 0; i < moverList.Length; i++) {
                if (moverList[i] != null) {
                    moverList[i] = null;
                }
            }
            moverListCurr = 0;

            LevelObj levelObj = MidGame.CurrentLevel();
            float objMoveDist = 64.0f;
            scrapVec1.set(pos);
            // Example: pos (0, 0) and far corner (128, 64) give rows at y = 0 and 64, each sampled
            // at x = 0, 64 and 128, so six cells in all.
            for (int nexty = 0; scrapVec1.y <= farRightCheckObj.pos.y && nexty < 100; nexty++) {
                scrapVec1.x = pos.x;
                for (int nextx = 0; scrapVec1.x <= farRightCheckObj.pos.x && nextx < 100; nextx++) {
                    moverListCurr = levelObj.AddObjToListByPos(scrapVec1, moverList, moverListCurr, 71);
                    scrapVec1.x += objMoveDist;
                }
                scrapVec1.y += objMoveDist;
            }

            scrapVec1.set(pos);
            // For the same example, the shadow column sits at x = 192 and is sampled at y = 0, 64
            // and 128.
            for (int nexty = 0; scrapVec1.y <= farRightCheckObj.pos.y + objMoveDist && nexty < 100; nexty++) {
                scrapVec1.x = farRightCheckObj.pos.x + objMoveDist;
                moverListCurr = levelObj.AddShadowToListByPos(scrapVec1, moverList, moverListCurr);
                scrapVec1.y += objMoveDist;
            }

            scrapVec1.set(pos);
            // The shadow row sits at y = 128 and is sampled at x = 0, 64, 128 and 192.
            for (int nextx = 0; scrapVec1.x <= farRightCheckObj.pos.x + objMoveDist && nextx < 100; nextx++) {
                scrapVec1.y = farRightCheckObj.pos.y + objMoveDist;
                if (levelObj.drawFloorUnderWalls) {
                    scrapVec1.y = farRightCheckObj.pos.y + objMoveDist;
                }
                moverListCurr = levelObj.AddShadowToListByPos(scrapVec1, moverList, moverListCurr);
                scrapVec1.x += objMoveDist;
            }

            // Sets the baseline for the first move step to the spawn point, where OPENING will put
            // pos back.
            oldPos.set(origPos);
            for (int i = 0; i < moverListCurr; i++) {
                if (moverList[i] != null) {
                    moverList[i].CollOn(false);
                    moverList[i].TimeMod(0);
                }
            }
        }  //MarkContainedObjects()

        /// <summary>
        /// Applies the same displacement to every captured object through PosCollAdjust. For
        /// example, if pos moves from (100, 50) to (103, 50), each object shifts by (3, 0).
        /// </summary>
        private void MoveContainedObjects() {
            float xMove = pos.x - oldPos.x;
            float yMove = pos.y - oldPos.y;
            for (int i = 0; i < moverListCurr; i++) {
                if (moverList[i] != null) {
                    moverList[i].PosCollAdjust(moverList[i].pos.x + xMove, moverList[i].pos.y + yMove);
                }
            }
        }  //MoveContainedObjects()

        /// <summary>
        /// Callers can poll this to see whether the full sequence, including the camera wait, has
        /// finished.
        /// </summary>
        public override bool FinishedUnlock() {
            return (currentState == STATE_OPEN);
        }  //FinishedUnlock()

        /// <summary>
        /// Runs after every object's Update, so the move applied here uses this frame's final pos
        /// and oldPos. Nothing moves in a frame where the two are equal.
        /// </summary>
        public override void PostUpdate(FrameTime frameTime) {
            if (MidGame.staticMidGame.LevelGameplayRunning()) {
                switch (currentState) {
                    case STATE_OPENING_CAMERA_FOLLOW_PRE_FINISH:
                    case STATE_OPENING_CAMERA_FOLLOW: {
                            if (oldPos.x != pos.x ||
                                oldPos.y != pos.y) {
                                MoveContainedObjects();
                            }
                        } break;
                }
            }
        }  //PostUpdate()

        /// <summary>
        /// The block's sprite is drawn only in the editor. Debug rectangles outline the area to be
        /// moved and, once a destination is linked, a rectangle of the same extent at the
        /// destination.
        /// </summary>
        public override void Draw() {
            if (PigGameBase.editorActive) {
                if (currentAnim != null) {
                    currentAnim.Update(MidGame.staticMidGame.frameTime);
                }
                currentAnim.ClampFrameNum();
                DrawSpriteAnimCameraShadow(currentAnim, 0, shadowOfs);
                DrawSpriteAnimCamera(currentAnim, 0);
            }

            if (farRightCheckObj != null) {
                scrapDrawVec1.set(farRightCheckObj.pos);
                scrapDrawVec1.subtract(pos);
                PigGameBase.debugDraw.DrawRect(pos, farRightCheckObj.pos, 0, 1, 0);
                if (destinationObj != null) {
                    PigGameBase.debugDraw.DrawRect2(destinationObj.pos, scrapDrawVec1, 1, 1, 0);
                }
            }
        }  //Draw()

        /// <summary>
        /// In the editor, angle holds the thrust direction. It is moved into thrustAngle and zeroed
        /// so the sprite draws unrotated with the matching arch animation, and then put back.
        /// </summary>
        public override void EditorDraw() {
            thrustAngle = angle;
            angle = 0;
            PickArchAnim();
            Draw();
            angle = thrustAngle;

            // Skips resolving and drawing the links while this object is the one being placed.
            if (MidGame.objToPlace == null || this != MidGame.objToPlace.gameplayRefObj) {
                farRightCheckObj = ManageDrawObjLink(farRightCheckObj, farRightObjLink, pos);
                if (farRightCheckObj == null) {
                    farRightObjLink = -1;
                }
                destinationObj = ManageDrawObjLink(destinationObj, destinationObjLink, pos);
                if (destinationObj == null) {
                    destinationObjLink = -1;
                }

                if (farRightCheckObj != null) {
                    scrapDrawVec1.set(farRightCheckObj.pos);
                    scrapDrawVec1.subtract(pos);
                    PigGameBase.debugDraw.DrawRect(pos, farRightCheckObj.pos, 0, 1, 0);
                    if (destinationObj != null) {
                        PigGameBase.debugDraw.DrawRect2(destinationObj.pos, scrapDrawVec1, 1, 1, 0);
                    }
                }
            }

            MidGame.fontDrawerEditor.SetColor(1, 1, 1, 1);

            scrapDrawVec1.set(pos);
            scrapDrawVec2.set(scale);
            scrapDrawVec2.multiply(0.5f);

            MidGame.fontDrawerEditor.Clear();
            // Labels the block with its pearl or ball threshold, drawn at half the object's scale
            // at its position.
            MidGame.fontDrawerEditor.AppendFormatLocal("Area Pearls/Balls: {0}", pearlsBallsNeeded);
            MidGame.fontDrawerEditor.Scale(scrapDrawVec2);
            MidGame.fontDrawerEditor.drawString(scrapDrawVec1.x, scrapDrawVec1.y, 1, 1, 1, 2, 5);
        }  //EditorDraw()

        /// <summary>
        /// Appends the seven fields after the base data, each preceded by its editorNames label
        /// when verbose is set. LoadLevelData must read them back in exactly this order.
        /// </summary>
        public override string SaveEditorData(string saveStr, bool verbose) {
            int count = 0;

            saveStr = base.SaveEditorData(saveStr, verbose);

            // UnlockType
            saveStr = SaveVerbose(saveStr, editorNames[count], verbose);
            saveStr = EditObj.saveValue(saveStr, unlockType);
            count++;

            // HiddenOnStart
            saveStr = SaveVerbose(saveStr, editorNames[count], verbose);
            saveStr = EditObj.saveValue(saveStr, hiddenOnStart);
            count++;

            // PearlsNeeded
            saveStr = SaveVerbose(saveStr, editorNames[count], verbose);
            saveStr = EditObj.saveValue(saveStr, pearlsBallsNeeded);
            count++;

            // FarRightObj
            saveStr = SaveVerbose(saveStr, editorNames[count], verbose);
            saveStr = EditObj.saveValue(saveStr, farRightObjLink);
            count++;

            // DestinationObj
            saveStr = SaveVerbose(saveStr, editorNames[count], verbose);
            saveStr = EditObj.saveValue(saveStr, destinationObjLink);
            count++;

            // CameraIntro
            saveStr = SaveVerbose(saveStr, editorNames[count], verbose);
            saveStr = EditObj.saveValue(saveStr, cameraIntro);
            count++;

            // WorldPearlsNeeded
            saveStr = SaveVerbose(saveStr, editorNames[count], verbose);
            saveStr = EditObj.saveValue(saveStr, worldPearlsNeeded);
            count++;

            return saveStr;
        }  //SaveEditorData()

        /// <summary>
        /// Reads the fields in the order SaveEditorData writes them. A mismatch would shift every
        /// later value.
        /// </summary>
        public override void LoadLevelData(StringReader scanner, bool verbose) {
            base.LoadLevelData(scanner, verbose);
            // UnlockType
            LoadVerbose(scanner, verbose);
            unlockType = LoadInt(scanner);
            // HiddenOnStart
            LoadVerbose(scanner, verbose);
            hiddenOnStart = LoadBoolean(scanner);

            // PearlsNeeded
            LoadVerbose(scanner, verbose);
            pearlsBallsNeeded = LoadInt(scanner);

            // FarRightObj
            LoadVerbose(scanner, verbose);
            farRightObjLink = LoadInt(scanner);

            // DestinationObj
            LoadVerbose(scanner, verbose);
            destinationObjLink = LoadInt(scanner);

            // CameraIntro
            LoadVerbose(scanner, verbose);
            cameraIntro = LoadBoolean(scanner);

            // WorldPearlsNeeded
            LoadVerbose(scanner, verbose);
            worldPearlsNeeded = LoadInt(scanner);

            // In files with a format number below 42, a stored world pearl count of 0 is turned
            // into -1. That disables the world-pearl check instead of letting it pass at once.
            if (EditorLevelObj.fileVersionNum_ActiveLoad < 42 &&
               worldPearlsNeeded == 0) {
                worldPearlsNeeded = -1;
            }
        }  //LoadLevelData()

        /// <summary>
        /// Appends seven buttons starting at infoIndex and advances infoIndex past them, in the
        /// same order as editorNames and the EDITOR_ constants.
        /// </summary>
        public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu) {
            int count = 0;
            infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[count], infoIndex);
            count++;
            infoIndex++;

            infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[count], infoIndex);
            count++;
            infoIndex++;

            infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[count], infoIndex);
            count++;
            infoIndex++;

            infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[count], infoIndex, this);
            count++;
            infoIndex++;

            infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[count], infoIndex, this);
            count++;
            infoIndex++;

            infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[count], infoIndex);
            count++;
            infoIndex++;

            infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[count], infoIndex, this);
            count++;
            infoIndex++;

            return infoButtons;
        }  //InfoBoxPopulateExtra()

        /// <summary>
        /// Refreshes each button from the current field values, using the fixed EDITOR_ indices.
        /// </summary>
        public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons) {
            UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_UNLOCK_TYPE], unlockType);
            UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_HIDDEN_ON_START], hiddenOnStart);
            UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_PEARLS_NEEDED], pearlsBallsNeeded);
            UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_FAR_RIGHT_CHECK_OBJ], farRightObjLink);
            UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_CONNECT_POINT_OBJ], destinationObjLink);
            UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_CAMERA_INTRO], cameraIntro);
            UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_WORLD_PEARLS], worldPearlsNeeded);
        }

        /// <summary>
        /// Writes a single edited value back into its field. Link ids are resolved again by
        /// EditorDraw and FinalLevelPrep.
        /// </summary>
        public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton,
                                                   PigGameObj gameplayRefObj) {
            switch (functionNumber) {
                case EDITOR_UNLOCK_TYPE: {
                        unlockType = inputButton.GetInt();
                    } break;
                case EDITOR_HIDDEN_ON_START: {
                        hiddenOnStart = inputButton.GetBoolean();
                    } break;
                case EDITOR_PEARLS_NEEDED: {
                        pearlsBallsNeeded = inputButton.GetInt();
                    } break;
                case EDITOR_FAR_RIGHT_CHECK_OBJ: {
                        farRightObjLink = inputButton.GetInt();
                    } break;
                case EDITOR_CONNECT_POINT_OBJ: {
                        destinationObjLink = inputButton.GetInt();
                    } break;
                case EDITOR_CAMERA_INTRO: {
                        cameraIntro = inputButton.GetBoolean();
                    } break;
                case EDITOR_WORLD_PEARLS: {
                        worldPearlsNeeded = inputButton.GetInt();
                    } break;
            }
        }  //InfoBoxEditValueExtra()

        /// <summary>
        /// Copies only the editable settings. The resolved links and the runtime state are left for
        /// FinalLevelPrep and Launch to rebuild.
        /// </summary>
        public override void Copy(PigGameObj src) {
            base.Copy(src);
            UnlockMoverGroup srcObj = (UnlockMoverGroup)src;
            unlockType = srcObj.unlockType;
            hiddenOnStart = srcObj.hiddenOnStart;
            pearlsBallsNeeded = srcObj.pearlsBallsNeeded;
            farRightObjLink = srcObj.farRightObjLink;
            destinationObjLink = srcObj.destinationObjLink;
            cameraIntro = srcObj.cameraIntro;
            worldPearlsNeeded = srcObj.worldPearlsNeeded;
        }
    }
