/*
 * Drives one controller's slot on the pig selection screen as a state machine that reads the
 * Rewired player whose id is padInputValue on each Update. Pressing and then releasing Confirm
 * joins the slot (OFF, then START, then PICKING). In PICKING, the MoveX stick cycles pigType
 * through 0 to 3 and asks the owning screen to skip taken types. Confirm locks the choice
 * (FINISHED_WAIT, then FINISHED on release) and asks the screen to move slots that are not locked
 * off that type. Backup from FINISHED drops back to a wait state before picking resumes. The state
 * numbers are ordered, so Ready and the other queries compare them with >= or >.
 */
using Rewired;
using UnityEngine;

public sealed class PickPigButton : SpriteButtonObj
{
	public int pigType;

	public int padInputValue;

	public int buttonIndex;

	private PickPigScreen screenOwner;

	public const int STATE_OFF = 0;

	public const int STATE_START = 1;

	public const int STATE_PICKING = 2;

	/// <summary>
	/// The wait states block further stick input until the stick returns inside the dead zone or
	/// pickWaitTimer runs out, so one push changes the pig only once.
	/// </summary>
	public const int STATE_PICKING_WAIT_STICK = 3;

	public const int STATE_PICKING_WAIT = 4;

	public const int STATE_PICKING_FINISHED_WAIT = 5;

	public const int STATE_PICKING_FINISHED = 6;

	/// <summary>
	/// Wait length in lm-scaled step units; copied into pickWaitTimer on entering PICKING or either
	/// wait state.
	/// </summary>
	private float pickWaitTime = 650f;

	private float pickWaitTimer = 650f;

	private PigButtons pigButton = new PigButtons();

	public PickPigButton(string resourceId) : base(resourceId)
	{
	}

