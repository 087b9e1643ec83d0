// Sound ids under the names some objects play them by; each is the id MidGame registers the
// sound under with soundManager.addSound.
public static class SoundType
{
	public const int CENTIBOSS_EXTEND = MidGame.ACCORD_LOW_NOTE_SOUND;
	public const int CENTIBOSS_EXTEND_UP = MidGame.ACCORD_HIGH_NOTE_SOUND;
	// played as a random pick of two: walk sounds 1 and 2
	public const int CENTIBOSS_SEGMENT_BITE = MidGame.CENTI_WALK_SOUND1;
	public const int Countdown_Get_All = MidGame.COUNTDOWN_BEEP_SOUND;
	public const int Countdown_Add_Time = MidGame.COUNTDOWN_BEEP_UP_SOUND;
	public const int PLAYER_STUNNED_0 = MidGame.PIG_HIT_HEAD_SOUND1;
	public const int PLAYER_STUNNED_MAX = MidGame.PIG_HIT_HEAD_SOUND2 + 1;
	public const int PILLBUG_SPITOUT = MidGame.BUG_SPITTING1_SOUND;
	public const int PILLBUG_SHOCK = MidGame.BUG_SCREAM1_SOUND;
	public const int PILLBUG_BIG_CLEAN = MidGame.SCRUB_BRUSH_SOUND1;
	public const int PILLBUG_BARF = MidGame.BUG_BARFING1_SOUND;
	public const int SHOT = MidGame.BUG_THROW_SOUND;
	public const int SOUND_SECRET_DOOR = MidGame.DOOR_OPEN_SOUND;
}
