/*
 * Makes a hint block that, when the player touches it with hints enabled, runs an intro, shown and
 * outro sequence. During that sequence the block shrinks and fades, the shared tutorial menu's
 * talk box shows the message chosen by messageIndex, and a talking head animates. SetState starts
 * the menu message and the head for each phase, and Update times each phase. Draw queues
 * DrawMenuSpecial whenever the block is not idle, so the overlay is drawn in UI mode. The static
 * shrimpActive flag is set during the sequence and cleared when the outro ends. The editor members
 * cycle, save, load and edit the single messageIndex value.
 */
using System;
using System.IO;
using UnityEngine;

public sealed class WallTutorialMessage : WallBlock
{
	private static SpriteAnimationSet spriteAnimSet;
	public const int STATE_IDLE = 0;
	public const int STATE_BUMPED = 1;
	public const int STATE_BUMPED_PLAYER_INTRO = 2;
	public const int STATE_BUMPED_PLAYER = 3;
	public const int STATE_BUMPED_PLAYER_OUTRO = 4;
	public const int STATE_INIT = 5;
	private const float bumpedTime = 1000f;
	/// <summary>
	/// Shown-state durations, indexed by MidGame.showHintsTimerLen.
	/// </summary>
	private float[] bumpedPlayerTime = new float[]
	{
		1500f,
		2500f,
		6000f
	};
	private const float bumpedPlayerTimeOutsideControl = 5500f;
	private const float bumpedPlayerTransitionTime = 500f;
	private float xTextOfs;
	private float yTextOfs = 32f;
	/// <summary>
	/// Reset on every player contact; both a new intro and the end of the shown state wait until it
	/// reports ready.
	/// </summary>
	private DelayTimer playerBumpedReset = new DelayTimer(500f);
	private TalkingHeadTutorial shrimpHead;
	public const int objMax = 30;
	public static bool shrimpActive = false;
	private float idleScale = 1.5f;
	private float bumpScale = 2.3f;
	private float bumpPlayerScale = 1.2f;
	private float offsetTime = 1000f;
	private float spinSpeed = 0.01f;
	private bool shrimpAllowed = true;
	private int shapeType;
	private bool outsideControl;
	private int messageIndex;
	public const int EDITOR_MESSAGE_INDEX = 8;
	public float playSpeed = 0.041666668f;
	private static string[] editorNames = new string[]
	{
		"Message Index"
	};

