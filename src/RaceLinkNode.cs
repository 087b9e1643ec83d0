/*
 * Keeps two fixed pools of race link nodes, one for play and one for the editor, and builds them
 * into a closed race circuit. StaticLoad creates both pools once and marks every entry deleted on
 * each call. LaunchObj points the shared objList at the pool for the current mode and revives the
 * first free slot at a position with a node number. When the node numbered 0 runs FinalLevelPrep,
 * it pairs every live link node with its nearest live RaceTeamNode. It then chains the live nodes
 * by number into a ring of nextLink and prevLink references, which RaceTeamNode.Update follows to
 * move each team from gate to gate.
 */
using UnityEngine;

public sealed class RaceLinkNode : WallBlock
{
    /// <summary>
    /// Loaded once by StaticLoad and shared by every instance for the animation set up in Launch.
    /// </summary>
    private static SpriteAnimationSet spriteAnimSet;
    
    public const int objMax = 50;
    /// <summary>
    /// Points at either objListGame or objListEditor; LaunchObj and StaticLoad switch it, and
    /// InitializeRaceNodes reads whichever pool it last pointed at.
    /// </summary>
    private static RaceLinkNode[] objList;
    private static RaceLinkNode[] objListGame;
    private static RaceLinkNode[] objListEditor;
    /// <summary>
    /// Scratch slots indexed by node number, filled by InitializeRaceNodes and emptied by
    /// StaticLoad.
    /// </summary>
    private static RaceLinkNode[] objListWork;
    /// <summary>
    /// Nearest team node, set by InitializeRaceNodes; Launch resets it to null.
    /// </summary>
    public RaceTeamNode teamNode;
    public int nodeNumber;
    public RaceLinkNode nextLink;
    public RaceLinkNode prevLink;

    public float playSpeed = 0.04166667f;

    private const int STATE_INIT = 0;
    private const int STATE_IDLE = 1;
    
    
    /// <summary>
    /// Nodes start with drawOn false, a 32 by 32 cell and a 16-unit half hit size that LoadContent
    /// later doubles.
    /// </summary>
    public RaceLinkNode() {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        drawOn = false;
        collFlags = 6;
		}
    
    public override void SetState(int newState) {
        int oldState = currentState;
        currentState = newState;
        currentStateTime = 0;
        switch (currentState) {
            case STATE_INIT:
                break;
            case STATE_IDLE:
                break;
        }
    }

    /// <summary>
    /// Every live node receives this call, but only the node numbered 0 builds the ring, so the
    /// links are set up once per level; every node then goes to idle.
    /// </summary>
    public override void FinalLevelPrep() {
      if (nodeNumber == 0)
      {
        InitializeRaceNodes();
      }
      SetState(STATE_IDLE);
    }
    
    // static methods

