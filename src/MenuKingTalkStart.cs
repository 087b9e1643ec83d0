/*
 * Picks which king dialogue exchange to run from the player's story state and, for some states,
 * swaps the left speaker's head line by line within that exchange. LoadContent must run first,
 * since it builds the four extra heads that PickTalkingExchange prepares with InitialSetup.
 * PickTalkingExchange sets activeExchange and customHeads. SetupHeadExchange later reads the
 * current line's headType and, only while customHeads is set, points leftHead at the matching
 * prebuilt head before the base setup runs.
 */
using UnityEngine;

public sealed class MenuKingTalkStart : MenuCharTalkBasic
{
	public override void SetupHeadExchange()
	{
		// Head types that match none of the four values leave leftHead as the base class set it.
		if (customHeads)
		{
			if (this.activeExchange[this.exchangeSubCount].headType == 48)
			{
				this.headTypeLeft = 48;
				this.leftHead = this.leftHeadShrimp;
				// Of the four prebuilt heads, the Shrimp and Dean heads are mirrored; the two Bow
				// heads keep their default facing.
				this.leftHead.flipHoriz = true;
			}
			else if (this.activeExchange[this.exchangeSubCount].headType == 36)
			{
				this.headTypeLeft = 36;
				this.leftHead = this.leftHeadDean;
				this.leftHead.flipHoriz = true;
			}
			else if (this.activeExchange[this.exchangeSubCount].headType == 60)
			{
				this.headTypeLeft = 60;
				this.leftHead = this.leftHeadBowNoGlasses;
			}
			else if (this.activeExchange[this.exchangeSubCount].headType == 6)
			{
				this.headTypeLeft = 6;
				this.leftHead = this.leftHeadBow;
			}
		}
		base.SetupHeadExchange();
		// Recorded after the base call so it holds the left head type used for this line.
		this.headTypeLeftOld = this.headTypeLeft;
	}

	public override void DoStartup()
	{
		base.DoStartup();
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		this.leftHeadBow = new TalkingHead(6, 1);
		this.leftHeadBow.GoToBackground();
		this.leftHeadBow.SnapToTarget();
		this.leftHeadBowNoGlasses = new TalkingHead(60, 1);
		this.leftHeadBowNoGlasses.GoToBackground();
		this.leftHeadBowNoGlasses.SnapToTarget();
		this.leftHeadShrimp = new TalkingHead(48, 1);
		this.leftHeadShrimp.GoToBackground();
		this.leftHeadShrimp.SnapToTarget();
		this.leftHeadDean = new TalkingHead(36, 1);
		this.leftHeadDean.GoToBackground();
		this.leftHeadDean.SnapToTarget();
	}

	public override void resetMenu()
	{
		base.resetMenu();
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.drawBackgroundSprite = false;
		// The pink backdrop starts invisible at a quarter of the screen size, and MenuUpdate then
		// retargets it to 80% by 55%. On a 1920 by 1080 screen it goes from 480x270 toward
		// 1536x594.
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize((float)CalnoLioBase.GameWidth * 0.25f, (float)CalnoLioBase.GameHeight * 0.25f);
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		if (this.activeExchange != null)
		{
			// Retargeted on every frame while an exchange is active, centered on the screen.
			MidGame.backAreaPink.SetTargetSize((float)CalnoLioBase.GameWidth * 0.8f, (float)CalnoLioBase.GameHeight * 0.55f);
			MidGame.backAreaPink.SetTargetPos((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2));
		}
	}

	public override void TalkFinished()
	{
		// Overrides without calling the base method; its only effect is clearing shutdownGoBlack.
		this.shutdownGoBlack = false;
	}

