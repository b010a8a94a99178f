using System;

namespace Fdt.Obtanor
{
    /// <summary>
    /// This class is used to collect various  information of the OBTANOR DPV1 protocol.
    /// </summary>
    public abstract class ObtanorDpv1Info: ObtanorInfo
    {
        /// <summary>
        /// Protocol name as string.
        /// </summary>
        public const string ProtocolName = "Obtanor DP/V1";

        /// <summary>
        /// Constant that holds the protocol identification string for OBTANOR DPV1.
        /// </summary>
        public const string ProtocolIdString = "036D1499-387B-11D4-86E1-00E0987270B9";

        /// <summary>
        /// ProtocolIdString as Guid format.
        /// </summary>
        public static Guid ProtocolId
        {
            // The Guid is parsed lazily on first access and cached. The Empty check works as the
            // "not yet parsed" flag because the constant string is never the empty Guid.
            get
            {
                if(_protocolGUID == Guid.Empty)
                    _protocolGUID = new Guid(ProtocolIdString);

                return _protocolGUID;
            }
        }

        #region Internal data

        /// <summary>
        /// This static field holds the cache. It starts as Guid.Empty until ProtocolId is first
        /// read.
        /// </summary>
        private static Guid _protocolGUID;

        #endregion Internal data
    }
}
