/*
 * A fixed pool of electricity nodes sits on a 64-pixel grid and is paired off into a primary and a
 * secondary node joined by a lightning beam. StaticLoad fills the pool once and marks every node
 * deleted. LaunchObj reuses a free node, and introducePartner then links two nodes and gives the
 * primary a hit rectangle covering both. Pool slot 0 also acts as a shared clock: every 10000 time
 * units it toggles all live pairs between off and warming up. A warmed-up pair turns on after 2000
 * units, and while on, the primary shocks players and damages balls inside the rectangle and draws
 * the beam cells between the two nodes.
 */
using UnityEngine;
using System;

public sealed class ElectricityNode : AnimSpriteObj
{
	public const int ANIMS_IDLE = 0;

	public const int ANIMS_MAX = 1;

	protected Vec2 vel = new Vec2(0.0f);

	public static SpriteAnimShared[] spriteAnimShared = null;

	public static SpriteSheet spriteSheet = null;

	protected ElectricityNode partner = null;
  protected ElectricityNode primaryNode = null;

	public float playSpeed = 1.0f;

	public const int objMax = 20;

	/// <summary>
	/// Shared pool of objMax nodes; internalIndex records each node's slot in it.
	/// </summary>
	private static ElectricityNode[] objList = null;

	public const float expandTime = 200.0f;

	public const int STATE_OFF = 0;
	public const int STATE_WARMING_UP = 1;
	public const int STATE_ON = 2;

	/// <summary>
	/// Shared by every node, but only the node in slot 0 advances and resets it.
	/// </summary>
	private static DelayTimer electricityChange = new DelayTimer(10000.0f);

	public static int Range = 100;

	protected static Electricity electricity = null;

	protected Rectangle targetRec = new Rectangle();

	private int internalIndex = 0;

	private DelayTimer travelTimer = new DelayTimer(400.0f);

	private int gridX;
	private int gridY;

	protected int currentLightningFrame = 0;

	/// <summary>
	/// Which of the two alternating beam frames comes first; it flips every 100 units of
	/// lightningAnimTimer.
	/// </summary>
	public const int highestLightningFrame = 2;

	protected DelayTimer lightningAnimTimer = new DelayTimer(100.0f);

