using System;

namespace EasyLayout
{
    /// <summary>
    /// How children width and height should be set.
    /// </summary>
	[Flags]
    public enum ChildrenSize
    {
    	/// <summary>
    	/// Do nothing. You are responsible for setting sizes manualy.
    	/// </summary>
        DoNothing,
        /// <summary>
        /// Set sizes to preffered width and height.
        /// </summary>
        SetPreferred,
        /// <summary>
        /// Set sizes to preffered width and height (if they are smaller then container size), if not then set to maximum sizes.
        /// </summary>
        SetMaxFromPreferred,
        /// <summary>
        /// Set sizes to max width and height.
        /// </summary>
        FitContainer,
        /// <summary>
        /// If not enough space, shrink the largest child until it can be placed in container. Otherwise position them using Preferred size.
        /// </summary>
        ShrinkOnOverflow,
    }
}
