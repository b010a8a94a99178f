using System;

namespace Fdt.Hart
{
    /// <summary>
    /// Provides information about an FDT implementation of the HART RS485 protocol.
    /// </summary>
    public sealed class HartRs485Info : HartInfo
    {
        /// <summary>
        /// Stays Guid.Empty until ProtocolId first runs, then holds the parsed ProtocolIdString.
        /// </summary>
        private static Guid _protocolGUID;

        /// <summary>
        /// Provides the name under which an FDT implementation may list the HART RS485 protocol.
        /// </summary>
        public const string ProtocolName = "HART RS485";

        /// <summary>
        /// Provides a SIG-assigned GUID that an FDT implementation may use to specify
        /// the HART RS485 protocol.
        /// </summary>
        public const string ProtocolIdString = "58001A08-C178-4A59-A76B-9EF9111CB83D";

        /// <summary>
        /// Provides a SIG-assigned GUID as a Guid object that an FDT implementation
        /// may use to specify the HART RS485 protocol.
        /// </summary>
        public static Guid ProtocolId
        {
            get
            {
                // Guid.Empty marks the value as not yet parsed, so the string is parsed on first
                // access only. Concurrent first reads may each parse, but they all store the same
                // value.
                if (_protocolGUID == Guid.Empty)
                {
                    _protocolGUID = new Guid(ProtocolIdString);
                }
                return _protocolGUID;
            }
        }

        /// <summary>
        /// Create a BusCategory instance to reference an instance of HART RS485 protocol.
        /// </summary>
        /// <param name="category">Specifies whether control software on the host loads a HCF certified driver, or a driver implemented by vendor specific.</param>
        /// <returns>A BusCategory object that tells the FDT implementation how to reference available devices of type HART RS485.</returns>
        public static BusCategory CreateBusCategory(BusCategory.CategoryType category)
        {
            // The bus category pairs the identifier with the display name, so both come from this
            // class and cannot diverge.
            return new BusCategory(HartRs485Info.ProtocolId, HartRs485Info.ProtocolName, category);
        }
    }
}
