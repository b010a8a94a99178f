/*
 * Session data container for the address management port, whose PbAddressManagement field receives
 * the port's connect and disconnect indications.
 */
using PrireLin.Frameworks.DataObjects;

namespace Calveto.Dortador.DeviceModel.Structure
{
    public class PbAddressManagementSession : SystemOnlineSession
    {
        #region DataObject client declarations
        // Data structure
        public PbAddressManagementOnlineContainer PbAddressManagement;
        #endregion DataObject client declarations
		public PbAddressManagementSession()
		{
		}
	}
}
