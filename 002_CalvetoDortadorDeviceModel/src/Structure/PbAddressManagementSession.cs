using CoDIA;
using CoDIA.Base.Toolkit;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Services.Extension.Fdt.Topology.TopologyManagementService;

namespace Calveto.Dortador.DeviceModel.Structure
{
    /// <summary>
    /// Session data for the address management GUI port; the port reaches PbAddressManagement to
    /// pass on connect and disconnect events.
    /// </summary>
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
