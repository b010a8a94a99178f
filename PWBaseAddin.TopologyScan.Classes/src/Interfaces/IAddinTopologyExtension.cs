using PWBaseAddin.TopologyScan.Classes;

namespace PWBaseAddin.TopologyScan.Interfaces
{
	/// <summary>
	/// What an add-in that runs a topology scan (clsScanEngine) offers it: its texts, its device assignment list
	/// and the scan settings it keeps.
	/// </summary>
	public interface IAddinTopologyExtension
	{
		string GetString(enumLanguageId langid);

		clsDeviceAssignmentList DeviceAssignmentList { get; }

		enumMasterConfiguration MasterConfiguration { get; }

		enumUseGenericDtm UseGenericDTM { get; }

		/// <summary>Every catalogue DTM that supports the found device's protocol is offered, not only matching ones.</summary>
		bool ShowAllDevices { get; }

		/// <summary>A single full (100 %) match is added without asking.</summary>
		bool Add100PercentMatch { get; }

		/// <summary>The devices are identified from their hardware identification (scan result), not only by address.</summary>
		bool DoHardwareIdent { get; }

		/// <summary>The scanned communication DTMs are disconnected after the scan.</summary>
		bool AutoDisconnectAfterScan { get; }

		/// <summary>A save copy of the project is made before the scan changes it.</summary>
		bool DoSafeCopy { get; }
	}
}
