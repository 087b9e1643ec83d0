/*
 * Four update modes: None, Replace, Merge and AddNewTerms, with None as the zero default.
 */
using UnityEngine;

namespace I2.Loc
{
    public enum eSpreadsheetUpdateMode
    {
        None,
        Replace,
        Merge,
        AddNewTerms,
    }
}
