/*
 * Models race gates, each sitting at the center of a 64-unit grid cell, joined in pairs by
 * introducePartner, after which the primary gate owns the pair. The primary computes a trigger
 * rectangle spanning both gates, forwards state changes to its partner, and in Update checks every
 * player whose team is lit on this pair. A player entering the rectangle clears the team here and
 * lights it on the team node of the next RaceLinkNode in the ring, marking that gate as a lap
 * finish when the next link is number 0. Lit teams are drawn as a line of sprites between the two
 * gates.
 */
using System;
using UnityEngine;

public sealed class RaceTeamNode : AnimSpriteObj
{
    protected static int ANIMS_IDLE = 0;
    protected static int ANIMS_MAX = 1;
    
    
    public const float expandTime = 200.0f;
    public RaceLinkNode linkNode;
    public const int STATE_OFF = 0;
    public const int STATE_ON = 2;
    public static SpriteAnimShared[] spriteAnimShared;
    public static SpriteSheet spriteSheet;
    /// <summary>
    /// The other gate of the pair; primaryNode is this object on the primary side and the partner
    /// on the other, and Launch clears both.
    /// </summary>
    public RaceTeamNode partner;
    protected RaceTeamNode primaryNode;
    public const int objMax = 30;
    /// <summary>
    /// Shared with RaceLinkNode.InitializeRaceNodes and FindNextAINode; points at whichever pool
    /// LaunchObj or StaticLoad last selected.
    /// </summary>
    public static RaceTeamNode[] objList;
    private static RaceTeamNode[] objListGame;
    private static RaceTeamNode[] objListEditor;

    private static DelayTimer electricityChange = new DelayTimer(10000);
    
    protected Vec2 vel = new Vec2(0);
    public float playSpeed = 1;
    protected Rectangle targetRec = new Rectangle();
    private int internalIndex;
    private int gridX;
    private int gridY;
    /// <summary>
    /// Indexed by team; Update uses the player list index as the team index, one slot each for up
    /// to four.
    /// </summary>
    private bool[] lightTeam = new bool[4];
    /// <summary>
    /// Set on a gate pair when crossing it finishes a lap for that team.
    /// </summary>
    private bool[] completesLap = new bool[4];
    public static int Range = 100;
    protected static Electricity electricity = null;
    
    protected DelayTimer lightningAnimTimer = new DelayTimer(100);

    /// <summary>
    /// All instances share one SpriteAnimShared array, created by the first constructor call.
    /// </summary>
    public RaceTeamNode() {
        anims = new SpriteAnim[ANIMS_MAX];
        if (spriteAnimShared == null) {
            spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        }
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 24;
        hitHeightHalf = 24;
    }

    public void findPartner()
    {
      if (partner != null)
      {
        return;
      }
      
      int directionX = (int)Mathf.Cos(angle*Mathf.PI/180.0f);
      int directionY = (int)Mathf.Sin(angle*Mathf.PI/180.0f);

      int spawnX = gridX+directionX;
      int spawnY = gridY+directionY;
    }
    
    public override void LoadContent() {
        // Only one animation exists; Draw and DrawConnection pick its frames by index.
        InitAnim(ANIMS_IDLE, true, 16, 16, new Point(10, 3), 5);
        PlayAnim(ANIMS_IDLE, 0);

        pos.x = 600;
        pos.y = 600;
        scale.set(2.0f);
        origin.set(0.5f);
    }
    
