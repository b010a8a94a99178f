/*
 * Holds fixed values for an eight-channel temperature device: channel and block counts with their
 * slot offsets, identity strings, firmware update status codes and the versions that mark firmware
 * update and command revision support.
 */
using System;

namespace RalveZo.DeviceModel
{
    public class RalveZoConst
    {
        public const int ObtanorIndexOffset = 16;  //Each channel of T-MI-Ex8-1-PA has TWO obtanor slots, therefore: (2 * 8) = 16.
        public const int ChannelCount = 8;

        // Analog Input Function Blocks
        public const int AIFunctionBlockSlotOffset = 1;
        public const int AIFunctionBlockCount = 8;
        // Temperature Transducer Blocks
        public const int TempTransducerBlockSlotOffset = 9;
        public const int TempTransducerBlockCount = 8;

        public const String DeviceId = "*D0-TI-Ex8.PA.*";
        public const String DeviceDescription = "Temperature Multi Input Device";
        public const String DeviceManufacturer = "Dordevel+Quadalio";



        public enum FirmwareUpdateStatus
        {
            INACTIVE = 0,
            DL_STARTED = 1,
            DL_CHECKING = 2,
            DL_ACTIVE = 3,
            DL_SUCCESSFUL = 4,
            DL_ERASING = 5,
            /// <summary>
            /// The error codes start at 128, above the progress states 0 to 5.
            /// </summary>
            CRC_ERROR = 128,
            NVRAM_ERROR = 129,
            FILE_TYPE_ERROR = 130,
            STATE_CONFLICT = 131
        }

        public static readonly Version MinimumFwUpdateCapableVersion = new Version(1, 0, 5, 643);
        public static readonly Version VirtualCommandRevision1Version = new Version(1, 0, 5, 651);

        public enum VirtualCommandRevision
        {
            VCR0 = 0,
            VCR1 = 1
        }
    }
}
