using System;

namespace EasyLayout
{
	/// <summary>
	/// Inner aligns.
	/// </summary>
	[Flags]
    public enum InnerAligns
    {
    	/// <summary>
    	/// To the top.
    	/// </summary>
        Top,
        /// <summary>
        /// To the center.
        /// </summary>
        Middle,
        /// <summary>
        /// To the bottom.
        /// </summary>
        Bottom,
    }
}