	public WallTutorialMessage()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.collFlags = 10;
		this.playerCanJumpAgainOnMe = false;
		this.editorSinglePlacement = true;
	}

	public override void SetState(int newState)
	{
		int previousState = this.currentState;
		switch (previousState)
		{
		// Leaving the outro in any direction clears the shared head flag.
		case WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO:
			WallTutorialMessage.shrimpActive = false;
			break;
		}
		this.currentState = newState;
		this.currentStateTime = 0f;
		// Collision is turned back on at every state change unless the block is under outside
		// control.
		this.CollOn(!this.outsideControl);
		switch (this.currentState)
		{
		case WallTutorialMessage.STATE_BUMPED_PLAYER_INTRO:
			if (this.messageIndex == MenuTutorialMessage.HIDDEN_NOTE_MESSAGE)
			{
				// The hidden note message turns the head off for this instance, and nothing shown
				// here turns it back on.
				this.shrimpAllowed = false;
			}
			else
			{
				MenuTutorialMessage.thisMenu.FindNewMessage(this.messageIndex);
			}
			if (this.shrimpAllowed)
			{
				WallTutorialMessage.shrimpActive = true;
				this.shrimpHead.posOfsX = CalnoLioBase.GameWidth * 0.4f;
				this.shrimpHead.SetState(TalkingHeadTutorial.STATES_LEVELSTART_BEGIN);
			}
			break;
		case WallTutorialMessage.STATE_BUMPED_PLAYER:
			if (this.shrimpAllowed)
			{
				WallTutorialMessage.shrimpActive = true;
				this.shrimpHead.SetState(TalkingHeadTutorial.STATES_LEVELSTART_SHOW);
			}
			break;
		case WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO:
			if (this.shrimpAllowed)
			{
				this.shrimpHead.SetState(TalkingHeadTutorial.STATES_LEVELSTART_RESUME_FINISHED);
			}
			break;
		}
	}

	public void StartHiddenNote(int nextX, int nextY)
	{
		// Enters the intro only from a non-bumped state, so a note is built only when the block is
		// now in the intro. If it is already shown or fading out, no note is built.
		this.TriggerActivate();
		if (this.currentState == WallTutorialMessage.STATE_BUMPED_PLAYER_INTRO)
		{
			MenuTutorialMessage.thisMenu.BuildNoteMessage(nextX, nextY);
		}
	}

	public void SetOutsideControl()
	{
		this.outsideControl = true;
	}

	public override void TriggerActivate()
	{
		if (this.currentState != WallTutorialMessage.STATE_BUMPED_PLAYER_INTRO && this.currentState != WallTutorialMessage.STATE_BUMPED_PLAYER && this.currentState != WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO)
		{
			this.SetState(WallTutorialMessage.STATE_BUMPED_PLAYER_INTRO);
		}
	}

	public static void StaticLoad()
	{
		if (WallTutorialMessage.spriteAnimSet == null)
		{
			int cellWidth = 32;
			int cellHeight = 32;
			WallTutorialMessage.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, cellWidth, cellHeight);
			int cellWidth2 = 32;
			WallTutorialMessage.spriteAnimSet.InitAnimData(10, true, cellWidth2, cellWidth2, 
				new Point(31, 0), 1);
		}
	}

	public override void LoadContent()
	{
		// Clears the static flag, which every instance shares, whenever an instance loads.
		WallTutorialMessage.shrimpActive = false;
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
		this.shrimpHead = new TalkingHeadTutorial(48, 0);
		// Places the head at 85% of the game width and 100 units above 80% of the height.
		this.shrimpHead.pos.set(CalnoLioBase.GameWidth * 0.85f, CalnoLioBase.GameHeight * 0.8f - 100f);
	}

	public override bool CycleVariables(int arg0)
	{
		this.messageIndex += arg0;
		// Wraps only to the ends rather than by modulo. With 20 messages, 19 + 1 wraps to 0, and 2
		// - 5 gives 19.
		if (this.messageIndex < 0)
		{
			this.messageIndex = MenuTutorialMessage.allMessages.Length - 1;
		}
		if (this.messageIndex >= MenuTutorialMessage.allMessages.Length)
		{
			this.messageIndex = 0;
		}
		return true;
	}

	public override int CycleAnim(int dir)
	{
		int nextIndex = this.messageIndex;
		// With an empty message list the index is left unchanged.
		if (MenuTutorialMessage.allMessages.Length > 0)
		{
			nextIndex += dir;
			if (nextIndex >= MenuTutorialMessage.allMessages.Length)
			{
				nextIndex = 0;
			}
			else if (nextIndex < 0)
			{
				nextIndex = MenuTutorialMessage.allMessages.Length - 1;
			}
		}
		this.messageIndex = nextIndex;
		return nextIndex;
	}

	public void Launch(Vec2 spawnPos, int newMessageIndex)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		this.messageIndex = newMessageIndex;
		this.currentAnimation = WallTutorialMessage.spriteAnimSet.NewAnimation(10, this.animTimePerFrame, this.playSpeed);
		this.RandomizeAnimFrame();
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.SetState(WallTutorialMessage.STATE_IDLE);
	}

	public static WallTutorialMessage LaunchObj(Vec2 spawnPos, int newMessageIndex)
	{
		WallTutorialMessage wallTutorialMessage = new WallTutorialMessage();
		wallTutorialMessage.LoadContent();
		if (MidGame.CurrentLevel().GetNewDecorObj(wallTutorialMessage) >= 0)
		{
			// The block joins both the decor and the environment-collision lists, and only the
			// decor result decides success.
			MidGame.CurrentLevel().GetNewEnvCollObj(wallTutorialMessage);
			wallTutorialMessage.Launch(spawnPos, newMessageIndex);
			return wallTutorialMessage;
		}
		return null;
	}

	public static WallTutorialMessage LaunchObj(StringReader scanner, bool verbose)
	{
		WallTutorialMessage wallTutorialMessage = new WallTutorialMessage();
		wallTutorialMessage.LoadContent();
		if (MidGame.CurrentLevel().GetNewDecorObj(wallTutorialMessage) >= 0)
		{
			MidGame.CurrentLevel().GetNewEnvCollObj(wallTutorialMessage);
			wallTutorialMessage.LoadLevelData(scanner, verbose);
			wallTutorialMessage.Launch(wallTutorialMessage.pos, wallTutorialMessage.messageIndex);
			return wallTutorialMessage;
		}
		return null;
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		return true;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		// With hints off or under outside control, contact does nothing but still blocks the
		// player.
		if (!MidGame.showHints)
		{
			return true;
		}
		if (this.outsideControl)
		{
			return true;
		}
		if (this.playerBumpedReset.isReady() && this.currentState != WallTutorialMessage.STATE_BUMPED_PLAYER_INTRO && this.currentState != WallTutorialMessage.STATE_BUMPED_PLAYER && this.currentState != WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO)
		{
			// Each new bump puts the talk box back at its default height; AdjustPosition raises it
			// again under outside control.
			MenuTutorialMessage.drawBoxPercentY = MenuTutorialMessage.drawBoxPercentYDefault;
			this.SetState(WallTutorialMessage.STATE_BUMPED_PLAYER_INTRO);
		}
		this.playerBumpedReset.reset();
		return true;
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	private void AdjustPosition(FrameTime frameTime)
	{
		if (this.outsideControl)
		{
			MenuTutorialMessage.drawBoxPercentY = MenuTutorialMessage.drawBoxPercentYHigh;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// The shared tutorial menu is ticked from every instance's Update, in every state.
		MenuTutorialMessage.thisMenu.Update(frameTime);
		base.Update(frameTime);
		float lm = frameTime.GetStep() * this.lm;
		this.currentStateTime += lm;
		float wobbleSpeed = 1f;
		this.playerBumpedReset.update(lm);
		// States 2 to 4 are intro, shown and outro.
		if (this.currentState >= 2 && this.currentState <= 4 && this.shrimpAllowed)
		{
			this.shrimpHead.Update(frameTime);
		}
		switch (this.currentState)
		{
		case WallTutorialMessage.STATE_BUMPED_PLAYER_INTRO:
			this.AdjustPosition(frameTime);
			{
				// Over 500 units the block shrinks from 1.5 to 1.2 and fades. At 250 units introProgress is
				// 0.5, giving scale 1.35 and alpha 0.5.
				float introProgress = this.currentStateTime / 500f;
				float scale = introProgress * (this.bumpPlayerScale - this.idleScale) + this.idleScale;
				this.Scale(scale);
				float alpha = 1f - introProgress;
				this.Alpha(alpha);
				if (this.currentStateTime > 500f)
				{
					// When the intro ends on the full-game message, the demo video starts before
					// the message is shown.
					if (this.messageIndex == MenuTutorialMessage.FULL_GAME_MESSAGE_INDEX)
					{
						MidGame.staticMidGame.ShowDemoVideo();
					}
					this.SetState(WallTutorialMessage.STATE_BUMPED_PLAYER);
				}
				break;
			}
		case WallTutorialMessage.STATE_BUMPED_PLAYER:
			this.AdjustPosition(frameTime);
			if (this.outsideControl)
			{
				// Under outside control the fixed 5500 time applies, and open menus or movies do
				// not end the message early.
				if (this.playerBumpedReset.isReady() && this.currentStateTime > 5500f)
				{
					this.SetState(WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO);
				}
			}
			else if (this.playerBumpedReset.isReady() && this.currentStateTime > this.bumpedPlayerTime[MidGame.showHintsTimerLen])
			{
				this.SetState(WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO);
			}
			else if (MidGame.staticMidGame.getCurrentMenu() != null || MidGame.movieActive)
			{
				this.SetState(WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO);
			}
			break;
		case WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO:
			this.AdjustPosition(frameTime);
			{
				float outroProgress = this.currentStateTime / 500f;
				// Reverses the intro. At 100 units the progress is 0.2, giving scale 0.8 * -0.3 +
				// 1.5 = 1.26 and alpha 0.2.
				float outroScale = (1f - outroProgress) * (this.bumpPlayerScale - this.idleScale) + this.idleScale;
				this.Scale(outroScale);
				float outroAlpha = outroProgress;
				this.Alpha(outroAlpha);
				if (this.currentStateTime > 500f)
				{
					this.SetState(WallTutorialMessage.STATE_IDLE);
				}
				break;
			}
		}
		// Sways between -20 and 20, and the phase restarts at each state change because
		// currentStateTime is reset.
		this.xTextOfs = 20f * Mathf.Sin(this.currentStateTime * 0.005f * wobbleSpeed + this.offsetTime);
		this.angle += lm * this.spinSpeed;
	}

	public override void EditorDraw()
	{
		base.EditorDraw();
		MidGame.fontDrawerEditor.SetColor(1f, 1f, 1f, this.Alpha());
		PigGameObj.scrapDrawVec1.set(this.pos);
		PigGameObj.scrapDrawVec2.set(this.scale);
		PigGameObj.scrapDrawVec2.multiply(0.5f);
		MidGame.fontDrawerEditor.Clear();
		// Mouse-specific text takes priority for indices it covers; higher indices fall back to
		// allMessages.
		if (this.messageIndex < MenuTutorialMessage.messagesMouse.Length)
		{
			MidGame.fontDrawerEditor.AppendLocal(MenuTutorialMessage.messagesMouse[this.messageIndex]);
		}
		else
		{
			MidGame.fontDrawerEditor.AppendLocal(MenuTutorialMessage.allMessages[this.messageIndex]);
		}
		MidGame.fontDrawerEditor.Scale(PigGameObj.scrapDrawVec2);
		MidGame.fontDrawerEditor.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, 2f, 5f);
		MidGame.fontDrawerEditor.Scale(1f);
	}

	public override void Draw()
	{
		// With hints off nothing is drawn and no overlay is queued.
		if (!MidGame.showHints)
		{
			return;
		}
		if (!this.outsideControl)
		{
			if (!DrawUtil.IsVisible(this.pos.x, this.pos.y, (float)this.cellWidth, (float)this.cellHeight))
			{
				return;
			}
			if (this.currentAnimation == null)
			{
				Debug.LogWarning(this);
			}
			else
			{
				this.currentAnimation.Draw(0, this.pos, this.angle, this.origin, this.scale, this.color);
			}
			this.DrawDecals();
			// The "?" shows only while idle and after contact has stopped long enough.
			if (this.currentState == WallTutorialMessage.STATE_IDLE && this.playerBumpedReset.isReady())
			{
				PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 1f);
				PigGameObj.scrapDrawVec1.set(this.pos);
				PigGameObj.scrapDrawVec1.x += this.xTextOfs;
				// With xTextOfs at 10, the mark is offset by 10 - 8 = 2 in x and moved 32 + 5 = 37
				// up. It is rotated by 10 and scaled to 0.9.
				PigGameObj.scrapDrawVec1.subtract(8f, this.yTextOfs + 0.5f * this.xTextOfs);
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.AppendLocal("?");
				PigGameBase.fontDrawer.angle = this.xTextOfs;
				PigGameBase.fontDrawer.Scale(0.7f + Mathf.Abs(0.02f * this.xTextOfs));
				PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, 2f, 5f);
				// Restores the shared font's angle and its 0.7 scale for other users.
				PigGameBase.fontDrawer.angle = 0f;
				PigGameBase.fontDrawer.Scale(0.7f);
			}
		}
		if (this.currentState != WallTutorialMessage.STATE_IDLE)
		{
			// Queues DrawMenuSpecial for the UI pass whenever the sequence is running, including
			// under outside control.
			MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
		}
	}

	public override void DrawMenuSpecial()
	{
		bool isUI = BatchQuad.isUI;
		// The previous UI flag is saved and restored at the end, so world drawing after this is
		// unaffected.
		BatchQuad.isUI = true;
		FontDrawer font = MidGame.staticMidGame.getFont(3);
		if (this.currentState == WallTutorialMessage.STATE_BUMPED_PLAYER_INTRO)
		{
			font.Clear();
			font.Append(MenuTutorialMessage.thisMenu.talkBox.getName());
			font.SetColor(1f, 1f, 1f, 1f);
			float width = font.getWidth();
			PigGameObj.scrapDrawVec1.set(this.pos);
			PigGameObj.scrapDrawVec1.x -= width * 0.5f;
			PigGameObj.scrapDrawVec1.y -= this.yTextOfs;
			// Goes from 0 to 1 over the 500-unit intro and is also passed to drawString.
			float slideIn = this.currentStateTime / 500f;
			// The name label slides from above the block to the talk box position as slideIn goes from
			// 0 to 1.
			PigGameObj.scrapDrawVec1.x = MathHelp.Lerp(PigGameObj.scrapDrawVec1.x, MenuTutorialMessage.thisMenu.talkBox.DrawPos().x, slideIn);
			PigGameObj.scrapDrawVec1.y = MathHelp.Lerp(PigGameObj.scrapDrawVec1.y, MenuTutorialMessage.thisMenu.talkBox.DrawPos().y, slideIn);
			font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, slideIn, 2f, 5f);
		}
		else if (this.currentState == WallTutorialMessage.STATE_BUMPED_PLAYER)
		{
			MenuTutorialMessage.thisMenu.talkBox.Draw();
		}
		else if (this.currentState == WallTutorialMessage.STATE_BUMPED_PLAYER_OUTRO)
		{
			font.Clear();
			font.Append(MenuTutorialMessage.thisMenu.talkBox.getName());
			font.SetColor(1f, 1f, 1f, 1f);
			// The outro offsets by letterWidth, while the intro uses the full string width.
			float nameLetterWidth = font.letterWidth();
			PigGameObj.scrapDrawVec1.set(this.pos);
			PigGameObj.scrapDrawVec1.x -= nameLetterWidth * 0.5f;
			PigGameObj.scrapDrawVec1.y -= this.yTextOfs;
			// Runs from 1 down to 0, so the name moves back from the talk box toward the block.
			float slideOut = 1f - this.currentStateTime / 500f;
			PigGameObj.scrapDrawVec1.x = MathHelp.Lerp(PigGameObj.scrapDrawVec1.x, MenuTutorialMessage.thisMenu.talkBox.DrawPos().x, slideOut);
			PigGameObj.scrapDrawVec1.y = MathHelp.Lerp(PigGameObj.scrapDrawVec1.y, MenuTutorialMessage.thisMenu.talkBox.DrawPos().y, slideOut);
			font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, slideOut, 2f, 5f);
		}
		if (this.currentState >= 2 && this.currentState <= 4 && this.shrimpAllowed)
		{
			this.shrimpHead.Draw();
		}
		BatchQuad.isUI = isUI;
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int i = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		// Writes the label, then the message index, matching the read order in LoadLevelData.
		saveStr = PigGameObj.SaveVerbose(saveStr, WallTutorialMessage.editorNames[i], verbose);
		saveStr = EditObj.saveValue(saveStr, this.messageIndex);
		i++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.messageIndex = PigGameObj.LoadInt(scanner);
		// Files at version 31 or below have indices of 10 or more shifted up by 10, so 12 loads as
		// 22.
		if (EditorLevelObj.fileVersionNum_ActiveLoad <= 31 && this.messageIndex >= 10)
		{
			this.messageIndex += 10;
		}
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int i = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallTutorialMessage.editorNames[i], PigGameObj.infoIndex);
		i++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Reads from the fixed slot 8 (EDITOR_MESSAGE_INDEX).
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.messageIndex);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			this.messageIndex = inputButton.GetInt();
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		WallTutorialMessage wallTutorialMessage = (WallTutorialMessage)src;
		// Only the message index is copied beyond the base fields.
		this.messageIndex = wallTutorialMessage.messageIndex;
	}
}
