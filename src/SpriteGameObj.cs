/// <summary>
/// A PigGameObj whose Draw override does nothing when called.
/// </summary>
public class SpriteGameObj : PigGameObj
{
    public SpriteGameObj() { }

    public override void Draw()
    {
    }
}
