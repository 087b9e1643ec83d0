/*
 * A pause menu driven by a state machine in Update. Button A opens it when the game allows
 * pausing, and SetState pauses or unpauses the game on each transition. After the opening press is
 * released, O resumes and A exits. Both choices wait until every button is released before
 * closing, and exit then flags the current session as ready to end. Draw shows a dimmed backdrop,
 * a frame, a title and two button prompts in every state except off and waiting to resume.
 */
using UnityEngine;

public sealed class ExitSessionScreen : MenuObj
{
	private static float hudPosY = 300f;

	private static float fontOfsY = -12f;

	private static float hudPosX = 30f;

	private static float playerPosStartX = 250f;

	private static float playerPosAddX = 100f;

	private static float fontOfsX;

	/// <summary>
	/// x stays at 64 and is a fixed horizontal shift for everything drawn. y is the slide offset,
	/// raised in STATE_START.
	/// </summary>
	private Vec2 drawOfs = new Vec2(64f, 0f);

	private float drawOfsSpeed = 2f;

	private Vec2 crownDrawOfs = new Vec2(0f);

	private float crownOfsSpeed = 0.03f;

	private int playerWinIndex;

	private HudSprite exitFrame;

	public ExitSessionScreen()
	{
	}

	public override void SetState(int newState)
	{
		// Cleared on every transition, which is why the exit flag is set only after the final
		// SetState call.
		MidGame.readyToExitGame = false;
		base.SetState(newState);
		switch (currentState)
		{
		case STATE_OFF:
			MidGame.staticMidGame.SetPause(false);
			break;
		case STATE_RESUME_WAIT:
			MidGame.staticMidGame.SetPause(false);
			break;
		case STATE_START:
			MidGame.staticMidGame.SetPause(true);
			break;
		}
	}

	public override void LoadContent()
	{
		// Runs the setup once. Update does nothing until exitFrame exists, so LoadContent must
		// come first.
		if (exitFrame == null)
		{
			int cellSize = 32;
			exitFrame = MenuObj.HudSpriteSetup("data/playeranims.png", 3 * cellSize, 7 * cellSize, 11 * cellSize, 3 * cellSize, 2f);
			OuyaButtonArt.StaticLoad();
			buttonO = OuyaButtonArt.LaunchObj(0f, 0f, 0);
			buttonA = OuyaButtonArt.LaunchObj(0f, 0f, 3);
		}
	}

	private void InternalDraw()
	{
		float playerOffsetX = CalnoLioBase.GameWidth * 0.5f - playerPosStartX;
		exitFrame.pos.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		exitFrame.pos.add(drawOfs);
		// The first pass draws the frame at scale 15 in half-transparent black as a backdrop. The
		// second pass draws it normally at scale 2.
		exitFrame.SetColor(0f, 0f, 0f, 0.5f);
		exitFrame.scale.set(15f);
		exitFrame.Draw();
		exitFrame.SetColor(1f, 1f, 1f, 1f);
		exitFrame.scale.set(2f);
		exitFrame.Draw();
		PigGameBase.fontDrawer.scale.set(1.1f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append("PAUSED");
		// Centres the title horizontally from the measured string width and lifts it 80 pixels
		// above the middle.
		PigGameObj.scrapDrawVec1.set((CalnoLioBase.GameWidth - PigGameBase.fontDrawer.getWidth()) * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		PigGameObj.scrapDrawVec1.add(drawOfs);
		PigGameObj.scrapDrawVec1.y -= 80.0f;
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		PigGameBase.fontDrawer.scale.set(HudObj.HUD_FONT_SCALE_SMALL);
		float buttonOffsetX = 100f;
		float rowHeight = 32f;
		buttonO.pos.set(CalnoLioBase.GameWidth * 0.5f - buttonOffsetX, CalnoLioBase.GameHeight * 0.5f + rowHeight - 10);
		buttonO.pos.add(drawOfs);
		buttonO.Draw();
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append("RESUME");
		// The button position already includes drawOfs, so each label sits a further drawOfs to
		// the right of its button.
		PigGameObj.scrapDrawVec1.set(buttonO.pos);
		PigGameObj.scrapDrawVec1.add(drawOfs);
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		buttonA.pos.set(CalnoLioBase.GameWidth * 0.5f - buttonOffsetX, CalnoLioBase.GameHeight * 0.5f + 2.0f * rowHeight);
		buttonA.pos.add(drawOfs);
		buttonA.Draw();
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append("EXIT");
		PigGameObj.scrapDrawVec1.set(buttonA.pos);
		PigGameObj.scrapDrawVec1.add(drawOfs);
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append(" ");
		PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		PigGameObj.scrapDrawVec1.add(drawOfs);
		PigGameObj.scrapDrawVec1.y -= 80.0f;
		PigGameObj.scrapDrawVec1.x -= 200.0f;
	}

	public override void Draw()
	{
		switch (currentState)
		{
		default:
			InternalDraw();
			break;
		// Nothing is drawn while closed or waiting for buttons to be released after resuming. The
		// exit wait state still draws.
		case STATE_OFF:
		case STATE_RESUME_WAIT:
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		if (exitFrame != null)
		{
			float step = frameTime.GetStep() * lm;
			currentStateTime += step;
			switch (currentState)
			{
			case STATE_OFF:
				if (MidGame.staticMidGame.CanPause() && MidGame.staticMidGame.ButtonAPressed())
				{
					SetState(STATE_START);
				}
				break;
			case STATE_START:
				// y starts at 0, so the first update with a positive step clamps it and moves on
				// to SHOW.
				drawOfs.y += step * drawOfsSpeed;
				if (drawOfs.y > 0.0f)
				{
					drawOfs.y = 0.0f;
					SetState(STATE_SHOW);
				}
				break;
			case STATE_SHOW:
				// Waits for the A press that opened the menu to be released, so it does not also
				// count as the exit choice.
				if (!MidGame.staticMidGame.ButtonAPressed())
				{
					SetState(STATE_SHOW_IDLE);
				}
				break;
			case STATE_SHOW_IDLE:
				// Both checks run in order, so if O and A are pressed on the same frame, the exit
				// choice wins.
				if (MidGame.staticMidGame.ButtonOPressed())
				{
					SetState(STATE_RESUME_WAIT);
				}
				if (MidGame.staticMidGame.ButtonAPressed())
				{
					SetState(STATE_EXIT_SESSION_WAIT);
				}
				break;
			case STATE_RESUME_WAIT:
				// Closing only once both buttons are up keeps a held A from reopening the menu
				// straight away from STATE_OFF.
				if (!MidGame.staticMidGame.ButtonOPressed() && !MidGame.staticMidGame.ButtonAPressed())
				{
					SetState(STATE_OFF);
				}
				break;
			case STATE_EXIT_SESSION_WAIT:
				if (!MidGame.staticMidGame.ButtonOPressed() && !MidGame.staticMidGame.ButtonAPressed())
				{
					SetState(STATE_OFF);
					MidGame.SetReadyToExitCurrentSession(true);
				}
				break;
			}
			exitFrame.Update(frameTime);
			buttonO.Update(frameTime);
			buttonA.Update(frameTime);
		}
	}
}
