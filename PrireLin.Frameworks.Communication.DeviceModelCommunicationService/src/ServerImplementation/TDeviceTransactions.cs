using System.Xml.Serialization;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/// <summary>
	/// Holds all transactions of a <see cref="DeviceModel"/>.
	/// </summary>
	public class TDeviceTransactions
	{
		/// <summary>
		/// Transaction areas. Each transaction must be preceded by the transaction area.
		/// </summary>
		public TransactionArea[] TransactionAreas;

		/// <summary>
		/// Transaction regions. This provides only a placeholder to to the same behavior as in the layout.
		/// </summary>
		public TransactionRegion[] TransactionRegions;
	}
}
