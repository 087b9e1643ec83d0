/// <summary>
/// Keeps a sprite centred on its origin at scale 1. Its Update only adds each frame's step to
/// currentStateTime without calling the base Update, and SetState restarts that count at zero.
/// </summary>
public sealed class MenuSpriteWorldSelect : SpriteObj
{
    public MenuSpriteWorldSelect(string resource, string sprite) : base(resource, sprite)
    {
    }

    public override void SetState(int newState)
    {
        this.currentState = newState;
        this.currentStateTime = 0f;
    }

    public override void LoadContent()
    {
        base.LoadContent();
        this.scale.set(1f);
        this.origin.set(0.5f);
    }

    public override void Update(FrameTime frameTime)
    {
        float step = frameTime.GetStep();
        this.currentStateTime += step;
    }
}
