// Player sound ids under the names Player.States.cs plays them by; each is the id MidGame registers
// the sound under with soundManager.addSound.
public enum SOUNDS
{
	SND_TURTLE_SHIELD_SHOW = MidGame.SHIELD_START_SOUND,
	SND_TURTLE_SHIELD_HIDE = MidGame.SHIELD_SHATTER_SOUND,
	// whip warnings, the same cues Player plays as sickness rises
	SND_PLAYER_SIZE_PRE_3 = MidGame.PIG_BOW_GAG_READY_SOUND0,
	SND_PLAYER_SIZE_PRE_4 = MidGame.PIG_BOW_GAG_READY_SOUND1,
	SND_PLAYER_SIZE_PRE_5 = MidGame.PIG_BOW_GAG_READY_SOUND2,
	SND_BOOST = MidGame.PIG_BOOST_SOUND,
	SND_BOOST_STAGE_ONE = MidGame.PIG_BOOST_SOUND2,
	SND_BOOST_STAGE_TWO = MidGame.PIG_BOOST_SOUND3,
	SND_HIT_WALL = MidGame.PIG_BOUNCE_SOUND
}
