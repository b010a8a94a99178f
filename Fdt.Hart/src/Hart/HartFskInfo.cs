using System;
using Fdt;

namespace Fdt.Hart
{
    /// <summary>
    /// Sealed subclass of HartInfo that fixes the FSK protocol name and identifier.
    /// </summary>
    public sealed class HartFskInfo : HartInfo
    {
        private static Guid _protocolGUID;

        /// <summary>
        /// Protocol name for <see cref="HartFskInfo"/>
        /// </summary>
        public const string ProtocolName = "HART FSK";

        /// <summary>
        /// Protocol identifier for <see cref="HartFskInfo"/>
        /// </summary>
        public const string ProtocolIdString = "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D";

        /// <summary>
        /// Gets the protocol identifier of <see cref="HartFskInfo"/>
        /// </summary>
        public static Guid ProtocolId
        {
            get {
                // Guid.Empty doubles as the "not yet parsed" marker, so the string is parsed on
                // first read and cached. Concurrent first reads may each parse, but they store the
                // same value.
                if (_protocolGUID == Guid.Empty) {
                    _protocolGUID = new Guid(ProtocolIdString);
                }
                return _protocolGUID;
            }
        }

        /// <summary>
        /// Creates a bus category for <see cref="HartFskInfo"/> with the given category type.
        /// </summary>
        /// <param name="category">Category type.</param>
        /// <returns>The bus category.</returns>
        public static BusCategory CreateBusCategory(BusCategory.CategoryType category)
        {
            // Every category built here carries this protocol's identifier and name, so only the
            // category type varies.
            return new BusCategory(HartFskInfo.ProtocolId, HartFskInfo.ProtocolName, category);
        }
    }
}
