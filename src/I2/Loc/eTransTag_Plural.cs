/*
 * Four plural tags; Any is the zero default, followed by Zero, One and Many.
 */
namespace I2.Loc
{
    public enum eTransTag_Plural
    {
        Any, Zero, One, Many
    }
}
