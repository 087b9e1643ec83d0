/// <summary>
/// Pairs a 2D position with an RGB color held in a Vector3.
/// </summary>
public sealed class VectorColor
{
    public Vec2 Position = new Vec2(0F);
    public UnityEngine.Vector3 Color = new UnityEngine.Vector3(0F, 0F, 0F);
}
