/// <summary>
/// Holds one list of Point values, created empty with the object.
/// </summary>
public sealed class MapPathListObj
{
    public System.Collections.Generic.List<Point> returnPathUse = new System.Collections.Generic.List<Point>();
}
