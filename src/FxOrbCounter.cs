// Ids of the player's mood shown by its confetti (Player.confettiStateFX), under the names
// Player.FrameUpdate.cs sets them by.
public static class FxOrbCounter
{
	public const int PLAYER_STATE_IDLE = 0;
	public const int PLAYER_STATE_HURT = 1;
	public const int PLAYER_STATE_INVINCIBLE = 2;
	public const int STATE_EXTRA_EMOJI4 = 3;
	public const int STATE_EXTRA_EMOJI6 = 4;
	public const int STATE_SPEED_DOWN = 5;
}
