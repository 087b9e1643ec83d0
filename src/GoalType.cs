using System;

/// <summary>
/// Goal kinds under the names the level start screen gives them; the values are the level's
/// GOAL_* ids, so they compare against LevelObj.goalType and GameMode.goalType.
/// </summary>
public enum GoalType
{
	Capture_Ball = LevelObj.GOAL_YELLOW_BALL,
	PressurePlateLift = LevelObj.GOAL_BREAK_SPACE_BLOCK,
	Portable_Ice_Cream = LevelObj.GOAL_ICE_CREAM,
	Eat_Portables = LevelObj.GOAL_SANDWICH,
	Carry_All_To_End = LevelObj.GOAL_SANDWICH_TIMER,
	Carry_Ball_To_Line = LevelObj.GOAL_YELLOW_BALL_TIMED,
	CaptureNoPowerups = LevelObj.GOAL_ALL_BALLS,
	Charge_Touch_Button = LevelObj.GOAL_DEFEAT_BOSS
}
