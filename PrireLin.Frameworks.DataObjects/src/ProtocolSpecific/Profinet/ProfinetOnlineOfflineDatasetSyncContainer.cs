/*
 * Container with two persistent data objects and no constraints: LastUpDownloadStRev as a
 * U16DataObject and LastUpDownloadSerial as a StringDataObject.
 */
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
	public class ProfinetOnlineOfflineDatasetSyncContainer : DataObjectContainerBase
	{
		#region Constructors

		public ProfinetOnlineOfflineDatasetSyncContainer()
		{ }
		#endregion

		[NoConstraints]
		[Persistent]
		public U16DataObject LastUpDownloadStRev;

		[NoConstraints]
		[Persistent]
		public StringDataObject LastUpDownloadSerial; 
	}
}