    /// <summary>
    /// Clears partner, primaryNode and linkNode, so introducePartner and
    /// RaceLinkNode.InitializeRaceNodes must run after it for the gate to react.
    /// </summary>
    public void Launch(int spawnGridX, int spawnGridY, float newAngle) {
        Spawn();
        // Grid cell to world center: cell (3, 1) gives (224, 96).
        pos.set((spawnGridX+0.5f) * 64, (spawnGridY+0.5f) * 64);
        gridX = spawnGridX;
        gridY = spawnGridY;
        angle = newAngle;
        partner = null;
        primaryNode = null;
        findPartner();
        linkNode = null;
        collRect.FindCollRect(spawnGridX, spawnGridY, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        // Collision is switched off; players are detected by the primary's targetRec in Update
        // instead.
        CollOn(false);
        linkNode = null;
        for (int i = 0; i < lightTeam.Length; i++)
        {
          lightTeam[i] = false;
          completesLap[i] = false;
          ClearTeam(i);
        }
        
        // primaryNode is still null here, so isPrimary is false and the state is not forwarded.
        SetState(STATE_ON);
    }

    /// <summary>
    /// Returns the link node of the first live gate, in pool order, with the team lit, or null when
    /// there is none. Lighting is mirrored onto both gates, so either gate of the lit pair can
    /// match.
    /// </summary>
    public static RaceLinkNode FindNextAINode(int teamI)
    {
      for (int i = 0; i < objList.Length; i++) {
        if (objList[i] != null && !objList[i].Deleted()) {
          if (objList[i].lightTeam[teamI])
          {
            return objList[i].linkNode;
          }
        }
      }
      return null;
    }
    
    /// <summary>
    /// Same slot search as RaceLinkNode.LaunchObj, but the level registers the gate through
    /// GetNewOtherObj.
    /// </summary>
    public static RaceTeamNode LaunchObj(int spawnGridX, int spawnGridY, float newAngle) {
        if (PigGameBase.editorActive) {
            objList = objListEditor;
        } else {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; i++) {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0) {
                objList[i].Launch(spawnGridX, spawnGridY, newAngle);
                return objList[i];
            }
        }
        return null;
    }
    
    /// <summary>
    /// The primary side builds targetRec as the box around both gate centers, padded by 32 on each
    /// side; the other side records the partner as its primary. For gates at (96, 96) and (352, 96)
    /// the box has left 64, top 64, width 320 and height 64.
    /// </summary>
    public void introducePartner(RaceTeamNode newPartner, bool primary)
    {
      partner = newPartner;
      if (primary)
      {
        primaryNode = this;
        float ttop = pos.y;
        float tleft = pos.x;
        float tright = pos.x;
        float tbottom = pos.y;
        if (pos.y>partner.pos.y)
        {
          ttop = partner.pos.y;
        }
        if (pos.x>partner.pos.x)
        {
          tleft = partner.pos.x;
        }
        if (pos.x<partner.pos.x)
        {
          tright = partner.pos.x;
        }
        if (pos.y<partner.pos.y)
        {
          tbottom = partner.pos.y;
        }
        tleft -= 1.0f*(32);
        ttop -= 1.0f*(32);
        tright += 1.0f*(32);
        tbottom += 1.0f*(32);
        
        targetRec.set((int)tleft, (int)ttop,(int)(tright-tleft),(int)(tbottom-ttop));
      }else {
        primaryNode = partner;
      }
    }
    
    /// <summary>
    /// A primary forwards the state to its partner first; the partner is not primary, so the call
    /// stops there. The idle animation restarts for every state.
    /// </summary>
    public override void SetState(int newState) {
      if (isPrimary()) {
        partner.SetState(newState);
      }
      currentState = newState;
      currentStateTime = 0;
      PlayAnim(ANIMS_IDLE, 0);
    }

    public bool isPrimary() {
      return primaryNode == this;
    }

