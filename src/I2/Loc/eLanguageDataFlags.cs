/*
 * Defines a single flag, DISABLED, with bit value 0x1.
 */
namespace I2.Loc
{
    public enum eLanguageDataFlags
    {
        DISABLED = 0x1,
    }
}
