/*
 * Lists the keys of the texts the topology scan shows. The Description attribute of each key holds
 * its default wording, and {0} and {1} are filled in by string formatting. The members take
 * implicit values counting up from 0 in this order, so inserting one in the middle shifts the
 * numbers of every member after it.
 */
using System.ComponentModel;

namespace PWBaseAddin.TopologyScan.Interfaces
{
	/// <summary>
	/// The texts the topology scan asks its add-in for (IAddinTopologyExtension.GetString); the description is
	/// the default text, {0}.. are the fill items.
	/// </summary>
	public enum enumLanguageId
	{
		[Description("The physical device could not be read")] ErrorReadPhysicalDevice,
		[Description("Select the device: {0}")] ErrorSelectDevice,
		[Description("Scan active")] ScanActive,
		[Description("Scanning {0}")] ScanNode,
		[Description("No issue")] NoIssue,
		/// <summary>
		/// {0} is the number of issues found.
		/// </summary>
		[Description("{0} issues")] IssueList,
		[Description("Scan is not supported")] ScanNotSupported,
		/// <summary>
		/// Gives the reason that goes with ScanNotSupported just above.
		/// </summary>
		[Description("The DTM of this device offers no scan")] ScanNotSupportedReason,
		[Description("No device found")] NoDevice,
		/// <summary>
		/// Gives the reason that goes with NoDevice just above.
		/// </summary>
		[Description("No matching DTM in the device catalogue")] NoDeviceReason,
		[Description("Select the DTM")] DeviceMatch,
		[Description("Other device found")] OtherDeviceFound,
		/// <summary>
		/// {0} is the configured device and {1} the device found in its place.
		/// </summary>
		[Description("Configured: {0}, found: {1}")] OtherDeviceFoundReason,
		[Description("Master configuration")] MasterConfiguration,
		[Description("Devices configured but not plugged and devices plugged but not configured")] MasterConfigurationReason,
		[Description("Configured device not found")] DeviceNotFound,
		[Description("No scan response")] NoScanResponse,
		[Description("Scan stopped")] ScanStopped,
		[Description("Message")] MessageBox,
		[Description("Set address")] SetAddress,
		[Description("DTM configuration")] DTMConfiguration,
		[Description("Show DTM user interface")] ShowDTMUi
	}
}
