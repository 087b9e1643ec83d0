/*
 * Places one letter of the localised level-complete message for the win screen; static fields hold
 * state that all letters share. Start loads the message and sizes a circle. StaticUpdate takes a
 * progress fraction each frame and advances the stage once that fraction reaches 1. The instance
 * methods read the shared state to place one letter: in stage one letters circle inward while
 * turning, in stage two they slide into a centred row, and in stage three they stay in that row.
 */
using UnityEngine;

public sealed class MenuWinLetter
{
	private int placeInLine;//This is the position in the slice I'm at. Left to right, center, then right again

	/// <summary>
	/// The static layout values hold -1 until Start sets them, and Reset returns them to -1.
	/// </summary>
	private static float angleSlice = -1;
	private const float SLICE_BASE = 360;
	private static float sliceOffset = -1;
	private const float SLICE_OFFSET_BASE = 180;
	private const float TEXT_BUFFER = 64;
	public static bool finalPosSet = false;
	private static float circRadius = -1;
	private static float radiusMod = -1;

	private static string winMessageStr = "WIN_SCREEN_LEVEL_COMPLETE";
	public Vec2 pos = new Vec2(0);
	private static char[] winMessage;

	private static float percComplete = -1;

	public static int currentStage = STAGE_ZERO;
	public const int STAGE_ZERO = 0;
	public const int STAGE_ONE = 1;
	public const int STAGE_TWO = 2;
	public const int STAGE_THREE = 3;

	public MenuWinLetter()
	{

	}

	/// <summary>
	/// Each letter gets an equal share of 360 degrees, so a 10-character message gives 36 degrees
	/// per slice; the message must not be empty. The radius is half the screen width.
	/// </summary>
	public static void Start()
	{
		Reset();
		winMessage = I2.Loc.ScriptLocalization.Get(winMessageStr).ToCharArray();
		angleSlice = SLICE_BASE/winMessage.Length;
		sliceOffset = 0;
		circRadius = CalnoLioBase.GameWidth * 0.5f;
		radiusMod = 1;
		percComplete = 0;
		UpdateStage(STAGE_ONE);
	}

	public static void Reset()
	{
		angleSlice = -1f;
		sliceOffset = -1f;
		circRadius = -1f;
		radiusMod = -1f;
		percComplete = -1f;
		UpdateStage(STAGE_ZERO);
		finalPosSet = false;
	}

	public static int MessageLength()
	{
		return winMessage.Length;
	}

	public static void StaticUpdate(float percDone)
	{
		UpdatePerc(percDone);
		switch(currentStage)
		{
			case STAGE_ONE:
				UpdateAngleSlice();
				break;
			case STAGE_TWO:
				UpdateSpread();
				break;
			case STAGE_THREE:
				break;
			default:
				break;
		}
	}

	public static void UpdatePerc(float percDone)
	{
		percComplete = percDone;
	}

	public static void UpdateStage(int newStage)
	{
		currentStage = newStage;
	}

	/// <summary>
	/// Below 1, the radius factor falls linearly and the turn grows toward 180 degrees; at 0.5 the
	/// factor is 0.5 and the letters are turned 90 degrees. Reaching 1 collapses the circle and
	/// enters stage two. If the progress passed in stays at 1, the next update moves straight on to
	/// stage three.
	/// </summary>
	public static void UpdateAngleSlice()
	{
		if(percComplete < 1)
		{
			radiusMod = 1-percComplete;
			sliceOffset = SLICE_OFFSET_BASE * percComplete;
		}
		else
		{
			radiusMod = 0;
			sliceOffset = 0;
			UpdateStage(STAGE_TWO);
		}
	}

	public static void UpdateSpread()
	{
		if(percComplete < 1)
		{

		}
		else
		{
			UpdateStage(STAGE_THREE);
		}
	}

	public static void UpdateBob(float percDone)
	{

	}

	/// <summary>
	/// Sets the letter's index and puts it on the full circle at one slice's angle from the screen
	/// centre; Start must run first.
	/// </summary>
	public void Launch(int posInLine)
	{
		placeInLine = posInLine;
		PigGameObj.scrapVec1.set(circRadius, 0);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angleSlice));
		PigGameObj.scrapVec1.add(CalnoLioBase.GameWidth*0.5f, CalnoLioBase.GameHeight*0.5f);
		pos.set(PigGameObj.scrapVec1);
	}

	/// <summary>
	/// The circle centre moves from half the height down to a quarter as radiusMod falls from 1 to
	/// 0. Each letter sits placeInLine slices around, plus the shared turn.
	/// </summary>
	public void UpdatePosStageOne()
	{
		float shiftY = CalnoLioBase.GameHeight * .25f;
		if(radiusMod > 0)
		{
			shiftY = CalnoLioBase.GameHeight * .25f + ((CalnoLioBase.GameHeight * .25f) * radiusMod);
		}

		PigGameObj.scrapVec1.set(circRadius*radiusMod, 0);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angleSlice*placeInLine + sliceOffset));
		PigGameObj.scrapVec1.add(CalnoLioBase.GameWidth*0.5f, shiftY);
		pos.set(PigGameObj.scrapVec1);
	}
	/// <summary>
	/// Letters sit 64 apart around a middle index: 3 for 7 letters and 4 for 8, so letter 0 ends
	/// 192 or 256 left of centre. x slides from the screen centre to that slot as progress goes
	/// from 0 to 1, while y stays at a quarter of the height.
	/// </summary>
	public void UpdatePosStageTwo()
	{
		int middleIndex = 0;
		if(winMessage.Length%2 == 1)
		{
			middleIndex = (int)((winMessage.Length-1)*0.5f);
		}
		else
		{
			middleIndex = (int)(winMessage.Length*0.5f);
		}
		PigGameObj.scrapVec1.set(CalnoLioBase.GameWidth*0.5f, CalnoLioBase.GameHeight*.25f);
		float prevX = PigGameObj.scrapVec1.x;
		PigGameObj.scrapVec1.add(TEXT_BUFFER*(placeInLine-(float)middleIndex), 0);
		float newX = Mathf.Lerp(prevX, PigGameObj.scrapVec1.x, percComplete);
		pos.set(newX, PigGameObj.scrapVec1.y);
	}

	/// <summary>
	/// Uses the stage-two slot at full progress, set without interpolation.
	/// </summary>
	public void SetFinalPos()
	{
		int middleIndex = 0;
		if(winMessage.Length%2 == 1)
		{
			middleIndex = (int)((winMessage.Length-1)*0.5f);
		}
		else
		{
			middleIndex = (int)(winMessage.Length*0.5f);
		}
		PigGameObj.scrapVec1.set(CalnoLioBase.GameWidth*0.5f, CalnoLioBase.GameHeight*.25f);
		PigGameObj.scrapVec1.add(TEXT_BUFFER*(placeInLine-(float)middleIndex), 0);
		pos.set(PigGameObj.scrapVec1);
	}

	/// <summary>
	/// Only stage three bobs. The amplitude is 15, each letter's phase is 8 radians further on, and
	/// passedTime is scaled by 0.016.
	/// </summary>
	public float GetBob(float passedTime)
	{
		float currentBob = 0;
		if(currentStage == STAGE_THREE)
		{
			currentBob = 15 * Mathf.Sin(8*placeInLine + 0.016f*passedTime);
		}

		return currentBob;
	}

	/// <summary>
	/// placeInLine must be less than the message length.
	/// </summary>
	public string LetterToDraw()
	{
		return winMessage[placeInLine].ToString();
	}
}
