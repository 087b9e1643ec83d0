/*
 * Places an eye sprite on a player's pig head. LoadContent registers a one-frame idle animation
 * into a static array that all instances share, PlayerConnect starts that animation, and Update
 * moves the eyes each frame. The new position is the head's position plus the player's eye offset
 * plus an attach offset, scaled and rotated like the owner. PigEyesRobot keeps that flow but
 * refills the idle slot from its own shared array.
 */
using UnityEngine;

public class PigEyes : PigPart
{
   public PigEyes()
   {
      this.anims = new SpriteAnim[ANIMS_EYES_MAX];
      
      // Only the first instance allocates the shared array; later instances pass that same array
      // to InitAnim.
      if (PigEyes.spriteAnimSharedEyes == null)
      {
         PigEyes.spriteAnimSharedEyes = new SpriteAnimShared[ANIMS_EYES_MAX];
      }
          
      this.cellWidth = 32;
      this.cellHeight = 32;
            
      this.Spawn();
   }
      
   static SpriteAnimShared[] spriteAnimSharedEyes = null;
   
   protected const int ANIMS_EYES_IDLE = 0;
   /// <summary>
   /// This count sizes both the per-instance anims array and each shared array, so any new
   /// animation index needs it raised.
   /// </summary>
   protected const int ANIMS_EYES_MAX = 1;

   public override void  LoadContent()
   {
       base.LoadContent();

       int cellW = 32;
       int cellH = 32;
               
       this.InitAnim(ANIMS_EYES_IDLE, true, cellW, cellH, new Point(13, 0),1,PigEyes.spriteAnimSharedEyes);
      
      // This is set after base.LoadContent, so it overrides whatever value the base leaves.
      this.respondsToBarf = false;
   }
      
   public override void  PlayerConnect(Player newPlayer, float newOffsetX, float newOffsetY, bool newFlipHoriz, bool newFlipVert)
   {
      base.PlayerConnect(newPlayer, newOffsetX, newOffsetY, newFlipHoriz, newFlipVert);
      
      this.PlayAnim(ANIMS_EYES_IDLE, PigPart.playSpeed);
   }
   
   Vec2 eyesOfs = new Vec2(0);
   
   public override void  Update(FrameTime frameTime)
   {
      // With no owner, the position, angle and scale stay as they were, but the current animation
      // still advances below.
      if (this.ownerPlayer != null)
      {
         this.angle = this.ownerPlayer.angle;
         
         this.attachOfsWork.set(this.attachOfs);
         PigGameObj.scrapVec1.set(this.ownerPlayer.scale);
         
         // Example: owner scale (1,1), scaleModPosZ times jumpPosZ of 0.5 and attachOfs (2,0) give
         // a multiplier of (1.5,1.5) and a working offset of (3,0) before rotation.
         float stacked = PigGameObj.scaleModPosZ * ownerPlayer.jumpPosZ;
         
         PigGameObj.scrapVec1.add(stacked, stacked);
         this.attachOfsWork.multiply(PigGameObj.scrapVec1);
         
         MathHelp.RotateVector(this.attachOfsWork, MathHelp.toRadians(this.angle));
         
         
         this.ownerPlayer.GetEyeOfs(this.eyesOfs);
         
         this.pos.set(this.ownerPlayer.pigHead.pos);
         this.pos.add(eyesOfs);
         this.pos.add(this.attachOfsWork);
         
         // The owner's angle set above is used only for that rotation; the eyes end up with the
         // head's angle.
         this.angle = this.ownerPlayer.pigHead.angle;
         
         // Absolute values keep a flipped head from flipping the eyes. A head scale of (-1,0.8)
         // gives 0.9 on both axes.
         float absScale = 0.5f * (Mathf.Abs(this.ownerPlayer.pigHead.scale.x) + Mathf.Abs(this.ownerPlayer.pigHead.scale.y));
         this.scale.set(absScale);
      }
      
      if (this.currentAnim != null)
      {
         this.currentAnim.Update(frameTime);
      }
   }
}

public sealed class PigEyesRobot : PigEyes
{

   public PigEyesRobot()
   {
      if (spriteAnimSharedEyesRobot == null)
      {
         spriteAnimSharedEyesRobot = new SpriteAnimShared[ANIMS_EYES_MAX];
      }
   }

   static SpriteAnimShared[] spriteAnimSharedEyesRobot = null;
   
   public override void  LoadContent()
   {
      base.LoadContent();

      int cellW = 32;
      int cellH = 32;
            
      // This refills the idle slot that base.LoadContent just filled, so robot eyes take their
      // frames from their own shared array.
      this.InitAnim(ANIMS_EYES_IDLE, true, cellW, cellH, new Point(17, 1),1,spriteAnimSharedEyesRobot);
   }
}
