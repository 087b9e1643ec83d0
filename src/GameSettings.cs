using UnityEngine;

/// <summary>
/// Build switches read at start-up. The asset in the main bundle replaces the one set on the
/// component; the defaults below are those of a plain release build.
/// </summary>
public sealed class GameSettings : ScriptableObject
{
	public bool paxDemo;
	public bool gdcDemo;
	public bool magFestVersus;
	public bool releaseBuild = true;
	public bool releaseDemo;
	public bool allowDebug;
	public bool showDailyEditor;
	public bool rmpshkr;
	public bool enableLeaderboards = true;
	public bool showSplashScreen = true;
	public bool showSaveIcon = true;
	public bool showMailingList;
	public bool workInProgressShow;
	public bool captureVideo;
	public bool showHud = true;
	public bool enableAttractMode;
	public float attractModeTimeout = 10f;
}
