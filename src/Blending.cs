using System;

/// <summary>
/// Render modes of the drawing classes (the index of the material a quad is drawn with).
/// </summary>
public static class Blending
{
	public const int NORMAL = 0;

	public const int ADD = 1;
}
