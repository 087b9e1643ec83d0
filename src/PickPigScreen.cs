/*
 * Runs the pick-a-pig menu for four controller slots laid out in a 2 by 2 grid; each slot is a
 * PickPigButton tied to the pad index equal to its slot number. LoadContent builds the buttons
 * once, launches the shared O and A icons and enters STATE_START, which resets each slot to its
 * own pig type. The buttons call back into HandlePigTypeChange and HandlePigTypeChangeBumpOthers
 * to keep types apart from those of locked slots. In the idle state the screen waits until every
 * started slot is ready; then, on an O press, it fills MidGame's pigControllerRemap and sets pigs
 * without a player to CPU control.
 */
using UnityEngine;

public sealed class PickPigScreen : MenuObj
{
	private static float hudPosY = 300f;

	private static float fontOfsY = -12f;

	private static float fontOfsX = 0f;

	private static float hudPosX = 30f;

	private static float playerPosStartX = 250f;

	private static float playerPosAddX = 100f;

	private PickPigButton[] pigButtons;

	/// <summary>
	/// Added to the title icon position and again to the text position, so the text sits a further
	/// drawOfs beyond the icon.
	/// </summary>
	private Vec2 drawOfs = new Vec2(64f, 0f);

	private float drawOfsSpeed = 2f;

	public PickPigScreen()
	{
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		if (this.currentState == MenuObj.STATE_START)
		{
			// Slot i gets pig type i again, and MidGame's controller remap is reset.
			for (int i = 0; i < this.pigButtons.Length; i++)
			{
				this.pigButtons[i].Reset(i);
			}
			MidGame.staticMidGame.ResetRemapPigControllers();
		}
	}

	protected PickPigButton PickPigButtonSetup(string resourceId, int startX, int startY, int cellW, int cellH, float scaleX)
	{
		PickPigButton pickPigButton = new PickPigButton(resourceId, startX, startY, cellW, cellH, this);
		pickPigButton.cellWidth = cellW;
		pickPigButton.cellHeight = cellH;
		pickPigButton.LoadContent();
		pickPigButton.scale.set(scaleX);
		pickPigButton.origin.set(0.5f);
		return pickPigButton;
	}

	public override void LoadContent()
	{
		if (this.pigButtons == null)
		{
			this.pigButtons = new PickPigButton[4];
			int cellSize = 128;
			for (int i = 0; i < 4; i++)
			{
				// All four slots use the same 128-pixel cell at (0, 128) of the profile sheet,
				// drawn at scale 4.
				this.pigButtons[i] = this.PickPigButtonSetup("data/profile_pics.png", 0, cellSize, cellSize, cellSize, 4f);
				this.pigButtons[i].buttonIndex = i;
				this.pigButtons[i].PigType(i);
				this.pigButtons[i].padInputValue = i;
			}
			// The O and A icons come from OuyaButtonArt's pool and are shared through MenuObj;
			// PickPigButton.Draw also uses the O icon.
			OuyaButtonArt.StaticLoad();
			MenuObj.buttonO = OuyaButtonArt.LaunchObj(0f, 0f, 0);
			MenuObj.buttonA = OuyaButtonArt.LaunchObj(0f, 0f, 3);
			this.SetState(MenuObj.STATE_START);
		}
	}

	/// <summary>
	/// Steps from desiredPigType in changeDir until it finds a type that no other FINISHED slot
	/// holds, then assigns it to the changing slot, trying at most four types. Example: slot 0
	/// steps right to 2 while slot 1 has locked 2, so slot 0 takes 3 if 3 is free.
	/// </summary>
	public void HandlePigTypeChange(int changeIndex, int desiredPigType, int changeDir)
	{
		for (int i = 0; i < this.pigButtons.Length; i++)
		{
			bool isTaken = false;
			for (int j = 0; j < this.pigButtons.Length; j++)
			{
				if (changeIndex != j && this.pigButtons[j].Ready() && this.pigButtons[j].pigType == desiredPigType)
				{
					isTaken = true;
				}
			}
			if (isTaken)
			{
				desiredPigType = desiredPigType + changeDir;
				if (changeDir > 0 && desiredPigType >= 4)
				{
					desiredPigType = 0;
				}
				else if (changeDir < 0 && desiredPigType < 0)
				{
					desiredPigType = 3;
				}
			}
			else
			{
				this.pigButtons[changeIndex].PigType(desiredPigType);
				break;
			}
		}
	}

