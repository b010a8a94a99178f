/*
 * Remembers, per provided port instance and required port alias, which port id the application
 * server opened, so later service requests and releases for that pair reuse it. Both keys fold
 * into one string key of a Hashtable, and -1 marks an optional service left unconnected.
 */
using System.Collections;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ServiceProviderManager
{
	internal partial class ServiceProviderManager
	{
        private class OpenRequiredPortStorage
        {
            public enum eSpecialPortIds : int
            {
                NotConnectedPort = -1
            }

            /// <summary>
            /// Builds the table key, e.g. alias "Log" on provided port 3 gives "ProvPortId_3:Log".
            /// </summary>
            private string CombinePortAliasNameAndThisPortId (string PortAlias, int ThisPortId)
            {
                return "ProvPortId_" + ThisPortId + ":" + PortAlias;
            }
    
            public bool PortOpenForPortAlias (string PortAlias, int ThisPortProvidedPortId, out int PortId)
            {
                // Hashtable returns null for a missing key, which is reported as false with PortId
                // -1.
                object portId = PortAliasToPortId[CombinePortAliasNameAndThisPortId (PortAlias, ThisPortProvidedPortId)];
                if (portId != null)
                {
                    PortId = (int)portId;
                    return true;
                }
                PortId = -1;
                return false;
            }
            public void StorePortIdForPortAlias (string PortAlias, int ThisPortProvidedPortId, int PortId)
            {
                PortAliasToPortId[CombinePortAliasNameAndThisPortId (PortAlias, ThisPortProvidedPortId)] = PortId;
            }
            public void RemovePortIdForPortAlias (string PortAlias, int ThisPortProvidedPortId)
            {
                PortAliasToPortId.Remove (CombinePortAliasNameAndThisPortId (PortAlias, ThisPortProvidedPortId));
            }
            readonly private Hashtable PortAliasToPortId = new Hashtable ();
        }
    }

}
