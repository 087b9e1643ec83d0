/*
 * A peppermint that trails its owner and soaks up barf. It grows in during START, then in ACTIVE
 * it shrinks as CancelsBarf spends its uses, and it turns DEAD with a flash once none are left.
 * ResetPeppermint needs ownerPlayer already set, since entering START copies the owner's position.
 * Update positions the peppermint itself and never calls the PigPart update, so the attach offset
 * and collision rectangle are not used.
 */
using Color = UnityEngine.Color;
using Rectangle = UnityEngine.Rect;

    public sealed class PigPeppermint : PigPart
    {
        // members
        public static int USES_MAX = 15;
        public const int STATE_START = 0;
        public const int STATE_ACTIVE = 1;
        public const int STATE_DEAD = 2;
        DelayTimer stopTimer = new DelayTimer(500.0f);
        DelayTimer spitTimer = new DelayTimer(800.0f);
        float rotateSpeed = 0.01f;
        float peppermintScale = 2.0f;
        float lerpTarget = 0.05f;
        float lockDist = 100.0f;
        float endTime = 1000.0f;
        int uses = PigPeppermint.USES_MAX;
        Vec2 targetPos = new Vec2(0.0f);

        public PigPeppermint() : base()
        {
            
        }

        public override void SetState(int newState)
        {
            this.currentState = newState;
            this.currentStateTime = 0.0f;

            switch (newState)
            {
                case STATE_START:
                {
                    // Every reset refills all 15 uses.
                    uses = USES_MAX;
                    this.targetPos.set(this.ownerPlayer.pos);
                    break;
                }
                case STATE_DEAD:
                {
                    FlashDelete();
                    uses = 0;
                    break;
                }
            }
        }

        public void ResetPeppermint(LevelObj newLevel)
        {
            this.currentLevel = newLevel;
            SetState(STATE_START);
        }

        public bool PeppermintIsDead()
        {
            return currentState == STATE_DEAD;
        }

        /// <summary>
        /// Each call that returns true spends one use. The switch to DEAD happens on the next
        /// Update, not here.
        /// </summary>
        public bool CancelsBarf()
        {
            if(uses > 0)
            {
                uses--;
                return true;
            }
            return false;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            int cellHeightHalf = 32;
            int cellWidthHalf = 32;
            idleAnimIndex = ANIMS_IDLE_PEPPERMINT;
            InitAnim(idleAnimIndex, true, cellWidthHalf, cellHeightHalf, new Point(4, 16), 1);
            respondsToBarf = false;
            Alpha(0.5f);
        }

        public override void Update(FrameTime frameTime)
        {
            float timeModifier = frameTime.GetStep() * lm;
            if (ownerPlayer != null)
            {
                // The target sits lockDist (100) units along the negative x axis, rotated by the
                // owner's angle. pos moves a fixed fraction of the way there on each Update, so
                // the lag depends on the number of frames, not on the time step.
                PigGameObj.scrapVec1.set(-this.lockDist, 0.0f);
                MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.ownerPlayer.angle));
                PigGameObj.scrapVec1.add(this.ownerPlayer.pos);

                this.targetPos.set(PigGameObj.scrapVec1);
                this.angle += rotateSpeed * timeModifier;
                this.pos.set(MathHelp.Lerp(this.pos.x, this.targetPos.x, this.lerpTarget), MathHelp.Lerp(this.pos.y, this.targetPos.y, this.lerpTarget));
            }
            
            if (this.currentAnim != null)
            {
                this.currentAnim.Update(frameTime);
            }
            currentStateTime += timeModifier;
            switch (currentState)
            {
                case STATE_START:
                {
                    var targetTime = 300.0f;
                    this.lerpTarget = 0.05f;
                    // Grows linearly from 0 to peppermintScale over 300 time units; at 150 the
                    // scale is 2.0 * 150 / 300 = 1.0.
                    Scale(peppermintScale * currentStateTime / targetTime);
                    if(this.currentStateTime >= targetTime)
                    {
                        // Once fully grown, the peppermint follows twice as tightly.
                        this.lerpTarget = 0.1f;
                        Scale(peppermintScale);
                        SetState(STATE_ACTIVE);
                    }
                    break;
                }
                case STATE_ACTIVE:
                {
                    if(this.uses <= 0)
                    {
                        SetState(STATE_DEAD);
                    }
                    else
                    {
                        // The 1.75f makes the division floating point. With 15 uses the scale is
                        // 2.0, and with 6 it is 0.25 + 1.75 * 6 / 15 = 0.95; it never falls to
                        // 0.25 while any use remains.
                        Scale(0.25f + (1.75f * this.uses / PigPeppermint.USES_MAX));
                    }
                    break;
                }
            }
        }

        private void FlashDelete()
        {
            // staticPack is shared, so Clear drops settings left by other effects before it is
            // filled and one flash is launched from it.
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(this.pos);
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = 3;
            FxInfoPack.staticPack.endScale = 3.0f;
            FlashObj.LaunchGroupSpread(1);
        }

        public override void Draw()
        {
            this.currentAnim.ClampFrameNum();
            // A faint grey copy is drawn at the full peppermintScale behind the real one, which
            // shrinks with uses, so the gap shows how much is left.
            PigGameObj.scrapDrawVec2.set(this.peppermintScale);
            float opacity = 0.2f;
            this.currentAnim.Draw(this.pos, 0, this.origin, PigGameObj.scrapDrawVec2, opacity, opacity, opacity, 1.0f, 0);
            this.currentAnim.Draw(this.pos, 0, this.origin, this.scale, Red(),Green(), Blue(), 1.0f, 0);

        }
    }
