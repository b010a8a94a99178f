/*
 * Describes where a module is mounted, using the single-bit values 0x01 to 0x08, with None as 0.
 */
using PrireLin.Infrastructure.Helper;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    public enum EMountingInfo
    {
        /// <summary>
        /// None is the only member whose default label text is empty.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "NO_MOUNTING_INFO", "b472c4e4-f1d8-46a1-b85e-b1246cedd8c7",
            "", "MountingLocationEnum List Entry")]
        None = 0,

        /// <summary>
        /// RedundantBoard is marked EnumEntryVisible(false), while the left and right positions on
        /// that board have their own members without that mark.
        /// </summary>
        [EnumEntryVisible(false)]
        [EnumEntryLabel("Sk3DeviceModel.Strings", "MOUNT_REDUNDANT_BOARD", "99ab94fc-a6d2-4213-a0da-0de0977142ad",
            "Redundant Motherboard", "Device Model Parameter")]
        RedundantBoard = 0x01,
        /// <summary>
        /// The type has no Flags attribute, so a combined value such as RedundantBoardRight |
        /// RedundantBoardLeft (0x06) matches no member, and ToString gives "6".
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "MOUNTED_RIGHT_ON_RED_BOARD", "ef4adf09-dd15-40f7-81ff-21b1226e7894",
            "Redundant Board, Position B (right)", "Device Model Parameter")]
        RedundantBoardRight = 0x02,
        [EnumEntryLabel("Sk3DeviceModel.Strings", "MOUNTED_LEFT_ON_RED_BOARD", "8123c276-f2fc-4e1b-8eff-409c901a8f97",
            "Redundant Board, Position A (left)", "Device Model Parameter")]
        RedundantBoardLeft = 0x04,
        [EnumEntryLabel("Sk3DeviceModel.Strings", "MOUNTED_ON_NONRED_BOARD", "19eaa10d-10b0-476d-bd51-9b4998d9432e",
            "Nonredundant Motherboard", "Device Model Parameter")]
        NonRedundantBoard = 0x08
    }
}
