using UnityEngine;

// Token: 0x0200009F RID: 159
public sealed class MapCakeGuardNode : MapGameObj
{
	// Token: 0x0400066B RID: 1643
	private static SpriteSheet spriteSheet = null;

	// Token: 0x0400066C RID: 1644
	private static SpriteAnimShared[] spriteAnimShared = null;

	// Token: 0x0400066D RID: 1645
	private static float confrontMoveSpeed = 0.3f;

	// Token: 0x0400066E RID: 1646
	private static float returnMoveSpeed = 0.1f;

	// Token: 0x0400066F RID: 1647
	private static float bobTimeMod = 0.003f;

	// Token: 0x04000670 RID: 1648
	private static float mapShadowYOfs = 10f;

	// Token: 0x04000671 RID: 1649
	private static float wakeUpTime = 1000f;

	// Token: 0x04000672 RID: 1650
	private static float confrontWaitTime = 200f;

	// Token: 0x04000673 RID: 1651
	private static Vec2 pearlOfs = new Vec2(90f, -105f);

	// Token: 0x04000674 RID: 1652
	public const int ANIMS_IDLE = 0;

	// Token: 0x04000675 RID: 1653
	public const int ANIMS_SLEEPING = 1;

	// Token: 0x04000676 RID: 1654
	public const int ANIMS_AWAKE = 2;

	// Token: 0x04000677 RID: 1655
	public const int ANIMS_MAX = 3;

	// Token: 0x04000678 RID: 1656
	private bool playerEntered;

	// Token: 0x04000679 RID: 1657
	private float travelTime;

	// Token: 0x0400067A RID: 1658
	private float bobY;

	// Token: 0x0400067B RID: 1659
	private float bobTime;

	// Token: 0x0400067C RID: 1660
	private float bobYMod;

	// Token: 0x0400067D RID: 1661
	public float playSpeed = 0.0416666679f;

	// Token: 0x0400067E RID: 1662
	private float mapShadowYOfsUse;

	// Token: 0x0400067F RID: 1663
	public MapGuardPearl guardPearl;

	// Token: 0x04000680 RID: 1664
	private DelayTimer clearedThroatTimer = new DelayTimer(10000f);

	// Token: 0x04000681 RID: 1665
	private Vec2 vel = new Vec2(0f);

	// Token: 0x04000682 RID: 1666
	public const int STATES_SLEEPING = 0;

	// Token: 0x04000683 RID: 1667
	public const int STATES_WAKE_UP = 1;

	// Token: 0x04000684 RID: 1668
	public const int STATES_WAIT = 2;

	// Token: 0x04000685 RID: 1669
	public const int STATES_CONFRONT_START = 3;

	// Token: 0x04000686 RID: 1670
	public const int STATES_CONFRONT_CONTROLS_WAIT = 4;

	// Token: 0x04000687 RID: 1671
	public const int STATES_CONFRONT = 5;

	// Token: 0x04000688 RID: 1672
	public const int STATES_CONFRONT_FINISHED = 6;

	// Token: 0x04000689 RID: 1673
	public const int objMax = 100;

	// Token: 0x0400068A RID: 1674
	private static MapCakeGuardNode[] objList;

	// Token: 0x0400068B RID: 1675
	public static float defaultScale = 1.5f;

	// Token: 0x0400068C RID: 1676
	private DelayTimer sleepTimer = new DelayTimer(1000f);

	// Token: 0x060007D4 RID: 2004 RVA: 0x000642DC File Offset: 0x000626DC
	public MapCakeGuardNode()
	{
		this.anims = new SpriteAnim[ANIMS_MAX];
		// spriteAnimShared is static and replaced by each constructor; InitAnim refills it as each
		// object loads.
		MapCakeGuardNode.spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		this.cellWidth = 96;
		this.cellHeight = 128;
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
	}

	// Token: 0x060007D5 RID: 2005 RVA: 0x0006431C File Offset: 0x0006271C
	public override void SetState(int newState)
	{
		this.currentStateTime = 0f;
		this.currentState = newState;
		switch (this.currentState)
		{
		case STATES_SLEEPING:
			this.PlayAnim(1, this.playSpeed);
			this.bobYMod = 0f;
			this.mapShadowYOfsUse = 0f;
			break;
		case STATES_WAKE_UP:
			this.PlayAnim(0, this.playSpeed);
			break;
		case STATES_WAIT:
			this.PlayAnim(0, this.playSpeed);
			break;
		case STATES_CONFRONT_START:
			// The throat-clear sound plays at most once per 10000, since the timer is reset
			// whenever it fires.
			if (this.clearedThroatTimer.isReady())
			{
				PigGameObj.PlaySoundRand(MidGame.GUARD_TALK1_SOUND, 2);
				this.clearedThroatTimer.reset();
			}
			this.PlayAnim(2, this.playSpeed);
			break;
		case STATES_CONFRONT:
			this.PlayAnim(2, this.playSpeed);
			break;
		case STATES_CONFRONT_FINISHED:
			this.PlayAnim(0, this.playSpeed);
			break;
		}
	}

