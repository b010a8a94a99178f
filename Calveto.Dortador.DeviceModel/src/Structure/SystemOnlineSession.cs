/*
 * Extends the Profinet online session base with a public Dap field that this class never assigns.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.BaseModules;

namespace Calveto.Dortador.DeviceModel.Structure {
    public class SystemOnlineSession : ProfinetOnlineSessionBase {

        public Dap Dap;

    }

}
