/*
 * Provides a sprite button that starts the pause flow from gameplay when it is selected and
 * pausing is allowed.
 */
using Rewired;           //External Input Library
using UnityEngine;       //Game Functionality, used in GLTexture class

    public sealed class ButtonInGamePause : ButtonSprite
    {
        public ButtonInGamePause(MenuBase _parentMenu, ButtonActioner actioner, int color)
            : base(_parentMenu, actioner, color)
        {
            noTouchToFocus = true;
        }

        public override void LoadContent()
        {
            paddingX = paddingY = 50;
            // The sheet and background sprite are set up only when no box texture exists yet, and
            // this happens before base.LoadContent runs.
            if (boxTexture == null)
            {
                boxTexture = GLTexture.GetSpriteCollection("data/playeranims.png");
                backgroundBox = new SpriteObj(boxTexture, "ButtonInGamePause");
                backgroundBox.scale.set(2); 
            }
            base.LoadContent();


        }
        public override bool onSelect()
        {
            // Returns false without pausing when the button is inactive or the game will not pause
            // now.
            if (active == true && MidGame.staticMidGame.CanPause())
            {
                MidGame.staticMidGame.StartPauseFromInGame();
                return true;
            }

            return false;
        }
    }
