namespace PWTopologyScan.Controls
{
	/// <summary>
	/// Sorting flags.
	/// </summary>
	public enum SortFlags
	{
		/// <summary>
		/// Ascending sorting.
		/// </summary>
		Ascending,
		/// <summary>
		/// Descending sorting.
		/// </summary>
		Descending
	}
}
