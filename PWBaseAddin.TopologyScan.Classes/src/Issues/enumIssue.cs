namespace PWBaseAddin.TopologyScan.Classes.Issues
{
	/// <summary>The kinds of issue a topology scan raises (each has its own user interface in the scan add-in).</summary>
	public enum enumIssueType
	{
		NoIssue = 0,
		/// <summary>Several issues of one node.</summary>
		List,
		ScanActive,
		ScanNotSupported,
		/// <summary>A device was found for which the project holds no DTM.</summary>
		NoDevice,
		/// <summary>A DTM is to be chosen for a found device.</summary>
		DeviceMatch,
		/// <summary>Another device than the configured one was found at its address.</summary>
		OtherDeviceFound,
		MasterConfiguration,
		SetAddress,
		DTMConfiguration,
		ShowDTMUi,
		/// <summary>A message the frame showed during the scan.</summary>
		MessageBox
	}

	public enum enumIssueState
	{
		Open = 0,
		Done,
		Cancelled
	}
}
