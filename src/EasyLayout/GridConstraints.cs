namespace EasyLayout
{
    /// <summary>
    /// Constraints type.
    /// </summary>
    public enum GridConstraints
    {
    	/// <summary>
    	/// Automatically determine number of columns and rows.
    	/// </summary>
        Flexible,
        /// <summary>
        /// Fixed number of columns. Rows will be located automaticaly depending on number of children.
        /// </summary>
        FixedColumnCount,
        /// <summary>
        /// Fixed number of rows. Columns will be located automaticaly depending on number of children.
        /// </summary>
        FixedRowCount,
    }
}
