/*
 * Three input tags; Any is first and therefore the zero default.
 */
namespace I2.Loc
{
    public enum eTransTag_Input
    {
        Any, PC, Touch
    }
}
