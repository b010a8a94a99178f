using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using Zenlavex.Components.DeviceModel.Container;

namespace Zenlavex.Components.DeviceModel.Structure
{
    /// <summary>
    /// <para>No own data</para>
    /// <para>Structure of the Command Session</para>
    /// </summary>
    public class CommandOnlineSession : ObtanorOnlineSessionBase
    {
        /// <summary>
        /// Online device information for the command session, next to the command container.
        /// </summary>
        internal OnlineDeviceInformationContainer Sk3DeviceInformation;

        /// <summary>
        /// <para>Container of Command elements</para>
        /// </summary>
        internal CommandContainer Commands;
    }
}
