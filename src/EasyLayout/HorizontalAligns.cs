using System;

namespace EasyLayout
{
    /// <summary>
    /// Horizontal aligns.
    /// </summary>
    [Flags]
    public enum HorizontalAligns
    {
    	/// <summary>
    	/// To the left border.
    	/// </summary>
        Left,
        /// <summary>
        /// To the center.
        /// </summary>
        Center,
        /// <summary>
        /// To the right border.
        /// </summary>
        Right,
    }
}
