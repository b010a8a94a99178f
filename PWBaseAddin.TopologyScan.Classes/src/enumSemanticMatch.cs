namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>
	/// Result of comparing a scanned attribute with the expected one (clsSemanticId.Compare).
	/// </summary>
	public enum enumSemanticMatch
	{
		/// <summary>The attribute is not compared, it only informs.</summary>
		Info = 0,
		Match,
		NoMatch,
		/// <summary>One side marks the attribute as not applicable.</summary>
		NotApplicable,
		/// <summary>There is no expected attribute to compare with.</summary>
		NotAvailable
	}
}
