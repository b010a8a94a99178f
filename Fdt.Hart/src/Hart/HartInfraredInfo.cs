using System;

#nullable enable

namespace Fdt.Hart
{
    /// <summary>Represents the The HART Infrared protocol.</summary>
    public sealed class HartInfraredInfo : HartInfo
    {
        /// <summary>
        /// Holds the parsed ProtocolIdString; stays Guid.Empty until ProtocolId is first read.
        /// </summary>
        private static Guid _protocolGUID;

        /// <summary>Fixed name of the protocol.</summary>
        public const string ProtocolName = "HART Infrared";

        /// <summary>The string representation of the HART Infrared <see cref="ProtocolId"/>.</summary>
        public const string ProtocolIdString = "EF708CB7-A2A1-42AF-890C-15CEB680CC12";

        /// <summary>Id of the protocol, always a GUID. This Id is used to identify identical
        /// protocols to correctly match a HART device to a HART DTM.</summary>
        public static Guid ProtocolId
        {
            get
            {
                if (_protocolGUID == Guid.Empty)
                {
                    // Parsed lazily on first read and cached, so later reads skip the string
                    // parse; Guid.Empty marks "not yet parsed".
                    _protocolGUID = new Guid(ProtocolIdString);
                }

                return _protocolGUID;
            }
        }

        /// <summary> Creates a <see cref="BusCategory"/> object that contains the Id,
        /// Name and category type that will be used later during the EDD/DD matching process.</summary>
        /// <param name="category">Device category of this protocol and device (e.g. HART, ADI, ...)</param>
        /// <returns>Instance of a <see cref="BusCategory"/> class.</returns>
        public static BusCategory CreateBusCategory(BusCategory.CategoryType category)
        {
            // ProtocolId and ProtocolName are fixed, so every bus category built here differs only
            // in the category type passed in.
            return new BusCategory(ProtocolId, ProtocolName, category);
        }
    }
}
