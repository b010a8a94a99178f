using System;

namespace Zenlavex.Components.DeviceModel
{
    /// <summary>
    /// Class used to convert ZENLAVEX device revisions into device capabilities.
    /// </summary>
    public class Sk3Capabilities
    {
        /// <summary>
        /// Flags over ulong, so up to 64 capabilities can be combined as bits.
        /// </summary>
        [Flags]
        public enum ECapabilities : ulong
        {
            // if set the device support ADM module
            AdmSupport = 0x0000000000000001
        }

        /// <summary>
        /// Revision 2 and above report ADM support; 0 and 1 report no capabilities. For example, 2
        /// gives 1 and 1 gives 0.
        /// </summary>
        public static ulong GetCapabilitiesFromSk3Revision(uint revision)
        {
            if (revision >= 2)
            {
                return (ulong)ECapabilities.AdmSupport;
            }
            else
            {
                return 0;
            }
        }
    }
}
