using System;

namespace EasyLayout
{
	/// <summary>
	/// Stacking type.
	/// </summary>
    [Flags]
    public enum Stackings
    {
    	/// <summary>
    	/// Horizontal, children adding to left to right.
    	/// </summary>
        Horizontal,
        /// <summary>
        /// Vertical, children adding from top to down.
        /// </summary>
        Vertical,
    }
}
