/*
 * Holds the module's fixed values: firmware version thresholds, status and command-revision enums,
 * slot and index layout numbers, and device identification strings.
 */
using System;

namespace RalveZo.DeviceModel
{
    /// <summary>
    /// <para>Contains global constants for this device module.</para>
    /// </summary>
    public class RalveZoConst
    {
        public static readonly Version MinimumFwUpdateCapableVersion = new Version(1, 0, 5, 643);

        public static readonly Version VirtualCommandRevision1Version = new Version(1, 0, 5, 651);

        /// <summary>
        /// Values 0 to 5 are progress states. Error codes start at 128, the high bit of a byte.
        /// </summary>
        public enum FirmwareUpdateStatus
        {
            INACTIVE = 0,
            DL_STARTED = 1,
            DL_CHECKING = 2,
            DL_ACTIVE = 3,
            DL_SUCCESSFUL = 4,
            DL_ERASING = 5,
            CRC_ERROR = 128,
            NVRAM_ERROR = 129,
            FILE_TYPE_ERROR = 130,
            STATE_CONFLICT = 131,
        }

        public enum VirtualCommandRevision
        {
            VCR0,
            VCR1
        }
        public const int ObtanorIndexOffset = 16;
        public const int ChannelCount = 8;
        public const int AIFunctionBlockSlotOffset = 1;
        public const int AIFunctionBlockCount = 8;
        /// <summary>
        /// AI blocks take slots 1 to 8 (offset 1, count 8), so transducer blocks follow at slots 9
        /// to 16.
        /// </summary>
        public const int TempTransducerBlockSlotOffset = 9;
        public const int TempTransducerBlockCount = 8;

        public const String DeviceId = "*D0-TI-Ex8.PA.*";
        public const String DeviceDescription = "Temperature Multi Input Device";
        public const String DeviceManufacturer = "Dordevel+Quadalio";
    }
}
