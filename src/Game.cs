// Sound ids under the names Player.FrameUpdate.cs plays them by; each is the id MidGame registers the sound
// under with soundManager.addSound (the same ids Player's other parts play by number).
public static class Game
{
	public const int SND_BRAKES = MidGame.HIT_BRAKES_SOUND1;
	// tail-hurt growl, a random pick of three: the annoyed sounds
	public const int SND_GROWL_TAIL_HURT = MidGame.PIG_ANNOYED1_SOUND;
	public const int SND_BARF = MidGame.SPIT_BALL_SOUND;
	public const int SND_GRUNT_LIGHT = MidGame.PIG_BOW_GAG_SOUND1;
	public const int SND_GRUNT_MED = MidGame.PIG_BOW_GAG_SOUND3;
	public const int SND_GRUNT_HEAVY = MidGame.PIG_BOW_GAG_SOUND4;
	public const int SND_GRUNT_ULTRA = MidGame.PIG_BOW_GAG_SOUND5;
	public const int SND_SQUISH = MidGame.PIG_BOUNCE_SOUND1;
	public const int SND_PUSH_WHEN_STUCK = MidGame.PIG_STUCK_TWIST_SOUND1;
}
