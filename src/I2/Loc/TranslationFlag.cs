/*
 * Byte-backed flag values; AutoTranslated_All is 0xFF, so it sets every bit.
 */
using UnityEngine;

namespace I2.Loc
{
	public enum TranslationFlag : byte
	{
		AutoTranslated_Normal = 1,
		AutoTranslated_Touch  = 2,
		AutoTranslated_All		= 0xFF
	}
}
