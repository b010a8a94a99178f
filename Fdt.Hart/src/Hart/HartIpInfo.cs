using System;

namespace Fdt.Hart
{
    /// <summary>
    /// Implements the Fdt.Hart.HartIpInfo class.
    /// </summary>
	public sealed class HartIpInfo : HartInfo
    {
        #region Private Fields

        private static Guid _protocolGUID;

        #endregion Private Fields

        #region Public Constants

        /// <summary> Device class name of <see cref="HartIpInfo"/>. </summary>
        public const string ProtocolName = "HART IP";
        /// <summary> Device class GUID of <see cref="HartIpInfo"/> in string representation. </summary>
        public const string ProtocolIdString = "D122D172-F0C7-4B03-965B-512CD4C0871E";

        #endregion Public Constants

        #region Public Properties

        /// <summary> Gets the globally unique <see cref="System.Guid"/> identifying the <see cref="HartIpInfo"/>.
        /// </summary>
        public static Guid ProtocolId
        {
            get
            {
                // Guid.Empty marks the not-yet-parsed state, so the constant string is parsed on
                // first access and the result cached. Concurrent first reads may each parse, but
                // all produce the same value.
                if (_protocolGUID == Guid.Empty)
                {
                    _protocolGUID = new Guid(ProtocolIdString);
                }
                return _protocolGUID;
            }
        }

        /// <summary>
        /// Builds a bus category tagged with this protocol's fixed identifier and display name, so
        /// every category from here carries identical protocol data.
        /// </summary>
        public static BusCategory CreateBusCategory(BusCategory.CategoryType category)
        {
            return new BusCategory(ProtocolId, ProtocolName, category);
        }

        #endregion Public Properties
    }
}