	/// <summary>
	/// For each slot not yet FINISHED whose type equals changeIndex's current type, steps in
	/// changeDir to the first type held by no FINISHED or FINISHED_WAIT slot. The slot that called
	/// this is in FINISHED_WAIT, so its own type counts as taken.
	/// </summary>
	public void HandlePigTypeChangeBumpOthers(int changeIndex, int changeDir)
	{
		for (int i = 0; i < this.pigButtons.Length; i++)
		{
			if (!this.pigButtons[i].Ready() && this.pigButtons[i].pigType == this.pigButtons[changeIndex].pigType)
			{
				int newPigType = this.pigButtons[i].pigType;
				for (int j = 0; j < this.pigButtons.Length; j++)
				{
					newPigType = newPigType + changeDir;
					if (changeDir > 0 && newPigType >= 4)
					{
						newPigType = 0;
					}
					else if (changeDir < 0 && newPigType < 0)
					{
						newPigType = 3;
					}
					bool isTaken = false;
					for (int k = 0; k < this.pigButtons.Length; k++)
					{
						if (this.pigButtons[k].ReadyOrReadyWait() && this.pigButtons[k].pigType == newPigType)
						{
							isTaken = true;
						}
					}
					if (!isTaken)
					{
						this.pigButtons[i].PigType(newPigType);
						break;
					}
				}
			}
		}
	}

	private void InternalDraw()
	{
		float x = CalnoLioBase.GameWidth * 0.5f;
		float y = CalnoLioBase.GameHeight * 0.5f;
		float slotOfsX = 256f;
		float slotOfsY = 256f;
		// Slots 0 to 3 go top-left, top-right, bottom-left and bottom-right, each 256 pixels from
		// the screen centre on both axes.
		this.pigButtons[0].pos.set(x - slotOfsX, y - slotOfsY);
		this.pigButtons[0].Draw();
		this.pigButtons[1].pos.set(x + slotOfsX, y - slotOfsY);
		this.pigButtons[1].Draw();
		this.pigButtons[2].pos.set(x - slotOfsX, y + slotOfsY);
		this.pigButtons[2].Draw();
		this.pigButtons[3].pos.set(x + slotOfsX, y + slotOfsY);
		this.pigButtons[3].Draw();
		float titleOfsX = -50f;
		float titleOfsY = 0f;
		MenuObj.buttonO.pos.set(CalnoLioBase.GameWidth * 0.5f + titleOfsX, CalnoLioBase.GameHeight * 0.5f + titleOfsY);
		MenuObj.buttonO.pos.add(this.drawOfs);
		MenuObj.buttonO.Draw();
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("PICK A PIG");
		PigGameObj.scrapDrawVec1.set(MenuObj.buttonO.pos);
		PigGameObj.scrapDrawVec1.add(this.drawOfs);
		PigGameBase.fontDrawer.color = new Color(100f, 10f, 10f, 255f);
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
	}

	public override void Draw()
	{
		if (this.currentState != MenuObj.STATE_OFF)
		{
			this.InternalDraw();
		}
	}

