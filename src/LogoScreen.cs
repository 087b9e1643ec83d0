using UnityEngine;

// Token: 0x0200005A RID: 90
public sealed class LogoScreen : MenuObj
{
	// Token: 0x0400038A RID: 906
	private static float fontOfsX;

	// Token: 0x0400038B RID: 907
	private static float hudPosY = 300f;

	// Token: 0x0400038C RID: 908
	private static float fontOfsY = -12f;

	// Token: 0x0400038D RID: 909
	private static float hudPosX = 30f;

	// Token: 0x0400038E RID: 910
	private static float playerPosStartX = 250f;

	// Token: 0x0400038F RID: 911
	private static float playerPosAddX = 100f;

	// Token: 0x04000390 RID: 912
	private int playerWinIndex;

	// Token: 0x04000391 RID: 913
	public static HudSprite backYellow;

	// Token: 0x04000392 RID: 914
	private HudSprite logoFrame;

	// Token: 0x04000393 RID: 915
	private HudSprite howtoFrame;

	// Token: 0x04000394 RID: 916
	private float howtoTimer;

	// Token: 0x04000395 RID: 917
	private int howtoState;

	// Token: 0x04000396 RID: 918
	private static float howtoTimeOn = 5000f;

	// Token: 0x04000397 RID: 919
	private static float howtoTimeChange = 1000f;

	// Token: 0x04000398 RID: 920
	private const int HOWTO_STATE_OFF = 0;

	// Token: 0x04000399 RID: 921
	private const int HOWTO_STATE_STARTING = 1;

	// Token: 0x0400039A RID: 922
	private const int HOWTO_STATE_ON = 2;

	// Token: 0x0400039B RID: 923
	private const int HOWTO_STATE_STOPPING = 3;

	// Token: 0x0400039C RID: 924
	private Vec2 drawOfs = new Vec2(64f, 0f);

	// Token: 0x0400039D RID: 925
	private float drawOfsSpeed = 2f;

	// Token: 0x0400039E RID: 926
	private Vec2 crownDrawOfs = new Vec2(0f);

	// Token: 0x0400039F RID: 927
	private float crownOfsSpeed = 0.03f;

	// Token: 0x040003A0 RID: 928
	private MenuObj subMenu;

	// Token: 0x040003A1 RID: 929
	public PickPigScreen pickPigScreen;

	// Token: 0x040003A2 RID: 930
	public DifficultyScreen difficultyScreen;

	// Token: 0x06000492 RID: 1170 RVA: 0x000305F5 File Offset: 0x0002E9F5
	public override void SetState(int newState)
	{
		// Leaving the exit flags false on every state change keeps a stale exit request from
		// carrying into the next menu state.
		MidGame.SetReadyToExitCurrentSession(false);
		MidGame.readyToExitGame = false;
		// Every state change restarts the how-to overlay at off with a full howtoTimeOn wait, so
		// it never appears mid-fade after returning to the title.
		this.SetStateHowTo(HOWTO_STATE_OFF);
		base.SetState(newState);
		// State 5 means a sub-menu owns the screen; subMenu must be assigned before SetState(5) or
		// this call dereferences null.
		if (this.currentState == MenuObj.STATE_SUB_MENU)
		{
			this.subMenu.SetActive();
		}
	}

	// Token: 0x06000493 RID: 1171 RVA: 0x00030618 File Offset: 0x0002EA18
	private void SetStateHowTo(int newState)
	{
		this.howtoState = newState;
		// Off and fully-on phases hold for howtoTimeOn (5000); the two fade phases last
		// howtoTimeChange (1000).
		if (this.howtoState == HOWTO_STATE_OFF || this.howtoState == HOWTO_STATE_ON)
		{
			this.howtoTimer = LogoScreen.howtoTimeOn;
		}
		else
		{
			this.howtoTimer = LogoScreen.howtoTimeChange;
		}
	}

