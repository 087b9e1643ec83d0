/*
 * Runs a pooled, multi-part boss that throws LederhosenBeerBall mugs. After Launch, its first
 * gameplay Update builds eight LederhosenBossPart pieces, then Update steps through timed states
 * and SetState enters each one. The usual loop is idle, wind-up, a throw toward its target (a
 * visible unbroken tap or the closest player), and a wait. It reacts when RecapturedBeer or
 * PlayerWasHit is called back. A full mug leads to drinking and a drunk hiccup phase; an empty one
 * leads to anger and a short throw at the player. SetState has separate leave and enter steps that
 * restart part animations, facing and sounds, so state changes should go through it, and
 * StaticLoad must run before any LaunchObj call.
 */
using System.IO;
using Rewired;
using UnityEngine;

/// <summary>
/// The body sprite is a single frame. Hat, antenna, arms, face, legs and both mugs are separate
/// part objects held in partList and the named fields, and all of them are null until the first
/// gameplay update after Launch.
/// </summary>
public sealed class LederhosenBoss : PillBugBase
{
    /// <summary>
    /// Sets fixed sizes. The 80-unit half width also serves as the half height, so the collision
    /// box is 160 by 160 and hitWidthSquared is 6400. Each new instance also replaces the static
    /// spriteAnimShared array with a fresh one of ANIMS_MAX entries.
    /// </summary>
    public LederhosenBoss()
    {
        base.classType = 108;
        this.anims = new SpriteAnim[LederhosenBoss.ANIMS_MAX];
        LederhosenBoss.spriteAnimShared = new SpriteAnimShared[LederhosenBoss.ANIMS_MAX];
        base.cellWidth = 64;
        base.cellHeight = 96;
        base.hitWidthHalf = 80f;
        this.hitHeightHalf = this.hitWidthHalf;
        base.worldType = 5;
        this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
        // These two distances are passed to GetVolumeFromCamera for every sound the boss plays.
        base.soundMaxDist = 1500f;
        base.soundFullVolume = 700f;
        base.suctionBallMag = 0f;
        base.flySpeed = 0.4f;
    }

