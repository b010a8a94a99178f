namespace PWBaseAddin.TopologyScan.Interfaces
{
	/// <summary>
	/// Which side wins when a scan finds devices that are plugged but not configured and devices that are
	/// configured but not plugged: the DTMs are made for the plugged devices, kept for the configured ones, or
	/// the difference is left alone. The numbers are the values the add-ins keep in the registry.
	/// </summary>
	public enum enumMasterConfiguration
	{
		UsePlugged = 0,
		UseConfigured = 1,
		Ignore = 2,
		Plugged = UsePlugged,
		Configured = UseConfigured,
		/// <summary>The standard setting (the plugged devices are the master).</summary>
		Standard = UsePlugged,
		/// <summary>The configured project is the master.</summary>
		Master = UseConfigured
	}
}
