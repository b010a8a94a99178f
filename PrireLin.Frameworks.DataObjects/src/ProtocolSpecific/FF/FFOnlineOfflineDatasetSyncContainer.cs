/*
 * Container holding one persistent, unconstrained string, LastUpDownloadSerial, with no behaviour
 * beyond its base container.
 */
using PrireLin.Frameworks.DataObjects;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
	public class FFOnlineOfflineDatasetSyncContainer : DataObjectContainerBase
	{
		#region Sub-DOs Table

		/// <summary>			
		/// LAST UPLOADED/DOWNLOADED SERIAL NUMBER
		/// </summary>	
		[NoConstraints()]
		[Persistent()]
		public StringDataObject LastUpDownloadSerial;

		#endregion

		#region Construction
		#endregion
	}
}