    /// <summary>
    /// The first switch undoes effects of the state being left, and the second sets up the state
    /// current after base.SetState. Each entry case resets the part animations, mug pose and facing
    /// it needs, so a state looks the same whichever state it came from.
    /// </summary>
    public override void SetState(int newState)
    {
        switch (this.currentState)
        {
            // Leaving the drunk state stops the looped hiccup sound that UpdateHiccupSound
            // started. A loopSoundId of zero means no loop is playing.
            case STATE_DRUNK:
                if (!(this.loopSoundId == 0L))
                {
                    this.StopSound(this.loopSoundId);
                    this.loopSoundId = 0L;
                }
                break;
            // Leaving the angry state drops the angry face and its vibration and re-faces the boss
            // before the new state's setup runs.
            case STATE_ANGRY:
                this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_REGULAR);
                this.facePart.pulseState = LederhosenBossPart.PULSE_STATE_OFF;
                this.UpdateFacingDir();
                break;
        }
        base.SetState(newState);
        switch (this.currentState)
        {
            // Neither state needs setup. Update sends a hit boss straight back to idle on its next
            // gameplay frame.
            case STATE_PLAYER_HIT:
                break;
            case STATE_START_UP:
                break;
            case STATE_PRE_ATTACK:
                // Re-picks the target at wind-up time, so the UpdateFacingDir run on entering
                // ATTACK uses current tap visibility.
                this.UpdateTapTarget();
                break;
            case STATE_IDLE:
                // Resting pose: closed mug held at the regular offset, upright, no foam, regular
                // face and standing legs. UpdateFacingDir runs before UpdateTapTarget here, so the
                // refreshed target takes effect at idle's next Update.
                this.frontArmsPart.PlayAnim(LederhosenBossPart.ANIMS_FRONT_ARMS);
                this.frontBeerPart.PlayAnim(LederhosenBossPart.ANIMS_BEER_CLOSED);
                this.frontBeerPart.facingDirX = -1;
                this.frontBeerPart.targetOfs.set(this.frontBeerOffsetRegular);
                this.frontBeerPart.angle = 0f;
                this.frontBeerPart.showFoam = false;
                this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_REGULAR);
                this.facePart.pulseState = LederhosenBossPart.PULSE_STATE_OFF;
                this.backArmsPart.PlayAnim(LederhosenBossPart.ANIMS_BACK_ARMS_THROW);
                this.legsPart.PlayAnim(LederhosenBossPart.ANIMS_STANDING_LEGS);
                this.UpdateFacingDir();
                this.UpdateTapTarget();
                break;
            case STATE_ANGRY:
                // Uses the same arms and closed mug as idle but with running legs and the angry
                // face with vibration. Update spawns smoke for as long as this state lasts.
                this.frontArmsPart.PlayAnim(LederhosenBossPart.ANIMS_FRONT_ARMS);
                this.frontBeerPart.PlayAnim(LederhosenBossPart.ANIMS_BEER_CLOSED);
                this.frontBeerPart.facingDirX = -1;
                this.frontBeerPart.targetOfs.set(this.frontBeerOffsetRegular);
                this.frontBeerPart.angle = 0f;
                var volumeGameEdit = base.GetVolumeFromCamera(base.soundMaxDist, base.soundFullVolume);
                PigGameObj.PlaySoundRand(MidGame.BIG_BUG_ANGRY1_SOUND, 2, volumeGameEdit);
                this.ShowAngryFace();
                this.backArmsPart.PlayAnim(LederhosenBossPart.ANIMS_BACK_ARMS_THROW);
                this.legsPart.PlayAnim(LederhosenBossPart.ANIMS_RUNNING_LEGS);
                this.UpdateFacingDir();
                break;
            case STATE_LAUGH:
                // Reached through PlayerWasHit. Shows the laughing face with vibration and plays a
                // laugh sound; Update returns to idle after 1500.
                var volumeHICCUP = base.GetVolumeFromCamera(base.soundMaxDist, base.soundFullVolume);
                facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_LAUGH);
                facePart.pulseState = LederhosenBossPart.PULSE_STATE_VIBRATE;
                backArmsPart.PlayAnim(LederhosenBossPart.ANIMS_BACK_ARMS_THROW);
                legsPart.PlayAnim(LederhosenBossPart.ANIMS_STANDING_LEGS);
                PigGameObj.PlaySoundRand(MidGame.BIG_BUG_LAUGH1_SOUND, 2, volumeHICCUP);
                UpdateFacingDir();
                break;
            case STATE_DRUNK:
                // Tilts the held mug by 30 degrees and shows the drunk face. The hiccup loop and
                // burp bubbles are driven from Update, and the leave step above stops the loop.
                this.frontArmsPart.PlayAnim(LederhosenBossPart.ANIMS_FRONT_ARMS);
                this.frontBeerPart.PlayAnim(LederhosenBossPart.ANIMS_BEER_CLOSED);
                this.frontBeerPart.facingDirX = -1;
                this.frontBeerPart.targetOfs.set(this.frontBeerOffsetRegular);
                this.frontBeerPart.angle = 30f;
                this.frontBeerPart.showFoam = false;
                this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_DRUNK);
                this.facePart.pulseState = LederhosenBossPart.PULSE_STATE_VIBRATE;
                this.backArmsPart.PlayAnim(LederhosenBossPart.ANIMS_BACK_ARMS_THROW);
                this.legsPart.PlayAnim(LederhosenBossPart.ANIMS_STANDING_LEGS);
                this.UpdateFacingDir();
                break;
            // Both catch states put the mug back in hand: drawn and collidable again, facing +1,
            // with an attach offset that takes only the x of the drinking offset, giving (-80, 0).
            // The mug animation and foam follow beerWasFull, which RecapturedBeer sets before
            // calling SetState.
            case STATE_CATCH:
            case STATE_CATCH_EMPTY:
                this.UpdateTapTarget();
                this.frontArmsPart.PlayAnim(LederhosenBossPart.ANIMS_FRONT_ARMS);
                this.frontBeerPart.PlayAnim((!this.beerWasFull) ? LederhosenBossPart.ANIMS_BEER_OPEN : LederhosenBossPart.ANIMS_BEER_OPEN_FULL);
                this.frontBeerPart.drawOn = true;
                this.frontBeerPart.CollOn(true);
                this.frontBeerPart.facingDirX = 1;
                this.frontBeerPart.targetOfs.set(this.frontBeerOffsetRegular);
                this.frontBeerPart.attachOfs.set(this.frontBeerOffsetDrink.x, 0f);
                this.frontBeerPart.showFoam = this.beerWasFull;
                var volumeGlassFill = base.GetVolumeFromCamera(base.soundMaxDist, base.soundFullVolume);
                PigGameObj.PlaySound(MidGame.BEER_STEIN_CATCH_SOUND, volumeGlassFill);
                this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_REGULAR);
                this.backArmsPart.PlayAnim(LederhosenBossPart.ANIMS_BACK_ARMS_THROW);
                this.legsPart.PlayAnim(LederhosenBossPart.ANIMS_STANDING_LEGS);
                // thrownBeerRight is still set at this point, because RecapturedBeer clears it
                // only after SetState returns, so the boss turns toward the caught beer.
                this.UpdateFacingDir();
                break;
            case STATE_DRINK:
                // Moves the mug to the drinking offset (-80, -45) and switches the arms to the
                // drinking pose. The drink sound plays only for a full mug.
                this.frontArmsPart.PlayAnim(LederhosenBossPart.ANIMS_FRONT_ARMS_DRINK);
                this.frontBeerPart.PlayAnim(LederhosenBossPart.ANIMS_BEER_DRINK);
                this.frontBeerPart.facingDirX = 1;
                this.frontBeerPart.targetOfs.set(this.frontBeerOffsetDrink);
                var volumeGlassPreFill = base.GetVolumeFromCamera(base.soundMaxDist, base.soundFullVolume);
                if (this.beerWasFull)
                {
                    PigGameObj.PlaySound(MidGame.BULLY_DRINK_SOUND, volumeGlassPreFill);
                }
                this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_THROW);
                this.backArmsPart.PlayAnim(LederhosenBossPart.ANIMS_BACK_ARMS_THROW);
                this.legsPart.PlayAnim(LederhosenBossPart.ANIMS_STANDING_LEGS);
                this.UpdateFacingDir();
                break;
            case STATE_ATTACK_WAIT:
                break;
            case STATE_ATTACK:
                // Throws a new ball from 150 units beside the body. Example: if facing resolves to
                // scale.x = -2.65 (target on the right), the launch point is pos + (150, 0) and
                // the direction is (1, 0). With a positive scale it is pos - (150, 0) heading (-1,
                // 0).
                this.beerWasFull = false;
                float tossOfsX = -150f;
                float tossDirX = -1f;
                PigGameObj.scrapVec2.set(this.pos);
                // Idle only winds up while thrownBeerRight is null, so facing here comes from
                // seekTargetObj.
                this.UpdateFacingDir();
                if (this.scale.x < 0f)
                {
                    tossOfsX = -tossOfsX;
                    tossDirX = -tossDirX;
                }
                PigGameObj.scrapVec2.add(tossOfsX, 0f);
                PigGameObj.scrapVec1.set(tossDirX, 0f);
                bool shortToss = false;
                // The returned ball is kept so UpdateFacingDir can track it and RecapturedBeer can
                // recognise it. shortToss is false here, unlike the angry throw.
                this.thrownBeerRight = LederhosenBeerBall.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, shortToss, this);
                this.frontArmsPart.PlayAnim(LederhosenBossPart.ANIMS_FRONT_ARMS_THROW);
                this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_THROW);
                // The held mug is hidden and non-collidable while its ball is in flight; the catch
                // states turn it back on.
                this.frontBeerPart.drawOn = false;
                this.frontBeerPart.CollOn(false);
                this.frontBeerPart.showFoam = false;
                this.legsPart.PlayAnim(LederhosenBossPart.ANIMS_STANDING_LEGS);
                var volumeRelease = base.GetVolumeFromCamera(base.soundMaxDist, base.soundFullVolume);
                PigGameObj.PlaySound(MidGame.BEER_STEIN_THROW_SOUND, volumeRelease);
                this.UpdateTapTarget();
                break;
            case STATE_ATTACK_PLAYER:
                // The angry throw faces the closest player directly rather than calling
                // UpdateFacingDir, so it does not depend on thrownBeerRight or seekTargetObj. It
                // launches with shortToss true.
                this.beerWasFull = false;
                float angryTossOfsX = -150f;
                float angryTossDirX = -1f;
                PigGameObj.scrapVec2.set(this.pos);
                int facingDir = 1;
                // A player to the right gives facingDir -1, the same sign convention
                // UpdateFacingDir uses.
                if (MidGame.ClosestCurrentPlayer(this.pos).pos.x > this.pos.x)
                {
                    facingDir = -1;
                }
                this.Scale(((float)facingDir) * LederhosenBoss.defaultScale, LederhosenBoss.defaultScale);
                for (int i = 0; i < this.partList.Length; i++)
                {
                    this.partList[i].UpdateFacingDir(facingDir);
                }
                if (this.scale.x < 0f)
                {
                    angryTossOfsX = -angryTossOfsX;
                    angryTossDirX = -angryTossDirX;
                }
                PigGameObj.scrapVec2.add(angryTossOfsX, 0f);
                PigGameObj.scrapVec1.set(angryTossDirX, 0f);
                bool angryShortToss = true;
                this.thrownBeerRight = LederhosenBeerBall.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, angryShortToss, this);
                this.frontArmsPart.PlayAnim(LederhosenBossPart.ANIMS_FRONT_ARMS_THROW);
                this.legsPart.PlayAnim(LederhosenBossPart.ANIMS_STANDING_LEGS);
                this.ShowAngryFace();
                var volumeReleaseAgro = base.GetVolumeFromCamera(base.soundMaxDist, base.soundFullVolume);
                PigGameObj.PlaySound(MidGame.BEER_STEIN_THROW_SOUND, volumeReleaseAgro);
                this.frontBeerPart.drawOn = false;
                this.frontBeerPart.CollOn(false);
                this.frontBeerPart.showFoam = false;
                break;
        }
    }

    /// <summary>
    /// Loads the part, beer ball and tap classes first. It creates the sprite sheet and both pools
    /// only on the first call. Every call ends by marking all six pooled bosses deleted and leaves
    /// objList on the editor pool; LaunchObj reselects the pool each time.
    /// </summary>
    public static void StaticLoad()
    {
        LederhosenBossPart.StaticLoad();
        LederhosenBeerBall.StaticLoad();
        LederhosenBeerTap.StaticLoad();
        if (LederhosenBoss.spriteSheet == null)
        {
            LederhosenBoss.spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        if (LederhosenBoss.objListGame == null)
        {
            LederhosenBoss.objListGame = new LederhosenBoss[LederhosenBoss.objMax];
            for (int i = 0; i < LederhosenBoss.objListGame.Length; i++)
            {
                LederhosenBoss.objListGame[i] = new LederhosenBoss();
                LederhosenBoss.objListGame[i].LoadContent();
            }
            LederhosenBoss.objListEditor = new LederhosenBoss[LederhosenBoss.objMax];
            for (int j = 0; j < LederhosenBoss.objListEditor.Length; j++)
            {
                LederhosenBoss.objListEditor[j] = new LederhosenBoss();
                LederhosenBoss.objListEditor[j].LoadContent();
            }
        }
        LederhosenBoss.objList = LederhosenBoss.objListGame;
        for (int k = 0; k < LederhosenBoss.objList.Length; k++)
        {
            LederhosenBoss.objList[k].SetDeleted();
        }
        LederhosenBoss.objList = LederhosenBoss.objListEditor;
        for (int l = 0; l < LederhosenBoss.objList.Length; l++)
        {
            LederhosenBoss.objList[l].SetDeleted();
        }
    }

    public override void LoadContent()
    {
        int tileWidth = 32;
        int animIndex = LederhosenBoss.ANIMS_BODY;
        base.cellWidth = tileWidth * 2;
        base.cellHeight = tileWidth * 3;
        // The single body animation uses a 64 by 96 cell at offset (1056, 832), which is 33 and 26
        // tiles of 32, with one frame. Scale starts at defaultScale in both axes and the origin is
        // centred.
        this.anims[animIndex] = new SpriteAnim(LederhosenBoss.spriteAnimShared[animIndex], animIndex, true, LederhosenBoss.spriteSheet, base.cellWidth, base.cellHeight, 0, new Point(tileWidth * 33, tileWidth * 26), 1, base.animTimePerFrame);
        this.PlayAnim(LederhosenBoss.ANIMS_BODY, this.playSpeed);
        this.scale.set(LederhosenBoss.defaultScale);
        this.origin.set(0.5f);
    }

    /// <summary>
    /// Takes the first deleted slot in the active pool (editor or game) that the current level also
    /// accepts through GetNewPillBugObj. A slot the level refuses is skipped and the next is tried.
    /// Returns null when no slot is both free and accepted.
    /// </summary>
    public static LederhosenBoss LaunchObj(Vec2 newSpawnPos)
    {
        if (PigGameBase.editorActive)
        {
            LederhosenBoss.objList = LederhosenBoss.objListEditor;
        }
        else
        {
            LederhosenBoss.objList = LederhosenBoss.objListGame;
        }
        for (int i = 0; i < LederhosenBoss.objList.Length; i++)
        {
            if (LederhosenBoss.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(LederhosenBoss.objList[i]) >= 0)
            {
                LederhosenBoss.objList[i].Launch(newSpawnPos);
                return LederhosenBoss.objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Level-file variant: always uses the game pool and reads the slot's data, including position,
    /// from the scanner before launching at that loaded position. When no slot is free it returns
    /// null and reads nothing.
    /// </summary>
    public static LederhosenBoss LaunchObj(StringReader scanner, bool verbose)
    {
        LederhosenBoss.objList = LederhosenBoss.objListGame;
        for (int i = 0; i < LederhosenBoss.objList.Length; i++)
        {
            if (LederhosenBoss.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(LederhosenBoss.objList[i]) >= 0)
            {
                LederhosenBoss.objList[i].LoadLevelData(scanner, verbose);
                LederhosenBoss.objList[i].Launch(LederhosenBoss.objList[i].pos);
                return LederhosenBoss.objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Resets a pooled boss for reuse and puts it in STATE_SETUP_WAIT, so the next gameplay Update
    /// builds the parts. kh and oldVel are seeded here because HitWallBounce restores position from
    /// kh and velocity from oldVel.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        this.specialAttribute = 0x14;
        this.Spawn();
        this.partType = -1;
        this.pos.set(newPos);
        this.angle = 0f;
        // The collision rectangle and extents are rebuilt at the new position before collision is
        // switched on.
        this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
        this.UpdateCollExtents();
        this.stuckInsideSameCount = 0;
        this.hadPlayerCollision = false;
        this.CollOn(true);
        this.vel.set(0f);
        this.SetState(STATE_SETUP_WAIT);
        this.seekTargetObj = null;
        this.kh.set(this.pos);
        this.lastSpawnPos.set(this.pos);
        this.oldVel.set(this.vel);
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        this.anims[newAnimIndex] = new SpriteAnim(LederhosenBoss.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, LederhosenBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
        LederhosenBoss.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Empty override: barf hits have no effect on this boss.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
    }

    /// <summary>
    /// Plays the angry sound only when the face is not already angry, so repeated calls, such as
    /// from UpdateTapTarget, do not restart it. The animation and vibration are set in every case.
    /// </summary>
    private void ShowAngryFace()
    {
        if (this.facePart.currentAnim.AnimIndex() != LederhosenBossPart.ANIMS_FACE_ANGRY)
        {
            var volumeAngerOut = base.GetVolumeFromCamera(base.soundMaxDist, base.soundFullVolume);
            PigGameObj.PlaySoundRand(MidGame.BIG_BUG_ANGRY1_SOUND, 2, volumeAngerOut);
        }
        this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_ANGRY);
        this.facePart.pulseState = LederhosenBossPart.PULSE_STATE_VIBRATE;
    }

    /// <summary>
    /// Counterpart of ShowAngryFace, with no sound.
    /// </summary>
    private void ShowRegularFace()
    {
        this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_REGULAR);
        this.facePart.pulseState = LederhosenBossPart.PULSE_STATE_OFF;
    }

    /// <summary>
    /// The boss can never be eaten.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// Only damage carrying the 0x20 flag counts. It enters STATE_PLAYER_HIT, without re-entering
    /// if already there, and reports true; every other hit is ignored and reports false.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (damageInfo.HasDamage(0x20))
        {
            if (this.currentState != STATE_PLAYER_HIT)
            {
                this.SetState(STATE_PLAYER_HIT);
            }
            return true;
        }
        return false;
    }

    public override void HitWallBounce(CollHit collHit)
    {
        if (!this.hadWallCollision)
        {
            if (collHit.startInside)
            {
                // The first time the boss starts inside a wall with no player collision, it steps
                // back to kh and reflects its velocity. On later stuck hits, or after a player
                // collision, it steps back and restores oldVel instead of reflecting again.
                if (this.stuckInsideSameCount == 0 && !this.hadPlayerCollision)
                {
                    this.stuckInsideSameCount++;
                    this.pos.set(this.kh);
                    MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceFactor, collHit.friction);
                }
                else
                {
                    this.pos.set(this.kh);
                    this.vel.set(this.oldVel);
                }
            }
            else
            {
                // When not starting inside, the body is pushed out by the gap between the hit
                // point and PigGameObj.lineEndPos, then the velocity is reflected about the wall
                // normal.
                this.pushVec.set(collHit.pos);
                this.pushVec.subtract(PigGameObj.lineEndPos);
                this.pos.add(this.pushVec);
                MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceFactor, collHit.friction);
            }
        }
        else
        {
            // While hadWallCollision stays set, further hits only restore kh.
            this.pos.set(this.kh);
        }
        this.hadWallCollision = true;
    }

    public override bool HitPlayerCheck(Player player)
    {
        // Touching the boss damages the player through OutsideDamage.
        player.OutsideDamage();
        return false;
    }

    /// <summary>
    /// Stops the hiccup loop, then sets STATE_DELETED before clearing partList. That order matters
    /// because leaving ANGRY calls UpdateFacingDir, which dereferences every partList entry. Only
    /// partList and the thrown beer reference are cleared; the named part fields keep their values.
    /// </summary>
    public override void SetDeleted()
    {
        base.SetDeleted();
        if (this.loopSoundId != 0L)
        {
            this.StopSound(this.loopSoundId);
            this.loopSoundId = 0L;
        }
        this.SetState(STATE_DELETED);
        for (int i = 0; i < this.partList.Length; i++)
        {
            this.partList[i] = null;
        }
        this.thrownBeerRight = null;
    }

    /// <summary>
    /// Pushes the boss out of overlapping wall objects (collFlags bit 1, collision on, not deleted)
    /// and bounces it away. Each overlap's wall-to-boss direction is normalized, jittered with
    /// MathHelp.RandVector2, renormalized and stretched to the contact distance. The boss ends at
    /// the average of the per-wall rest points, and its bounce follows the averaged normal.
    /// </summary>
    public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
    {
        CollHelp.finalCollHit.Reset();
        this.pushVec.set(0f);
        this.normalVec.set(0f);
        int hitWallCount = 0;
        for (int i = 0; i < wallListCurr; i++)
        {
            PigGameObj pigGameObj = wallList[i];
            if (pigGameObj != null && pigGameObj.CollOn() && (pigGameObj.collFlags & 1) != 0)
            {
                if (!pigGameObj.Deleted())
                {
                    PigGameObj.scrapVec1.set(this.pos);
                    PigGameObj.scrapVec1.subtract(pigGameObj.pos);
                    // Contact distance is the sum of both half widths, so the test is circle
                    // against circle. Example: 80 for the boss plus a wall half width of 16 gives
                    // 96.
                    float contactDist = this.hitWidthHalf + pigGameObj.hitWidthHalf;
                    // The isZero guard skips a wall whose centre coincides with the boss, because
                    // that direction cannot be normalized.
                    if (PigGameObj.scrapVec1.length() < contactDist && !PigGameObj.scrapVec1.isZero())
                    {
                        PigGameObj.scrapVec1.normalize();
                        MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 0.2f);
                        PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
                        // The jitter can cancel the direction, so it is checked again before
                        // normalizing.
                        if (!PigGameObj.scrapVec1.isZero())
                        {
                            PigGameObj.scrapVec1.normalize();
                            PigGameObj.scrapVec1.multiply(contactDist);
                            this.FlashEffects(pigGameObj.pos);
                            this.DamageWall(pigGameObj);
                            // DamageWall may set brokeBlock. A broken wall adds no push or normal,
                            // and the flag is cleared before the next wall.
                            if (this.brokeBlock)
                            {
                                this.brokeBlock = false;
                            }
                            else
                            {
                                // The rest point for this wall is its position plus contactDist
                                // along the jittered direction. Normals and rest points are summed
                                // here and averaged after the loop.
                                this.normalVec.add(PigGameObj.scrapVec1);
                                PigGameObj.scrapVec1.add(pigGameObj.pos);
                                hitWallCount++;
                                this.pushVec.add(PigGameObj.scrapVec1);
                            }
                        }
                    }
                }
            }
        }
        if (hitWallCount > 0)
        {
            // Example: two walls with rest points (100, 0) and (120, 40) put the boss at (110,
            // 20). The bounce adds wallHitSpeedBounce times a random factor in [1, 2) along the
            // averaged normal.
            this.pushVec.multiply(1f / hitWallCount);
            this.normalVec.multiply(1f / hitWallCount);
            this.pos.set(this.pushVec);
            if (!this.normalVec.isZero())
            {
                this.normalVec.normalize();
                this.normalVec.multiply(this.wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * this.wallHitSpeedBounce);
                this.vel.add(this.normalVec);
            }
        }
    }

    /// <summary>
    /// Faces the beer in flight if there is one, otherwise seekTargetObj's targeting position.
    /// Something to the right gives dir -1, making the body's x scale -2.65; otherwise it is +2.65.
    /// Every partList entry receives the same dir, so all eight slots must be filled before this
    /// runs.
    /// </summary>
    private void UpdateFacingDir()
    {
        int dir = 1;
        if (this.thrownBeerRight != null)
        {
            if (this.thrownBeerRight.pos.x > this.pos.x)
            {
                dir = -1;
            }
        }
        else
        {
            if (this.seekTargetObj != null && this.seekTargetObj.getTargetingPos().x > this.pos.x)
            {
                dir = -1;
            }
        }
        this.Scale(LederhosenBoss.defaultScale * ((float)dir), LederhosenBoss.defaultScale);
        for (int i = 0; i < this.partList.Length; i++)
        {
            this.partList[i].UpdateFacingDir(dir);
        }
    }

    /// <summary>
    /// Only the boss's own thrown ball is accepted. A ball that is not seeking the player, or is
    /// still full, gives STATE_CATCH with beerWasFull copied from it. An empty ball seeking the
    /// player gives STATE_CATCH_EMPTY. Example: a full ball leads to CATCH, DRINK after 300, then
    /// DRUNK after 1500.
    /// </summary>
    public void RecapturedBeer(LederhosenBeerBall capturedBeer)
    {
        if (this.thrownBeerRight == capturedBeer)
        {
            if (!this.thrownBeerRight.seekPlayer || this.thrownBeerRight.beerIsFull)
            {
                this.beerWasFull = this.thrownBeerRight.beerIsFull;
                this.SetState(STATE_CATCH);
            }
            else
            {
                this.beerWasFull = false;
                this.SetState(STATE_CATCH_EMPTY);
            }
            // Clearing this lets idle wind up again. The held mug is shown again here as well.
            this.thrownBeerRight = null;
            this.frontBeerPart.drawOn = true;
        }
    }

    /// <summary>
    /// Only reacts while waiting on a thrown beer or while angry; in other states the player being
    /// hit is ignored.
    /// </summary>
    public void PlayerWasHit()
    {
        if (this.currentState == STATE_ATTACK_WAIT || this.currentState == STATE_ANGRY)
        {
            this.SetState(STATE_LAUGH);
        }
    }

    public override void BallHit(BallObj otherBallObj)
    {
        // Balls with classType 825 are cast to LederhosenBeerBall and told through BeerHitBoss;
        // every other ball gets the base handling.
        if (otherBallObj.classType == 825)
        {
            LederhosenBeerBall lederhosenBeerBall = (LederhosenBeerBall)otherBallObj;
            lederhosenBeerBall.BeerHitBoss();
        }
        else
        {
            base.BallHit(otherBallObj);
        }
    }

    /// <summary>
    /// Called each drunk frame during the first 3000 of that state. The first call starts the
    /// looped hiccup at volume 0 and stores its id. Later calls set its volume from camera
    /// distance, scaled by soundFullVolumeMod.
    /// </summary>
    private void UpdateHiccupSound()
    {
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            if (this.loopSoundId != 0L)
            {
                var volume = this.GetVolumeFromCamera(base.soundMaxDist, base.soundFullVolume);
                MidGame.soundManager.setSoundVolume(MidGame.BULLY_HICCUP_SOUND, this.loopSoundId, base.soundFullVolumeMod * volume);
            }
            else
            {
                this.loopSoundId = PigGameObj.PlaySoundLooped(MidGame.BULLY_HICCUP_SOUND);
                MidGame.soundManager.setSoundVolume(MidGame.BULLY_HICCUP_SOUND, this.loopSoundId, 0f);
            }
        }
    }

    /// <summary>
    /// Fires once each time the 100-unit timer is ready, spawning smoke on both sides of the body,
    /// 80 units out along angle and its opposite, raised by 30.
    /// </summary>
    private void UpdateAngrySmoke(float timestep)
    {
        this.angrySmokeTimer.update(timestep);
        if (this.angrySmokeTimer.isReady())
        {
            this.angrySmokeTimer.reset();
            // Nothing spawns at the lowest particle option. The middle option spawns one chunk per
            // side; higher options spawn three.
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();
                float smokeRaiseY = 30f;
                // Example with angle 0 and pos (500, 300): the first group starts at (580, 270)
                // launched at 0 degrees, the second at (420, 270) launched at 180 degrees.
                PigGameObj.scrapVec1.set(this.hitWidthHalf, 0f);
                MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
                FxInfoPack.staticPack.startPos.set(this.pos);
                FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
                FxInfoPack.staticPack.startPos.y -= smokeRaiseY;
                FxInfoPack.staticPack.velLaunchAngle = this.angle;
                FxInfoPack.staticPack.spawnRangeX = 16f;
                FxInfoPack.staticPack.spawnRangeY = 16f;
                FxInfoPack.staticPack.speedAdd = 0.02f;
                FxInfoPack.staticPack.speedMin = 0.1f;
                FxInfoPack.staticPack.decelSpeed = 0.00035f;
                FxInfoPack.staticPack.launchAngleRange = 30f;
                FxInfoPack.staticPack.newIdleAnimIndex = 0;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = true;
                FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
                FxInfoPack.staticPack.spinSpeedMin = 0.01f;
                FxInfoPack.staticPack.startScale = 2f;
                FxInfoPack.staticPack.endScale = 0f;
                FxInfoPack.staticPack.lifetime = 1500f;
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneralBig.LaunchGroupSpread(3);
                }
                else
                {
                    FxChunksGeneralBig.LaunchGroupSpread(1);
                }
                // The second side reuses the pack without clearing it, changing only the start
                // position and launch angle.
                PigGameObj.scrapVec1.set(this.hitWidthHalf, 0f);
                MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle + 180f));
                FxInfoPack.staticPack.startPos.set(this.pos);
                FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
                FxInfoPack.staticPack.startPos.y -= smokeRaiseY;
                FxInfoPack.staticPack.velLaunchAngle = this.angle + 180f;
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneralBig.LaunchGroupSpread(3);
                }
                else
                {
                    FxChunksGeneralBig.LaunchGroupSpread(1);
                }
            }
        }
    }

    /// <summary>
    /// A tap qualifies as a target when it is undeleted, on this boss's level, unbroken, and has no
    /// wall object on the line to it, which LineHitWallObjs4 shows by returning null. When several
    /// qualify, the last in LederhosenBeerTap.objList wins because the loop keeps overwriting. A
    /// visible tap calms an angry face; with none, the closest current player becomes the target
    /// and the face turns angry.
    /// </summary>
    private void UpdateTapTarget()
    {
        this.seekTargetObj = null;
        for (int i = 0; i < LederhosenBeerTap.objList.Length; i++)
        {
            LederhosenBeerTap lederhosenBeerTap = LederhosenBeerTap.objList[i];
            if (!lederhosenBeerTap.Deleted() && lederhosenBeerTap.currentLevel == this.currentLevel && !lederhosenBeerTap.IsBrokenTap())
            {
                PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(this.pos, lederhosenBeerTap.pos, 1, 109, -1, -1);
                if (pigGameObj == null)
                {
                    this.seekTargetObj = lederhosenBeerTap;
                    if (this.facePart.currentAnim.AnimIndex() == LederhosenBossPart.ANIMS_FACE_ANGRY)
                    {
                        this.ShowRegularFace();
                    }
                }
            }
        }
        if (this.seekTargetObj == null)
        {
            this.seekTargetObj = MidGame.ClosestCurrentPlayer(this.pos);
            this.ShowAngryFace();
        }
    }

    /// <summary>
    /// Counts undeleted, unbroken taps on this level without the line-of-sight test. PRE_ATTACK
    /// therefore picks ATTACK even when no tap is visible and seekTargetObj is a player.
    /// </summary>
    private int ActiveTapsInLevel()
    {
        int activeTapCount = 0;
        for (int i = 0; i < LederhosenBeerTap.objList.Length; i++)
        {
            LederhosenBeerTap lederhosenBeerTap = LederhosenBeerTap.objList[i];
            if (!lederhosenBeerTap.Deleted() && lederhosenBeerTap.currentLevel == this.currentLevel && !lederhosenBeerTap.IsBrokenTap())
            {
                activeTapCount++;
            }
        }
        return activeTapCount;
    }

    /// <summary>
    /// In the editor, only the collision rectangle is refreshed. In play, the first frame after
    /// Launch builds the parts, and then the parts update. While level gameplay runs, the state
    /// timer advances and the switch applies each state's timeout.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        // step is the frame step scaled by lm; every duration below is compared with
        // currentStateTime accumulated in these units.
        float step = frameTime.GetStep() * this.lm;
        // Speed is sampled before any state logic and is used only for the cap at the end.
        float speed = this.vel.length();
        if (!PigGameBase.editorActive)
        {
            if (this.currentState == STATE_SETUP_WAIT)
            {
                // Builds the eight parts in partList order at fixed offsets from the body.
                // SetState(IDLE) below changes the state, so this block runs once per launch.
                int partIndex = 0;
                this.hatPart = LederhosenBossPart.LaunchObj(this.pos, new Vec2(-18f, -84f), this);
                this.hatPart.pulseTimeOffset = 50f;
                this.hatPart.pulseY = 1f;
                this.partList[partIndex++] = this.hatPart;
                this.antennaPart = LederhosenBossPart.LaunchObj(this.pos, new Vec2(-30f, -58f), this);
                this.antennaPart.PlayAnim(LederhosenBossPart.ANIMS_ANTENNA);
                this.antennaPart.pulseState = LederhosenBossPart.PULSE_STATE_OFF;
                this.partList[partIndex++] = this.antennaPart;
                this.backArmsPart = LederhosenBossPart.LaunchObj(this.pos, new Vec2(-64f, 8f), this);
                this.backArmsPart.PlayAnim(LederhosenBossPart.ANIMS_BACK_ARMS);
                this.partList[partIndex++] = this.backArmsPart;
                this.frontArmsPart = LederhosenBossPart.LaunchObj(this.pos, new Vec2(24f, 16f), this);
                this.frontArmsPart.PlayAnim(LederhosenBossPart.ANIMS_FRONT_ARMS);
                this.partList[partIndex++] = this.frontArmsPart;
                this.facePart = LederhosenBossPart.LaunchObj(this.pos, new Vec2(-14f, -42f), this);
                this.facePart.PlayAnim(LederhosenBossPart.ANIMS_FACE_REGULAR);
                this.facePart.pulseState = LederhosenBossPart.PULSE_STATE_OFF;
                this.partList[partIndex++] = this.facePart;
                this.legsPart = LederhosenBossPart.LaunchObj(this.pos, new Vec2(-26f, 92f), this);
                this.legsPart.PlayAnim(LederhosenBossPart.ANIMS_STANDING_LEGS);
                this.legsPart.pulseState = LederhosenBossPart.PULSE_STATE_OFF;
                this.legsPart.useBigShadow = true;
                this.partList[partIndex++] = this.legsPart;
                // Both mugs start at scale 2 with pulse offset 200, and their shadows are shifted
                // 4 units in opposite y directions.
                float beerPulseTimeOffset = 200f;
                float beerShadowOfsY = 4f;
                this.backBeerPart = LederhosenBossPart.LaunchObj(this.pos, new Vec2(-120f, 0f), this);
                this.backBeerPart.startingScale = 2f;
                this.backBeerPart.Scale(this.backBeerPart.startingScale);
                this.backBeerPart.PlayAnim(LederhosenBossPart.ANIMS_BEER_CLOSED);
                this.backBeerPart.pulseTimeOffset = beerPulseTimeOffset;
                this.backBeerPart.useBigShadow = true;
                this.backBeerPart.shadowOfsBeer.y -= beerShadowOfsY;
                this.backBeerPart.CollOn(true);
                this.partList[partIndex++] = this.backBeerPart;
                this.frontBeerPart = LederhosenBossPart.LaunchObj(this.pos, this.frontBeerOffsetRegular, this);
                this.frontBeerPart.startingScale = 2f;
                this.frontBeerPart.Scale(this.backBeerPart.startingScale);
                this.frontBeerPart.PlayAnim(LederhosenBossPart.ANIMS_BEER_CLOSED);
                this.frontBeerPart.pulseTimeOffset = beerPulseTimeOffset;
                this.frontBeerPart.useBigShadow = true;
                this.frontBeerPart.shadowOfsBeer.y += beerShadowOfsY;
                this.frontBeerPart.CollOn(true);
                this.partList[partIndex++] = this.frontBeerPart;
                // Idle's entry step touches every part, so the state change comes only after all
                // eight slots are filled.
                this.SetState(STATE_IDLE);
                this.UpdateTapTarget();
            }
            for (int i = 0; i < this.partList.Length; i++)
            {
                // Null slots are skipped.
                if (this.partList[i] != null)
                {
                    this.partList[i].Update(frameTime);
                }
            }
            if (PigGameBase.staticGame.LevelGameplayRunning())
            {
                this.currentStateTime += step;
                switch (this.currentState)
                {
                    // Idle lasts at least 1000 and winds up only when no thrown beer remains. A
                    // ball still out keeps the boss idle, facing that ball.
                    case STATE_IDLE:
                        this.UpdateFacingDir();
                        float idleTime = 1000f;
                        if (this.currentStateTime > idleTime && this.thrownBeerRight == null)
                        {
                            this.SetState(STATE_PRE_ATTACK);
                        }
                        break;
                    case STATE_PRE_ATTACK:
                        float windUpTime = 1000f;
                        // After 1000 of wind-up, the boss enters ATTACK when any unbroken tap
                        // remains on the level, otherwise ATTACK_PLAYER.
                        if (this.currentStateTime > windUpTime)
                        {
                            if (this.ActiveTapsInLevel() > 0)
                            {
                                this.SetState(STATE_ATTACK);
                            }
                            else
                            {
                                this.SetState(STATE_ATTACK_PLAYER);
                            }
                        }
                        break;
                    case STATE_ATTACK:
                        float throwTime = 1000f;
                        if (this.currentStateTime > throwTime)
                        {
                            this.SetState(STATE_ATTACK_WAIT);
                        }
                        break;
                    case STATE_ATTACK_PLAYER:
                        float angryThrowTime = 1000f;
                        if (this.currentStateTime > angryThrowTime)
                        {
                            this.SetState(STATE_ATTACK_WAIT);
                        }
                        break;
                    case STATE_ATTACK_WAIT:
                        // Waits up to 10000 for RecapturedBeer or PlayerWasHit. On timeout it
                        // returns to idle with thrownBeerRight still set, so idle keeps waiting
                        // for that ball before throwing again.
                        this.UpdateFacingDir();
                        float returnWaitTime = 10000f;
                        if (this.currentStateTime > returnWaitTime)
                        {
                            this.SetState(STATE_IDLE);
                        }
                        break;
                    case STATE_CATCH:
                        float catchTime = 300f;
                        if (this.currentStateTime > catchTime)
                        {
                            this.SetState(STATE_DRINK);
                        }
                        break;
                    case STATE_CATCH_EMPTY:
                        float emptyCatchTime = 300f;
                        if (this.currentStateTime > emptyCatchTime)
                        {
                            this.SetState(STATE_IDLE);
                        }
                        break;
                    case STATE_LAUGH:
                        float hiccupTime = 1500f;
                        if (this.currentStateTime > hiccupTime)
                        {
                            this.SetState(STATE_IDLE);
                        }
                        break;
                    case STATE_DRINK:
                        float preDrinkTime = 1500f;
                        float emptyMugAngerTime = 300f;
                        // An empty mug turns to anger once 300 has passed; a full mug keeps
                        // drinking until 1500 and then goes drunk.
                        if (this.currentStateTime > emptyMugAngerTime && !this.beerWasFull)
                        {
                            this.SetState(STATE_ANGRY);
                        }
                        if (this.currentStateTime > preDrinkTime)
                        {
                            this.SetState(STATE_DRUNK);
                        }
                        break;
                    case STATE_ANGRY:
                        this.UpdateAngrySmoke(step);
                        float angryTime = 1500f;
                        if (this.currentStateTime > angryTime)
                        {
                            this.SetState(STATE_ATTACK_PLAYER);
                        }
                        break;
                    case STATE_DRUNK:
                        // Drunk lasts 4000. Hiccup volume updates and burp bubbles run only while
                        // currentStateTime is below 3000; the loop keeps its last volume until the
                        // leave step stops it when idle is entered.
                        float drinkTime = 4000f;
                        if (this.currentStateTime < drinkTime - 1000f)
                        {
                            this.UpdateHiccupSound();
                            base.UpdateBurpBubbles(step, -40f);
                        }
                        if (this.currentStateTime > drinkTime)
                        {
                            this.SetState(STATE_IDLE);
                        }
                        break;
                    case STATE_PLAYER_HIT:
                        // A hit lasts one gameplay frame: straight back to idle, then WatchBounds
                        // runs.
                        this.SetState(STATE_IDLE);
                        base.WatchBounds();
                        break;
                }
                // Caps velocity magnitude at suckInSpeedMax. Example: vel (3, 4) has speed 5, and
                // with a cap of 2 it becomes (1.2, 1.6).
                if (speed > this.suckInSpeedMax)
                {
                    speed = this.suckInSpeedMax;
                    this.vel.normalize();
                    this.vel.multiply(speed);
                }
            }
        }
        // Runs in both editor and play, so the collision box always follows pos.
        this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
        this.UpdateCollExtents();
    }

    private void FlashEffects(Vec2 startPos)
    {
        // Launches three pale-yellow flashes at 0.7 alpha around startPos, with spawn range 50,
        // growing from scale 2 to 3. WallTestAll calls this for each wall the boss touches.
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(startPos);
        FxInfoPack.staticPack.spawnRangeX = 50f;
        FxInfoPack.staticPack.spawnRangeY = 50f;
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = 1f;
        FxInfoPack.staticPack.newGreen = 1f;
        FxInfoPack.staticPack.newBlue = 0.5f;
        FxInfoPack.staticPack.newAlpha = 0.7f;
        FxInfoPack.staticPack.startScale = 2f;
        FxInfoPack.staticPack.endScale = 3f;
        FlashObj.LaunchGroupSpread(3);
    }

    public override void SparksShower(Vec2 aimVec, Vec2 startPos)
    {
        // Sprays long sparks perpendicular to aimVec. The vector is turned by pi/2 radians and
        // converted to a launch angle in degrees, with a 60-degree range. The count is six at high
        // particle options, two at the middle one, and none at the lowest. Spark scale equals the
        // body's x scale, which is negative while the boss is turned toward something on its
        // right.
        this.sparkVec.set(aimVec);
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            MathHelp.RotateVector(this.sparkVec, 1.57079637f);
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);
            FxInfoPack.staticPack.speedAdd = 0.8f;
            FxInfoPack.staticPack.speedMin = 0.05f;
            FxInfoPack.staticPack.launchAngleRange = 60f;
            FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(this.sparkVec));
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newIdleAnimIndex = FxLongSparks.ANIMS_SPARK_IDLE;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = this.scale.x;
            FxInfoPack.staticPack.spinSpeedAdd = 0f;
            FxInfoPack.staticPack.spinSpeedMin = 0f;
            FxInfoPack.staticPack.endScale = this.scale.x;
            FxInfoPack.staticPack.lifetime = 1000f;
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxLongSparks.LaunchGroupSpread(6);
            }
            else
            {
                FxLongSparks.LaunchGroupSpread(2);
            }
        }
    }

    private void DrawAttach(Vec2 attachOfs, float attachScale, SpriteAnim drawSprite, float flipY, float scaleShakeOfsX, float scaleShakeOfsY, float animTime, float animSpeed)
    {
        PigGameObj.scrapDrawVec1.set(attachOfs.x, attachOfs.y);
        PigGameObj.scrapDrawVec1.multiply(this.scale);
        float angle = this.angle;
        MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));
        PigGameObj.scrapDrawVec1.add(this.pos);
        if (scaleShakeOfsX != 0f || scaleShakeOfsY != 0f)
        {
            float shakeScaleX = scaleShakeOfsX * Mathf.Sin(animTime * animSpeed) + 2f;
            float shakeScaleY = scaleShakeOfsY * Mathf.Sin(animTime * animSpeed) + 2f;
            PigGameObj.scrapDrawVec2.set(shakeScaleX, shakeScaleY);
        }
        else
        {
            PigGameObj.scrapDrawVec2.set(this.scale);
        }
        PigGameObj.scrapDrawVec2.y *= flipY;
        PigGameObj.scrapDrawVec2.multiply(attachScale);
        drawSprite.Draw(PigGameObj.scrapDrawVec1, angle, this.origin, PigGameObj.scrapDrawVec2, this.color, 0);
    }

    public override void Draw()
    {
        // Before the parts exist (hatPart null), only the body is drawn. Afterwards, draw order
        // sets the layering: back arms and back mug behind the body, then face, legs, front arms,
        // hat, antenna, and the front mug on top. While drawComplete stays set, later calls draw
        // nothing.
        if (!this.drawComplete)
        {
            if (this.hatPart == null)
            {
                this.currentAnim.ClampFrameNum();
                base.DrawSpriteAnimCamera(this.currentAnim, Quad.RENDER_MODE_NORMAL, (float)this.cellWidth, (float)this.cellHeight);
            }
            else
            {
                this.backArmsPart.DrawByParent();
                this.backBeerPart.DrawByParent();
                this.currentAnim.ClampFrameNum();
                base.DrawSpriteAnimCamera(this.currentAnim, Quad.RENDER_MODE_NORMAL, (float)this.cellWidth, (float)this.cellHeight);
                this.facePart.DrawByParent();
                this.legsPart.DrawByParent();
                this.frontArmsPart.DrawByParent();
                this.hatPart.DrawByParent();
                this.antennaPart.DrawByParent();
                this.frontBeerPart.DrawByParent();
                this.drawComplete = true;
            }
            // Outlines the collision rectangle through debugDraw.
            PigGameBase.debugDraw.DrawRect(this.collRect.min, this.collRect.max, 1f, 1f, 0.3f);
        }
    }

    /// <summary>
    /// Empty: the body draws no shadow itself; the legs and both mugs are launched with
    /// useBigShadow instead.
    /// </summary>
    public override void DrawShadow()
    {
    }

    private static float playerHitTime = 4000f;

    private static float initialWaitTime = 2000f;

    private static float closePlayerDist = 550f;

    /// <summary>
    /// Eight slots, filled in Update's setup block in the order hat, antenna, back arms, front
    /// arms, face, legs, back mug, front mug.
    /// </summary>
    private LederhosenBossPart[] partList = new LederhosenBossPart[8];

    private LederhosenBossPart hatPart;

    private LederhosenBossPart antennaPart;

    private LederhosenBossPart backArmsPart;

    private LederhosenBossPart frontArmsPart;

    private LederhosenBossPart legsPart;

    private LederhosenBossPart facePart;

    private LederhosenBossPart backBeerPart;

    private LederhosenBossPart frontBeerPart;

    /// <summary>
    /// Body and parts use plus or minus this on x; the sign carries the facing direction.
    /// </summary>
    public static float defaultScale = 2.65f;

    private float decelMag = 5E-05f * 10f;

    public float playSpeed = 0.4f;

    private static int angleOfsFade = 3;

    private static float alphaFade = 0.1f;

    private static float alphaFadeStart = 0.3f;

    /// <summary>
    /// Size of each of the two pools, game and editor, that StaticLoad builds.
    /// </summary>
    public const int objMax = 3;

    /// <summary>
    /// Points at whichever pool StaticLoad or LaunchObj selected last.
    /// </summary>
    private static LederhosenBoss[] objList;

    private static LederhosenBoss[] objListGame;

    private static LederhosenBoss[] objListEditor;

    private Vec2 pushVec = new Vec2();

    /// <summary>
    /// Whether the last caught mug was full. RecapturedBeer sets it, every throw clears it, and the
    /// catch and drink states read it.
    /// </summary>
    private bool beerWasFull;

    /// <summary>
    /// The ball from the latest throw, or null when none is out.
    /// </summary>
    private LederhosenBeerBall thrownBeerRight;

    private LederhosenBeerBall thrownBeerLeft;

    /// <summary>
    /// The tap or player that UpdateFacingDir turns toward when no beer is out.
    /// </summary>
    private PigGameObj seekTargetObj;

    /// <summary>
    /// The mug offset while held normally; the drinking offset below moves it up and to the other
    /// side.
    /// </summary>
    private Vec2 frontBeerOffsetRegular = new Vec2(120f, 20f);

    private Vec2 frontBeerOffsetDrink = new Vec2(-80f, -45f);

    /// <summary>
    /// While the boss is angry, smoke spawns at most once per 100 of step.
    /// </summary>
    private DelayTimer angrySmokeTimer = new DelayTimer(100f);

    /// <summary>
    /// Id of the looped hiccup sound, or 0 when none is playing.
    /// </summary>
    private long loopSoundId;

    private Vec2 targetPos = new Vec2();

    private static SpriteSheet spriteSheet;

    /// <summary>
    /// Shared animation data indexed by ANIMS_BODY; the constructor replaces this array.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimShared;

    private const int ANIMS_BODY = 0;

    private const int ANIMS_MAX = 1;
}
