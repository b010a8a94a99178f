/*
 * Constants for the device, its PA channels and its fieldbus access indexes, plus the mapping
 * between FDT channel identifiers and channel numbers. PA channels are numbered 0 to 3 internally
 * and named Segment1 to Segment4, and the ADM port has channel number 4.
 */
using System;
using System.Globalization;

namespace PnpbDtm.Shared
{
    public static class PnpbConst
    {
        public const string ManufacturerName = "Fabrikam Automation";
        public const ushort ManufacturerId = 93;
        public const ushort DeviceTypeId = 0x2000;
        public const string Name = "HD2-GTR-4PA.PN";

        public const ushort LocalIndex = 1;

        public const bool DhcpSupported = true;

        public const int NumOfChannels = 4;
        // the minimum / maximum PA-SlaveAddress ...
        public const int NumOfPASlavesPerChannel = 127;
        public const int MinPASlaveAddress = 3;
        public const int MaxPASlaveAddress = 48;

        public const byte ObtanorMaxDataLength = 240;

        public static class Fdt
        {
            public const string AdmChannelIdentifier = "ADMPort";
            /// <summary>
            /// Sits right after the last PA channel number, NumOfChannels - 1, so the two number
            /// ranges do not overlap.
            /// </summary>
            public const uint AdmChannelNo = 4U;
            public const int AdmAutoAddress = 999;
            public const string AdmDefaultTag = "ADM";

            public const string PAChannelPrefix = "Segment";

            /// <summary>
            /// Example: "Segment2" gives 1 and "ADMPort" gives 4; "Segment0", "Segment5" or any
            /// other text throws ArgumentOutOfRangeException.
            /// </summary>
            public static uint ChannelIdent2ChannelNo(string fdtChannelIdentifier)
            {
                if (fdtChannelIdentifier.StartsWith(PAChannelPrefix))
                {
                    uint channel;
                    if (UInt32.TryParse(fdtChannelIdentifier.Substring(PAChannelPrefix.Length), out channel) && channel >= 1U && channel <= NumOfChannels)
                        return channel - 1;
                }
                else if (fdtChannelIdentifier == AdmChannelIdentifier)
                {
                    return AdmChannelNo;
                }

                throw new ArgumentOutOfRangeException("fdtChannelIdentifier", "fdtChannelIdentifier has invalid format!");
            }

            /// <summary>
            /// Inverse of ChannelIdent2ChannelNo: 0 to 3 give Segment1 to Segment4, 4 gives
            /// ADMPort, and any other number throws.
            /// </summary>
            public static String ChannelNo2ChannelIdent(uint channelNo)
            {
                // Invariant-culture formatting writes the plain digits that ChannelIdent2ChannelNo
                // parses back.
                if (channelNo >= 0 && channelNo < NumOfChannels)
                    return PAChannelPrefix + (channelNo + 1).ToString(CultureInfo.InvariantCulture);
                else if (channelNo == AdmChannelNo)
                    return AdmChannelIdentifier;

                throw new ArgumentOutOfRangeException("channelNo", "channelNo is not valid!");
            }
        }

        public static class Fap
        {
            public const int SlaveDiagIndexOffset = 0x100;

            public const uint Api = 0U;

            public const ushort Subslot = 1;

            public const ushort IndexFieldbusRW = 7;
            public const ushort IndexFieldbusRWConfig = 8;
        }
    }
}
