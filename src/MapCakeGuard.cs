using UnityEngine;

// Token: 0x0200009D RID: 157
public sealed class MapCakeGuard : MapGameObj
{
	// Token: 0x04000646 RID: 1606
	private static SpriteSheet spriteSheet = null;

	// Token: 0x04000647 RID: 1607
	private static SpriteAnimShared[] spriteAnimShared = null;

	// Token: 0x04000648 RID: 1608
	private static float confrontMoveSpeed = 0.3f;

	// Token: 0x04000649 RID: 1609
	private static float returnMoveSpeed = 0.1f;

	// Token: 0x0400064A RID: 1610
	private static float bobTimeMod = 0.003f;

	// Token: 0x0400064B RID: 1611
	private static float mapShadowYOfs = 10f;

	// Token: 0x0400064C RID: 1612
	private static float wakeUpTime = 1000f;

	// Token: 0x0400064D RID: 1613
	private static float confrontWaitTime = 200f;

	// Token: 0x0400064E RID: 1614
	private static Vec2 pearlOfs = new Vec2(90f, -105f);

	// Token: 0x0400064F RID: 1615
	public const int ANIMS_IDLE = 0;

	// Token: 0x04000650 RID: 1616
	public const int ANIMS_SLEEPING = 1;

	// Token: 0x04000651 RID: 1617
	public const int ANIMS_AWAKE = 2;

	// Token: 0x04000652 RID: 1618
	public const int ANIMS_MAX = 3;

	// Token: 0x04000653 RID: 1619
	private bool playerEntered;

	// Token: 0x04000654 RID: 1620
	private float travelTime;

	// Token: 0x04000655 RID: 1621
	private float bobY;

	// Token: 0x04000656 RID: 1622
	private float bobTime;

	// Token: 0x04000657 RID: 1623
	private float bobYMod;

	// Token: 0x04000658 RID: 1624
	public float playSpeed = 0.0416666679f;

	// Token: 0x04000659 RID: 1625
	private float mapShadowYOfsUse;

	// Token: 0x0400065A RID: 1626
	private MapGuardPearl guardPearl;

	// Token: 0x0400065B RID: 1627
	private Vec2 vel = new Vec2(0f);

	// Token: 0x0400065C RID: 1628
	public const int STATES_SLEEPING = 0;

	// Token: 0x0400065D RID: 1629
	public const int STATES_WAKE_UP = 1;

	// Token: 0x0400065E RID: 1630
	public const int STATES_WAIT = 2;

	// Token: 0x0400065F RID: 1631
	public const int STATES_CONFRONT_START = 3;

	// Token: 0x04000660 RID: 1632
	public const int STATES_CONFRONT_CONTROLS_WAIT = 4;

	// Token: 0x04000661 RID: 1633
	public const int STATES_CONFRONT = 5;

	// Token: 0x04000662 RID: 1634
	public const int STATES_CONFRONT_FINISHED = 6;

	// Token: 0x04000663 RID: 1635
	public const int objMax = 12;

	// Token: 0x04000664 RID: 1636
	private static MapCakeGuard[] objList;

	// Token: 0x04000665 RID: 1637
	private DelayTimer sleepTimer = new DelayTimer(1000f);

	// Token: 0x0600076B RID: 1899 RVA: 0x000625ED File Offset: 0x000609ED
	public MapCakeGuard()
	{
		// spriteAnimShared is static, so each new instance replaces the shared array; InitAnim
		// refills it as each object loads.
		this.anims = new SpriteAnim[ANIMS_MAX];
		MapCakeGuard.spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		this.cellWidth = 96;
		this.cellHeight = 128;
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
	}

	// Token: 0x0600076C RID: 1900 RVA: 0x0006262C File Offset: 0x00060A2C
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
			PigGameObj.PlaySoundRand(MidGame.CLAM_TALK1_SOUND, 3);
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

	// Token: 0x0600076D RID: 1901 RVA: 0x00062702 File Offset: 0x00060B02
	public void WakeUp()
	{
		if (this.currentState == STATES_SLEEPING)
		{
			this.SetState(STATES_WAKE_UP);
		}
	}

