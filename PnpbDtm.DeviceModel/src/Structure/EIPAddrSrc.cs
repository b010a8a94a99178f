/*
 * Lists how the device obtained its IP address as exclusive values 0 to 6, each with a display
 * label. DHCP and AutoIP each have a pending and a stable state.
 */
using PrireLin.Infrastructure.Helper;

namespace  PnpbDtm.DeviceModel.Structure
{
    /// <summary>
    /// This is not a flag set, so it holds one value at a time. Each method's stable state is its
    /// pending value plus one, e.g. DHCP_PENDING 2 becomes DHCP_STABLE 3.
    /// </summary>
    public enum EIPAddrSrc
    {
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings","Firmware.AUTOIP_STABLE.NONE", "9ee4ffaa-d482-4b1f-b5ed-44eea927e4b4", "", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        NONE        =0,
        
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EIPAddrSrc.MANUAL", "4b1ba2b4-e818-4718-8853-1410c145345d", "Manual Configuration", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        MANUAL		=1,

        /// <summary>
        /// Pending labels add "(pending)" to the method name that the stable state shows.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EIPAddrSrc.DHCP_PENDING", "ce640174-a45c-44a1-b713-4769499df9a8", "DHCP (pending)", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        DHCP_PENDING=2,

        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EIPAddrSrc.DHCP_STABLE", "47a4162b-8317-4384-82fd-52ba919e62bd", "DHCP", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        DHCP_STABLE	=3,

        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EIPAddrSrc.AUTOIP_PENDING", "06f2904d-aaca-497c-8ba8-a93b6243eeb0", "AutoIP (pending)", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        AUTOIP_PENDING	=4,

        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EIPAddrSrc.AUTOIP_STABLE", "cd74bcf8-1be3-4293-9943-63ab9aaa2ab2", "AutoIP", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        AUTOIP_STABLE	=5,

        /// <summary>
        /// 6 is the highest value; any value above it matches no member.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EIPAddrSrc.UNKNOWN", "74b9d8b4-0c11-4b37-af32-259c2b185a24", "Unknown", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        UNKNOWN		=6
    };
}
