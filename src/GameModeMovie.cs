/// <summary>
/// Plays a movie level with no win test or AI targeting. Update counts state time. Once past 2000,
/// in an editor-action launch with no story helper running, it starts the level's story segment a
/// single time. This happens only if the segment is set and ahead of the saved story state, and the
/// segment is recorded as reached before the helper starts.
/// </summary>
public sealed class GameModeMovie : GameMode
{
    private bool storyLoaded;

    public GameModeMovie(int _levelGoal) : base(_levelGoal)
    {
        this.goalType = LevelObj.GOAL_MOVIE;
    }

    public override void testWinConditions()
    {
    }

    public override void FindTargetObj(Player thisPlayer)
    {
    }

    public override void Update(FrameTime frameTime)
    {
        this.currentStateTime += frameTime.GetStep();
        if (this.currentStateTime > 2000f && MidGame.launchLevelType == MidGame.LAUNCH_TYPE.EDITOR_ACTION && MidGame.storySuperHelper == null && !this.storyLoaded && this.storySegment != -1 && MidGame.playerProgress.storyState < this.storySegment)
        {
            this.storyLoaded = true;
            MidGame.playerProgress.storyState = this.storySegment;
            MidGame.staticMidGame.StartStorySuperHelper();
            MidGame.storySuperHelper.StartDeanInterludeEditor(this.storySegment, this.movieLevelName);
        }
    }
}