	public PickPigButton(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight, PickPigScreen newOwner) : base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
		this.SetState(PickPigButton.STATE_OFF);
		this.screenOwner = newOwner;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		this.pigButton.LoadContent();
	}

	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case PickPigButton.STATE_OFF:
			// OFF shows the pig picture at 0.4 alpha; PICKING restores full alpha.
			this.Alpha(1f);
			this.pigButton.Alpha(0.4f);
			break;
		case PickPigButton.STATE_PICKING:
			this.pigButton.Alpha(1f);
			this.pickWaitTimer = this.pickWaitTime;
			break;
		case PickPigButton.STATE_PICKING_WAIT_STICK:
			this.pickWaitTimer = this.pickWaitTime;
			break;
		case PickPigButton.STATE_PICKING_WAIT:
			this.pickWaitTimer = this.pickWaitTime;
			break;
		}
	}

	public void PigType(int newPigType)
	{
		this.pigType = newPigType;
		this.pigButton.PigType(this.pigType);
	}

	public bool Active()
	{
		return this.currentState != PickPigButton.STATE_OFF && this.currentState != PickPigButton.STATE_START;
	}

	public bool Ready()
	{
		// Only FINISHED counts here; ReadyOrReadyWait also counts FINISHED_WAIT, where Confirm is
		// still held.
		return this.currentState >= PickPigButton.STATE_PICKING_FINISHED;
	}

	public bool ReadyOrReadyWait()
	{
		return this.currentState >= PickPigButton.STATE_PICKING_FINISHED_WAIT;
	}

	public bool PickingWait()
	{
		return this.currentState == PickPigButton.STATE_PICKING_WAIT || this.currentState == PickPigButton.STATE_PICKING_WAIT_STICK;
	}

	public bool ReadyPossible()
	{
		// True from PICKING onward, including the wait and finished states.
		return this.currentState > PickPigButton.STATE_START;
	}

	public bool Started()
	{
		return this.currentState >= PickPigButton.STATE_START;
	}

	public void Reset(int newPigType)
	{
		this.SetState(PickPigButton.STATE_OFF);
		this.PigType(newPigType);
	}

	public override void Update(FrameTime frameTime)
	{
		float scaledStep = frameTime.GetStep() * this.lm;
		base.Update(frameTime);
		global::Rewired.Player player = ReInput.players.GetPlayer(this.padInputValue);
		bool button = player.GetButton("Confirm");
		switch (this.currentState)
		{
		case PickPigButton.STATE_OFF:
			if (button)
			{
				this.SetState(PickPigButton.STATE_START);
			}
			break;
		case PickPigButton.STATE_START:
			if (!button)
			{
				this.SetState(PickPigButton.STATE_PICKING);
			}
			break;
		case PickPigButton.STATE_PICKING:
		{
			float axis = player.GetAxis("MoveX");
			// Past the dead zone to the right steps forward and wraps 3 to 0; to the left steps
			// back and wraps 0 to 3. The screen may then move further to skip types that other
			// slots have locked.
			if (axis >= Player.deadZone)
			{
				this.SetState(PickPigButton.STATE_PICKING_WAIT_STICK);
				int nextPigType = this.pigType;
				nextPigType++;
				if (nextPigType > 3)
				{
					nextPigType = 0;
				}
				this.PigType(nextPigType);
				this.screenOwner.HandlePigTypeChange(this.buttonIndex, nextPigType, 1);
			}
			if (axis <= -Player.deadZone)
			{
				this.SetState(PickPigButton.STATE_PICKING_WAIT_STICK);
				int prevPigType = this.pigType;
				prevPigType--;
				if (prevPigType < 0)
				{
					prevPigType = 3;
				}
				this.PigType(prevPigType);
				this.screenOwner.HandlePigTypeChange(this.buttonIndex, prevPigType, -1);
			}
			// Confirm is checked after the stick in the same update, so a press there still ends
			// in FINISHED_WAIT.
			if (button)
			{
				this.SetState(PickPigButton.STATE_PICKING_FINISHED_WAIT);
				this.screenOwner.HandlePigTypeChangeBumpOthers(this.buttonIndex, 1);
			}
			break;
		}
		case PickPigButton.STATE_PICKING_WAIT:
			// While Backup is held, the timer is frozen and the slot stays in this wait state.
			if (!player.GetButton("Backup"))
			{
				float waitAxis = player.GetAxis("MoveX");
				this.pickWaitTimer -= scaledStep;
				if (this.pickWaitTimer <= 0f)
				{
					this.SetState(PickPigButton.STATE_PICKING);
				}
				else if (Mathf.Abs(waitAxis) < Player.deadZone)
				{
					this.SetState(PickPigButton.STATE_PICKING);
				}
			}
			break;
		case PickPigButton.STATE_PICKING_WAIT_STICK:
			if (!player.GetButton("Backup"))
			{
				float stickWaitAxis = player.GetAxis("MoveX");
				this.pickWaitTimer -= scaledStep;
				if (this.pickWaitTimer <= 0f)
				{
					this.SetState(PickPigButton.STATE_PICKING);
				}
				else if (Mathf.Abs(stickWaitAxis) < Player.deadZone)
				{
					this.SetState(PickPigButton.STATE_PICKING);
				}
			}
			break;
		case PickPigButton.STATE_PICKING_FINISHED_WAIT:
			// Moves to FINISHED only once Confirm is released.
			if (!button)
			{
				this.SetState(PickPigButton.STATE_PICKING_FINISHED);
			}
			break;
		case PickPigButton.STATE_PICKING_FINISHED:
			// Backup unlocks the pick; picking resumes after Backup is released and then the stick
			// is centred or the timer runs out.
			if (player.GetButton("Backup"))
			{
				this.SetState(PickPigButton.STATE_PICKING_WAIT);
			}
			break;
		}
	}

	public override void Draw()
	{
		base.Draw();
		this.pigButton.pos.set(this.pos);
		this.pigButton.scale.set(this.scale);
		this.pigButton.Draw();
		// From FINISHED_WAIT onward, draws an overlay of the pig picture and the shared O icon 20
		// left and 200 above the slot. It also draws the ready text a further 150 left and 20 up
		// from the icon.
		if (this.currentState > PickPigButton.STATE_PICKING_WAIT)
		{
			this.pigButton.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, this.Red(), this.Green(), this.Blue(), 1f, 1);
			MenuObj.buttonO.pos.set(this.pos);
			MenuObj.buttonO.pos.x = MenuObj.buttonO.pos.x - 20f;
			MenuObj.buttonO.pos.y = MenuObj.buttonO.pos.y - 200f;
			MenuObj.buttonO.Draw();
			PigGameObj.scrapDrawVec1.set(MenuObj.buttonO.pos);
			PigGameObj.scrapDrawVec1.x = PigGameObj.scrapDrawVec1.x - 150f;
			PigGameObj.scrapDrawVec1.y = PigGameObj.scrapDrawVec1.y - 20f;
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("READY    PRESS");
			PigGameBase.fontDrawer.color = new Color(100f, 10f, 10f, 255f);
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
	}
}
