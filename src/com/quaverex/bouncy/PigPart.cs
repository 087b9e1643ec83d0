/*
 * Attaches a sprite part to a Player and keeps it there each frame. Each part gets its own
 * animation array and a class-wide shared animation table, loads the one static sprite sheet in
 * LoadContent, and then builds its animations with InitAnim. PlayerConnect must run before Update
 * or Draw can do their work: it sets ownerPlayer, mirrors the owner's scale through the part's
 * flip flags, stores the attach offset and starts the idle animation. Update then scales the
 * offset by the owner's squash and jump height, rotates it by the owner's angle, adds the owner's
 * position and rebuilds the collision rectangle. Draw renders the current frame, and draws it
 * twice while the owner is boosting.
 */
using UnityEngine;
using System;
using Color = UnityEngine.Color;
using Rectangle = UnityEngine.Rect;

    //This might be a misleading name. Parts are part of the player but they are separate 
    // objects such as: eyes, body, tail, mouth.
    public class PigPart : AnimSpriteObj
    {
        // members
        public bool activePlayer = false;
        private int playerNum;

        //     Animations for the body
        public const int ANIMS_IDLE = 0;
        public const int ANIMS_EAT_BALL = 1;
        public const int ANIMS_BLINK = 2;
        public const int ANIMS_TAIL_HIT = 3;
        public const int ANIMS_SPIT_BALL = 4;
        public const int ANIMS_MAD_FACE = 5;
        public const int ANIMS_DEVIOUS_FACE = 6;
        public const int ANIMS_STUCK_FACE = 7;
        public const int ANIMS_STUCK_FACE_NO_SPIT = 8;
        public const int ANIMS_BODY_IDLE_P1 = 10;
        public const int ANIMS_BODY_IDLE_P2 = 11;
        public const int ANIMS_BODY_IDLE_P3 = 12;
        public const int ANIMS_BODY_IDLE_P4 = 13;
        public const int ANIMS_EYES = 14;
        public const int ANIMS_BOOST = 15;
        public const int ANIMS_SICK_FACE_POST = 16;
        public const int ANIMS_IDLE_SUCK = 17;
        public const int ANIMS_HOLD_BALL = 18;
        public const int ANIMS_TAIL_HURT = 19;
        public const int ANIMS_HAPPY = 20;
        public const int ANIMS_WINGS_HOVER = 22;
        public const int ANIMS_SICK_FACE_PRE1 = 23;
        public const int ANIMS_SICK_FACE_PRE2 = 24;
        public const int ANIMS_UPGRADE_RING = 25;
        public const int ANIMS_IDLE_MOUTH_CLOSED = 26;
        public const int ANIMS_SHIELD_PART = 27;
        public const int ANIMS_SICK_SUCK = 28;
        public const int ANIMS_IDLE_TAIL = 29;
        public const int ANIMS_IDLE_BANANAS = 30;
        public const int ANIMS_IDLE_SHIELD = 31;
        public const int ANIMS_SICK_FACE = 32;
        public const int ANIMS_EAT_BALL_SICK = 33;
        public const int ANIMS_BOOST_2 = 34;
        public const int ANIMS_BOOST_3 = 35;
        public const int ANIMS_IDLE_PEPPERMINT = 36;
        public const int ANIMS_ARROW = 37;
        public const int ANIMS_IDLE_BURP = 38;
        public const int ANIMS_BURPING = 39;
        public const int ANIMS_BURP_MOUTH_CLOSED = 40;
        public const int ANIMS_TAIL_HURT_BARF = 41;
        public const int ANIMS_GAGGING_FACE = 42;
        public const int ANIMS_STRETCHING_FACE = 43;
        public const int ANIMS_BACKING_FACE = 44;
        public const int ANIMS_STUCK_FACE_TEST_ONLY = 45;
        public const int ANIMS_CRYING_FACE = 46;
        public const int ANIMS_HOLD_BALL_BLINK = 47;

        // power up animations
        public const int POWERUP_OFFSET = 48;
        public const int ANIMS_IDLE_ANTENNA = 48;
        public const int ANIMS_IDLE_WAND = 49;
        public const int ANIMS_IDLE_MAGNET = 50;
        public const int POWERUP_TOTAL = 3;

        // disguise animations
        public const int DISGUISE_OFFSET = 51;
        public const int ANIMS_IDLE_GLASSES = 51;
        public const int ANIMS_IDLE_WIDE_MUSTACHE = 52;
        public const int ANIMS_IDLE_WAX_LIPS = 53;
        public const int ANIMS_IDLE_SWEAT_BAND = 54;
        public const int ANIMS_IDLE_JET_FIGHTER = 55;
        public const int ANIMS_IDLE_BABY_FACE = 56;
        public const int ANIMS_IDLE_ARMY_HELMET = 57;
        public const int ANIMS_IDLE_MOHAWK = 58;
        public const int ANIMS_IDLE_HEADPHONES = 59;
        public const int ANIMS_IDLE_EARMUFFS = 60;
        public const int ANIMS_IDLE_HIPHOP_NECKLACE = 61;
        public const int ANIMS_IDLE_SNORKEL = 62;
        public const int ANIMS_IDLE_SWIM_GOGGLES = 63;
        public const int ANIMS_IDLE_BUNNY_EARS = 64;
        public const int ANIMS_IDLE_ELEPHANT_EARS = 65;
        public const int ANIMS_IDLE_STOVE_PIPE_HAT = 66;
        public const int ANIMS_IDLE_ROBOT_HEAD = 67;
        public const int ANIMS_IDLE_GHOST_SHEET = 68;
        public const int ANIMS_IDLE_MOLE_FACE = 69;
        public const int ANIMS_IDLE_BIRD_MASK = 70;
        public const int ANIMS_IDLE_BIRTHDAY_CANDLE = 71;
        public const int ANIMS_IDLE_ELF_EARS = 72;
        public const int ANIMS_IDLE_BIG_EYEBROWS = 73;
        public const int ANIMS_IDLE_CHEF_HAT = 74;
        public const int ANIMS_IDLE_FARMER_HAT = 75;
        public const int ANIMS_IDLE_HOCKEY_MASK = 76;
        public const int ANIMS_IDLE_COW_HORNS = 77;
        public const int ANIMS_IDLE_ASTRO_HELM = 78;
        public const int ANIMS_IDLE_WRAP_SUNGLASSES = 79;
        public const int ANIMS_IDLE_VR_HEADSET = 80;
        public const int ANIMS_IDLE_HARDHAT = 81;
        public const int ANIMS_IDLE_FIRE_CHIEF = 82;
        public const int ANIMS_IDLE_PILLBUG_MASK = 83;
        public const int ANIMS_IDLE_TOILET = 84;
        public const int ANIMS_IDLE_PARTY_HAT = 85;
        public const int ANIMS_IDLE_MAGNET_RADAR = 86;
        public const int ANIMS_IDLE_FROG_HEAD = 87;
        public const int ANIMS_IDLE_WIZARD_HAT = 88;
        public const int DISGUISE_TOTAL = 38;
        public const int ANIMS_MAX = 89;

        
        // shared data is held seperate for each class
        private static SpriteSheet spriteSheet;
        /// <summary>
        /// One table serves every PigPart instance and every subclass that calls the short InitAnim
        /// overload, so the data built by the first instance that loads an index is reused by later
        /// ones. Subclasses that reuse indices for different frames pass their own table instead.
        /// </summary>
        static SpriteAnimShared[] spriteAnimShared = null;

        /// <summary>
        /// attachOfs is the offset from the owner's centre at unit scale. attachOfsWork is rebuilt
        /// from it on each Update, so the stored offset never accumulates scaling or rotation.
        /// </summary>
        protected Vec2 attachOfs = new Vec2(0.0f);
        protected Vec2 attachOfsExtra = new Vec2(0.0f);
        protected Vec2 attachOfsWork = new Vec2(0.0f);
        protected float attachAngleExtra = 0.0f;
        protected float squishX = 0.0f;
        protected float squishSpeedX;
        protected float squishSpeedXStart;
        protected float squishAccX;
        protected float squishY = 0.0f;
        protected float squishSpeedY;
        protected float squishSpeedYStart;
        protected float squishAccY;
        protected float squishTimeModX = 1.0f;
        protected float squishTimeModY = 1.0f;
        private bool flipHoriz;
        private bool flipVert;
        
        protected Player ownerPlayer;
        protected int idleAnimIndex;
        protected bool respondsToBarf = true;
        protected bool xDirection = true;
        /// <summary>
        /// This is static, so one value is shared by every part; PigTail uses it for its own
        /// animation speeds.
        /// </summary>
        protected static float playSpeed = 1.0f;


        /// <summary>
        /// anims is per instance, but only the first instance allocates the shared table. An origin
        /// of 0.5 centres the sprite on pos, which is where the attach math places it.
        /// </summary>
        public PigPart() : base()
        {
            anims = new SpriteAnim[ANIMS_MAX];
            if(spriteAnimShared == null)
            {
                spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
            }
            cellWidth = 32;
            cellHeight = 32;
            Spawn();
            this.origin.set(0.5f);
        }

        /// <summary>
        /// Returns the same value as GetActivePlayer.
        /// </summary>
        public bool isValid()
        {
            return activePlayer;
        }

        /// <summary>
        /// Also copies the offset into the working vector and clears the extra offset and angle, so
        /// a re-attached part does not start with stale extras.
        /// </summary>
        protected void SetAttach(float newOffsetX, float newOffsetY)
        {
            this.attachOfs.x = newOffsetX;
            this.attachOfs.y = newOffsetY;
            this.attachOfsWork.set(this.attachOfs);
            this.attachOfsExtra.set(0, 0);
            this.attachAngleExtra = 0;
        }

        public virtual void ResetPowerup() { }

        /// <summary>
        /// Order matters here. ownerPlayer is assigned first because UpdateScale reads it, and the
        /// idle animation plays at the new owner's playSpeed rather than at the static playSpeed.
        /// </summary>
        public virtual void PlayerConnect(Player newPlayer, float newOffsetX, float newOffsetY, bool newFlipHoriz, bool newFlipVert)
        {
            this.ownerPlayer = newPlayer;
            this.flipHoriz = newFlipHoriz;
            this.flipVert = newFlipVert;
            UpdateScale();
            SetAttach(newOffsetX, newOffsetY);
            PlayAnim(this.idleAnimIndex, newPlayer.playSpeed);
        }

        /// <summary>
        /// Takes the owner's scale and sets each axis's sign from the flip flags, ignoring the
        /// owner's sign. For example, an owner scale of (-1.2, 1.2) with flipHoriz false and
        /// flipVert true gives (1.2, -1.2).
        /// </summary>
        public void UpdateScale()
        {
            this.scale.set(ownerPlayer.scale);
            if(flipHoriz)
            {
                this.scale.x = -Math.Abs(this.scale.x);
            }
            else
            {
                this.scale.x = Math.Abs(this.scale.x);
            }
            if(flipVert)
            {
                this.scale.y = -Math.Abs(this.scale.y);
            }
            else
            {
                this.scale.y = Math.Abs(this.scale.y);
            }
        }
        
        public static void LoadTextures() {}
        
        public override void LoadContent()
        {
            if(spriteSheet == null)
            {
                spriteSheet = new SpriteSheet("data/playeranims.png");
            }
        }

        /// <summary>
        /// Uses the PigPart-wide shared table. Subclasses that must not share entries with other
        /// parts call the overload below with their own array.
        /// </summary>
        protected void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
        {
            InitAnim(newAnimIndex, newLooping, rowEnd, columnEnd, startFrame, frames, spriteAnimShared);
        }

        protected void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames, SpriteAnimShared[] sharedAnims)
        {
            // The table entry is null the first time an index is loaded; after that, each new
            // instance is handed the shared data stored back by the line below.
            anims[newAnimIndex] = new SpriteAnim(sharedAnims[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
            // Writes to the shared table that was passed, so a subclass's shared data stays in its
            // own table.
            sharedAnims[newAnimIndex] = anims[newAnimIndex].sharedData;
        }
    
        // getter and setter methods
        public bool GetActivePlayer()
        {
            return activePlayer;
        }

        public void SetActivePlayer(bool value)
        {
            activePlayer = value;
        }

        public int GetPlayerNum()
        {
            return playerNum;
        }

        public void SetPlayerNum(int value)
        {
            playerNum = value;
        }

        /// <summary>
        /// Does the same placement as Update, but follows any PigGameObj instead of the owner and
        /// leaves out the owner's squash terms. It still reads ownerPlayer.jumpPosZ, so the part
        /// must be connected first, and it does not call base.Update.
        /// </summary>
        public void UpdateToPart(PigGameObj otherObj, FrameTime frameTime)
        {
            this.angle = otherObj.angle;
            this.attachOfsWork.set(this.attachOfs);

            // scrapVec1 is a static scratch vector on PigGameObj that other code also writes, so
            // its value only holds until the next user overwrites it.
            PigGameObj.scrapVec1.set(otherObj.scale);
            // The jump term is added by the same amount to both axes of the scale factor.
            float jumpDisplacement = PigGameObj.scaleModPosZ * this.ownerPlayer.jumpPosZ;
            PigGameObj.scrapVec1.add(jumpDisplacement, jumpDisplacement);
            if(this.flipHoriz)
            {
                PigGameObj.scrapVec1.x = -PigGameObj.scrapVec1.x;
            }
            if(this.flipVert)
            {
                PigGameObj.scrapVec1.y = -PigGameObj.scrapVec1.y;
            }
            this.attachOfsWork.multiply(PigGameObj.scrapVec1);
            // Angles are stored in degrees, so they are converted before rotating. Scaling comes
            // before rotation, so the squash stays aligned with the owner's own axes.
            MathHelp.RotateVector(this.attachOfsWork, angle * Mathf.Deg2Rad);
            this.attachOfsWork.x += otherObj.pos.x;
            this.attachOfsWork.y += otherObj.pos.y;

            pos.set(this.attachOfsWork);
            // The collision rectangle is moved to the new position; without this, hits would still
            // be tested at the previous spot.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtents();
        }

        public override void Update(FrameTime frameTime)
        {
            // Without an owner the part keeps its last position and only the base update runs.
            if (ownerPlayer != null)
			{
				
                this.angle = ownerPlayer.angle;
				this.attachOfsWork.set(this.attachOfs);

                // Worked example: attachOfs (10, 0), owner scale (1, 1), underScaleX 0.2, a jump
                // term of 0 and no flips give a factor of (1.2, 1). The offset becomes (12, 0)
                // before it is rotated by the owner's angle and moved to the owner's position.
                PigGameObj.scrapVec1.set(ownerPlayer.scale);
                // xDirection picks which axis takes the owner's squash: x gets underScaleX, while
                // y gets twice underScaleXBoost plus underScaleY.
                if(xDirection)
                {
                    PigGameObj.scrapVec1.x += this.ownerPlayer.underScaleX;
                }
                else
                {
                    PigGameObj.scrapVec1.y += 2.0f * this.ownerPlayer.underScaleXBoost;
                    PigGameObj.scrapVec1.y += this.ownerPlayer.underScaleY;
                }
                float jumpDisplacement = PigGameObj.scaleModPosZ * ownerPlayer.jumpPosZ;
                PigGameObj.scrapVec1.add(jumpDisplacement, jumpDisplacement);
                // Negating the factor mirrors the offset, so the same part definition can sit on
                // the opposite side of the owner.
                if(flipHoriz)
                {
                    PigGameObj.scrapVec1.x = -PigGameObj.scrapVec1.x;
                }
                if(flipVert)
                {
                    PigGameObj.scrapVec1.y = -PigGameObj.scrapVec1.y;
                }
                attachOfsWork.multiply(PigGameObj.scrapVec1);
                MathHelp.RotateVector(attachOfsWork, angle * Mathf.Deg2Rad);
                attachOfsWork.x += this.ownerPlayer.pos.x;
                attachOfsWork.y += this.ownerPlayer.pos.y;

                this.pos.set(attachOfsWork);
                collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
                UpdateCollExtents();
			}
            
			base.Update(frameTime);
        }

        /// <summary>
        /// Unlike Update, this needs ownerPlayer to be set. ClampFrameNum runs first so the frame
        /// index is in range before either draw call.
        /// </summary>
        public override void Draw()
        {
            this.currentAnim.ClampFrameNum();
            // Fills the scratch draw vectors: scrapDrawVec1 is the draw position and scrapDrawVec2
            // the draw scale used below.
            PigGameObj.PrepScrapDrawVecsCamera(this.pos, ownerPlayer.jumpPosZ, this.scale, this.ownerPlayer.jumpPosZ);

			// boosting drawing
            if(ownerPlayer.IsBoosting())
            {
                this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
                // While the owner is boosting, a second copy is drawn at half colour with an extra
                // argument of 1.
                this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color / 2.0f, 1);
            }
            else
            {
                this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
            }
		}
    }