	// Token: 0x06000494 RID: 1172 RVA: 0x0003064F File Offset: 0x0002EA4F
	private void UpdateHowTo(float timestep)
	{
		// Timestep is already scaled by lm in Update, so the timers count in the same units as
		// howtoTimeOn.
		this.howtoTimer -= timestep;
		if (this.howtoTimer <= 0f)
		{
			// Cycle is off -> fading in -> on -> fading out -> off; with the defaults a full loop
			// takes 5000+1000+5000+1000 = 12000.
			switch (this.howtoState)
			{
			case HOWTO_STATE_OFF:
				this.SetStateHowTo(HOWTO_STATE_STARTING);
				break;
			case HOWTO_STATE_STARTING:
				this.SetStateHowTo(HOWTO_STATE_ON);
				break;
			case HOWTO_STATE_ON:
				this.SetStateHowTo(HOWTO_STATE_STOPPING);
				break;
			case HOWTO_STATE_STOPPING:
				this.SetStateHowTo(HOWTO_STATE_OFF);
				break;
			}
		}
	}

	// Token: 0x06000495 RID: 1173 RVA: 0x000306C0 File Offset: 0x0002EAC0
	public override void LoadContent()
	{
		// backYellow is static and shared with other screens, so it is built once and survives new
		// LogoScreen instances.
		if (LogoScreen.backYellow == null)
		{
			int blockSize = 32;
			LogoScreen.backYellow = MenuObj.HudSpriteSetup("data/pigeatball_yellow_block.png", 0, 0, blockSize, blockSize, 2f);
		}
		// logoFrame doubles as the loaded flag: Update does nothing until it is set, and the
		// sub-screens are built only on first load.
		if (this.logoFrame == null)
		{
			this.logoFrame = MenuObj.HudSpriteSetup("data/pigeatball_logo_screen.png", 0, 0, 512, 512, 2f);
			this.howtoFrame = MenuObj.HudSpriteSetup("data/how_to_play_screen.png", 0, 0, 512, 512, 2f);
			OuyaButtonArt.StaticLoad();
			MenuObj.buttonO = OuyaButtonArt.LaunchObj(0f, 0f, 0);
			MenuObj.buttonA = OuyaButtonArt.LaunchObj(0f, 0f, 3);
			MenuObj.buttonU = OuyaButtonArt.LaunchObj(0f, 0f, 1);
			MenuObj.buttonY = OuyaButtonArt.LaunchObj(0f, 0f, 2);
			// State 1 is a one-frame step; Update moves it to 2 and then 3 on the following
			// frames.
			this.SetState(MenuObj.STATE_START);
			this.pickPigScreen = new PickPigScreen();
			this.pickPigScreen.LoadContent();
			this.difficultyScreen = new DifficultyScreen();
			this.difficultyScreen.LoadContent();
		}
	}

	// Token: 0x06000496 RID: 1174 RVA: 0x000307C8 File Offset: 0x0002EBC8
	public static void DrawYellowBack()
	{
		float halfWidth = (float)CalnoLioBase.GameWidth * 0.5f;
		LogoScreen.backYellow.pos.@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		LogoScreen.backYellow.scale.@set(60f, 40f);
		LogoScreen.backYellow.Draw();
	}

