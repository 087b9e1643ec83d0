/*
 * A player marker drawn at the owner's position. LoadContent builds one frame per player plus an
 * upgrade ring, and PlayAnimSymbol maps a player index of 0 to 3 onto the four player frames.
 * TriggerGrow starts a short pulse that Update eases from the base scale toward a larger or
 * smaller size, after which the size snaps back. DrawEasyView draws a larger copy, sized by a
 * static setting shared by every symbol.
 */
using Color = UnityEngine.Color;
using Rectangle = UnityEngine.Rect;

    public sealed class PigSymbol : PigPart
    {
        private static float symbolScale = 0.25f;
        private static float symbolScaleGrow = 0.4f;
        private static float symbolScaleShrink = 0.15f;
        /// <summary>
        /// Names and sizes are parallel arrays read with the same symbolExtraSizeIndex; the default
        /// index of 1 gives an extra size of 2.0.
        /// </summary>
        public static string[] symbolExtraSizeNames = {"PIG_SYMBOL_SIZE_0_OFF","PIG_SYMBOL_SIZE_1_SMALL","PIG_SYMBOL_SIZE_2_MEDIUM", "PIG_SYMBOL_SIZE_3_LARGE"};
        public static float[] symbolExtraSize = {1.0f, 2.0f, 4.0f, 6.0f};
        public static int symbolExtraSizeIndex = 1;
        protected SpriteAnim upgradeAnim;
        float symbolScaleCurrent = symbolScale;
        float symbolEndSizeGrow = symbolScale;
        float symbolStartSizeGrow = symbolScale;
        DelayTimer targetSizeGrowTimer = new DelayTimer(250.0f);
        public PigSymbol() : base()
        {
            
        }

        public override void LoadContent()
        {
            base.LoadContent();
            int cellHeightHalf = 16;
            int cellWidthHalf = 16;
            // idleAnimIndex stays 0, so PlayerConnect plays ANIMS_IDLE, which is the same frame as
            // the first player's.
            InitAnim(ANIMS_IDLE, true, cellWidthHalf, cellHeightHalf, new Point(0, 2), 1);
            InitAnim(ANIMS_BODY_IDLE_P1, true, cellWidthHalf, cellHeightHalf, new Point(0, 2), 1);
            InitAnim(ANIMS_BODY_IDLE_P2, true, cellWidthHalf, cellHeightHalf, new Point(0, 4), 1);
            InitAnim(ANIMS_BODY_IDLE_P3, true, cellWidthHalf, cellHeightHalf, new Point(1, 4), 1);
            InitAnim(ANIMS_BODY_IDLE_P4, true, cellWidthHalf, cellHeightHalf, new Point(2, 4), 1);
            InitAnim(ANIMS_UPGRADE_RING, true, cellWidthHalf, cellHeightHalf, new Point(11, 14), 1);
            respondsToBarf = false;
            // The ring is played here only to capture its SpriteAnim in upgradeAnim; a later
            // PlayAnim call replaces it as currentAnim.
            PlayAnim(ANIMS_UPGRADE_RING, 1.0f);
            this.upgradeAnim = this.currentAnim;
        }

        public void PlayAnimSymbol(int newIndex, float playSpeed)
        {
            // Player frames start at ANIMS_BODY_IDLE_P1 (10), so index 2 plays 12, which is
            // ANIMS_BODY_IDLE_P3.
            PlayAnim(newIndex + ANIMS_BODY_IDLE_P1, playSpeed);
        }

        /// <summary>
        /// Both directions start from the base scale of 0.25; only the end differs, 0.4 to grow and
        /// 0.15 to shrink.
        /// </summary>
        public void TriggerGrow(bool grow)
        {
            this.targetSizeGrowTimer.reset();
            if(grow)
            {
                this.symbolStartSizeGrow = symbolScale;
                this.symbolEndSizeGrow = symbolScaleGrow;
            }
            else
            {
                this.symbolStartSizeGrow = symbolScale;
                this.symbolEndSizeGrow = symbolScaleShrink;
            }
        }

        public override void Update(FrameTime frameTime)
        {
            float timeModifier = frameTime.GetStep() * lm;
            if (ownerPlayer != null)
			{
                this.angle = 0.0f;
                this.pos.set(ownerPlayer.pos);
                // Uses symbolScaleCurrent from the previous Update, since the pulse is stepped
                // after this block. For example, in multiplayer the scale is 0.25 * (owner scale.x
                // + minScale) * 2.0.
                var scale = this.symbolScaleCurrent * (ownerPlayer.scale.x + Player.minScale);
                if(MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
                {
                    scale *= 2.0f;
                }
                else
                {
                    scale *= 1.4f;
                }
                this.scale.set(scale);
			}
            this.targetSizeGrowTimer.update(timeModifier);
            if(!this.targetSizeGrowTimer.isReady())
            {
                // At a percentDone of 0.5 in a grow pulse, the lerp gives 0.25 + (0.4 - 0.25) *
                // 0.5 = 0.325.
                this.symbolScaleCurrent = MathHelp.Lerp(this.symbolStartSizeGrow, this.symbolEndSizeGrow, this.targetSizeGrowTimer.percentDone());
            }
            else
            {
                // When the timer finishes, the size returns straight to 0.25 rather than easing
                // back.
                this.symbolScaleCurrent = PigSymbol.symbolScale;
            }
            if (this.currentAnim != null)
            {
                this.currentAnim.Update(frameTime);
            }
        }

        public void DrawEasyView()
        {
            // Index 1 with an owner scale of 1.0 gives 3.0, drawn at 0.8 alpha; this size does not
            // depend on symbolScaleCurrent.
            PigGameObj.scrapDrawVec2.set(symbolExtraSize[symbolExtraSizeIndex] + ownerPlayer.scale.x);
            this.currentAnim.Draw(this.pos, this.angle, this.origin, PigGameObj.scrapDrawVec2, Red(), Green(), Blue(), 0.8f);
        }

        public override void Draw()
        {
            this.currentAnim.ClampFrameNum();
            PigGameObj.PrepScrapDrawVecsCamera(this.pos, ownerPlayer.jumpPosZ, this.scale, this.symbolScaleCurrent * ownerPlayer.jumpPosZ);

			// boosting drawing
            if(ownerPlayer.IsBoosting())
            {
                this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
                this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color / 2.0f, 1);
            }
            else
            {
                this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
            }
		}
    }
