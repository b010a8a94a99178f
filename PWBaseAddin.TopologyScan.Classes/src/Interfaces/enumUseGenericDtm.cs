namespace PWBaseAddin.TopologyScan.Interfaces
{
	/// <summary>
	/// Whether the catalogue's generic DTMs are offered for a found device: never, only when no dedicated DTM
	/// matches, always, or as an overview only (the DC wizard). The numbers are the registry values.
	/// </summary>
	public enum enumUseGenericDtm
	{
		DontUse = 0,
		UseIfAvailable = 1,
		Use = 2,
		OverviewDTM = 3
	}
}