	// Token: 0x06000497 RID: 1175 RVA: 0x00030828 File Offset: 0x0002EC28
	private void InternalDraw()
	{
		LogoScreen.DrawYellowBack();
		this.logoFrame.pos.@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		this.logoFrame.Draw();
		float howtoAlpha = 0f;
		switch (this.howtoState)
		{
		case HOWTO_STATE_OFF:
			howtoAlpha = 0f;
			break;
		case HOWTO_STATE_STARTING:
			// Fade-in alpha rises from 0 to 1 as the timer counts down; with 250 left, alpha is
			// (1000-250)/1000 = 0.75.
			howtoAlpha = (LogoScreen.howtoTimeChange - this.howtoTimer) / LogoScreen.howtoTimeChange;
			break;
		case HOWTO_STATE_ON:
			howtoAlpha = 1f;
			break;
		case HOWTO_STATE_STOPPING:
			// Fade-out alpha falls with the timer, so 250 left gives 0.25.
			howtoAlpha = this.howtoTimer / LogoScreen.howtoTimeChange;
			break;
		}
		// At alpha 0 the overlay draw is skipped entirely.
		if (howtoAlpha > 0f)
		{
			this.howtoFrame.Alpha(howtoAlpha);
			this.howtoFrame.pos.@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
			this.howtoFrame.Draw();
		}
		float x = -200f;
		float buttonDropY = 350f;
		// x is negative, so subtracting it places the button 200 right of centre, and 350 below
		// centre.
		MenuObj.buttonO.pos.@set((float)CalnoLioBase.GameWidth * 0.5f - x, (float)CalnoLioBase.GameHeight * 0.5f + buttonDropY);
		MenuObj.buttonO.pos.@add(this.drawOfs);
		MenuObj.buttonO.Draw();
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("START GAME");
		// drawOfs is added to the button position, which already includes drawOfs, so the label
		// sits a second drawOfs (64) further right.
		PigGameObj.scrapDrawVec1.@set(MenuObj.buttonO.pos);
		PigGameObj.scrapDrawVec1.@add(this.drawOfs);
		PigGameBase.fontDrawer.color = new UnityEngine.Color(100f, 10f, 10f, 255f);
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
	}

	// Token: 0x06000498 RID: 1176 RVA: 0x00030A0D File Offset: 0x0002EE0D
	public override void Draw()
	{
		// States 0 and 4 draw nothing; state 5 draws only the yellow back and the active sub-menu.
		if (this.currentState == MenuObj.STATE_SUB_MENU)
		{
			LogoScreen.DrawYellowBack();
			this.subMenu.Draw();
		}
		else if (this.currentState != MenuObj.STATE_OFF && this.currentState != MenuObj.STATE_RESUME_WAIT)
		{
			this.InternalDraw();
		}
	}

	// Token: 0x06000499 RID: 1177 RVA: 0x00030A47 File Offset: 0x0002EE47
	private void StartPickPigs()
	{
		this.subMenu = this.pickPigScreen;
		this.SetState(MenuObj.STATE_SUB_MENU);
	}

	// Token: 0x0600049A RID: 1178 RVA: 0x00030A5C File Offset: 0x0002EE5C
	private void StartPickDifficulty()
	{
		this.subMenu = this.difficultyScreen;
		this.SetState(MenuObj.STATE_SUB_MENU);
	}

	// Token: 0x0600049B RID: 1179 RVA: 0x00030A74 File Offset: 0x0002EE74
	public override void Update(FrameTime frameTime)
	{
		if (this.logoFrame != null)
		{
			float step = frameTime.GetStep() * this.lm;
			this.currentStateTime += step;
			switch (this.currentState)
			{
			case MenuObj.STATE_START:
				this.SetState(MenuObj.STATE_SHOW);
				break;
			case MenuObj.STATE_SHOW:
				this.SetState(MenuObj.STATE_SHOW_IDLE);
				break;
			case MenuObj.STATE_SHOW_IDLE:
				this.UpdateHowTo(step);
				// O and A are checked independently, so both can act in the same frame.
				if (MidGame.staticMidGame.ButtonOPressed())
				{
					this.StartPickDifficulty();
				}
				if (MidGame.staticMidGame.ButtonAPressed())
				{
					MidGame.readyToExitGame = true;
				}
				break;
			case MenuObj.STATE_RESUME_WAIT:
				// State 4 waits for O to be released before going to 0, so a held press is not
				// read again.
				if (!MidGame.staticMidGame.ButtonOPressed())
				{
					this.SetState(MenuObj.STATE_OFF);
				}
				break;
			}
			// Sprites and buttons tick in every state, including while the sub-menu is active.
			this.logoFrame.Update(frameTime);
			MenuObj.buttonO.Update(frameTime);
			MenuObj.buttonA.Update(frameTime);
			MenuObj.buttonU.Update(frameTime);
			MenuObj.buttonY.Update(frameTime);
		}
	}
}