	// Token: 0x0600076E RID: 1902 RVA: 0x00062718 File Offset: 0x00060B18
	public static void StaticLoad()
	{
		// The sheet and the 12-object pool are built once; every later call only marks all pooled
		// guards deleted for a fresh level.
		if (MapCakeGuard.spriteSheet == null)
		{
			MapCakeGuard.spriteSheet = new SpriteSheet("data/levelmap.png");
		}
		if (MapCakeGuard.objList == null)
		{
			MapCakeGuard.objList = new MapCakeGuard[objMax];
			for (int i = 0; i < MapCakeGuard.objList.Length; i++)
			{
				MapCakeGuard.objList[i] = new MapCakeGuard();
				MapCakeGuard.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < MapCakeGuard.objList.Length; j++)
		{
			MapCakeGuard.objList[j].SetDeleted();
		}
		MapGuardPearl.StaticLoad();
	}

	// Token: 0x0600076F RID: 1903 RVA: 0x000627B2 File Offset: 0x00060BB2
	public override void SetDeleted()
	{
		// The pearl reference is dropped here but the pearl itself is not deleted.
		base.SetDeleted();
		this.guardPearl = null;
	}

	// Token: 0x06000770 RID: 1904 RVA: 0x000627C4 File Offset: 0x00060BC4
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Each anim is built from the shared data left by the previous instance, then stores its
		// own shared data back for the next.
		this.anims[newAnimIndex] = new SpriteAnim(MapCakeGuard.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, MapCakeGuard.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		MapCakeGuard.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	// Token: 0x06000771 RID: 1905 RVA: 0x00062820 File Offset: 0x00060C20
	public override void LoadContent()
	{
		int rowEnd = 4;
		int columnEnd = 4;
		this.InitAnim(0, true, rowEnd, columnEnd, new Point(0, 1), 2);
		this.InitAnim(2, true, rowEnd, columnEnd, new Point(0, 1), 2);
		this.InitAnim(1, true, rowEnd, columnEnd, new Point(0, 1), 2);
		// Pool objects start in the wait state, not asleep, until WakeUp is driven elsewhere.
		this.SetState(STATES_WAIT);
		this.pos.x = 800f;
		this.pos.y = 800f;
		// Scale comes from MapCakeGuardNode.defaultScale (1.5), so hit half-sizes below become
		// 32*1.5 = 48.
		this.scale.@set(MapCakeGuardNode.defaultScale);
		this.origin.@set(0.5f);
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	// Token: 0x06000772 RID: 1906 RVA: 0x000628E4 File Offset: 0x00060CE4
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		this.Spawn();
		this.pos.@set(spawnPos);
		this.SetState(STATES_WAIT);
		// A random bob phase of 0-2000 keeps guards from bobbing in step.
		this.bobTime = (float)CalnoLioBase.Rand.NextDouble() * 2000f;
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.guardPearl = MapGuardPearl.LaunchObj(this.pos, 0, false);
	}

	// Token: 0x06000773 RID: 1907 RVA: 0x0006295C File Offset: 0x00060D5C
	public static MapCakeGuard LaunchObj(Vec2 spawnPos, float newAngle)
	{
		// A free slot must be deleted and accepted by the level's object list; if every slot
		// fails, null is returned and callers must check.
		for (int i = 0; i < MapCakeGuard.objList.Length; i++)
		{
			if (MapCakeGuard.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(MapCakeGuard.objList[i]) >= 0)
			{
				MapCakeGuard.objList[i].Launch(spawnPos, newAngle);
				return MapCakeGuard.objList[i];
			}
		}
		return null;
	}

	// Token: 0x06000774 RID: 1908 RVA: 0x000629B8 File Offset: 0x00060DB8
	public void PlayerEnteredTile()
	{
		if (!this.playerEntered)
		{
			this.playerEntered = true;
		}
	}

	// Token: 0x06000775 RID: 1909 RVA: 0x000629C9 File Offset: 0x00060DC9
	public void PlayerExitedTile()
	{
		this.playerEntered = false;
	}

	// Token: 0x06000776 RID: 1910 RVA: 0x000629D2 File Offset: 0x00060DD2
	public void PlayerTalkFinished()
	{
		if (this.currentState == STATES_CONFRONT && this.playerEntered)
		{
			this.SetState(STATES_CONFRONT_FINISHED);
		}
	}

	// Token: 0x06000777 RID: 1911 RVA: 0x000629F2 File Offset: 0x00060DF2
	public bool PlayerStartedConfront()
	{
		return this.currentState == STATES_CONFRONT_START;
	}

	// Token: 0x06000778 RID: 1912 RVA: 0x000629FD File Offset: 0x00060DFD
	public bool PlayerConfronted()
	{
		return this.currentState == STATES_CONFRONT;
	}

	// Token: 0x06000779 RID: 1913 RVA: 0x00062A08 File Offset: 0x00060E08
	public bool PlayerCanConfront()
	{
		return this.currentState == STATES_WAIT || this.currentState == STATES_CONFRONT_FINISHED;
	}

	// Token: 0x0600077A RID: 1914 RVA: 0x00062A20 File Offset: 0x00060E20
	public void SetPlayerStartConfront()
	{
		this.SetState(STATES_CONFRONT_START);
	}

	// Token: 0x0600077B RID: 1915 RVA: 0x00062A29 File Offset: 0x00060E29
	public void SetPlayerConfrontControlsWait()
	{
		this.SetState(STATES_CONFRONT_CONTROLS_WAIT);
	}

	// Token: 0x0600077C RID: 1916 RVA: 0x00062A32 File Offset: 0x00060E32
	public void SetPlayerConfrontFinished()
	{
		this.SetState(STATES_CONFRONT_FINISHED);
	}

	// Token: 0x0600077D RID: 1917 RVA: 0x00062A3C File Offset: 0x00060E3C
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// Time is scaled by lm so all state timers share one unit.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		if (this.guardPearl != null)
		{
			// The pearl mirrors the guard's state each frame and is positioned from the guard's
			// position plus pearlOfs and its active icon offset.
			this.guardPearl.SetState(this.currentState);
			this.guardPearl.pos.@set(this.guardPearl.iconOfsXActive + MapCakeGuard.pearlOfs.x, MapCakeGuard.pearlOfs.y);
			this.guardPearl.pos.@add(this.pos);
		}
		switch (this.currentState)
		{
		case STATES_SLEEPING:
			// While asleep a puff effect fires every 1000 (sleepTimer), drifting at angle 270
			// within +/-20.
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
			// Over wakeUpTime (1000) the bob strength and shadow lift ramp linearly, e.g. at 500
			// bob is 0.5 and lift 5.
			float wakeProgress = this.currentStateTime / MapCakeGuard.wakeUpTime;
			this.bobYMod = wakeProgress;
			this.mapShadowYOfsUse = wakeProgress * MapCakeGuard.mapShadowYOfs;
			if (this.currentStateTime >= MapCakeGuard.wakeUpTime)
			{
				this.SetState(STATES_WAIT);
				// Set after SetState so the fully-awake bob survives the state change, which only
				// resets bob in the sleeping state.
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
			// A 100 grace period keeps a brief tile exit from cancelling the confront immediately.
			if (this.currentStateTime > 100f && !this.playerEntered)
			{
				this.SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT_CONTROLS_WAIT:
			// Both checks run in the same frame: if the player left, the later check returns to
			// waiting even after the release moved to 5.
			if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
			{
				this.SetState(STATES_CONFRONT);
			}
			if (!this.playerEntered)
			{
				this.SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT_FINISHED:
			// The finished state returns to waiting when the player leaves or after 1000.
			if (!this.playerEntered || this.currentStateTime > 1000f)
			{
				this.SetState(STATES_WAIT);
			}
			break;
		}
	}

	// Token: 0x0600077E RID: 1918 RVA: 0x00062C94 File Offset: 0x00061094
	public override void Draw()
	{
		if (this.currentAnim != null)
		{
			this.currentAnim.Update(MidGame.staticMidGame.frameTime);
		}
		// currentAnim is null-checked above but used unconditionally from here, so an anim must
		// already be playing.
		this.currentAnim.ClampFrameNum();
		this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		PigGameObj.scrapDrawVec1.@set(this.pos);
		// The body is drawn raised by bob and shadow lift; the first draw at the base position is
		// the shadow.
		PigGameObj.scrapDrawVec1.y = PigGameObj.scrapDrawVec1.y - this.bobY * this.bobYMod;
		PigGameObj.scrapDrawVec1.y = PigGameObj.scrapDrawVec1.y - this.mapShadowYOfsUse;
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
		// guardPearl is assumed non-null here, unlike in Update.
		this.guardPearl.DrawExtra();
	}
}
