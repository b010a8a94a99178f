/*
 * Container with two persistent data objects and no constraints: LastUpDownloadStRev, a U16 value,
 * and LastUpDownloadSerial, a string.
 */
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
	public class ObtanorOnlineOfflineDatasetSyncContainer : DataObjectContainerBase
	{
		#region Constructors

		public ObtanorOnlineOfflineDatasetSyncContainer()
		{ }

		#endregion

		[NoConstraints]
		[Persistent]
		public U16DataObject LastUpDownloadStRev;

		[Persistent]
		[NoConstraints]
		public StringDataObject LastUpDownloadSerial;
	}
}
