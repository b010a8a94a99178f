/*
 * Holds the IM part of an identity pattern: order id, profile id, tag location and profile
 * specific type, each given as a value or a regular expression. ProtocolSpecificIdentProperties
 * turns them into four labelled strings via TransformSingleValue, and ObtanorDeviceIdentInfo then
 * extends that list.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    [DataContract]
    public sealed class ObtanorIdentInfoIm : ObtanorBaseIdentInfo
    {
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> OrderId { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort> ProfileId { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> TagLocation { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort> ProfileSpecificType { get; set; }

        /// <summary>
        /// Leaves all four members null. Each must be set before ProtocolSpecificIdentProperties
        /// runs, since TransformSingleValue reads its RegularExpressions.
        /// </summary>
        public ObtanorIdentInfoIm()
        {
        }

        public ObtanorIdentInfoIm(
            DeviceIdentValue<string> orderId,
            DeviceIdentValue<ushort> profileId,
            DeviceIdentValue<string> tagLocation,
            DeviceIdentValue<ushort> profileSpecificType)
        {
            this.OrderId = orderId;
            this.ProfileId = profileId;
            this.TagLocation = tagLocation;
            this.ProfileSpecificType = profileSpecificType;
        }

        /// <summary>
        /// Labels and order match ObtanorScanInfoIm so scan and pattern lists line up for
        /// comparison.
        /// </summary>
        internal override FdtList<DeviceIdentValue<string>> ProtocolSpecificIdentProperties()
        {
            FdtList<DeviceIdentValue<string>> specificProps = new FdtList<DeviceIdentValue<string>>();
            specificProps.Add(this.TransformSingleValue("Order Id", this.OrderId));
            // A ushort value with no pattern becomes decimal text, e.g. 12 gives "12". If a
            // pattern is set, the entry is built from the pattern instead.
            specificProps.Add(this.TransformSingleValue("Profile Id", this.ProfileId));
            specificProps.Add(this.TransformSingleValue("Tag Location", this.TagLocation));
            specificProps.Add(this.TransformSingleValue("Profile Specific Type", this.ProfileSpecificType));
            return specificProps;
        }
    }
}