	// Token: 0x060007D6 RID: 2006 RVA: 0x00006431 File Offset: 0x00006253
	public void WakeUp()
	{
		if (this.currentState == STATES_SLEEPING)
		{
			this.SetState(STATES_WAKE_UP);
		}
	}

	// Token: 0x060007D7 RID: 2007 RVA: 0x000643F0 File Offset: 0x000627F0
	public static void StaticLoad()
	{
		// The sheet and the 100-object pool are built once; each later call only marks all pooled
		// nodes deleted for a fresh level.
		if (MapCakeGuardNode.spriteSheet == null)
		{
			MapCakeGuardNode.spriteSheet = new SpriteSheet("data/levelmap.png");
		}
		if (MapCakeGuardNode.objList == null)
		{
			MapCakeGuardNode.objList = new MapCakeGuardNode[objMax];
			for (int i = 0; i < MapCakeGuardNode.objList.Length; i++)
			{
				MapCakeGuardNode.objList[i] = new MapCakeGuardNode();
				MapCakeGuardNode.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < MapCakeGuardNode.objList.Length; j++)
		{
			MapCakeGuardNode.objList[j].SetDeleted();
		}
		MapGuardPearl.StaticLoad();
	}

	// Token: 0x060007D8 RID: 2008 RVA: 0x00006488 File Offset: 0x00006288
	public override void SetDeleted()
	{
		base.SetDeleted();
		// Unlike MapCakeGuard, the node deletes its pearl too, so the pearl pool slot is freed
		// with it.
		if (this.guardPearl != null)
		{
			this.guardPearl.SetDeleted();
		}
		this.guardPearl = null;
	}

	// Token: 0x060007D9 RID: 2009 RVA: 0x000064B0 File Offset: 0x000628B0
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Each anim is built from the shared data left by the previous instance, then stores its
		// own shared data back.
		this.anims[newAnimIndex] = new SpriteAnim(MapCakeGuardNode.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, MapCakeGuardNode.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		MapCakeGuardNode.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	// Token: 0x060007DA RID: 2010 RVA: 0x0000650A File Offset: 0x0000630A
	public override void LoadContent()
	{
		int rowEnd = 4;
		int columnEnd = 4;
		this.InitAnim(0, true, rowEnd, columnEnd, new Point(0, 1), 2);
		this.InitAnim(2, true, rowEnd, columnEnd, new Point(0, 1), 2);
		this.InitAnim(1, true, rowEnd, columnEnd, new Point(0, 1), 2);
		// Pool objects start in the wait state, not asleep.
		this.SetState(STATES_WAIT);
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.@set(MapCakeGuardNode.defaultScale);
		this.origin.@set(0.5f);
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
		// With defaultScale 1.5 the half-sizes become 32*1.5 = 48.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	// Token: 0x060007DB RID: 2011 RVA: 0x000065F4 File Offset: 0x000629F4
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		this.Spawn();
		this.pos.@set(spawnPos);
		this.SetState(STATES_WAIT);
		// readyUp lets the first confront after a launch play the sound immediately.
		this.clearedThroatTimer.readyUp();
		// A random bob phase of 0-2000 keeps nodes from bobbing in step.
		this.bobTime = (float)CalnoLioBase.Rand.NextDouble() * 2000f;
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.guardPearl = MapGuardPearl.LaunchObj(this.pos, 0, false);
		// Scale is reset on each launch so changes from an earlier use of this pooled object do
		// not carry over.
		this.scale.@set(MapCakeGuardNode.defaultScale);
	}

	// Token: 0x060007DC RID: 2012 RVA: 0x0006568C File Offset: 0x00062A8C
	public static MapCakeGuardNode LaunchObj(Vec2 spawnPos, float newAngle)
	{
		// A free slot must be deleted and accepted by the level; if none is, null is returned.
		for (int i = 0; i < MapCakeGuardNode.objList.Length; i++)
		{
			if (MapCakeGuardNode.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(MapCakeGuardNode.objList[i]) >= 0)
			{
				MapCakeGuardNode.objList[i].Launch(spawnPos, newAngle);
				return MapCakeGuardNode.objList[i];
			}
		}
		return null;
	}

	// Token: 0x060007DD RID: 2013 RVA: 0x00006538 File Offset: 0x00062938
	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Always reports a bump, whatever the player.
		return true;
	}

	// Token: 0x060007DE RID: 2014 RVA: 0x000656E8 File Offset: 0x00063AE8
	public void PlayerEnteredTile()
	{
		if (!this.playerEntered)
		{
			this.playerEntered = true;
		}
	}

	// Token: 0x060007DF RID: 2015 RVA: 0x000656F9 File Offset: 0x00063AF9
	public void PlayerExitedTile()
	{
		this.playerEntered = false;
	}

	// Token: 0x060007E0 RID: 2016 RVA: 0x00006702 File Offset: 0x00062B02
	public void PlayerTalkFinished()
	{
		if (this.currentState == STATES_CONFRONT && this.playerEntered)
		{
			this.SetState(STATES_CONFRONT_FINISHED);
		}
	}

	// Token: 0x060007E1 RID: 2017 RVA: 0x00006722 File Offset: 0x00062B22
	public bool PlayerStartedConfront()
	{
		return this.currentState == STATES_CONFRONT_START;
	}

	// Token: 0x060007E2 RID: 2018 RVA: 0x0000672D File Offset: 0x00062B2D
	public bool PlayerConfronted()
	{
		return this.currentState == STATES_CONFRONT;
	}

	// Token: 0x060007E3 RID: 2019 RVA: 0x00006738 File Offset: 0x00062B38
	public bool PlayerCanConfront()
	{
		return this.currentState == STATES_WAIT || this.currentState == STATES_CONFRONT_FINISHED;
	}

	// Token: 0x060007E4 RID: 2020 RVA: 0x00006750 File Offset: 0x00062B50
	public void SetPlayerStartConfront()
	{
		this.SetState(STATES_CONFRONT_START);
	}

	// Token: 0x060007E5 RID: 2021 RVA: 0x00006759 File Offset: 0x00062B59
	public void SetPlayerConfrontControlsWait()
	{
		this.SetState(STATES_CONFRONT_CONTROLS_WAIT);
	}

	// Token: 0x060007E6 RID: 2022 RVA: 0x00006762 File Offset: 0x00062B62
	public void SetPlayerConfrontFinished()
	{
		this.SetState(STATES_CONFRONT_FINISHED);
	}

	// Token: 0x060007E7 RID: 2023 RVA: 0x00066890 File Offset: 0x00064C90
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		if (this.guardPearl != null)
		{
			// The pearl mirrors the node's state each frame and follows its position plus
			// pearlOfs.
			this.guardPearl.SetState(this.currentState);
			this.guardPearl.pos.@set(this.guardPearl.iconOfsXActive + MapCakeGuardNode.pearlOfs.x, MapCakeGuardNode.pearlOfs.y);
			this.guardPearl.pos.@add(this.pos);
		}
		// The throat timer runs in every state so its cooldown elapses while idle too.
		this.clearedThroatTimer.update(step);
		switch (this.currentState)
		{
		case STATES_SLEEPING:
			// Asleep, a puff fires every 1000, drifting at angle 270 within +/-20.
			this.sleepTimer.update(step);
			if (this.sleepTimer.isReady())
			{
				this.sleepTimer.reset();
				PigGameObj.scrapVec1.@set(1f, 0f);
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.@set(this.pos);
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.03f;
				FxInfoPack.staticPack.velLaunchAngle = 270f;
				FxInfoPack.staticPack.launchAngleRange = 20f;
				FxInfoPack.staticPack.newIdleAnimIndex = 5;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.startScale = 0.5f;
				FxInfoPack.staticPack.endScale = 1.5f;
				FxInfoPack.staticPack.lifetime = 2500f;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
			break;
		case STATES_WAKE_UP:
		{
			// Bob and shadow lift ramp over wakeUpTime; at 250 they are 0.25 and 2.5.
			float wakeProgress = this.currentStateTime / MapCakeGuardNode.wakeUpTime;
			this.bobYMod = wakeProgress;
			this.mapShadowYOfsUse = wakeProgress * MapCakeGuardNode.mapShadowYOfs;
			if (this.currentStateTime >= MapCakeGuardNode.wakeUpTime)
			{
				this.SetState(STATES_WAIT);
				// Set after SetState so full bob is kept once awake.
				this.bobYMod = 1f;
			}
			break;
		}
		case STATES_WAIT:
			if (this.playerEntered)
			{
				this.SetState(STATES_CONFRONT_START);
			}
			break;
		case STATES_CONFRONT_START:
			// A 100 grace period stops a brief tile exit from cancelling the confront.
			if (this.currentStateTime > 100f && !this.playerEntered)
			{
				this.SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT_CONTROLS_WAIT:
			// If the player left, the later check returns to waiting even after a release moved to
			// 5.
			if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
			{
				this.SetState(STATES_CONFRONT);
			}
			if (!this.playerEntered)
			{
				this.SetState(STATES_WAIT);
			}
			break;
		// Finished returns to waiting when the player leaves or after 1000.
		case STATES_CONFRONT_FINISHED:
			if (!this.playerEntered || this.currentStateTime > 1000f)
			{
				this.SetState(STATES_WAIT);
			}
			break;
		}
	}

	// Token: 0x060007E8 RID: 2024 RVA: 0x00066B28 File Offset: 0x00064F28
	public override void Draw()
	{
		if (this.currentAnim != null)
		{
			this.currentAnim.Update(MidGame.staticMidGame.frameTime);
		}
		// currentAnim is used unconditionally here, so an anim must already be playing.
		this.currentAnim.ClampFrameNum();
		this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		PigGameObj.scrapDrawVec1.@set(this.pos);
		// The raised draw is the body; the earlier draw at the base position is the shadow.
		PigGameObj.scrapDrawVec1.y = PigGameObj.scrapDrawVec1.y - this.bobY * this.bobYMod;
		PigGameObj.scrapDrawVec1.y = PigGameObj.scrapDrawVec1.y - this.mapShadowYOfsUse;
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
		// guardPearl is assumed set here, unlike in Update.
		this.guardPearl.DrawExtra();
	}
}