    /// <summary>
    /// The first call also loads the sprite sheet and fills an initial objList. Both pools are
    /// created only once, every call marks all their entries deleted, and objList ends at the
    /// editor pool.
    /// </summary>
    public static void StaticLoad() {
        if (spriteSheet == null) {
            spriteSheet = new SpriteSheet("data/levelobjs.png");

            if (objList == null) {
                objList = new RaceTeamNode[objMax];
                for (int i = 0; i < objList.Length; i++) {
                    objList[i] = new RaceTeamNode();
                    objList[i].LoadContent();
                    objList[i].internalIndex = i;
                }
            }
            for (int i = 0; i < objList.Length; i++) {
                objList[i].SetDeleted();
            }
        }
        if (objListGame == null) {
            objListGame = new RaceTeamNode[objMax];
            for (int i = 0; i < objListGame.Length; i++) {
                objListGame[i] = new RaceTeamNode();
                objListGame[i].LoadContent();
                objListGame[i].internalIndex = i;
            }

            objListEditor = new RaceTeamNode[objMax];
            for (int i = 0; i < objListEditor.Length; i++) {
                objListEditor[i] = new RaceTeamNode();
                objListEditor[i].LoadContent();
                objListEditor[i].internalIndex = i;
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
    }
    /// <summary>
    /// Passes the slot's current shared data in and stores the animation's sharedData back, so
    /// later instances reuse what the first one created.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, RaceTeamNode.spriteSheet, cellWidth,
                                             cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Lighting, clearing and lap flags are written on both gates so either reflects the pair;
    /// Update reads only the primary's copy.
    /// </summary>
    public void LightUpTeam(int thisTeam)
    {
      if (partner != null)
      {
        partner.lightTeam[thisTeam] = true;
      }
      lightTeam[thisTeam] = true;
    }
    public void ClearTeam(int thisTeam)
    {
      if (partner != null)
      {
        partner.lightTeam[thisTeam] = false;
      }
      lightTeam[thisTeam]  = false;
    }
    
    public void SetCompletesLap(int thisTeam, bool value)
    {
      if (partner != null)
      {
        partner.completesLap[thisTeam] = value;
      }
      completesLap[thisTeam] = value;
    }
    
    /// <summary>
    /// Only the primary spawns effects: a camera shake plus one flash group per cell along the line
    /// from this gate toward the partner.
    /// </summary>
    private void FXTripFinishLine()
    {

      if (isPrimary())
      {
        // Casting truncates toward zero, so only axis angles give a unit step: 0° gives (1, 0),
        // 90° gives (0, 1) because the cosine there is a tiny fraction, and 45° gives (0, 0).
        int directionX = (int)Mathf.Cos(angle*Mathf.PI/180.0f);
        int directionY = (int)Mathf.Sin(angle*Mathf.PI/180.0f);
 
        // Manhattan distance minus one counts the cells between the gates, and the loop runs two
        // more times to cover both ends; gates at x 2 and 6 in one row give 3, so effects appear
        // at cells 2 through 6.
        int spawnGridX = Mathf.Abs(partner.gridX-gridX)+Mathf.Abs(partner.gridY-gridY)-1;
        

        PigGameBase.camera2D.CameraShake(500, 10);
        float aheadX = gridX+0.5f;
        float aheadY = gridY+0.5f;
        for (int i = 0; i < spawnGridX+2; i++) {
          scrapVec1.set(aheadX * 64, aheadY * 64);

          FxInfoPack.staticPack.Clear();
          FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
          FxInfoPack.staticPack.spawnRangeX = 60.0f;
          FxInfoPack.staticPack.spawnRangeY = 60.0f;
          FxInfoPack.staticPack.newIdleAnimIndex = 2;
          FxInfoPack.staticPack.newLoopingAnim = false;
          FxInfoPack.staticPack.startScale = 2.0f;
          FxInfoPack.staticPack.endScale = 8.0f;
          FxInfoPack.staticPack.newOwner = null;
          FlashObj.LaunchGroupSpread(2);
          
          aheadX+=directionX;
          aheadY+=directionY;
        }
      }
    }

    /// <summary>
    /// Tints each flash with the player's pig color and shrinks it from scale 4 to 0.1, at the same
    /// cells the finish line effect uses.
    /// </summary>
    private void FXTripCheckpoint(Player playerObj)
    {


      int directionX = (int)Mathf.Cos(angle*Mathf.PI/180.0f);
      int directionY = (int)Mathf.Sin(angle*Mathf.PI/180.0f);

      int spawnGridX = Mathf.Abs(partner.gridX-gridX)+Mathf.Abs(partner.gridY-gridY)-1;

      float aheadX = gridX+0.5f;
      float aheadY = gridY+0.5f;
      for (int i = 0; i < spawnGridX+2; i++) {
        scrapVec1.set(aheadX * 64, aheadY * 64);
        
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = Player.pigColors[playerObj.pigType].r;
        FxInfoPack.staticPack.newGreen = Player.pigColors[playerObj.pigType].g;
        FxInfoPack.staticPack.newBlue = Player.pigColors[playerObj.pigType].b;
        FxInfoPack.staticPack.newAlpha = Player.pigColors[playerObj.pigType].a;
        FxInfoPack.staticPack.startScale = 4.0f;
        FxInfoPack.staticPack.endScale = 0.1f;
        FxInfoPack.staticPack.newOwner = null;
        FlashObj.LaunchGroupSpread(1);

        aheadX+=directionX;
        aheadY+=directionY;
      }


    }


    
    /// <summary>
    /// Time advances on both gates, but only the primary tests players, so a pair reacts once per
    /// crossing.
    /// </summary>
    public override void Update(FrameTime frameTime) {
        base.Update(frameTime);
        currentStateTime += frameTime.GetStep();
        if (!isPrimary()) {
          return;
        }

        switch (currentState) {
          case STATE_ON: {
            Player[] playerList = MidGame.staticMidGame.playerList;
            for (int k = 0; k < playerList.Length; k++) {
              Player player = playerList[k];
              if (player != null && player.CollOn() && !player.Deleted()) {
                // A player triggers the pair only if its team is lit here and its position is
                // inside targetRec.
                if (lightTeam[k] && targetRec.inside(player.pos.x, player.pos.y))
                {
                  if (player.IsBoostingAttack()) {
                    PlaySoundRand(MidGame.RACEPASS1_SOUND, 3);
                  }else {
                    PlaySoundRand(MidGame.RACE_DRIVE1_SOUND, 5);
                  }
                  FXTripCheckpoint(player);
                  
                  // Lap scoring uses the flag set when the previous gate lit this one, and runs
                  // before the gate is cleared.
                  if (completesLap[k])
                  {
                    FXTripFinishLine();
                    player.ScoreRacePoint();
                  }
                  if ((partner.linkNode.nodeNumber == 0) || (linkNode.nodeNumber == 0))
                  {
                    PlaySound(MidGame.RACEBELL1_SOUND);
                  }
                  // Hands the team on to the next link in the ring. With a ring 0, 1, 2, passing
                  // the gate at link 2 lights link 0's gate with completesLap true; passing that
                  // gate scores a point and lights link 1's gate with the flag false.
                  linkNode.nextLink.teamNode.LightUpTeam(k);
                  if (linkNode.nextLink.nodeNumber == 0)
                  {
                    linkNode.nextLink.teamNode.SetCompletesLap(k, true);
                  }else {
                    linkNode.nextLink.teamNode.SetCompletesLap(k, false);
                  }
                  // Clearing comes after the next gate is lit; the player then drops its target
                  // and looks for a new one.
                  ClearTeam(k);
                  player.ClearAttackTarget();
                  player.FindTargetObj();
                }
              }
            }
            } break;
          case STATE_OFF:
            break;
        }
    }

    /// <summary>
    /// Drawn only from the primary: frame teamType + 1 (team 0 uses frame 1, team 3 frame 4) at
    /// each cell center along the same line the effects use.
    /// </summary>
    private void DrawConnection(int teamType)
    {
      
      if (isPrimary())
      {
        int directionX = (int)Mathf.Cos(angle*Mathf.PI/180.0f);
        int directionY = (int)Mathf.Sin(angle*Mathf.PI/180.0f);

        int spawnGridX = Mathf.Abs(partner.gridX - gridX) + Mathf.Abs(partner.gridY - gridY) - 1;
        
        
        float aheadX = gridX+0.5f;
        float aheadY = gridY+0.5f;
        for (int i = 0; i < spawnGridX+2; i++) {
          int targetAnim = teamType+1;
          currentAnim.CurrentFrame(targetAnim);
          scrapDrawVec1.set(aheadX * 64, aheadY * 64);
          currentAnim.Draw(scrapDrawVec1, 0.0f, origin, scale, color, 1);
          aheadX+=directionX;
          aheadY+=directionY;
        }
      }
    }

    
    /// <summary>
    /// Frame 0 is the gate itself at its own position; then one connection per lit team, so a pair
    /// lit for several teams draws several lines over each other.
    /// </summary>
    public override void Draw() {
      currentAnim.ClampFrameNum();
      currentAnim.CurrentFrame(0);
      
      currentAnim.ClampFrameNum();
      currentAnim.Draw(pos, 0, origin, scale, color, Quad.RENDER_MODE_NORMAL);
      
      for (int i = 0; i < lightTeam.Length; i++)
      {
        if (lightTeam[i])
        {
          DrawConnection(i);
        }
      }
    }
}