	public ElectricityNode()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		if (spriteAnimShared == null)
		{
			spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		}
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 24.0f;
		hitHeightHalf = 24.0f;
	}

	public void findPartner()
	{
    // A node that already has a partner keeps it. The rest works out the grid cell one step along
    // angle, with the cosine and sine cut to whole cells.
    if (partner != null) return;
    int xdir = (int)(float)Math.Cos((double)(this.angle * Mathf.PI / 180f));
    int ydir = (int)(float)Math.Sin((double)(this.angle * Mathf.PI / 180f));
    int xg = this.gridX + xdir;
    int yg = this.gridY + ydir;
	}

	public override void LoadContent()
	{
		StaticLoad();
		InitAnim(ANIMS_IDLE, true, 16, 16, new Point(4, 1), 5);
		PlayAnim(ANIMS_IDLE, 0);
    pos.x = 600f;
		pos.y = 600f;
    scale.set(2f);
		origin.set(0.5f);
	}

  public void Launch(int spawnGridX, int spawnGridY, float newAngle)
  {
    Spawn();
    // Centres the node in its 64-pixel cell, so grid (3, 1) becomes (224, 96).
    pos.set((float)(((double)spawnGridX + 0.5) * 64.0), (float)(((double)spawnGridY + 0.5) * 64.0));
    gridX = spawnGridX;
    gridY = spawnGridY;
    angle = newAngle;
    // Pairing is cleared here, so SetState below only changes this node; the pair link comes later
    // from introducePartner.
    partner = null;
    this.primaryNode = null;
    findPartner();
    SetState(STATE_ON);
    collRect.FindCollRect((float)spawnGridX, (float)spawnGridY, hitWidthHalf, hitHeightHalf);
    UpdateCollExtents();
    CollOn(false);
  }
	public static ElectricityNode LaunchObj(int spawnGridX, int spawnGridY, float newAngle)
	{
		for (int i = 0; i < objList.Length; i++)
		{
			// A slot is taken only if it is free and the level also accepts it as an extra object.
			// The method returns null when no slot qualifies.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnGridX, spawnGridY, newAngle);
				return objList[i];
			}
		}
		return null;
	}

  public void introducePartner(ElectricityNode newPartner, bool primary) {
    partner = newPartner;
    if (primary) {
      // Only the primary builds targetRec, the axis-aligned box around both node centres padded by
      // 32 on every side. The "up/down" bounds are taken from x and the "left/right" bounds from
      // y.
      primaryNode = this;
      float leftBounds = this.pos.y;
      float upBounds = this.pos.x;
      float downBounds = this.pos.x;
      float rightBounds = this.pos.y;
      if (this.pos.y > this.partner.pos.y) {
        leftBounds = this.partner.pos.y;
      }
      if (this.pos.x > this.partner.pos.x) {
        upBounds = this.partner.pos.x;
      }
      if (this.pos.x < this.partner.pos.x) {
        downBounds = this.partner.pos.x;
      }
      if (this.pos.y < this.partner.pos.y) {
        rightBounds = this.partner.pos.y;
      }
      upBounds -= 32;
      leftBounds -= 32;
      downBounds += 32;
      rightBounds += 32;
      // Example: nodes at (224, 96) and (480, 96) give x from 192 to 512 and y from 64 to 128, so
      // set receives 192, 64, 320 and 64.
      targetRec.set((int)upBounds,(int)leftBounds,(int)(downBounds-upBounds),(int)(rightBounds - leftBounds));
    }
    else {
      primaryNode = this.partner;
    }
  }

	public override void SetState(int newState)
	{
    // The primary forwards every state change to its partner, so both nodes always share one
    // state. The partner's primaryNode is not itself, so the call does not come back.
    if (this.isPrimary()) {
      this.partner.SetState(newState);
    }
    currentState = newState;
		currentStateTime = 0.0f;
		PlayAnim(0, 0f);
	}

  public bool isPrimary() {
    return this.primaryNode == this;
  }
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
			// Only the first load, when the sheet is still null, builds the pool and resets it. A
			// later call with the sheet already loaded leaves the nodes as they are.
			if (objList == null)
			{
				objList = new ElectricityNode[objMax];
				for (int i = 0; i < objList.Length; i++)
				{
					objList[i] = new ElectricityNode();
					objList[i].LoadContent();
					objList[i].internalIndex = i;
				}
			}
			for (int j = 0; j < objList.Length; j++)
			{
				objList[j].SetDeleted();
			}
		}
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
    // Slot 0 drives the global on/off cycle for all pairs. toggle itself ignores every non-primary
    // node.
    if (internalIndex == 0) {
      electricityChange.update(frameTime);
      if (electricityChange.isReady()) {
        for (int i = 0; i < objList.Length; i++)
				{
					if (objList[i] != null && !objList[i].deleted) {
            objList[i].toggle();
          }
				}
      }
      // The reset comes after the loop so that every live node sees the same ready tick first.
      if (electricityChange.isReady()) {
        electricityChange.reset();
      }
    }
		currentStateTime += frameTime.GetStep();
    // Only the primary runs the beam animation and the hit tests, so each pair acts once per
    // frame.
    if (!this.isPrimary()) {
      return;
    }
    lightningAnimTimer.update(frameTime);
    if (lightningAnimTimer.isReady())
    {
      ++this.currentLightningFrame;
      if (this.currentLightningFrame == 2)
      {
        this.currentLightningFrame = 0;
      }
      lightningAnimTimer.reset();
    }
    switch (this.currentState) {
		case STATE_WARMING_UP:
      // 2000 units of warming up pass before the beam becomes active.
      if (this.currentStateTime > 2000) {
        SetState(STATE_ON);
      }
    break;
    case STATE_ON:
    // Only positions are tested, so an object whose centre is outside targetRec is never hit.
    foreach (Player o in MidGame.staticMidGame.playerList) {
      if (o != null && o.CollOn() && !o.Deleted() && (targetRec.inside(o.pos.x, o.pos.y)))
      {
        o.shockPig();
      }
    }
    for (int i = 0; i < MidGame.CurrentLevel().ballListCurr; i++)
      {
        BallObj o = MidGame.CurrentLevel().ballList[i];
        if (o != null && o.CollOn() && !o.Deleted() && (targetRec.inside(o.pos.x, o.pos.y)))
        {
          // One shared damage record is refilled for each ball before it is applied.
          DamageInfo.staticDamage.Set(this, o);
          o.DamageHit(DamageInfo.staticDamage);
        }
      }
    break;
		case STATE_OFF:
    	break;
		}
	  }
	public void toggle() {
    if (!this.isPrimary()) return;
      // From OFF a pair starts warming up. From WARMING_UP or ON it switches straight off.
      if (currentState == STATE_OFF) {
        SetState(STATE_WARMING_UP);
      }
      else {
        SetState(STATE_OFF);
      }
  }

  public override void Draw()
	{

		currentAnim.ClampFrameNum();
    currentAnim.CurrentFrame(0);
    currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);
		// While not off, about one draw call in five adds a spark effect at the node with a random
		// angle and a scale from 2 to 4.
		if (this.currentState > ElectricityNode.STATE_OFF && (float)CalnoLioBase.Rand.NextDouble() > 0.8f)
			{
				Player.electricityEffect.pos.set(pos);
				Player.electricityEffect.SetAnimFrame(CalnoLioBase.Rand.Next(1));
				Player.electricityEffect.angle = (float)CalnoLioBase.Rand.Next(365);
				Player.electricityEffect.scale.set((float)CalnoLioBase.Rand.NextDouble() * 2f + 2f);
				Player.electricityEffect.Draw();
			}
    if (this.currentState == STATE_ON && this.isPrimary())
		{
      int xdif = gridX - partner.gridX;
      int ydif = gridY - partner.gridY;
      // The count is the Manhattan grid distance minus one, so only the cells strictly between the
      // nodes get beam segments. Example: grids (3, 1) and (7, 1) give 4 + 0 - 1 = 3 segments.
      int howMany = Math.Abs(xdif) + Math.Abs(ydif) - 1;
      float drawX = gridX + 0.5f;
      float drawY = gridY + 0.5f;
			for (int i = 0; i < howMany; i++)
			{
        // Each step moves one whole cell along angle, from the primary towards where the partner
        // is expected to be.
        drawX += (int)Mathf.Cos((float)this.angle * Mathf.PI / 180f);
        drawY += (int)Mathf.Sin((float)this.angle * Mathf.PI / 180f);
				// i % 2 binds before the addition, so neighbouring segments use opposite frames (3
				// or 4), and the whole pattern swaps whenever currentLightningFrame flips.
				int newFrame = (this.currentLightningFrame + i % 2) % 2;
				this.currentAnim.CurrentFrame(3 + newFrame);
        PigGameObj.scrapDrawVec1.set(drawX * 64, drawY * 64);
        // The vertical scale wobbles between 1 and 3 over time, with a different phase for each
        // segment.
        PigGameObj.scrapDrawVec2.set(2.0f, 2.0f + Mathf.Cos(i * 2 + this.currentStateTime/70));
        float offset = 140.0f + 60.0f * Mathf.Cos(i * 2 + this.currentStateTime /expandTime);

				this.currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, this.origin, PigGameObj.scrapDrawVec2, this.color, 1);
			}
		}
	}
}
