using System;
using UnityEngine;
using Rewired;

/// <summary>
/// Pearl progress screen for one world at a time. UpdatePage fills clamNodes from the player's
/// saved pearl data for the shown world and area, MenuUpdate moves a pad-driven virtual cursor and
/// switches area or focus, and MenuDraw renders medals, pearls, items and the module map from that
/// cached state.
/// </summary>
public sealed class MenuPearls : PigMenu
{
	public MenuPearls()
	{
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		centerBoxAutoPos = false;
		// Keeps a static handle to the most recently constructed instance.
		staticThis = this;
	}
	
	public override void DoStartup()
	{
		base.DoStartup();
		// Sets the box type again after base startup, so the pink box is in place even if base
		// startup changed it.
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
	}
	
	public override void LoadContent()
	{
		base.LoadContent();
		// The static sprites are built only while hudPearl is still null; the clam node rows are
		// filled in the same pass.
		if (hudPearl == null)
		{
			for (int i = 0; i < clamNodes.Length; i++)
			{
				// Each clam group holds up to five level slots, which caps how many medals one row
				// can show.
				clamNodes[i] = new PlayerProgressLevel[5];
				for (int j = 0; j < clamNodes[i].Length; j++)
				{
					clamNodes[i][j] = new PlayerProgressLevel();
				}
			}
			int spriteSize = 32;
			// The pearl icon and its backing come from the shared player atlas at twice size.
			hudPearl = HudObj.HudSpriteSetup("data/playeranims.png", spriteSize, 2 * spriteSize, spriteSize, spriteSize, 2f);
			hudPearlBack = HudObj.HudSpriteSetup("data/playeranims.png", 576, 96, spriteSize, spriteSize, 2f);
		}
		if (hudSmallWinMedal[0] == null)
		{
			int medalWidth = 16;
			int medalHeight = 32;
			int medalX = 512;
			// The gold, silver and bronze medals sit side by side at 16-pixel steps. The medal
			// backing follows in the next cell, so a drawn medalWon value indexes straight into
			// this array.
			hudSmallWinMedal[MapMedalObj.ANIMS_MEDAL_GOLD] = HudObj.HudSpriteSetup("data/playeranims.png", medalX, 96, medalWidth, medalHeight, 2f);
			medalX += medalWidth;
			hudSmallWinMedal[MapMedalObj.ANIMS_MEDAL_SILVER] = HudObj.HudSpriteSetup("data/playeranims.png", medalX, 96, medalWidth, medalHeight, 2f);
			medalX += medalWidth;
			hudSmallWinMedal[MapMedalObj.ANIMS_MEDAL_BRONZE] = HudObj.HudSpriteSetup("data/playeranims.png", medalX, 96, medalWidth, medalHeight, 2f);
			medalX += medalWidth;
			hudMedalBack = HudObj.HudSpriteSetup("data/playeranims.png", medalX, 96, medalWidth, medalHeight, 2f);
			clamSprite = new SpriteObj("data/playeranims.png", "mapClam");
			clamSprite.Scale(3f);
			// A centred origin lets drawAt place the clam icon by its middle.
			clamSprite.origin = new Vec2(0.5f);
		}
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		buttonManager.DrawOffset(0f, 0f);
		buttonManager.alignment = 5;
		nextButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "up button on");
		nextButton = new PigGameButton(this, string.Empty, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON, 0), 0);
		nextButton.buttonGraphic = nextButtonGraphic;
		// Next and previous reuse the same up-arrow sprite, turned 90 and 270 degrees. The
		// previous arrow is also mirrored on X by the negative scale.
		nextButton.buttonGraphic.angle = 90f;
		nextButton.buttonGraphic.origin = new Vec2(0.5f, 1.3f);
		nextButton.buttonGraphic.Scale(2f);
		prevButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "up button on");
		prevButton = new PigGameButton(this, string.Empty, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PREV_BUTTON, 0), 0);
		prevButton.buttonGraphic = prevButtonGraphic;
		prevButton.buttonGraphic.angle = 270f;
		prevButton.buttonGraphic.origin = new Vec2(0.5f, 1.3f);
		prevButton.buttonGraphic.Scale(-2f, 2f);
		backButton = new PigGameButton(this, MenuOptions.backStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(BACK_BUTTON, 0), 0);
		warpButton = new PigGameButton(this, "WARP_HERE_TEXT", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(WARP_BUTTON, 0), 0);
		// Buttons must exist before they are linked, so this comes last in LoadContent.
		ConnectButtons();
	}
	
	public void ConnectButtons()
	{
		// Clears the pad cursor offset so navigation starts from the real mouse position.
		mouseExtraPos.set(0f);
		addButton(backButton);
		addButton(warpButton);
		addButton(nextButton);
		addButton(prevButton);
		// Wires pad navigation among the four buttons. Next and previous both lead back to Back in
		// direction 0.
		ConnectTwoButtons(warpButton, backButton, 0, 3);
		addButtonHorizontalChain(warpButton, prevButton, nextButton);
		ConnectTwoButtons(nextButton, prevButton, 2, 1);
		nextButton.setNextButton(0, backButton);
		prevButton.setNextButton(0, backButton);
		SetBackButton(backButton);
		// Back is both the cancel target and the button focused first.
		SetFirstButton(backButton);
	}
	
	public override void resetMenu()
	{
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		drawBackgroundSprite = false;
		base.resetMenu();
		lastButtonHit = null;
		// Both background panels start invisible at a quarter of the screen, centred. MenuUpdate
		// then sets full-screen targets each frame so they grow open.
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize((float)CalnoLioBase.GameWidth * 0.25f, (float)CalnoLioBase.GameHeight * 0.25f);
		MidGame.backAreaYellow.SetAlpha(0f);
		MidGame.backAreaYellow.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaYellow.setSize((float)CalnoLioBase.GameWidth * 0.25f, (float)CalnoLioBase.GameHeight * 0.25f);
		// The page opens on the world and area the player is standing in.
		worldIndex = MidGame.worldIndexMap;
		areaType = MidGame.areaIndexMap;
		collectedAllPearls = false;
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		// Rebuilds the clam data for that world and area before the first draw.
		UpdatePage();
		// Forces MenuUpdate to re-anchor the virtual cursor on the shown area's module.
		mousePosInitted = false;
	}
	
	private void ShowNextWorld()
	{
		// Steps forward through world indices, wrapping from 24 back to 0, until it lands on a
		// listed world the player has visited. At least one such world must pass WorldVisitCheck,
		// or the loop keeps going.
		bool found = false;
		do
		{
			worldIndex++;
			if (worldIndex >= 25)
			{
				worldIndex = 0;
			}
			if (worldIndex == 1 || worldIndex == 4 || worldIndex == 5 || worldIndex == 7 || worldIndex == 8 || worldIndex == 9)
			{
				if (MidGame.playerProgress.WorldVisitCheck(worldIndex))
				{
					found = true;
					// A newly chosen world always opens on area 0 with the cursor re-anchored.
					areaType = 0;
					mousePosInitted = false;
				}
			}
		}
		while (!found);
		// The box colour must follow areaType before the page is rebuilt.
		ToggleCenterBox();
		UpdatePage();
	}
	
	private void ShowPreviousWorld()
	{
		// Mirror of ShowNextWorld that walks backwards, wrapping from 0 to 24.
		bool found = false;
		do
		{
			worldIndex--;
			if (worldIndex < 0)
			{
				worldIndex = 24;
			}
			if (worldIndex == 1 || worldIndex == 4 || worldIndex == 5 || worldIndex == 7 || worldIndex == 8 || worldIndex == 9)
			{
				if (MidGame.playerProgress.WorldVisitCheck(worldIndex))
				{
					found = true;
					areaType = 0;
					mousePosInitted = false;
				}
			}
		}
		while (!found);
		ToggleCenterBox();
		UpdatePage();
	}
	
	/// <summary>
	/// Rebuilds the page for the player's current location and decides whether every pearl there is
	/// won.
	/// </summary>
	public void UpdatePageThisArea()
	{
		worldIndex = MidGame.worldIndexMap;
		areaType = MidGame.areaIndexMap;
		UpdatePage();
		// Starts true and is cleared by any named level, within a valid group's filled slots,
		// whose pearlsWon is false.
		collectedAllPearls = true;
		int validClamCount = 0;
		for (int i = 0; i < clamNodes.Length; i++)
		{
			if (clamNodesValid[i])
			{
				validClamCount++;
				for (int j = 0; j < clamNodes[i].Length; j++)
				{
					if (j < validLevelCount[i])
					{
						if (!(clamNodes[i][j].levelName == string.Empty))
						{
							if (!clamNodes[i][j].pearlsWon)
							{
								collectedAllPearls = false;
							}
						}
					}
				}
			}
		}
		// An area with no clam groups never counts as complete.
		if (validClamCount == 0)
		{
			collectedAllPearls = false;
		}
	}
	
	/// <summary>
	/// Rebuilds the per-area caches from MidGame.playerProgress for worldIndex and areaType. Every
	/// slot is reset first, so nothing from the previous page survives.
	/// </summary>
	private void UpdatePage()
	{
		// Restarts the delay that MenuDraw waits out before showing the area-complete text.
		areaPageTimer = 0f;
		for (int i = 0; i < clamNodesValid.Length; i++)
		{
			clamNodesValid[i] = false;
			validLevelCount[i] = 0;
			clamIndex[i] = -1;
		}
		validDisguiseCount = 0;
		validPowerupCount = 0;
		for (int j = 0; j < clamNodes.Length; j++)
		{
			for (int k = 0; k < clamNodes[j].Length; k++)
			{
				clamNodes[j][k].Clear();
			}
		}
		// Levels of this area that follow one another with the same clamIdLevel go into one slot.
		// For example, ids 4, 4, 7 give slot 0 two levels and slot 1 one level. An id that comes
		// back after a different one opens a new slot.
		int lastClamId = -1;
		int clamSlot = -1;
		int levelSlot = 0;
		PlayerProgressWorld playerProgressWorld = MidGame.playerProgress.pearlWorlds[worldIndex];
		// Levels are scanned in stored order.
		for (int l = 0; l < playerProgressWorld.levels.Length; l++)
		{
			PlayerProgressLevel playerProgressLevel = playerProgressWorld.levels[l];
			if (playerProgressLevel != null && playerProgressLevel.areaType == areaType)
			{
				if (playerProgressLevel.clamIdLevel != lastClamId)
				{
					lastClamId = playerProgressLevel.clamIdLevel;
					clamSlot++;
					// Groups past clamMax are counted but not stored.
					if (clamSlot >= 0 && clamSlot < clamNodesValid.Length)
					{
						clamNodesValid[clamSlot] = true;
					}
					levelSlot = 0;
				}
				// Levels past the fifth in a group are dropped.
				if (clamSlot >= 0 && clamSlot < clamNodes.Length && levelSlot < clamNodes[clamSlot].Length)
				{
					clamNodes[clamSlot][levelSlot].Copy(playerProgressLevel);
					int clamNum = clamNodes[clamSlot][levelSlot].clamNum;
					// Bumps clamNum past any value an earlier slot already took, so rows do not
					// share a sort key. For example, clamNums 2, 0, 2 become 2, 0, 3.
					for (int m = 0; m < clamIndex.Length; m++)
					{
						if (clamIndex[m] != -1 && clamIndex[m] == clamNum)
						{
							clamNum++;
						}
					}
					clamIndex[clamSlot] = clamNum;
					levelSlot++;
					// validLevelCount always equals the number of filled slots in this group.
					validLevelCount[clamSlot] = levelSlot;
				}
			}
			for (int n = 0; n < MenuPearls.hudDisguisesType.Length; n++)
			{
				MenuPearls.hudDisguisesType[n] = -1;
				MenuPearls.hudDisguisesAcquired[n] = false;
			}
			for (int d = 0; d < MenuPearls.hudDisguisesType.Length; d++)
			{
				MenuPearls.hudDisguisesType[d] = -1;
				MenuPearls.hudDisguisesAcquired[d] = false;
				// Only disguises that have a type and belong to the shown area are listed. A type
				// already in the HUD list is skipped.
				if (playerProgressWorld.disguiseList[d].type > -1 && areaType == playerProgressWorld.disguiseList[d].areaIndex)
				{
					bool isNew = true;
					for (int other = 0; other < MenuPearls.hudDisguisesType.Length; other++)
					{
						if (playerProgressWorld.disguiseList[d].type == MenuPearls.hudDisguisesType[other])
						{
							isNew = false;
						}
					}
					if (isNew)
					{
						MenuPearls.hudDisguisesType[d] = playerProgressWorld.disguiseList[d].type;
						// Writes the current acquired state back into the world's disguise entry,
						// then mirrors it into the HUD flag.
						playerProgressWorld.disguiseList[d].isAquired = (MidGame.playerProgress.DisguiseAcquiredCheck(playerProgressWorld.disguiseList[d].type) ? 1 : 0);
						MenuPearls.hudDisguisesAcquired[d] = (playerProgressWorld.disguiseList[d].isAquired > 0);
					}
				}
			}
			validDisguiseCount = playerProgressWorld.disguiseCounter;
			for (int p = 0; p < playerProgressWorld.powerupCounter; p++)
			{
				// hudPowerups has 50 entries, so powerupCounter must stay within that size.
				MenuPearls.hudPowerups[p] = playerProgressWorld.powerupList[p].type;
			}
			validPowerupCount = playerProgressWorld.powerupCounter;
		}
		for (int t = 0; t < tempBools.Length; t++)
		{
			tempBools[t] = false;
		}
		// Turns the clamIndex sort keys into row ranks 0, 1, 2 and so on. Each pass picks the
		// smallest unused key. Keys 2, 0, 3 become ranks 1, 0, 2, and MenuDraw places rows 100
		// apart from that rank.
		int lowestIndex = 99999;
		int lowestSlot = -1;
		int nextOrder = 0;
		for (int pass = 0; pass < clamIndex.Length; pass++)
		{
			lowestIndex = 99999;
			lowestSlot = -1;
			for (int slot = 0; slot < clamIndex.Length; slot++)
			{
				if (clamIndex[slot] != -1 && !tempBools[slot] && clamIndex[slot] < lowestIndex)
				{
					lowestIndex = clamIndex[slot];
					lowestSlot = slot;
				}
			}
			if (lowestSlot != -1)
			{
				tempBools[lowestSlot] = true;
				clamIndex[lowestSlot] = nextOrder;
				nextOrder++;
			}
		}
	}
	
	public override void MenuUpdate(FrameTime frameTime)
	{
		// Positions are set every frame from the current game size, so a change in resolution
		// moves the buttons.
		float buttonY = 0.9f * (float)CalnoLioBase.GameHeight;
		backButton.DrawOffset(0.8f * (float)CalnoLioBase.GameWidth, buttonY);
		// Warp stays off while the page shows the player's own location.
		if (worldIndex == MidGame.worldIndexMap && areaType == MidGame.areaIndexMap)
		{
			warpButton.active = false;
		}
		else if (worldIndex != 3 && !clamNodesValid[0])
		{
			warpButton.active = false;
		}
		else
		{
			warpButton.active = true;
			// The warp button sits 100 above the shown area's module. If that would be in the top
			// quarter of the screen, it moves 160 to the right at the module's height instead.
			PigGameObj.scrapVec2.set(MidGame.staticMidGame.moduleScreenPos[areaType].x, MidGame.staticMidGame.moduleScreenPos[areaType].y - 100f);
			if (PigGameObj.scrapVec2.y < (float)CalnoLioBase.GameHeight * 0.25f)
			{
				PigGameObj.scrapVec2.set(MidGame.staticMidGame.moduleScreenPos[areaType].x + 160f, MidGame.staticMidGame.moduleScreenPos[areaType].y);
			}
			warpButton.DrawOffset(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y);
		}
		nextButton.DrawOffset(0.9f * (float)CalnoLioBase.GameWidth, 0.5f * (float)CalnoLioBase.GameHeight - 100f);
		prevButton.DrawOffset(0.1f * (float)CalnoLioBase.GameWidth, 0.5f * (float)CalnoLioBase.GameHeight - 100f);
		// The base update runs after button placement, so it sees this frame's positions.
		base.MenuUpdate(frameTime);
		if (currentState != STATE_OFF)
		{
			CheckForLeftRightButtons();
			areaPageTimer += frameTime.GetStep();
			MidGame.backAreaPink.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
			MidGame.backAreaPink.SetTargetPos((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2));
			MidGame.backAreaYellow.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
			MidGame.backAreaYellow.SetTargetPos((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2));
			// Picks the module nearest the virtual cursor (mouse plus mouseExtraPos). This only
			// happens while the cursor is inside the map box, 50 to 85 percent across and 20 to 70
			// percent down.
			int nearestModule = -1;
			float nearestDist = 99999f;
			for (int i = 0; i < MidGame.staticMidGame.moduleScreenPos.Length; i++)
			{
				PigGameObj.scrapVec1.set(MidGame.staticMidGame.moduleScreenPos[i]);
				PigGameObj.scrapVec2.set(MidGame.mouseCursor.pos);
				PigGameObj.scrapVec2.add(mouseExtraPos);
				float dist = PigGameObj.scrapVec1.distance(PigGameObj.scrapVec2);
				if (PigGameObj.scrapVec2.x > 0.5f * (float)CalnoLioBase.GameWidth && PigGameObj.scrapVec2.x < 0.85f * (float)CalnoLioBase.GameWidth && (PigGameObj.scrapVec2.y > 0.2f * (float)CalnoLioBase.GameHeight && PigGameObj.scrapVec2.y < 0.7f * (float)CalnoLioBase.GameHeight) && dist < nearestDist)
				{
					nearestModule = i;
					nearestDist = dist;
				}
			}
			// Hovering a module switches the page to that area, but only after the cursor has been
			// anchored.
			if (mousePosInitted && nearestModule != -1 && nearestModule != areaType)
			{
				// In worlds 2 and 3, only modules 0 and 1 can be selected this way.
				if (worldIndex != 3 && worldIndex != 2 || nearestModule <= 1)
				{
					areaType = nearestModule;
					ToggleCenterBox();
					UpdatePage();
				}
			}
			// With a pad, the stick moves the offset by axis times 0.65 times the frame step. For
			// example, full tilt with a step of 16 adds 10.4 per frame.
			if (MidGame.MainPlayerUsingPadInput())
			{
				float step = frameTime.GetStep() * 0.65f;
				PigGameObj.scrapVec1.x = ReInput.players.GetPlayer(0).GetAxis("MoveX") * step;
				PigGameObj.scrapVec1.y = ReInput.players.GetPlayer(0).GetAxis("MoveY") * step;
				mouseExtraPos.add(PigGameObj.scrapVec1);
				// Keeps the virtual cursor's y on screen and its x from passing the right edge.
				// The left limit is applied in MenuDraw.
				if (MidGame.mouseCursor.pos.y + mouseExtraPos.y < 0f)
				{
					mouseExtraPos.y = -MidGame.mouseCursor.pos.y;
				}
				else if (MidGame.mouseCursor.pos.y + mouseExtraPos.y > (float)CalnoLioBase.GameHeight)
				{
					mouseExtraPos.y = (float)CalnoLioBase.GameHeight - MidGame.mouseCursor.pos.y;
				}
				if (MidGame.mouseCursor.pos.x + mouseExtraPos.x > (float)CalnoLioBase.GameWidth)
				{
					mouseExtraPos.x = (float)CalnoLioBase.GameWidth - MidGame.mouseCursor.pos.x;
				}
			}
			// Focus follows the active button nearest the virtual cursor. Every other button gets
			// a cursor-exit and the nearest gets an enter.
			ButtonBase nearestButton = null;
			nearestDist = 99999f;
			for (int j = 0; j < buttonList.Count; j++)
			{
				PigGameObj.scrapVec1.set(buttonList[j].DrawOffset());
				PigGameObj.scrapVec2.set(MidGame.mouseCursor.pos);
				PigGameObj.scrapVec2.add(mouseExtraPos);
				float buttonDist = PigGameObj.scrapVec1.distance(PigGameObj.scrapVec2);
				if (buttonDist < nearestDist && buttonList[j].active)
				{
					nearestDist = buttonDist;
					nearestButton = buttonList[j];
				}
			}
			if (nearestButton != null && nearestButton != currentButton)
			{
				lastButtonHit = nearestButton;
				for (int k = 0; k < buttonList.Count; k++)
				{
					if (buttonList[k] != null)
					{
						if (nearestButton != buttonList[k])
						{
							buttonList[k].onCursorExit();
						}
						else
						{
							buttonList[k].onCursorEnter();
							setCurrentButton(buttonList[k]);
						}
					}
				}
			}
		}
		// After the frame's logic, warp stays active only while it holds focus.
		if (!warpButton.HasFocus())
		{
			warpButton.active = false;
		}
		// Anchors the virtual cursor once module positions exist, which is checked by a non-zero
		// first entry. The offset is chosen so mouse plus offset lands on the shown area's module,
		// shifted by cursorOffset.
		if (!mousePosInitted && !MidGame.staticMidGame.moduleScreenPos[0].isZero())
		{
			PigGameObj.scrapVec1.set(MidGame.staticMidGame.moduleScreenPos[areaType]);
			PigGameObj.scrapVec2.set(MidGame.mouseCursor.pos);
			PigGameObj.scrapVec1.subtract(PigGameObj.scrapVec2);
			mouseExtraPos.set(PigGameObj.scrapVec1);
			mouseExtraPos.add(MenuPearls.cursorOffset);
			mousePosInitted = true;
		}
	}
	
	/// <summary>
	/// Draws the page from the state UpdatePage built. MenuDraw also recomputes collectedAllPearls
	/// from the medals it draws.
	/// </summary>
	public override void MenuDraw()
	{
		base.MenuDraw();
		float stationX = 0.65f;
		float stationY = 0.5f;
		PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * stationX, (float)CalnoLioBase.GameHeight * stationY);
		MenuMPWorldSelect.DrawStation(worldIndex, PigGameObj.scrapDrawVec1, 2f);
		FontDrawer font = MidGame.staticMidGame.getFont(3);
		PigGameBase.fontDrawer.Scale(1f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal(this.headerStr);
		// The header drifts sideways by up to 8 units along a sine of the state time.
		float wobble = 8f * Mathf.Sin(currentStateTime * 0.001f);
		float textY = 0.1f * (float)CalnoLioBase.GameHeight;
		// The count is only shown for worlds that have pearls in the range of pearlWorldCounts.
		if (worldIndex >= 0 && worldIndex < MidGame.pearlWorldCounts.Length)
		{
			if (MidGame.pearlWorldCounts[worldIndex] > 0)
			{
				PigGameBase.fontDrawer.Append("   " + MidGame.playerProgress.PearlCountWorld(worldIndex));
				PigGameBase.fontDrawer.Append(" / ");
				PigGameBase.fontDrawer.Append(MidGame.pearlWorldCounts[worldIndex]);
				PigGameObj.scrapDrawVec1.set(0.08f * (float)CalnoLioBase.GameWidth + wobble, textY);
				PigGameObj.scrapDrawVec1.subtract(0f, 0.5f * PigGameBase.fontDrawer.getHeight());
				// Areas 0 and 2 use the pink text colour, matching the yellow box chosen in
				// ToggleCenterBox.
				if (areaType == 0 || areaType == 2)
				{
					PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoroPink_Red, PigGameButton.solnoroPink_Green, PigGameButton.solnoroPink_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
				}
				else
				{
					PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
				}
			}
		}
		PigGameBase.fontDrawer.Scale(1f);
		PigGameBase.fontDrawer.Clear();
		// The page number is shown starting from 1, so area 0 reads as page 1.
		PigGameBase.fontDrawer.AppendFormatLocal(MenuOptions.pageStr, areaType + 1);
		PigGameObj.scrapDrawVec1.set(0.85f * (float)CalnoLioBase.GameWidth, textY);
		PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
		font.Scale(1.4f);
		font.Clear();
		// A world number prefix is shown only when ConvertWorldIndexBasic gives a positive value.
		if (MenuSoloStart.ConvertWorldIndexBasic(worldIndex) > 0)
		{
			font.AppendLocal(MenuSoloStart.ConvertWorldIndexBasic(worldIndex) + ": ");
		}
		font.AppendLocal(MidGame.getWorldNames(worldIndex));
		textY += 60f;
		PigGameObj.scrapDrawVec1.set(0.15f * (float)CalnoLioBase.GameWidth, textY);
		PigGameObj.scrapDrawVec1.subtract(0.5f * font.getWidth(), 0.5f * font.getHeight());
		font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		font.Scale(1.4f);
		font.Clear();
		font.Append("< ");
		font.AppendLocal(MenuTransitionName.GetAreaName(worldIndex, areaType));
		font.Append(" >");
		PigGameObj.scrapDrawVec1.set(0.5f * (float)CalnoLioBase.GameWidth, textY);
		PigGameObj.scrapDrawVec1.subtract(0.5f * font.getWidth(), 0.5f * font.getHeight());
		if (areaType == 0 || areaType == 2)
		{
			font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoroPink_Red, PigGameButton.solnoroPink_Green, PigGameButton.solnoroPink_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		}
		else
		{
			font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		}
		// Uses the same test as MenuUpdate's warp check: another location, not world 3, and no
		// clam group. When it holds, the visit-first notice is shown.
		if ((worldIndex != MidGame.worldIndexMap || areaType != MidGame.areaIndexMap) && worldIndex != 3 && !clamNodesValid[0])
		{
			PigGameBase.fontDrawer.Scale(1.1f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal(visitFirstStr);
			PigGameObj.scrapDrawVec1.set(0.3f * (float)CalnoLioBase.GameWidth, 0.35f * (float)CalnoLioBase.GameHeight);
			PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
		}
		else if (collectedAllPearls && clamNodesValid[0] && areaPageTimer > 500f && !MidGame.insideCakePalace && !MidGame.insideTubeStation)
		{
			PigGameBase.fontDrawer.Scale(0.8f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal(areaCompleteStr);
			PigGameObj.scrapDrawVec1.set(0.8f * (float)CalnoLioBase.GameWidth, textY);
			PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
		}
		if (worldIndex == MidGame.worldIndexMap && areaType == MidGame.areaIndexMap)
		{
			PigGameBase.fontDrawer.Scale(1f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal(youAreHereStr);
			PigGameObj.scrapDrawVec1.set(0.5f * (float)CalnoLioBase.GameWidth, textY - 60f);
			PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
		}
		int clamRows = 0;
		if (!MidGame.insideCakePalace)
		{
			float startX = 600f;
			float rowY = 300f;
			float medalSpacing = 50f;
			float rowSpacing = 100f;
			// Reset each draw and cleared by any named level without a medal. This keeps the flag
			// current for the next frame.
			collectedAllPearls = true;
			for (int i = 0; i < clamNodes.Length; i++)
			{
				if (clamNodesValid[i])
				{
					float medalX = startX;
					// Rows are placed by rank: 300 + 100 × clamIndex. Within a row, medals start
					// at x 600 and step 50. With three levels the medals sit at 600, 650 and 700,
					// and the pearl at 750.
					rowY = 300f + (float)clamIndex[i] * rowSpacing;
					bool allMedals = true;
					for (int j = 0; j < clamNodes[i].Length; j++)
					{
						if (j < validLevelCount[i])
						{
							// All three medal sprites are moved to this slot, though only the won
							// one is drawn.
							MenuPearls.hudMedalBack.pos.set(medalX, rowY);
							MenuPearls.hudSmallWinMedal[0].pos.set(medalX, rowY);
							MenuPearls.hudSmallWinMedal[1].pos.set(medalX, rowY);
							MenuPearls.hudSmallWinMedal[2].pos.set(medalX, rowY);
							// Slots with an empty level name are skipped but still take up their
							// spacing.
							if (!(clamNodes[i][j].levelName == string.Empty))
							{
								int medalWon = clamNodes[i][j].medalWon;
								MenuPearls.hudMedalBack.Draw();
								if (medalWon > -1)
								{
									int medal = medalWon;
									MenuPearls.hudSmallWinMedal[medal].SetColor(1f, 1f, 1f, 1f);
									MenuPearls.hudSmallWinMedal[medal].DrawShadow();
									MenuPearls.hudSmallWinMedal[medal].Draw();
								}
								else
								{
									allMedals = false;
									collectedAllPearls = false;
								}
							}
							medalX += medalSpacing;
						}
					}
					MenuPearls.hudPearlBack.pos.set(medalX, rowY);
					MenuPearls.hudPearl.pos.set(medalX, rowY);
					MenuPearls.hudPearlBack.Draw();
					// The pearl is filled in only when every named level in the group has a medal.
					// Otherwise only its backing shows.
					if (allMedals)
					{
						MenuPearls.hudPearl.Draw();
					}
					font.Scale(1f);
					font.Clear();
					// The row label uses the group's first level's clamNum plus 1.
					int clamNumber = clamNodes[i][0].clamNum + 1;
					font.Append(clamNumber);
					PigGameObj.scrapDrawVec1.set(startX - 40f, rowY);
					PigGameObj.scrapDrawVec1.subtract(0.5f * font.getWidth(), 0.5f * font.getHeight());
					font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
					PigGameObj.scrapDrawVec1.set(startX - 120f, rowY);
					PigGameObj.scrapDrawVec1.subtract(0.5f * font.getWidth(), 0.5f * font.getHeight());
					MenuPearls.clamSprite.drawAt(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
					clamRows++;
				}
			}
		}
		// No drawn rows, which includes being inside the cake palace, means the area is not
		// counted as complete.
		if (clamRows == 0)
		{
			collectedAllPearls = false;
		}
		MidGame.staticMidGame.DrawModulesExternal(areaType, MidGame.areaIndexMap, worldIndex, stationX, stationY, 1.25f);
		float itemX = 0f;
		float itemSpacing = 140f;
		PigGameBase.fontDrawer.Scale(1f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("ITEMS_FOUND_TEXT");
		float itemRowFactor = 0.875f;
		// With more than five rows, the item strip moves lower so it does not overlap them.
		if (clamRows > 5)
		{
			itemRowFactor = 0.93f;
		}
		PigGameObj.scrapDrawVec1.set(0.08f * (float)CalnoLioBase.GameWidth + itemX, itemRowFactor * (float)CalnoLioBase.GameHeight - 120f);
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
		itemX += itemSpacing;
		for (int k = 0; k < MenuPearls.hudDisguisesType.Length; k++)
		{
			if (MenuPearls.hudDisguisesType[k] > -1)
			{
				// Each listed disguise gets a 140-wide slot. Disguises not yet acquired are passed
				// as the last argument, negated from the acquired flag.
				DisguiseSpawner.DrawOutsideBig(MenuPearls.hudDisguisesType[k], new Vec2(0.12f * (float)CalnoLioBase.GameWidth + itemX, itemRowFactor * (float)CalnoLioBase.GameHeight), 0f, !MenuPearls.hudDisguisesAcquired[k]);
				itemX += itemSpacing;
			}
		}
		itemX = 0f;
		drawButtonList();
		// With a pad, the virtual cursor is drawn by briefly adding the offset to the real mouse
		// position. The position is clamped for drawing and then restored, so the real position is
		// unchanged.
		if (MidGame.MainPlayerUsingPadInput())
		{
			BaseObj.GameAccess.snapMenuCursorToMouse = true;
			MidGame.mouseAwake = true;
			float x = MidGame.mouseCursor.pos.x;
			float y = MidGame.mouseCursor.pos.y;
			MidGame.mouseCursor.pos.add(mouseExtraPos);
			int margin = 20;
			float minX = 0.05f * (float)CalnoLioBase.GameWidth;
			if (MidGame.mouseCursor.pos.x < minX)
			{
				// Stops the offset from pushing the cursor past 5 percent of the screen width on
				// the left.
				mouseExtraPos.x = minX - x;
			}
			MidGame.mouseCursor.pos.x = (float)MathHelp.Clamp((int)MidGame.mouseCursor.pos.x, CalnoLioBase.GameWidth - margin, (int)minX);
			MidGame.mouseCursor.pos.y = (float)MathHelp.Clamp((int)MidGame.mouseCursor.pos.y, CalnoLioBase.GameHeight - margin, margin);
			MidGame.staticMidGame.DrawCursor();
			MidGame.mouseCursor.pos.set(x, y);
			MidGame.mouseAwake = false;
		}
		else
		{
			// Without a pad, the offset is dropped so the real mouse is used directly.
			mouseExtraPos.set(0f);
		}
	}
	
	private void ToggleCenterBox()
	{
		// Areas 0 and 2 get the yellow box and all others pink, matching the text colours in
		// MenuDraw.
		if (areaType == 0 || areaType == 2)
		{
			centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		}
		else
		{
			centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		}
	}
	
	private void FinishStartGame()
	{
		// Snaps the zoom to 0.5 and then restores the earlier target, so the camera eases back in
		// from there.
		float zoomTarget = PigGameBase.camera2D.zoomTarget;
		PigGameBase.camera2D.ZoomForce(0.5f);
		PigGameBase.camera2D.ZoomTarget(zoomTarget);
	}
	
	private void WarpToWorld()
	{
		// Searches the shown world for the first level in this area whose clamIdLevel is -1, and
		// warps there. The scan stops at the first null or unnamed entry.
		string levelName = "tubestation";
		bool found = false;
		for (int i = 0; i < MidGame.playerProgress.pearlWorlds[worldIndex].levels.Length; i++)
		{
			if (MidGame.playerProgress.pearlWorlds[worldIndex].levels[i] != null && !(MidGame.playerProgress.pearlWorlds[worldIndex].levels[i].levelName == string.Empty))
			{
				if (MidGame.playerProgress.pearlWorlds[worldIndex].levels[i].clamIdLevel == -1 && MidGame.playerProgress.pearlWorlds[worldIndex].levels[i].areaType == areaType)
				{
					levelName = MidGame.playerProgress.pearlWorlds[worldIndex].levels[i].levelName;
					found = true;
					break;
				}
			}
			else
			{
				break;
			}
		}
		if (!found)
		{
			// With no such level, nothing loads. callFunction has already closed the menu and
			// unpaused by this point.
			return;
		}
		// The departure world and type are saved before loading, because FinishLevelWarp compares
		// them with the level loaded afterwards.
		startWorldNameIndex = MidGame.CurrentLevel().worldIndexLevel;
		startWorldType = MidGame.CurrentLevel().worldType;
		MidGame.staticMidGame.loadingScreenWorldIndex = startWorldNameIndex;
		// A warp within the same world records the old and new areas for the loading screen. A
		// warp to another world clears both to -1 and plays the tube sound instead.
		if (startWorldNameIndex == worldIndex)
		{
			MidGame.staticMidGame.loadingScreenAreaTypeOld = MidGame.areaIndexMap;
			MidGame.staticMidGame.loadingScreenAreaType = areaType;
			PigGameObj.PlaySound(MidGame.LEVEL_WARP_OUT_SOUND);
		}
		else
		{
			MidGame.staticMidGame.loadingScreenAreaTypeOld = -1;
			MidGame.staticMidGame.loadingScreenAreaType = -1;
			PigGameObj.PlaySound(MidGame.TUBE_TRANSFER_SOUND1);
		}
		// Any level name containing the cake palace base name is reduced to that base name.
		if (levelName.Contains(MidGame.cakePalaceLevelFileNameBasic))
		{
			levelName = MidGame.cakePalaceLevelFileNameBasic;
		}
		MidGame.staticMidGame.nextLevelName = levelName;
		MidGame.staticMidGame.MapTransferReset();
		MidGame.staticMidGame.StartTestMapLevelFromFile(levelName);
		// Same-world warps start fully dark.
		if (startWorldNameIndex == worldIndex)
		{
			MidGame.staticMidGame.SetFullScreenDark(1f);
		}
		MidGame.staticMidGame.BeginFirstWorldMapFile(MidGame.CurrentMapNew(), null, FinishLevelWarp);
	}
	
	private void CheckForLeftRightButtons()
	{
		// Both checks can fire in the same frame, which steps forward and then back again.
		if (MidGame.staticMidGame.ButtonDisguiseNextWasPressed())
		{
			ShowNextWorld();
		}
		if (MidGame.staticMidGame.ButtonDisguisePrevWasPressed())
		{
			ShowPreviousWorld();
		}
	}
	
	private void FinishLevelWarp()
	{
		int worldIndexLevel = MidGame.CurrentLevel().worldIndexLevel;
		int worldType = MidGame.CurrentLevel().worldType;
		// Runs as the map-load callback. It passes the saved start world and type, and the newly
		// loaded ones, to the station transition check, and asks for a save.
		MidGame.staticMidGame.CheckShowStationTransition(startWorldType, worldType, startWorldNameIndex, worldIndexLevel);
		MidGame.staticMidGame.saveNeeded = true;
	}
	
	public override void callFunction(ButtonActioner actioner)
	{
		// The actioner is cast to GenericButtonActioner. Every button built in LoadContent uses
		// that type.
		switch (((GenericButtonActioner)actioner).functionIndex)
		{
		case NEXT_BUTTON:
			ShowNextWorld();
			break;
		case PREV_BUTTON:
			ShowPreviousWorld();
			break;
		case WARP_BUTTON:
			// Warp and Back close the menu the same way. As the top menu, it turns itself off,
			// clears the current menu and unpauses. As a submenu, it shuts down to its parent.
			if (MidGame.staticMidGame.getCurrentMenu() == this)
			{
				SetState(STATE_OFF);
				MidGame.staticMidGame.setCurrentMenu(null);
				MidGame.staticMidGame.SetPause(false);
			}
			else
			{
				setSubMenuDoShutdown(parentMenu);
			}
			// Unpauses in both cases before the warp starts.
			MidGame.staticMidGame.SetPause(false);
			WarpToWorld();
			break;
		case BACK_BUTTON:
			if (MidGame.staticMidGame.getCurrentMenu() == this)
			{
				SetState(STATE_OFF);
				MidGame.staticMidGame.setCurrentMenu(null);
				MidGame.staticMidGame.SetPause(false);
			}
			else
			{
				setSubMenuDoShutdown(parentMenu);
			}
			break;
		}
	}
	
	/// <summary>
	/// Indexed by medal value: gold, silver and bronze, set up with the MapMedalObj constants.
	/// </summary>
	private static HudSprite[] hudSmallWinMedal = new HudSprite[3];
	
	/// <summary>
	/// Disguise types listed for the shown area. -1 marks an empty slot.
	/// </summary>
	private static int[] hudDisguisesType = new int[15];
	
	private static bool[] hudDisguisesAcquired = new bool[15];
	
	private static int[] hudPowerups = new int[50];
	
	/// <summary>
	/// Added when anchoring, so the virtual cursor starts 80 up and left of the module position.
	/// </summary>
	private static Vec2 cursorOffset = new Vec2(-80f, -80f);
	
	/// <summary>
	/// Pad-driven offset added to the real mouse position. Together they form the virtual cursor
	/// used for hovering and drawing.
	/// </summary>
	private Vec2 mouseExtraPos = new Vec2();
	
	/// <summary>
	/// One row per clam group, filled by UpdatePage, with five level slots in each row.
	/// </summary>
	private PlayerProgressLevel[][] clamNodes = new PlayerProgressLevel[clamMax][];
	
	private int[] validLevelCount = new int[clamMax];
	
	private bool[] clamNodesValid = new bool[clamMax];
	
	private bool[] tempBools = new bool[10];
	
	/// <summary>
	/// First holds sort keys taken from clamNum, then, after UpdatePage ranks them, the row order.
	/// -1 marks an unused slot.
	/// </summary>
	private int[] clamIndex = new int[clamMax];
	
	private PigGameButton nextButton;
	
	private PigGameButton prevButton;
	
	private PigGameButton backButton;
	
	private PigGameButton warpButton;
	
	private SpriteObj nextButtonGraphic;
	
	private SpriteObj prevButtonGraphic;
	
	private static HudSprite hudPearl;
	
	private static HudSprite hudPearlBack;
	
	private static HudSprite hudMedalBack;
	
	private static SpriteObj clamSprite;
	
	private string areaCompleteStr = "MENU_PEARLS_ALL_FOUND";
	
	private string headerStr = "MENU_PEARLS_COLLECTED";
	
	private string visitFirstStr = "MENU_PEARLS_NO_VISIT";
	
	private string youAreHereStr = "MENU_PEARLS_YOU_HERE";
	
	private int startWorldNameIndex;
	
	private int startWorldType;
	
	public const int clamMax = 10;
	
	public static string[] worldLevelNames = new string[]
	{
		"kingsareaw1",
		"tubestation",
		string.Empty,
		"tennis_courts_a",
		"sushi_gardens_a",
		"sports_barena_a",
		"kitchen_chaos_main_hub",
		"astro_farm_main"
	};
	
	private int validDisguiseCount;
	
	private int validPowerupCount;
	
	public const int NEXT_BUTTON = 1;
	
	public const int PREV_BUTTON = 2;
	
	public const int WARP_BUTTON = 3;
	
	public const int BACK_BUTTON = 10;
	
	private int worldIndex;
	
	private int areaType;
	
	/// <summary>
	/// Counts up by frame step from each page rebuild.
	/// </summary>
	private float areaPageTimer;
	
	/// <summary>
	/// Set by UpdatePageThisArea and recomputed every frame by MenuDraw.
	/// </summary>
	public bool collectedAllPearls;
	
	/// <summary>
	/// False until MenuUpdate anchors the virtual cursor on the shown area's module. Module
	/// hovering is ignored until then.
	/// </summary>
	private bool mousePosInitted;
	
	private ButtonBase lastButtonHit;
	
	private int newWorldIndex;
	
	public static MenuPearls staticThis;
}
