/*
 * Shows the player's owned powerups as a row of sprites on a gallery button. GetObjSprites
 * refreshes hasPowerup from the player's progress and packs the matching anims from powerupArt
 * into objSprites. CycleObjSprites rotates that row so a different owned powerup comes first.
 * LoadContent must run before either of them, since it creates powerupArt.
 */
using Rewired;           //External Input Library
using UnityEngine;       //Game Functionality, used in GLTexture class

public sealed class ButtonGalleryPowerup : ButtonGalleryBase
    {
        PowerupBase powerupArt;
        /// <summary>
        /// One flag per powerup index. Only GetObjSprites refreshes it, and CycleObjSprites reads
        /// it as that call left it.
        /// </summary>
        bool[] hasPowerup = new bool[7];

        public ButtonGalleryPowerup(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
            : base(newTexture, _parentMenu, text, _fontDrawer, actioner, color)
        {
            Init(newTexture, _parentMenu, text, _fontDrawer, actioner, color);
        }


        public ButtonGalleryPowerup(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
            : base(_parentMenu, text, _fontDrawer, actioner, color)
        {

            // This overload has no texture argument, so Init gets the default back texture.
            Init(PigGameButton.defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            baseDrawPos.set(0);

            powerupArt = new PowerupBase();
            powerupArt.LoadContent();
        }

        public override void GetObjSprites()
        {

            for (int i = 0; i < hasPowerup.Length; i++)
            {
                hasPowerup[i] = MidGame.playerProgress.PowerupCountGet(i) > 0;
            }

            // Index 4 is hidden unless the mode's goal type is GOAL_ALL_BALLS_HEALTH or
            // GOAL_DEFEAT_BOSS, whatever the player owns.
            if (MidGame.GetCurrentGameMode().goalType != LevelObj.GOAL_ALL_BALLS_HEALTH && MidGame.GetCurrentGameMode().goalType != LevelObj.GOAL_DEFEAT_BOSS)
            {
                hasPowerup[4] = false;
            }

            // Owned powerups go to the front in index order, so owning 1, 3 and 5 gives anim1,
            // anim3, anim5, then nulls. Packing stops once objSprites is full.
            int goodIndex = 0;
            for (int i = 0; i < hasPowerup.Length && goodIndex < objSprites.Length; i++)
            {
                //Only show real powerups
                if (hasPowerup[i])
                {
                    objSprites[goodIndex] = powerupArt.anims[i];
                    goodIndex++;
                }
            }

            // Clears the leftover slots so sprites from an earlier call are not kept.
            for (int i = goodIndex; i < objSprites.Length; i++)
            {
                objSprites[i] = null;
            }
        }

        public override void CycleObjSprites()
        {
            // Moves the start one index on, wrapping back to 0 after the last index.
            cycleIncr++;
            if (cycleIncr >= hasPowerup.Length)
            {
                cycleIncr = 0;
            }


            //Skip powers
            bool loopOk = false;
            // Searches forward from the new start for an owned index, wrapping once; loopOk marks
            // the wrap and ends the search back at the start. Starting from 0, one pass covers
            // every index, so reaching the end stops the search. With nothing owned, cycleIncr
            // keeps its stepped value.
            for (int i = cycleIncr; loopOk == false || i != cycleIncr; i++)
            {
                if (i >= hasPowerup.Length)
                {
                    if (cycleIncr == 0)
                    {
                        //loop broke
                        break;
                    }

                    i = 0;
                    loopOk = true;
                }

                if (hasPowerup[i] == true)
                {
                    //we found power
                    cycleIncr = i;
                    break;
                }
            }



            // Fills objSprites with the same wrapped walk, starting at the found index. Owning 1,
            // 3 and 5 with the start stepped to 2 finds 3 and gives anim3, anim5, anim1.
            loopOk = false;
            int goodIndex = 0;
            for (int i = cycleIncr; (loopOk == false || i != cycleIncr) && goodIndex < objSprites.Length; i++)
            {
                if (i >= hasPowerup.Length)
                {
                    if (cycleIncr == 0)
                    {
                        //loop broke
                        break;
                    }

                    
                    i = 0;
                    loopOk = true;
                }

                //Only show real powerups
                if (hasPowerup[i])
                {
                    objSprites[goodIndex] = powerupArt.anims[i];
                    goodIndex++;
                }
            }

            for (int i = goodIndex; i < objSprites.Length; i++)
            {
                objSprites[i] = null;
            }
        }

    }
