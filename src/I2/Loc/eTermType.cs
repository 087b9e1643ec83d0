/*
 * Ten term kinds; Text is first, so it is the default value 0.
 */
using System;

namespace I2.Loc
{
	public enum eTermType
	{
		Text, Font, Texture, AudioClip, GameObject, Sprite, Material, TK2dFont, TK2dCollection, Object,
	}
}
