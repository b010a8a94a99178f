using PrireLin.Infrastructure.Helper;

namespace PnpbDtm.DeviceModel.Structure
{
    /// <summary>
    /// Display-only redundancy states starting at 1. Values 3 and 4 keep ACTIVE in their names, but
    /// their labels report redundancy as inactive because one connection is missing.
    /// </summary>
    public enum ERedundancyInfo
    {
        /// <summary>
        /// Device group: Display; Type: no diag message, only display
        /// State of primary and backup device fusing redundant connection 
        /// </Root cause>
        /// <Effects> - </Effects>
        /// <Recommended actions> - </Recommended actions>
        /// <External conditions> - </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ERedundancyInfo.RED_INFO_RED_INACTIVE", "f56681be-1db7-435c-bf43-acbc1b4d9b29"  , "Redundancy inactive", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        RED_INFO_RED_INACTIVE = 1,    
        
        /// <summary>
        /// Device group: Display; Type: no diag message, only display
        /// State of primary and backup device fusing redundant connection 
        /// </Root cause>
        /// <Effects> - </Effects>
        /// <Recommended actions> - </Recommended actions>
        /// <External conditions> - </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ERedundancyInfo.RED_INFO_S2_RED_ACTIVE", "cfff4bc7-058f-4ab0-8598-e211ef75cdb8"  , "S2 redundancy active", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        RED_INFO_S2_RED_ACTIVE = 2,   
        
        /// <summary>
        /// Device group: Display; Type: no diag message, only display
        /// State of primary and backup device fusing redundant connection 
        /// </Root cause>
        /// <Effects> - </Effects>
        /// <Recommended actions> - </Recommended actions>
        /// <External conditions> - </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ERedundancyInfo.RED_INFO_S2_RED_ACTIVE_NO_PRI", "0d78c82e-57fb-4a14-b3e7-60f2951ca6d8"  , "S2 redundancy inactive: primary connection missing", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        RED_INFO_S2_RED_ACTIVE_NO_PRI = 3,    
        
        /// <summary>
        /// Device group: Display; Type: no diag message, only display
        /// State of primary and backup device fusing redundant connection 
        /// </Root cause>
        /// <Effects> - </Effects>
        /// <Recommended actions> - </Recommended actions>
        /// <External conditions> - </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ERedundancyInfo.RED_INFO_S2_RED_ACTIVE_NO_BACK", "ed5c16c8-703a-4faf-9a7f-47bd1be0727d"  , "S2 redundancy inactive: backup connection missing", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        RED_INFO_S2_RED_ACTIVE_NO_BACK = 4,
    }
}
