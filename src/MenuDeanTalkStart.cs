/// <summary>
/// Picks which dialogue exchange the dean talk screen plays, based on the story state recorded when
/// the talk is activated. ActivateTalkMenu stores that state before handing off to the base.
/// PickTalkingExchange maps states 5, 15, 25, 35 and 45 to the five interlude exchanges and state
/// 100 to a king exchange. Any other state falls back to the demo game-start exchanges. The guard
/// head built in LoadContent is swapped in only for state 15.
/// </summary>
public sealed class MenuDeanTalkStart : MenuCharTalkBasic
{
	private TalkingHead leftHeadGuard;
	private TalkingHead leftHeadKing;

	/// <summary>
	/// Story state from the last ActivateTalkMenu call; it is -1 until then, which takes the
	/// fallback path.
	/// </summary>
	private int storyState = -1;

	public MenuDeanTalkStart(int newHeadTypeLeft, int newHeadTypeRight, int newRightStartSoundIndex)
		: base(newHeadTypeLeft, newHeadTypeRight, newRightStartSoundIndex)
	{
		this.drawBackgroundSprite = false;
		this.drawRunningGame = true;
		this.doesTransition = true;
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.centerBoxAutoPos = false;
	}

	public override void LoadContent()
	{
		base.LoadContent();

		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2));
		this.setButtonManager(this.buttonManager);

		leftHeadGuard = new TalkingHead(12, 1);
		leftHeadGuard.ComeToForeground();
		leftHeadGuard.SnapToTarget();
		leftHeadKing = new TalkingHead(18, 1);
		leftHeadKing.ComeToForeground();
		leftHeadKing.SnapToTarget();
	}

	public override void DoStartup()
	{
		base.DoStartup();
		// Once started, the center box is dropped and the background sprite drawn, overriding the
		// constructor's settings.
		this.centerBox = PigGameExpandBack.BOX_TYPE.NONE;
		this.drawBackgroundSprite = true;
	}

	public override void resetMenu()
	{
		base.resetMenu();
		
		this.allowBackup = false;
		this.drawBackgroundSprite = true;
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);

		// While an exchange is active, the pink box is retargeted every frame to 80% by 55% of the
		// screen, centred.
		if (activeExchange != null)
		{
			MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight * 0.55f);
			MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);
		}
	}

	public override void ActivateTalkMenu(int talkStateNew, int newTalkSubState)
	{
		this.storyState = talkStateNew;
		base.ActivateTalkMenu(talkStateNew, newTalkSubState);
	}

	public override void PickTalkingExchange()
	{
		base.PickTalkingExchange();

		// The flip is cleared first because only the state-15 guard head sets it.
		leftHead.flipHoriz = false;

		switch (this.storyState)
		{
			case 5:
				this.activeExchange = TalkingHead.deanExchangesInterlude[0][0];
				this.leftHeadDraw = false;
				return;
			case 15:
				this.activeExchange = TalkingHead.deanExchangesInterlude[1][0];
				this.leftHeadDraw = true;
				this.leftHead = leftHeadGuard;
				this.leftHead.flipHoriz = true;
				this.headTypeLeft = 12;
				return;
			case 25:
				this.activeExchange = TalkingHead.deanExchangesInterlude[2][0];
				this.leftHeadDraw = false;
				this.headTypeLeft = 54;
				return;
			case 35:
				this.activeExchange = TalkingHead.deanExchangesInterlude[3][0];
				this.leftHeadDraw = false;
				this.headTypeLeft = 54;
				return;
			case 45:
				this.activeExchange = TalkingHead.deanExchangesInterlude[4][0];
				this.leftHeadDraw = false;
				this.headTypeLeft = 54;
				return;
			case 100:
				this.activeExchange = TalkingHead.kingExchangesLoungingAfterWorld[5][0];
				this.leftHeadDraw = true;
				this.headTypeLeft = 6;
				return;
		}

		// Default for unlisted states; it is replaced below by a demo game-start exchange when
		// talkState is not 1, or when a touched map object exists.
		this.activeExchange = TalkingHead.deanExchangesInterlude[0][0];
		this.leftHeadDraw = false;

		MapTouchObj mapTouchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
		if (this.talkState != 1)
		{
			this.activeExchange = TalkingHead.deanExchangesDemoNPCGameStart[0][0];
			return;
		}
		int groupIndex = 0;
		if (mapTouchObj != null)
		{
			// exchangeCount wraps to 0 once it reaches the length of the first demo group, then
			// serves as the outer index into the exchange array.
			if (mapTouchObj.exchangeCount >= TalkingHead.deanExchangesDemoNPCGameStart[groupIndex].Length)
			{
				mapTouchObj.exchangeCount = 0;
			}
			this.activeExchange = TalkingHead.deanExchangesDemoNPCGameStart[mapTouchObj.exchangeCount][0];
		}
	}
}