    public static void StaticLoad() {
        // Each pool is allocated only on the first call; later calls reuse the same objects and
        // just mark them deleted, so no slot is live when a level loads, and objList is left
        // pointing at the editor pool.
        if (spriteAnimSet == null) {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
            spriteAnimSet.InitAnimData(7, true, 16, 16, 32, 32, new Point(12, 0), 1);
        }
        if (objListGame == null) {
            objListGame = new RaceLinkNode[objMax];
            objListWork = new RaceLinkNode[objMax];
            for (int i = 0; i < objListGame.Length; i++) {
                objListGame[i] = new RaceLinkNode();
                objListGame[i].LoadContent();
            }
            objListEditor = new RaceLinkNode[objMax];
            for (int i2 = 0; i2 < objListEditor.Length; i2++) {
                objListEditor[i2] = new RaceLinkNode();
                objListEditor[i2].LoadContent();
            }
        }
        objList = objListGame;
        for (int i3 = 0; i3 < objList.Length; i3++) {
            objList[i3].SetDeleted();
        }

        objList = objListEditor;
        for (int i4 = 0; i4 < objList.Length; i4++) {
            objList[i4].SetDeleted();
            // objListWork has the same length as each pool, so this clears every scratch slot from
            // the last ring build.
            objListWork[i4] = null;
        }
    }
    
    
    public override void LoadContent() {
        pos.x = 800;
        pos.y = 800;
        scale.set(2.0f);
        origin.set(0.5f);
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        // Half hit sizes follow the draw scale: 16 × 2 gives 32 on each side.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }
    
    /// <summary>
    /// Clears teamNode and both links, so a node launched after InitializeRaceNodes stays outside
    /// the ring until it runs again.
    /// </summary>
    public void Launch(Vec2 spawnPos, int newNodeNumber) {
        Spawn();
        pos.set(spawnPos);
        currentAnimation = NewAnimationFull(spriteAnimSet, 7, animTimePerFrame, playSpeed);
        nodeNumber = newNodeNumber;
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        SetState(STATE_INIT);
        teamNode = null;
        nextLink = null;
        prevLink = null;
    }

    /// <summary>
    /// Returns the first deleted slot that the current level also accepts (GetNewWallObj returning
    /// 0 or more), or null when no slot qualifies.
    /// </summary>
    public static RaceLinkNode LaunchObj(Vec2 spawnPos, int newNodeNumber) {
        if (PigGameBase.editorActive) {
            objList = objListEditor;
        } else {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; i++) {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0) {
                objList[i].Launch(spawnPos, newNodeNumber);
                return objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true for every bump, whatever the player.
    /// </summary>
    public override bool PlayerBumped(Player bumpPlayer) {
        return true;
    }
    
    /// <summary>
    /// Two passes: the first counts live nodes and ties each to its nearest team node; the second
    /// walks node numbers from 0 up to that count minus one and chains the matches.
    /// </summary>
    private void InitializeRaceNodes()
    {
      int numNodes = 0;
      for (int i = 0; i < objList.Length; i++) {
        RaceLinkNode node = objList[i];
        if (!node.Deleted()) {
          numNodes++;
          int closestTeamNodeIndex = 0;
          // Squared distances are compared, so no square root is taken; if no team node is live,
          // index 0 is kept and used.
          float closestDistance = 9999999.0f;
          for (int j = 0; j < RaceTeamNode.objList.Length; j++) {
            RaceTeamNode teamNode = RaceTeamNode.objList[j];
            if (!teamNode.Deleted()) {
              float nextDistance = teamNode.pos.distanceSquared(node.pos);
              if (nextDistance < closestDistance) {
                closestDistance = nextDistance;
                closestTeamNodeIndex = j;
              }
            }
          }
          node.teamNode = RaceTeamNode.objList[closestTeamNodeIndex];
          // Both gates of the pair point back at this link node, so the team node's partner must
          // already be set.
          node.teamNode.partner.linkNode = node;
          node.teamNode.linkNode = node;
        }
      }
      
      RaceLinkNode firstLinkNode = null;
      RaceLinkNode previousLinkNode = null;

      // Numbers are matched exactly: with live nodes numbered 0, 1 and 3 the count is 3, numbers 0
      // to 2 are searched, and only 0 and 1 join the chain. With duplicate numbers the first match
      // in pool order wins.
      for (int i = 0; i < numNodes; i++) {
        for (int j = 0; j < objList.Length; j++) {
          if (!objList[j].Deleted() && objList[j].nodeNumber == i) {
            if (firstLinkNode == null) {
              firstLinkNode = objList[j];
            }
            objListWork[i] = objList[j];

            if (previousLinkNode != null) {
              previousLinkNode.nextLink = objListWork[i];
              objListWork[i].prevLink = previousLinkNode;
            }
            previousLinkNode = objList[j];
            break;
          }
        }
      }
      
      // Closes the ring by pointing the last chained node forward to the first, so a single node
      // links to itself. All four team slots are then lit on the first node's gate pair as the
      // starting checkpoint.
      if (previousLinkNode != null)
      {
        previousLinkNode.nextLink = firstLinkNode;
        firstLinkNode.prevLink = previousLinkNode;
        
        for (int j = 0; j < 4; j++)
        {
          firstLinkNode.teamNode.LightUpTeam(j);
        }
      }
    }

    public override void Update(FrameTime frameTime) {
        base.Update(frameTime);
        // State time advances by the frame step scaled by lm; neither state does any work per
        // frame.
        float step = frameTime.GetStep() * lm;
        currentStateTime += step;
        switch (currentState) {
          case STATE_INIT:
              break;
          case STATE_IDLE:
              break;
        }
    }
}
