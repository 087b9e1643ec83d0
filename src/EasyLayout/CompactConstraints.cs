namespace EasyLayout
{
    /// <summary>
    /// Constraints type.
    /// Automatically calculate number of columns and rows with 3 different ways.
    /// </summary>
    public enum CompactConstraints
    {
    	/// <summary>
    	/// No constraints. Number of columns or/and rows could vary from number of children.
    	/// </summary>
        Flexible,
        /// <summary>
        /// Limit columns number. Rows number may vary.
        /// </summary>
        MaxColumnCount,
        /// <summary>
        /// Limit rows number. Columns number may vary.
        /// </summary>
        MaxRowCount,
    }
}
