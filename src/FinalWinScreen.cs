/// <summary>
/// End-of-game winner screen driven by a small state machine. StartWin is accepted only while the
/// screen is off; it places the panel half a screen above centre, plays a crowd sound and sets the
/// winner icon. Update then slides the panel down, drops the crowns and shows the GAME OVER prompt.
/// It waits for the O button to be pressed and then released before switching off and flagging the
/// session ready to exit. LoadContent must run first: it creates the shared static frame, pig head,
/// crown and icon once, and Update does nothing until the frame exists. Draw renders only while the
/// screen is not off, with everything offset by drawOfs.
/// </summary>
public sealed class FinalWinScreen : MenuObj
{
	public FinalWinScreen()
	{
	}
	/// <summary>
	/// Example: with a game height of 720, drawOfs.y starts at -360, and the panel reaches centre
	/// after 360 step units at drawOfsSpeed 1.
	/// </summary>
	public void StartWin(int playerIndex)
	{
		if (this.currentState == FinalWinScreen.STATE_OFF)
		{
			this.playerWinIndex = playerIndex;
			this.drawOfs.y = -0.5f * (float)CalnoLioBase.GameHeight;
			this.SetState(FinalWinScreen.STATE_START);
			PigGameObj.PlaySound(MidGame.CROWD_SOUND);
			FinalWinScreen.winnerIcon.SetPlayerIcon(this.playerWinIndex);
		}
	}
	public bool MenuActive()
	{
		return this.currentState != FinalWinScreen.STATE_OFF;
	}
	public override void SetState(int newState)
	{
		base.SetState(newState);
	}
	public override void LoadContent()
	{
		if (FinalWinScreen.wrapFrame == null)
		{
			int cellSize = 32;
			FinalWinScreen.wrapFrame = MenuObj.HudSpriteSetup("data/playeranims.png", 3 * cellSize, 7 * cellSize, 11 * cellSize, 3 * cellSize, 2f);
			EndPigHead.StaticLoad();
			FinalWinScreen.happyPig = EndPigHead.LaunchObj(0f, 0f, false);
			BigPlayerIcon.StaticLoad();
			FinalWinScreen.winnerIcon = BigPlayerIcon.LaunchObj(0f, 0f);
			EndCrown.StaticLoad();
			FinalWinScreen.happyCrown = EndCrown.LaunchObj(0f, 0f, false);
		}
	}
	private void InternalDraw()
	{
		FinalWinScreen.wrapFrame.pos.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		FinalWinScreen.wrapFrame.pos.add(this.drawOfs);
		// The frame is drawn twice: first scaled to 15 as a dark, 70% opaque backdrop, then at
		// scale 2 in full colour over it.
		FinalWinScreen.wrapFrame.SetColor(0f, 0f, 0f, 0.7f);
		FinalWinScreen.wrapFrame.scale.set(15f);
		FinalWinScreen.wrapFrame.Draw();
		FinalWinScreen.wrapFrame.SetColor(1f, 1f, 1f, 1f);
		FinalWinScreen.wrapFrame.scale.set(2f);
		FinalWinScreen.wrapFrame.Draw();

		// The crowns show from STATE_SHOW onward because the later states have higher numbers.
		if (this.currentState >= FinalWinScreen.STATE_SHOW)
		{
			FinalWinScreen.happyCrown.pos.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
			FinalWinScreen.happyCrown.pos.add(this.drawOfs);
			FinalWinScreen.happyCrown.pos.add(this.crownDrawOfs);
			// Three crowns come from one sprite: lower left at (-20, +20), lower right at (+20,
			// +20), then back to the top centre.
			float crownSpreadX = 20f;
			float crownDropY = 20f;
			FinalWinScreen.happyCrown.pos.x -= crownSpreadX;
			FinalWinScreen.happyCrown.pos.y += crownDropY;
			FinalWinScreen.happyCrown.Draw();
			FinalWinScreen.happyCrown.pos.x += 2f * crownSpreadX;
			FinalWinScreen.happyCrown.Draw();
			FinalWinScreen.happyCrown.pos.x -= crownSpreadX;
			FinalWinScreen.happyCrown.pos.y -= crownDropY;
			FinalWinScreen.happyCrown.Draw();
		}
		FinalWinScreen.happyPig.pos.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f + 25f);
		FinalWinScreen.happyPig.pos.add(this.drawOfs);
		FinalWinScreen.happyPig.Draw();
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("   FINAL");
		PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		PigGameObj.scrapDrawVec1.add(this.drawOfs);
		PigGameObj.scrapDrawVec1.y -= 80f;
		PigGameObj.scrapDrawVec1.x -= 100f;
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		// The prompt and button appear only while input is being awaited.
		if (this.currentState == FinalWinScreen.STATE_SHOW_IDLE)
		{
			float buttonOffsetX = 100f;
			float buttonOffsetY = 64f;
			MenuObj.buttonO.pos.set((float)CalnoLioBase.GameWidth * 0.5f - buttonOffsetX, (float)CalnoLioBase.GameHeight * 0.5f + buttonOffsetY);
			MenuObj.buttonO.pos.add(this.drawOfs);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("  GAME OVER");
			PigGameObj.scrapDrawVec1.set(MenuObj.buttonO.pos);
			PigGameObj.scrapDrawVec1.add(this.drawOfs);
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
			MenuObj.buttonO.Draw();
		}
		FinalWinScreen.winnerIcon.pos.set((float)CalnoLioBase.GameWidth * 0.5f - 150f, (float)CalnoLioBase.GameHeight * 0.5f - 60f);
		FinalWinScreen.winnerIcon.pos.add(this.drawOfs);
		FinalWinScreen.winnerIcon.Draw();
	}
	public override void Draw()
	{
		if (this.currentState != FinalWinScreen.STATE_OFF)
		{
			this.InternalDraw();
		}
	}
	public override void Update(FrameTime frameTime)
	{
		if (FinalWinScreen.wrapFrame != null)
		{
			float step = frameTime.GetStep() * this.lm;
			this.currentStateTime += step;
			int state = this.currentState;
			if (state != FinalWinScreen.STATE_OFF)
			{
				if (state != FinalWinScreen.STATE_START)
				{
					if (state != FinalWinScreen.STATE_SHOW)
					{
						if (state != FinalWinScreen.STATE_SHOW_IDLE)
						{
							if (state == FinalWinScreen.STATE_RESUME_WAIT)
							{
								// The screen closes and the exit is flagged only once the O button
								// is no longer held.
								if (!MidGame.staticMidGame.ButtonOPressed())
								{
									this.SetState(FinalWinScreen.STATE_OFF);
									MidGame.SetReadyToExitCurrentSession(true);
								}
							}
						}
						else if (MidGame.staticMidGame.ButtonOPressed())
						{
							this.SetState(FinalWinScreen.STATE_RESUME_WAIT);
						}
					}
					else
					{
						// The crown drops from -50 at 0.03 per step unit, so it lands after about
						// 1667 units.
						this.crownDrawOfs.y = this.crownDrawOfs.y + step * this.crownOfsSpeed;
						if (this.crownDrawOfs.y > 0f)
						{
							this.crownDrawOfs.y = 0f;
							this.SetState(FinalWinScreen.STATE_SHOW_IDLE);
						}
					}
				}
				else
				{
					this.drawOfs.y = this.drawOfs.y + step * this.drawOfsSpeed;
					if (this.drawOfs.y > 0f)
					{
						this.drawOfs.y = 0f;
						this.crownDrawOfs.y = -50f;
						this.SetState(FinalWinScreen.STATE_SHOW);
					}
				}
			}
			// The child sprites animate every frame once loaded, even while the screen is off.
			FinalWinScreen.wrapFrame.Update(frameTime);
			FinalWinScreen.happyPig.Update(frameTime);
			FinalWinScreen.happyCrown.Update(frameTime);
		}
	}

	private const int STATE_OFF = 0;

	private const int STATE_START = 1;

	private const int STATE_SHOW = 2;

	private const int STATE_SHOW_IDLE = 3;

	private const int STATE_RESUME_WAIT = 4;

	private static HudSprite wrapFrame;

	private static float hudPosY = 300f;

	private static float fontOfsY = -12f;

	private static float hudPosX = 30f;


	private static EndCrown happyCrown;

	private static EndPigHead happyPig;

	private static BigPlayerIcon winnerIcon;

	private static float fontOfsX = 0f;

	private static float playerPosStartX = 250f;

	private static float playerPosAddX = 100f;

	/// <summary>
	/// Set by StartWin and used to choose the winner icon.
	/// </summary>
	private int playerWinIndex;

	private Vec2 drawOfs = new Vec2(0f);

	private float drawOfsSpeed = 1f;

	private Vec2 crownDrawOfs = new Vec2(0f);

	private float crownOfsSpeed = 0.03f;
}
