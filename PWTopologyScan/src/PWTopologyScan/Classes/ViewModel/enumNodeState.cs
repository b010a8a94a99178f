namespace PWTopologyScan.Classes.ViewModel
{
	using System.ComponentModel;

	/// <summary>
	/// Node states.
	/// </summary>
	public enum enumNodeState
	{
		/// <summary>
		/// Not scanned yet.
		/// </summary>
		[Description("not scanned")]
		NotScanned,
		/// <summary>
		/// Scan active.
		/// </summary>
		[Description("scan active")]
		ScanActive,
		/// <summary>
		/// Scanned.
		/// </summary>
		[Description("scanned")]
		Scanned,
		/// <summary>
		/// Scan with issues.
		/// </summary>
		[Description("scanned with errors")]
		Issue,
		/// <summary>
		/// Device is verified.
		/// </summary>
		[Description("verified")]
		Verified,
		/// <summary>
		/// Device is not verified.
		/// </summary>
		[Description("not verified")]
		NotVerified,
		/// <summary>
		/// Device was added.
		/// </summary>
		[Description("added")]
		Added,
		/// <summary>
		/// Device was not found.
		/// </summary>
		[Description("not found")]
		NotFound,
		/// <summary>
		/// New dtm found.
		/// </summary>
		[Description("new found")]
		NewFound,
		/// <summary>
		/// Other dtm found
		/// </summary>
		[Description("other found")]
		OtherFound
	}
}
