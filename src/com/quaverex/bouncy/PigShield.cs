/*
 * A two-hit shield that sits on its owner and spins. ResetShieldHealth starts it at scale 0, and
 * the START state grows it to full size. In ACTIVE, each AbsorbsDamage call either spends one
 * health, with a burst of chunks and a sound, or blocks the hit for free while the damage timer
 * runs. At zero health it shrinks through DYING to DEAD. While that timer runs, Update re-rolls
 * flashCount and Draw repeats the ring of sprites that many times, so the shield flickers after
 * each hit.
 */
using System;
using Color = UnityEngine.Color;
using Rectangle = UnityEngine.Rect;

    public sealed class PigShield : PigPart
    {
        // members
        private int health;
        /// <summary>
        /// This is static, so every shield starts with two hits.
        /// </summary>
        private static int healthMax = 2;
        private float pieceAngle = 0.0f;
        public const int STATE_START = 0;
        public const int STATE_ACTIVE = 1;
        public const int STATE_DYING = 2;
        public const int STATE_DEAD = 3;
        DelayTimer damageTimerWait = new DelayTimer(1000.0f);
        float rotateSpeed = 0.01f;
        float shieldScale = 2.0f;
        int flashCount = 1;
        /// <summary>
        /// Sets how often flashCount is re-rolled during the damage cooldown.
        /// </summary>
        DelayTimer flashCountChangeTimer = new DelayTimer(30.0f);

        public PigShield() : base()
        {
            
        }

        /// <summary>
        /// Entering a state has no side effects here; all timing is done in Update through
        /// currentStateTime.
        /// </summary>
        public override void SetState(int newState)
        {
            this.currentState = newState;
            this.currentStateTime = 0.0f;
        }

        public void ResetShieldHealth(LevelObj newLevel)
        {
            this.currentLevel = newLevel;
            this.health = healthMax;
            Green(1.0f);
            Red(0.4f);
            Blue(0.5f);
            Scale(0);
            this.flashCount = 1;
            // readyUp is called so the first damage check after a reset finds the timer ready.
            this.damageTimerWait.readyUp();
            SetState(STATE_START);
        }

        /// <summary>
        /// Returns whether the hit is blocked. START and DYING always block, and DEAD never does.
        /// In ACTIVE, a ready timer with health left costs one health and blocks, a running timer
        /// blocks for free, and otherwise the hit passes. With healthMax at 2, the first hit leaves
        /// 1 health and the second reaches 0 and moves to DYING.
        /// </summary>
        public bool AbsorbsDamage()
        {
            if(currentState == STATE_START || currentState == STATE_DYING)
            {
                return true;
            }
            else if(currentState == STATE_ACTIVE)
            {
                if(this.damageTimerWait.isReady() && this.health > 0)
                {
                    FxInfoPack.staticPack.Clear();
                    FxInfoPack.staticPack.startPos.set(this.pos);
                    FxInfoPack.staticPack.speedAdd = 0.2f;
                    FxInfoPack.staticPack.speedMin = 0.3f;
                    FxInfoPack.staticPack.decelSpeed = 0.0005f;
                    FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
                    FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
                    FxInfoPack.staticPack.spinSpeedMin = 0.05f;
                    FxInfoPack.staticPack.launchAngleRange = 10;
                    FxInfoPack.staticPack.newIdleAnimIndex = 71;
                    FxInfoPack.staticPack.newRed = this.color.r;
                    FxInfoPack.staticPack.newGreen = this.color.g;
                    FxInfoPack.staticPack.newBlue = this.color.b;
                    FxInfoPack.staticPack.startScale = 3;
                    FxInfoPack.staticPack.endScale = 0.0f;
                    FxInfoPack.staticPack.lifetime = 3000;
                    // flashCount is normally 1 here, because Update resets it whenever the timer
                    // is ready, so one ring of chunks is launched.
                    for(var i = 0; i < this.flashCount; i++)
                    {
                        // Chunks sit just outside the owner at a radius of scale.x * (hitWidthHalf
                        // + 6), e.g. 2 * (16 + 6) = 44. There is one chunk per 2 units of
                        // hitWidthHalf, spaced evenly round 360 degrees, e.g. 8 chunks 45 degrees
                        // apart. Below 2, the count truncates to 0 and the loop does not run.
                        var launchPolarMag = this.scale.x * (this.ownerPlayer.hitWidthHalf + 6.0f);
                        var launchPolarAngle = this.angle;
                        var chunkFlashCount = (int)(this.ownerPlayer.hitWidthHalf * 0.50f);
                        var launchPolarAngleStep = 360.0f / chunkFlashCount;
                        for(int j = 0; j < chunkFlashCount; j++)
                        {
                            PigGameObj.scrapVec1.set(launchPolarMag, 0);
                            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(launchPolarAngle));
                            PigGameObj.scrapVec1.add(this.pos);
                            FxInfoPack.staticPack.velLaunchAngle = launchPolarAngle;
                            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
                            FxChunksGeneral.LaunchGroupSpread(1);
                            launchPolarAngle += launchPolarAngleStep;
                        }
                    }

					PigGameObj.PlaySound(MidGame.SHIELD_SHATTER_SOUND);
                    this.health--;
                    Green(0.8f);
                    Red(0.8f);
                    Blue(0.5f);
                    // Restarting both timers opens the cooldown, during which hits are blocked at
                    // no cost and Draw flickers.
                    this.damageTimerWait.reset();
                    this.flashCountChangeTimer.reset();
                    if(this.health <= 0)
                    {
                        SetState(STATE_DYING);
                    }
                    return true;
                }
                else if(!this.damageTimerWait.isReady())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reaching DEAD is not enough on its own: health must be spent and the cooldown from the
        /// last hit must have run out.
        /// </summary>
        public bool ShieldIsDead()
        {
            if(this.health <= 0)
            {
                return this.damageTimerWait.isReady() && currentState == STATE_DEAD;
            }
            return false;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            int cellHeightHalf = 32;
            int cellWidthHalf = 32;
            idleAnimIndex = ANIMS_IDLE_SHIELD;
            InitAnim(idleAnimIndex, true, cellWidthHalf, cellHeightHalf, new Point(3, 17), 8);
            respondsToBarf = false;
        }

        public override void Update(FrameTime frameTime)
        {
            float timeModifier = frameTime.GetStep() * lm;
            this.damageTimerWait.update(timeModifier);
            // During the cooldown, flashCount is re-rolled to Rand.Next(4) + 2 each time the
            // change timer fires; otherwise it is held at 1.
            if(!this.damageTimerWait.isReady())
            {
                this.flashCountChangeTimer.update(timeModifier);
                if(this.flashCountChangeTimer.isReady())
                {
                    this.flashCountChangeTimer.reset();
                    this.flashCount = CalnoLioBase.Rand.Next(4) + 2;
                }
            }
            else
            {
                this.flashCount = 1;
            }
            if(ownerPlayer != null)
            {
                // The shield is centred on the owner rather than placed by the attach offset, and
                // base Update is not called.
                this.pos.set(ownerPlayer.pos);
                this.angle += rotateSpeed * timeModifier;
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
                    Scale(shieldScale * currentStateTime / targetTime);
                    if(this.currentStateTime >= targetTime)
                    {
                        Scale(shieldScale);
                        SetState(STATE_ACTIVE);
                    }
                    break;
                }
                case STATE_DYING:
                {
                    var targetTime = 1000.0f;
                    if(this.currentStateTime >= targetTime)
                    {
                        SetState(STATE_DEAD);
                    }
                    else
                    {
                        // Shrinks linearly to 0 over 1000 units; at 250 the scale is 2 * 750 /
                        // 1000 = 1.5.
                        Scale(shieldScale * (targetTime - currentStateTime) / targetTime);
                    }
                    break;
                }
            }
        }

        public override void Draw()
        {
            this.currentAnim.ClampFrameNum();
            // Scale is raised by 0.03 per flash for this draw only and restored at the end, so 2.0
            // with flashCount 3 draws at 2.09.
            float startScale = this.scale.x;
            Scale(startScale + (this.flashCount * 0.03f));
            for(var i = 0; i < this.flashCount; i++)
            {
                var launchPolarMag = scale.x * (this.ownerPlayer.hitWidthHalf + 6.0f);
                var launchPolarAngle = this.angle;
                var chunkFlashCount = (int)(this.ownerPlayer.hitWidthHalf * 0.50f);
                var launchPolarAngleStep = 360.0f / chunkFlashCount;
                for(int j = 0; j < chunkFlashCount; j++)
                {
                    PigGameObj.scrapDrawVec1.set(launchPolarMag, 0);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(launchPolarAngle));
                    // Opacity follows each piece's horizontal distance from the centre: 0.4 at the
                    // top and bottom of the ring, 1.0 at the sides, and 0.7 at 60 degrees. It also
                    // shifts the tint slightly redder and less blue. Each piece is turned 90
                    // degrees past its polar angle.
                    var randOpacity = Math.Abs(PigGameObj.scrapDrawVec1.x / launchPolarMag) * 0.60f + 0.40f;
                    PigGameObj.scrapDrawVec1.add(this.pos);
                    this.currentAnim.Draw(PigGameObj.scrapDrawVec1, launchPolarAngle + 90, this.origin, this.scale, Red() + randOpacity * 0.05f,Green(), Blue() - randOpacity*0.1f, randOpacity, 1);
                    launchPolarAngle += launchPolarAngleStep;
                }
            }
            Scale(startScale);
        }
    }
