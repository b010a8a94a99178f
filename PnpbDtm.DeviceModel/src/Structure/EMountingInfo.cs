/*
 * Names the mounting position as non-redundant or as gateway A or B of a redundant pair, numbered
 * 1 to 3.
 */
using PrireLin.Infrastructure.Helper;

namespace  PnpbDtm.DeviceModel.Structure
{
    /// <summary>
    /// No member is 0, so default(EMountingInfo) has no label.
    /// </summary>
    public enum EMountingInfo
    {
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EMountingInfo.MOUNTINGPOSITION_NONREDUNDANT", "65549ed9-9913-4863-87b9-4ec8d7c34589", "Non-redundant", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        MOUNTINGPOSITION_NONREDUNDANT    = 1,

        /// <summary>
        /// LEFT is labelled Gateway A and RIGHT Gateway B.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EMountingInfo.MOUNTINGPOSITION_LEFT", "2f472a2d-6194-4e4a-9b75-bba1abc9e481", "Redundant, Gateway A", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        MOUNTINGPOSITION_LEFT    = 2,

        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.EMountingInfo.MOUNTINGPOSITION_RIGHT", "2997a5e7-f74d-48e3-9741-2793aeb39943", "Redundant, Gateway B", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        MOUNTINGPOSITION_RIGHT    = 3,
    };
}
