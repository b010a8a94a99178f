using System;
using System.Linq;

namespace RalveZo.DeviceModel
{
    public class RalveZoConst
    {
        ///
        /// Constants used for diagnosis of OBTANOR PA via VCR0.
        ///

        // Offset from element for process variable to element for OBTANOR
        // index in block dictionary. Index 0 is not used by dictionary, only
        // indices starting with 16 need to be taken into consideration.
        public const int ObtanorIndexOffset = 16;

        // Number of BRAVIBEX process channels
        public const int ChannelCount = 8;

        // AIFunctionBlock[0] is a channel ID management block and doesn't occupy
        // a slot in the GSD file. The first process channel and the first temperature
        // transducer block are attached to slot 1. This offset ensures this
        // assumption when doing slot number calculations.
        public const int AIFunctionBlockSlotOffset = 1;
        /// <summary>
        /// With the slot offset of 1, AI blocks 1 to 8 occupy slots 1 to 8, for example block 3 in
        /// slot 3.
        /// </summary>
        public const int AIFunctionBlockCount = 8;

        /// <summary>
        /// Transducer blocks follow the AI block slots, starting at 9; with eight of them they span
        /// slots 9 to 16.
        /// </summary>
        public const int TempTransducerBlockSlotOffset = 9;
        public const int TempTransducerBlockCount = 8;

        // need this so adapter class can find the device model class it wants
        public const string DeviceId = "*D0-TI-Ex8.PA.*";

        public const string DeviceDescription = "Temperature Multi Input Device";

        public const string DeviceManufacturer = "Dordevel+Quadalio";


        ///
        /// Constants, enums for Firmware Update and VCR1.
        ///
        public static readonly Version MinimumFwUpdateCapableVersion = new Version( 1, 0, 5, 643 );

        /// <summary>
        /// Devices at or above this version use VCR1 rather than VCR0.
        /// </summary>
        public static readonly Version VirtualCommandRevision1Version = new Version( 1, 0, 5, 651 );
        
        public enum FirmwareUpdateStatus : int {
            INACTIVE = 0,
            DL_STARTED = 1,
            DL_CHECKING = 2,
            DL_ACTIVE = 3,
            DL_SUCCESSFUL = 4,
            DL_ERASING = 5,
            /// <summary>
            /// Values from 128 up are error states; below that the download is idle or in progress.
            /// </summary>
            CRC_ERROR = 128,
            NVRAM_ERROR = 129,
            FILE_TYPE_ERROR = 130,
            STATE_CONFLICT = 131,
        }
        
        public enum VirtualCommandRevision : int {
        	VCR0 = 0,
        	VCR1 = 1,
        }
    }
}
