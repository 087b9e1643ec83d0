/*
 * Shows a timed banner with a station name and, unless the pearl menu is suppressed, an area name.
 * It adds an all-clear banner once every pearl is collected. LaunchObj reuses one shared instance,
 * registers it with the current level and starts the fade-in. Update then moves it through fade
 * in, show and fade out, setting the alpha of three red back boxes, and finally deletes the
 * object. Draw renders directly and, until fade-out starts, also hands the object to the level's
 * special menu draw, where DrawMenuSpecial redraws only the name.
 */
using UnityEngine;

public sealed class MenuTransitionName : PigGameObj
{
	/// <summary>
	/// Fraction of game height at which the all-clear box and its text are centred; for example, on
	/// a 1080-high screen this gives y = 432.
	/// </summary>
	private static float allClearYMod = 0.4f;

	SpriteObj redBackBox;
	SpriteObj redBackBox2;
	SpriteObj redBackBox3;

	/// <summary>
	/// Time spent in the show state before fading out, in frame step units; with the two one-second
	/// fades the banner is up for about seven seconds in all.
	/// </summary>
	float showNameTime = 5000;

	const int STATE_OFF = 0;
	const int STATE_FADE_IN = 1;
	const int STATE_SHOW = 2;
	const int STATE_FADE_OUT = 3;

	/// <summary>
	/// Shared instance, built and loaded lazily by LaunchObj and reused by every later launch.
	/// </summary>
	static MenuTransitionName thisObj = null;

	protected FontDrawer fontDrawer2;

	/// <summary>
	/// Set by the constructor, so it refers to whichever instance was constructed last.
	/// </summary>
	public static MenuTransitionName staticThis = null;

	private string welcomeStr = "WELCOME_TEXT_ENTERING_STATION";
	private string stationNameStr = string.Empty;
	private string areaNameStr = string.Empty;
	private string allClearStr = "ALL_PEARLS_FOUND_THIS-SECTION";

	private float defaultScale = 2;

	public MenuTransitionName()
	{
		staticThis = this;
	}

	/// <summary>
	/// Centres the object's own origin and builds three identical double-scale red boxes centred on
	/// their positions. The first two back the station and area lines, and the third backs the
	/// all-clear line. The font drawer's current RGB is passed back into SetColor.
	/// </summary>
	public override void LoadContent()
	{
		origin.set(.5f);
		Scale();

		redBackBox = new SpriteObj("data/menuart.png", "MPWideRedBack");
		redBackBox.LoadContent();
		redBackBox.Scale(2);
		redBackBox.origin = new Vec2(0.5f, 0.5f);

		redBackBox2 = new SpriteObj("data/menuart.png", "MPWideRedBack");
		redBackBox2.LoadContent();
		redBackBox2.Scale(2);
		redBackBox2.origin = new Vec2(0.5f, 0.5f);

		redBackBox3 = new SpriteObj("data/menuart.png", "MPWideRedBack");
		redBackBox3.LoadContent();
		redBackBox3.Scale(2);
		redBackBox3.origin = new Vec2(0.5f, 0.5f);

		fontDrawer2 = new FontDrawer(MidGame.talkFont);
		fontDrawer2.SetColor(fontDrawer2.color.r, fontDrawer2.color.g, fontDrawer2.color.b);
	}

	/// <summary>
	/// Strings are stored before SetState, and the fade-in state resets all boxes to transparent.
	/// </summary>
	public void Launch(string newDrawNameStr, string newAreaStr)
	{
		Spawn();
		stationNameStr = newDrawNameStr;
		areaNameStr = newAreaStr;

		SetState(STATE_FADE_IN);
	}

	public static string GetWorldName(int endWorldType, string levelFileName)
	{
		return MidGame.getWorldNames(endWorldType, levelFileName);
	}

	/// <summary>
	/// The playground name takes priority over everything else, world type 3 reads from the cake
	/// area table, and any other world uses the general area table.
	/// </summary>
	public static string GetAreaName(int worldType, int areaType)
	{
		if(MidGame.insidePlayground)
		{
			return MidGame.areaNamePlayground;
		}

		if(worldType == 3)
		{
			return MidGame.getAreaCakeNames(areaType);
		}

		return MidGame.getAreaNames(areaType);
	}

