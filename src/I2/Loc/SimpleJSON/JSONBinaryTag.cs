using System;
using UnityEngine;

namespace I2.Loc.SimpleJSON
{
    /// <summary>Enumerator for binary encoded types. mostly used internally for the LocalProto serialization</summary>
    public enum JSONBinaryTag
    {
        /// <summary>
        /// Tags start at 1 and are fixed explicitly; changing one changes how encoded data reads.
        /// </summary>
        Array=1,
        Class=2,
        Value=3,
        IntValue=4,
        DoubleValue=5,
        BoolValue=6,
        FloatValue=7,
    }
}