	public override void PickTalkingExchange()
	{
		int storyState = MidGame.playerProgress.storyState;
		// Both flags are cleared first, so only cases 50 and 100 leave needsFinalBoss set, and
		// only 50, 100 and 110 enable custom heads.
		this.customHeads = false;
		this.needsFinalBoss = false;
		this.headTypeLeftOld = this.headTypeLeft;
		switch (storyState)
		{
		// Story states 10 to 40 map to the first exchange of groups 0 to 3; for example, state 20
		// selects kingExchangesLoungingAfterWorld[1][0].
		case 10:
			this.activeExchange = TalkingHead.kingExchangesLoungingAfterWorld[0][0];
			return;
		case 20:
			this.activeExchange = TalkingHead.kingExchangesLoungingAfterWorld[1][0];
			return;
		case 30:
			this.activeExchange = TalkingHead.kingExchangesLoungingAfterWorld[2][0];
			return;
		case 40:
			this.activeExchange = TalkingHead.kingExchangesLoungingAfterWorld[3][0];
			return;
		case 50:
			this.customHeads = true;
			this.leftHeadShrimp.InitialSetup();
			this.leftHeadBow.InitialSetup();
			this.leftHeadBowNoGlasses.InitialSetup();
			this.activeExchange = TalkingHead.kingExchangesLoungingAfterWorld[4][0];
			this.needsFinalBoss = true;
			return;
		// Uses the same exchange as state 50, but also prepares the Dean head, with its horizontal
		// origin set to 0.1 after its InitialSetup.
		case 100:
			{
				this.customHeads = true;
				this.leftHeadShrimp.InitialSetup();
				this.leftHeadDean.InitialSetup();
				this.leftHeadDean.origin.x = 0.1f;
				this.leftHeadBow.InitialSetup();
				this.leftHeadBowNoGlasses.InitialSetup();
				this.activeExchange = TalkingHead.kingExchangesLoungingAfterWorld[4][0];
				this.needsFinalBoss = true;
				return;
			}
		case 110:
			this.customHeads = true;
			this.leftHeadDean.InitialSetup();
			this.leftHeadDean.origin.x = 0.1f;
			this.leftHeadBow.InitialSetup();
			// needsFinalBoss stays false for this state.
			this.activeExchange = TalkingHead.kingExchangesLoungingAfterWorld[6][0];
			return;
		default:
			{
				// For other story states, talkState 1 cycles through the game-start exchanges
				// using a counter kept on the last touched map object. With three exchanges the
				// counter serves 0, 1, 2 and then wraps to 0. Any other talk state uses the single
				// default exchange.
				MapTouchObj mapTouchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
				if (this.talkState == 1)
				{
					if (mapTouchObj.exchangeCount >= TalkingHead.kingExchangesLoungingGameStart.Length)
					{
						mapTouchObj.exchangeCount = 0;
					}
					this.activeExchange = TalkingHead.kingExchangesLoungingGameStart[mapTouchObj.exchangeCount][0];
					mapTouchObj.exchangeCount++;
					return;
				}
				this.activeExchange = TalkingHead.kingExchangesLoungingDefault[0][0];
				return;
			}
		}
	}

	/// <summary>
	/// Draws over the running game with a transition, using a pink center box whose position is
	/// managed here rather than automatically.
	/// </summary>
	public MenuKingTalkStart(int newHeadTypeLeft, int newHeadTypeRight, int newRightStartSoundIndex) : base(newHeadTypeLeft, newHeadTypeRight, newRightStartSoundIndex)
	{
		this.drawBackgroundSprite = false;
		this.drawRunningGame = true;
		this.doesTransition = true;
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.centerBoxAutoPos = false;
	}

	private TalkingHead leftHeadShrimp;

	private TalkingHead leftHeadDean;

	private TalkingHead leftHeadBow;

	private TalkingHead leftHeadBowNoGlasses;

	private TalkingHead rightHeadKing;

	/// <summary>
	/// Set by PickTalkingExchange; gates the head swapping in SetupHeadExchange.
	/// </summary>
	private bool customHeads;

	private int headTypeLeftOld;
}