	public override void Update(FrameTime frameTime)
	{
		if (this.pigButtons != null)
		{
			float scaledStep = frameTime.GetStep() * this.lm;
			this.currentStateTime += scaledStep;
			// Slot buttons are only polled when currentState is 3 or higher.
			if (this.currentState >= 3)
			{
				for (int i = 0; i < this.pigButtons.Length; i++)
				{
					this.pigButtons[i].Update(frameTime);
				}
			}
			switch (this.currentState)
			{
			case MenuObj.STATE_START:
				this.SetState(MenuObj.STATE_SHOW);
				break;
			case MenuObj.STATE_SHOW:
				if (!MidGame.staticMidGame.ButtonAPressed() && !MidGame.staticMidGame.ButtonOPressed())
				{
					this.SetState(MenuObj.STATE_SHOW_IDLE);
				}
				break;
			case MenuObj.STATE_SHOW_IDLE:
			{
				int readyCount = 0;
				int readyPossibleCount = 0;
				int pickingWaitCount = 0;
				int startedCount = 0;
				for (int j = 0; j < this.pigButtons.Length; j++)
				{
					if (this.pigButtons[j].Ready())
					{
						readyCount++;
					}
					if (this.pigButtons[j].ReadyPossible())
					{
						readyPossibleCount++;
					}
					if (this.pigButtons[j].PickingWait())
					{
						pickingWaitCount++;
					}
					if (this.pigButtons[j].Started())
					{
						startedCount++;
					}
				}
				// Leaving needs at least one FINISHED slot and no slot that has joined without
				// finishing; two ready slots and one still picking, for example, block it.
				if (readyCount > 0 && readyCount == startedCount)
				{
					if (MidGame.staticMidGame.ButtonOPressed())
					{
						this.SetState(MenuObj.STATE_RESUME_WAIT);
						// Clears the map first, so pigs without a player hold -1 until the fill
						// pass below.
						for (int k = 0; k < MidGame.staticMidGame.pigControllerRemap.Length; k++)
						{
							MidGame.staticMidGame.pigControllerRemap[k] = -1;
						}
						for (int l = 0; l < MidGame.staticMidGame.pigControllerRemap.Length; l++)
						{
							if (this.pigButtons[l].ReadyOrReadyWait())
							{
								// The map is indexed by pig type and holds the slot number, which
								// is also the pad index.
								MidGame.staticMidGame.pigControllerRemap[this.pigButtons[l].pigType] = l;
								MidGame.staticMidGame.playerList[this.pigButtons[l].pigType].SetCPUControlled(false);
							}
						}
						// For each unclaimed pig, freeController starts at 0 and is raised past
						// values already in the map, and that pig is then set CPU controlled.
						// Example: with pad 0 on pig 2 and the rest at -1, pig 0 gets 1, pig 1
						// gets 2 and pig 3 gets 3.
						for (int m = 0; m < MidGame.staticMidGame.pigControllerRemap.Length; m++)
						{
							int freeController = 0;
							for (int n = 0; n < MidGame.staticMidGame.pigControllerRemap.Length; n++)
							{
								if (MidGame.staticMidGame.pigControllerRemap[n] == freeController)
								{
									freeController++;
									for (int pass = 0; pass < MidGame.staticMidGame.pigControllerRemap.Length; pass++)
									{
										for (int remapIndex = 0; remapIndex < MidGame.staticMidGame.pigControllerRemap.Length; remapIndex++)
										{
											if (MidGame.staticMidGame.pigControllerRemap[remapIndex] == freeController)
											{
												freeController++;
											}
										}
									}
								}
							}
							if (MidGame.staticMidGame.pigControllerRemap[m] == -1)
							{
								MidGame.staticMidGame.pigControllerRemap[m] = freeController;
								MidGame.staticMidGame.playerList[m].SetCPUControlled(true);
							}
						}
					}
				}
				else if (pickingWaitCount <= 0 && MidGame.staticMidGame.ButtonAPressed())
				{
					this.SetState(MenuObj.STATE_BACK_UP);
				}
				break;
			}
			case MenuObj.STATE_RESUME_WAIT:
				if (!MidGame.staticMidGame.ButtonAPressed() && !MidGame.staticMidGame.ButtonOPressed())
				{
					// Turns OFF only after both A and O are released.
					this.SetState(MenuObj.STATE_OFF);
				}
				break;
			}
			// The icons update on every frame once the buttons exist, whatever the state.
			MenuObj.buttonO.Update(frameTime);
			MenuObj.buttonA.Update(frameTime);
		}
	}
}
