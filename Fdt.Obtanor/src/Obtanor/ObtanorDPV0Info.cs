using System;

namespace Fdt.Obtanor
{
    /// <summary>
    /// helper class for Obtanor DP/V0
    /// </summary>
    public abstract class ObtanorDpv0Info : ObtanorInfo
	{
        #region Public fields, properties
		#region Static

        /// <summary>
        /// Protocol name
        /// </summary>
        public const string ProtocolName = "Obtanor DP/V0";

        /// <summary>
        /// Protocol id from GSP attribute
        /// </summary>
        public const string ProtocolIdString = "036D1497-387B-11D4-86E1-00E0987270B9";

        #endregion
        #region Instance

        /// <summary>
        /// Guid.Empty doubles as the "not yet parsed" marker, since the field starts as
        /// default(Guid).
        /// </summary>
        private static Guid _protocolGUID;

        /// <summary>
        /// Gets the ProtocolId
        /// </summary>
        public static Guid ProtocolId
        {
            get
            {
                // Parsing happens on first read only; concurrent first reads may both parse, but
                // each stores the same value.
                if ( _protocolGUID == Guid.Empty )
                    _protocolGUID = new Guid(ProtocolIdString);
                return _protocolGUID;
            }
        }
        #endregion
		#endregion

        #region Construction
        /// <summary>
        /// Create a new instance
        /// </summary>
		protected ObtanorDpv0Info() : base()
		{}
		#endregion
    }
}
