namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>Where a topology node stands in a scan.</summary>
	public enum enumTopologyNodeScanState
	{
		NotScanned = 0,
		/// <summary>Queued or being scanned.</summary>
		InScan,
		/// <summary>Scanned; the result is compared with the configuration.</summary>
		Scanned,
		/// <summary>Verified against the network but the verification was not possible.</summary>
		Verified,
		/// <summary>Checked: the plugged device is the configured one.</summary>
		Check,
		/// <summary>Scan done, nothing left to resolve.</summary>
		Finished,
		/// <summary>Scan done with issues to resolve.</summary>
		Error,
		/// <summary>The scan could not run (engine or DTM error).</summary>
		InternalError,
		/// <summary>The DTM answered the scan with a failure.</summary>
		ScanFailed
	}

	/// <summary>What a topology node stands for.</summary>
	public enum enumTopologyNodeType
	{
		/// <summary>The start of the scan (the host PC, or the project node the scan starts from).</summary>
		Root = 0,
		/// <summary>The project itself.</summary>
		Project,
		/// <summary>A configured device (DTM) of the project.</summary>
		Device,
		/// <summary>A device the scan found on the bus (with or without a DTM).</summary>
		PhysicalDevice,
		/// <summary>A communication DTM (has children or a channel to scan).</summary>
		Connection,
		/// <summary>A gateway DTM the scan adds to reach the devices behind it.</summary>
		DtmActionGateway,
		/// <summary>A channel whose device is not known; its children are the devices behind it.</summary>
		ChannelWithUnknownDevice,
		/// <summary>A node added to the engine only (not to the project).</summary>
		FreeNode
	}

	/// <summary>What a scan run does.</summary>
	public enum enumScanMode
	{
		None = 0,
		/// <summary>Scan and compare with the configuration (the standard scan).</summary>
		Scan,
		/// <summary>List the devices that answer (live list).</summary>
		LiveList,
		/// <summary>Verify the configured devices against the network.</summary>
		VerifyNetwork,
		/// <summary>Read the project's data of the devices (no bus access).</summary>
		ReadProjectData
	}

	/// <summary>How well a catalogue DTM supports a found device.</summary>
	public enum enumSupportLevel
	{
		Untested = 0,
		GenericSupport,
		DedicatedSupport,
		/// <summary>The highest level (dedicated support).</summary>
		LevelHighest = DedicatedSupport
	}
}
