using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// Scan data for the IM profile.
    /// </summary>
    [DataContract]
    public sealed class ObtanorScanInfoIm: ObtanorBaseScanInfo
    {
        /// <summary>
        /// Gets or sets the order ID.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string OrderId { get; set; }

        /// <summary>
        /// Gets or sets the profile ID.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ProfileId { get; set; }

        /// <summary>
        /// Gets or sets the tag location.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string TagLocation { get; set; }

        /// <summary>
        /// Gets or sets the profile specific type.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ProfileSpecificType { get; set; }

        /// <summary>
        /// Parameterless constructor for serialization.
        /// </summary>
        public ObtanorScanInfoIm()
        {
        }

        public ObtanorScanInfoIm(
            string orderId,
            ushort profileId,
            string tagLocation,
            ushort profileSpecificType)
        {
            this.OrderId = orderId;
            this.ProfileId = profileId;
            this.TagLocation = tagLocation;
            this.ProfileSpecificType = profileSpecificType;
        }

        /// <summary>
        /// Labels and order match ObtanorIdentInfoIm so scan and pattern lists line up for
        /// comparison.
        /// </summary>
        internal override FdtList<DeviceScanValue> ProtocolSpecificProperties()
        {
            FdtList<DeviceScanValue> specificProps = new FdtList<DeviceScanValue>();
            // OrderId must be non-null here, since ToString is called on it.
            specificProps.Add(new DeviceScanValue("Order Id", this.OrderId.ToString()));
            // Numbers are rendered in decimal.
            specificProps.Add(new DeviceScanValue("Profile Id", this.ProfileId.ToString()));
            specificProps.Add(new DeviceScanValue("Tag Location", this.TagLocation));
            specificProps.Add(new DeviceScanValue("Profile Specific Type", this.ProfileSpecificType.ToString()));
            return specificProps;
        }
    }
}
