/*
 * Collects fixed values for one device family: manufacturer data, channel and PA address limits,
 * per-variant device type descriptions, channel identifier conversions and FAP index constants.
 * GetDeviceTypeConsts maps a stored DTM type identifier string to one of six singleton description
 * objects, three IC and three IA variants with 24, 16 or 8 channels. Each description exposes a
 * device type ID, a display name, a channel count and a regular expression that accepts order ids.
 * Fdt converts between zero-based channel numbers and identifiers such as "Spur01".
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Calveto.Dortador.Shared
{
    public static class DortadorConst
    {
        public const string ManufacturerName = "Dordevel+Quadalio";
        public const UInt16 ManufacturerId = 93;
        public const UInt16 LocalIndex = 1;
        public const bool DhcpSupported = true;
        public const int MaxNumOfChannels = 24;
        public const int NumOfPASlavesPerChannel = 1;
        public const int MinPASlaveAddress = 0;
        /// <summary>
        /// Max. valid PA address. alarm address 126 is valid; broadcast address 127 is <b>not</b> valid.
        /// </summary>
        public const int MaxPASlaveAddress = 126;
        /// <summary>
        /// Lies one below MaxPASlaveAddress, so a range from MinPASlaveAddress to this value, 0 to
        /// 125, leaves out 126.
        /// </summary>
        public const int MaxAdjustablePASlaveAddress = 125;
        public const byte ObtanorMaxDataLength = 240;

        #region Device types

        /// <summary>
        /// Compares with exact, case-sensitive string equality against each variant's
        /// DtmDeviceTypeIdentifier, e.g. "DortadorIa16Dtm" returns DortadorIa16Const.Instance. The
        /// identifiers are all distinct, so the order of the checks does not change the result.
        /// </summary>
        public static DortadorDeviceTypeConstBase GetDeviceTypeConsts(string dortadorDeviceType)   // aus der gespeicherten TypeID zugehörige Konstanten zurückgeben
        {
            if (dortadorDeviceType == DortadorIc24Const.DtmDeviceTypeIdentifier)
                return DortadorIc24Const.Instance;
            if (dortadorDeviceType == DortadorIc16Const.DtmDeviceTypeIdentifier)
                return DortadorIc16Const.Instance;
            if (dortadorDeviceType == DortadorIc08Const.DtmDeviceTypeIdentifier)
                return DortadorIc08Const.Instance;
            if (dortadorDeviceType == DortadorIa24Const.DtmDeviceTypeIdentifier)
                return DortadorIa24Const.Instance;
            if (dortadorDeviceType == DortadorIa16Const.DtmDeviceTypeIdentifier)
                return DortadorIa16Const.Instance;
            if (dortadorDeviceType == DortadorIa08Const.DtmDeviceTypeIdentifier)
                return DortadorIa08Const.Instance;

            // Any other value, including null, throws; null is shown as <null> in the message.
            throw new Exception("Unknown 'dortadorDeviceType': " + (dortadorDeviceType ?? "<null>"));
        }

        public static class Fdt
        {
            public const string FdiChannelPrefix = "Fdi";
            public const string PAChannelPrefix = "Spur";

            /// <summary>
            /// Converts a one-based identifier to a zero-based index: "Spur03" gives 3 − 1 = 2. A
            /// missing prefix, a non-numeric suffix or "Spur0" throws ArgumentOutOfRangeException;
            /// a null argument throws NullReferenceException at StartsWith.
            /// </summary>
            public static uint ChannelIdent2ChannelNo(string fdtChannelIdentifier)         // gibt den index des channels welcher durch den Identifier adressiert wird
            {
                uint chNo;
                if (!fdtChannelIdentifier.StartsWith(PAChannelPrefix) || !UInt32.TryParse(fdtChannelIdentifier.Substring(PAChannelPrefix.Length), out chNo) || (chNo < 1))
                    throw new ArgumentOutOfRangeException("fdtChannelIdentifier", "fdtChannelIdentifier has invalid format!");
                // chNo is at least 1 here, so the subtraction cannot wrap below zero.
                return chNo - 1;
            }

            /// <summary>
            /// Inverse of ChannelIdent2ChannelNo: index 2 gives "Spur03"; the "00" format pads to
            /// two digits but allows more, e.g. 99 gives "Spur100".
            /// </summary>
            public static string ChannelNo2ChannelIdent(uint channelNo)                     // Gibt den Kanalnamen zurück (vereinfacht die Erstellung des Identifiers einer Datenstruktur)
            {
                if (channelNo >= 0)
                    return PAChannelPrefix + (channelNo + 1).ToString("00", CultureInfo.InvariantCulture);
                throw new ArgumentOutOfRangeException("channelNo", "channelNo is not valid!");
            }
        }

        #endregion

        /// <summary>
        /// Per-variant description; each subclass has a protected constructor and one shared
        /// Instance, which GetDeviceTypeConsts returns.
        /// </summary>
        public abstract class DortadorDeviceTypeConstBase
        {
            public abstract ushort DeviceTypeId { get; }
            public abstract string Name { get; }
            public abstract int NumOfChannels { get; }
            public abstract Regex OrderIdRegex { get; }

            protected DortadorDeviceTypeConstBase()
            {
            }
        }

        public class DortadorIc24Const : DortadorDeviceTypeConstBase
        {
            public const string DtmDeviceTypeIdentifier = "DortadorIc24Dtm";

            // We will also check these: DORTADOR11-**-**24.*, DORTADOR11-..-IC24.*

            public static readonly DortadorIc24Const Instance = new DortadorIc24Const();

            /// <summary>
            /// Accepts order ids with "IC24" or a literal "**24" in the third field, e.g.
            /// "DORTADOR11-xx-IC24-1".
            /// </summary>
            private static readonly Regex _orderIdRegex = new Regex(@"^DORTADOR11-..-(IC|\*\*)24.*");

            /// <summary>
            /// Protected, so code outside the class and its subclasses must use Instance.
            /// </summary>
            protected DortadorIc24Const()
            {
            }

            public override ushort DeviceTypeId
            {
                // All three IC variants report the same ID 0x2005; the channel count and order id
                // pattern, not this ID, tell them apart.
                get { return 0x2005; }
            }

            /// <summary>
            /// The device name
            /// </summary>
            public override string Name
            {
                get { return "DORTADOR11-*-IC24-*"; }
            }

            public override int NumOfChannels
            {
                // Follows MaxNumOfChannels, so changing that constant also changes both 24-channel
                // variants.
                get { return DortadorConst.MaxNumOfChannels; }
            }

            /// <summary>
            /// The check expressions for order ids that are supported by this device DTM
            /// </summary>
            public override Regex OrderIdRegex
            {
                get { return _orderIdRegex; }
            }
        }

        public class DortadorIc16Const : DortadorDeviceTypeConstBase
        {
            public const string DtmDeviceTypeIdentifier = "DortadorIc16Dtm";

            // We will also check these: DORTADOR11-**-**16.*, DORTADOR11-..-IC16.*

            public static readonly DortadorIc16Const Instance = new DortadorIc16Const();

            /// <summary>
            /// Also accepts a literal "**" in place of "IC", e.g. "DORTADOR11-ab-**16-1"; the two
            /// characters after the first hyphen may be anything, and any text may follow.
            /// </summary>
            private static readonly Regex _orderIdRegex = new Regex(@"^DORTADOR11-..-(IC|\*\*)16.*");

            protected DortadorIc16Const()
            {
            }

            public override ushort DeviceTypeId
            {
                get { return 0x2005; }
            }

            /// <summary>
            /// The device name
            /// </summary>
            public override string Name
            {
                get { return "DORTADOR11-*-IC16-*"; }
            }

            public override int NumOfChannels
            {
                get { return 16; }
            }

            /// <summary>
            /// The check expressions for order ids that are supported by this device DTM
            /// </summary>
            public override Regex OrderIdRegex
            {
                get { return _orderIdRegex; }
            }
        }

        public class DortadorIc08Const : DortadorDeviceTypeConstBase
        {
            public const string DtmDeviceTypeIdentifier = "DortadorIc08Dtm";

            // We will also check these: DORTADOR11-**-**8.*, DORTADOR11-..-IC8.*

            public static readonly DortadorIc08Const Instance = new DortadorIc08Const();

            /// <summary>
            /// The 0? makes the leading zero optional, so both "DORTADOR11-ab-IC8-1" and
            /// "DORTADOR11-ab-IC08-1" match.
            /// </summary>
            private static readonly Regex _orderIdRegex = new Regex(@"^DORTADOR11-..-(IC|\*\*)0?8.*");

            protected DortadorIc08Const()
            {
            }

            public override ushort DeviceTypeId
            {
                get { return 0x2005; }
            }

            /// <summary>
            /// The device name
            /// </summary>
            public override string Name
            {
                get { return "DORTADOR11-*-IC08-*"; }
            }

            public override int NumOfChannels
            {
                get { return 8; }
            }

            /// <summary>
            /// The check expressions for order ids that are supported by this device DTM
            /// </summary>
            public override Regex OrderIdRegex
            {
                get { return _orderIdRegex; }
            }
        }


        public class DortadorIa24Const : DortadorDeviceTypeConstBase
        {
            public const string DtmDeviceTypeIdentifier = "DortadorIa24Dtm";

            public static readonly DortadorIa24Const Instance = new DortadorIa24Const();

            /// <summary>
            /// IA patterns have no "**" alternative, so the literal IA24 text must appear after the
            /// two free characters.
            /// </summary>
            private static readonly Regex _orderIdRegex = new Regex(@"^DORTADOR11-..-IA24.*");

            protected DortadorIa24Const()
            {
            }

            public override ushort DeviceTypeId
            {
                // Shared by all three IA variants and distinct from the 0x2005 of the IC variants.
                get { return 0x2006; }
            }

            /// <summary>
            /// The device name
            /// </summary>
            public override string Name
            {
                get { return "DORTADOR11-*-IA24-*"; }
            }

            public override int NumOfChannels
            {
                get { return DortadorConst.MaxNumOfChannels; }
            }

            /// <summary>
            /// The check expressions for order ids that are supported by this device DTM
            /// </summary>
            public override Regex OrderIdRegex
            {
                get { return _orderIdRegex; }
            }
        }

        public class DortadorIa16Const : DortadorDeviceTypeConstBase
        {
            public const string DtmDeviceTypeIdentifier = "DortadorIa16Dtm";

            public static readonly DortadorIa16Const Instance = new DortadorIa16Const();

            private static readonly Regex _orderIdRegex = new Regex(@"^DORTADOR11-..-IA16.*");

            protected DortadorIa16Const()
            {
            }

            public override ushort DeviceTypeId
            {
                get { return 0x2006; }
            }

            /// <summary>
            /// The device name
            /// </summary>
            public override string Name
            {
                get { return "DORTADOR11-*-IA16-*"; }
            }

            public override int NumOfChannels
            {
                get { return 16; }
            }

            /// <summary>
            /// The check expressions for order ids that are supported by this device DTM
            /// </summary>
            public override Regex OrderIdRegex
            {
                get { return _orderIdRegex; }
            }
        }

        public class DortadorIa08Const : DortadorDeviceTypeConstBase
        {
            public const string DtmDeviceTypeIdentifier = "DortadorIa08Dtm";

            public static readonly DortadorIa08Const Instance = new DortadorIa08Const();

            /// <summary>
            /// Requires the two-digit form IA08, unlike the IC08 pattern, which also accepts IC8.
            /// </summary>
            private static readonly Regex _orderIdRegex = new Regex(@"^DORTADOR11-..-IA08.*");

            protected DortadorIa08Const()
            {
            }

            public override ushort DeviceTypeId
            {
                get { return 0x2006; }
            }

            /// <summary>
            /// The device name
            /// </summary>
            public override string Name
            {
                get { return "DORTADOR11-*-IA08-*"; }
            }

            public override int NumOfChannels
            {
                get { return 8; }
            }

            /// <summary>
            /// The check expressions for order ids that are supported by this device DTM
            /// </summary>
            public override Regex OrderIdRegex
            {
                get { return _orderIdRegex; }
            }
        }

        /// <summary>
        /// FAP access values: a fixed API and subslot, record indexes, function names, and the
        /// index offsets for slave diagnosis and device ident data.
        /// </summary>
        public static class Fap
        {
            public const string FapKeyArea    = "FAP";   // keyarea for FAP-functions (functions.csv)
            public const UInt32 Api      = 0x0000;
            public const UInt16 Subslot  = 0x0001;
            public const UInt16 IndexFieldbusRW            = 0x2007; // 8199
            public const UInt16 IndexFieldbusRWConfig      = 0x2008; // 8200
            public const UInt16 FBCallIndex                = 0xB182; // 45442
            
            public const string SetSlaveAddressName = "SetSlaveAddress";
            public const int SlaveDiagIndexOffset = 0x2100;           // 8448
            public const string SlaveDiagName = "SlaveDiag";
            
            public const int DeviceIdentDataIndexOffset = 0x2200;     // 8704
            public const string DeviceIdentDataName = "DeviceIdentData";
            /// <summary>
            /// Records shorter than this are rejected by DeviceIdentData parsing, which checks its
            /// own copy of the value.
            /// </summary>
            public const int DeviceIdentDataMinPayloadSize = 388;
        }
    }
}
