using System;

namespace EasyLayout
{
	/// <summary>
	/// Type of layout.
	/// </summary>
	[Flags]
    public enum LayoutTypes
    {
    	/// <summary>
    	/// Compact.
    	/// </summary>
        Compact,
        /// <summary>
        /// Grid.
        /// </summary>
        Grid,
    }
}