	/// <summary>
	/// Content loads only on the first call. Launch runs only when the level returns a non-negative
	/// slot; otherwise nothing starts and the caller gets null, so callers must check the result.
	/// </summary>
	public static MenuTransitionName LaunchObj(string newDrawNameStr, string newAreaStr)
	{
		if(thisObj == null)
		{
			thisObj = new MenuTransitionName();
			thisObj.LoadContent();
		}

		if(MidGame.CurrentLevel().GetNewOtherObj(thisObj) >= 0)
		{
			thisObj.Launch(newDrawNameStr, newAreaStr);
			return thisObj;
		}

		return null;
	}

	/// <summary>
	/// Fade-in parks all boxes at zero alpha and asks the pearl menu to refresh its page for this
	/// area; STATE_OFF marks the object deleted. The positions set here are overwritten by the next
	/// Update.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);

		switch(currentState)
		{
		case STATE_FADE_IN:
			redBackBox.pos.set(CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight-200);
			redBackBox.Alpha(0);
			redBackBox2.pos.set(CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight-200);
			redBackBox2.Alpha(0);
			redBackBox3.pos.set(CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight*allClearYMod);
			redBackBox3.Alpha(0);
			MenuPearls.staticThis.UpdatePageThisArea();

			break;
		case STATE_OFF:
			SetDeleted();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Fade-in alpha is time/1000, so 250 into the state gives 0.25; fade-out alpha is
	/// (1000-time)/1000, so 250 gives 0.75. Passing 1000 in fade-in moves to show, passing
	/// showNameTime moves to fade-out, and passing 1000 in fade-out turns the object off.
	/// </summary>
	public override void Update(FrameTime frametime)
	{
		float step = frametime.GetStep();

		//This makes sure I can stay on screen with the player
		pos.set(MidGame.CurrentPlayer().pos);

		base.Update(frametime);

		currentStateTime += step;
		// Box positions are reset every frame, so the name boxes always sit at fixed y 170 and
		// 220, whatever SetState placed.
		redBackBox.pos.set(CalnoLioBase.GameWidth*.5f, 170);//Down shift
		redBackBox2.pos.set(CalnoLioBase.GameWidth*.5f, 220);//Down shift
		redBackBox3.pos.set(CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight*allClearYMod);
		switch(currentState)
		{
		case STATE_FADE_IN:
			float fadeTime = 1000; //I fade it in over a second

			redBackBox.Alpha(currentStateTime/fadeTime);
			redBackBox2.Alpha(currentStateTime/fadeTime);
			redBackBox3.Alpha(currentStateTime/fadeTime);

			if(currentStateTime > fadeTime)
			{
				SetState(STATE_SHOW);
			}

			break;
		case STATE_SHOW:
			if(currentStateTime > showNameTime)
			{
				SetState(STATE_FADE_OUT);
			}
			break;
		case STATE_FADE_OUT:
			float fadeTimeOut = 1000; //I fade it out over a second

			redBackBox.Alpha((fadeTimeOut-currentStateTime)/fadeTimeOut);
			redBackBox2.Alpha((fadeTimeOut-currentStateTime)/fadeTimeOut);
			redBackBox3.Alpha((fadeTimeOut-currentStateTime)/fadeTimeOut);

			if(currentStateTime > 1000)
			{
				SetState(STATE_OFF);
			}

			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Draws in UI mode and restores the caller's UI flag at the end. Each text line is centred on
	/// the first box by subtracting half its measured width and height. Vertical text scale is
	/// multiplied by the box alpha, so the letters grow from flat to full height as the banner
	/// fades in. The area line uses scale 1.25 instead of 1.5 and sits 50 lower.
	/// </summary>
	void DrawName()
	{
		bool isUIBefore = BatchQuad.isUI;
		BatchQuad.isUI = true;

		redBackBox.Draw();
		redBackBox2.Draw();

		float stationYOffset = 50;

		float scale = 1f;
		scale *= 1.5f;

		fontDrawer2.Scale(scale, scale*redBackBox.Alpha());
		fontDrawer2.Clear();
		fontDrawer2.AppendLocal(stationNameStr);
		scrapDrawVec1.set(redBackBox.pos);
		scrapDrawVec1.subtract(.5f*fontDrawer2.getWidth(), .5f*fontDrawer2.getHeight());
		fontDrawer2.drawString(scrapDrawVec1.x, scrapDrawVec1.y, 1, 1,1,
			PigGameButton.redBright_Red, 	PigGameButton.redBright_Green,	PigGameButton.redBright_Blue,
			PigGameButton.redBright_Red, 	PigGameButton.redBright_Green,	PigGameButton.redBright_Blue,
			PigGameButton.solnoro_Red, 	PigGameButton.solnoro_Green,	PigGameButton.solnoro_Blue,
			2, 8);

		if(!MidGame.staticMidGame.DoNotShowPearlMenu())
		{
			//Area Name:
			scale = 1.25f;

		fontDrawer2.Scale(scale, scale*redBackBox.Alpha());
		fontDrawer2.Clear();
		fontDrawer2.AppendLocal(areaNameStr);
		scrapDrawVec1.set(redBackBox.pos);
		scrapDrawVec1.subtract(.5f*fontDrawer2.getWidth(), .5f*fontDrawer2.getHeight());
		fontDrawer2.drawString(scrapDrawVec1.x, scrapDrawVec1.y + stationYOffset, 
			PigGameButton.solnoro_Red, 	PigGameButton.solnoro_Green,	PigGameButton.solnoro_Blue,
			PigGameButton.redBright_Red, 	PigGameButton.redBright_Green,	PigGameButton.redBright_Blue,
			PigGameButton.redBright_Red, 	PigGameButton.redBright_Green,	PigGameButton.redBright_Blue,
			PigGameButton.solnoro_Red, 	PigGameButton.solnoro_Green,	PigGameButton.solnoro_Blue,
			2, 8);
		}

		BatchQuad.isUI = isUIBefore;
	}

	/// <summary>
	/// Text is centred where Update keeps the third box. Its vertical scale follows the first box's
	/// alpha, which Update keeps equal to the third box's alpha.
	/// </summary>
	void DrawAllClear()
	{
		bool isUIBefore = BatchQuad.isUI;
		BatchQuad.isUI = true;

		redBackBox3.Draw();

		float stationYOffset = 50;

		float scale = 1f;

		fontDrawer2.Scale(scale, scale*redBackBox.Alpha());
		fontDrawer2.Clear();
		fontDrawer2.AppendLocal(allClearStr);
		scrapDrawVec1.set(CalnoLioBase.GameWidth*0.5f, CalnoLioBase.GameHeight*allClearYMod);
		scrapDrawVec1.subtract(.5f*fontDrawer2.getWidth(), .5f*fontDrawer2.getHeight());
		fontDrawer2.drawString(scrapDrawVec1.x, scrapDrawVec1.y, 1, 1,1,
			PigGameButton.redBright_Red, 	PigGameButton.redBright_Green,	PigGameButton.redBright_Blue,
			PigGameButton.redBright_Red, 	PigGameButton.redBright_Green,	PigGameButton.redBright_Blue,
			PigGameButton.solnoro_Red, 	PigGameButton.solnoro_Green,	PigGameButton.solnoro_Blue,
			2, 8);

		BatchQuad.isUI = isUIBefore;
	}

	/// <summary>
	/// Nothing is drawn unless forceDrawn is set. The all-clear banner appears only when MenuPearls
	/// reports collectedAllPearls and the player is outside the cake palace.
	/// </summary>
	public override void Draw()
	{
		if (!forceDrawn)
		{
			return;
		}

		DrawName();

		if(MenuPearls.staticThis.collectedAllPearls && !MidGame.insideCakePalace)
		{
			DrawAllClear();
		}



		// Until fade-out, the object re-registers itself every frame for the level's special menu
		// draw; during fade-out only the direct draw remains.
		if(currentState != STATE_FADE_OUT)
		{
			MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
		}
	}

	public override void DrawMenuSpecial()
	{
		DrawName();
	}
}
