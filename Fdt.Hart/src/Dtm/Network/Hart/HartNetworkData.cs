/*
 * Holds network-level HART settings: a revision and a polling address range. Both are marked
 * required but have nullable types, so null is a valid value.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Hart
{
    [DataContract]
    public class HartNetworkData : ProtocolNetworkData
    {
        [DataMember(IsRequired = true)]
        public uint? HartRevision { get; set; }

        [DataMember(IsRequired = true)]
        public PollingAddressRangeSelection? PollingAddressRange { get; set; }

        public HartNetworkData(uint? hartRevision,
                               PollingAddressRangeSelection? pollingAddressRange)
        {
            this.HartRevision = hartRevision;
            this.PollingAddressRange = pollingAddressRange;
        }

        /// <summary>
        /// Always reports these network settings as read-only.
        /// </summary>
        protected override bool GetIsWritable()
        {
            return false;
        }

        /// <summary>
        /// Any values pass this check, including nulls.
        /// </summary>
        public override void Verify()
        {
            // nothing to verify
        }
        
        /// <summary>
        /// The names give the polling address span, 0 to 15 or 0 to 63.
        /// </summary>
        [DataContract]
        public enum PollingAddressRangeSelection
        {
            [EnumMember] From_0_to_15,
            [EnumMember] From_0_to_63
        }
    }
}
