using System;

namespace EasyLayout
{
	/// <summary>
	/// 9 anchor points. Choose the possition of the children inside theirs containers.
	/// </summary>
    [Flags]
    public enum Anchors
    {
    	/// <summary>
    	/// Up-Left.
    	/// </summary>
        UpperLeft,
        /// <summary>
        /// Up.
        /// </summary>
        UpperCenter,
        /// <summary>
        /// Up-Right.
        /// </summary>
        UpperRight,
        /// <summary>
        /// Left.
        /// </summary>
        MiddleLeft,
        /// <summary>
        /// Center.
        /// </summary>
        MiddleCenter,
        /// <summary>
        /// Right.
        /// </summary>
        MiddleRight,
        /// <summary>
        /// Down-Left.
        /// </summary>
        LowerLeft,
        /// <summary>
        /// Down.
        /// </summary>
        LowerCenter,
        /// <summary>
        /// Down-Right.
        /// </summary>
        LowerRight,
    }
}
