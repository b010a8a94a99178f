/*
 * Decodes the fixed-layout IM0 to IM4 records and the PA_IM0 record from raw bytes into read-only
 * properties. Each record class has three constructors: a parameterless one that yields an
 * instance with IsSupported false, a byte-array one that wraps the data in a big-endian
 * EndianBinaryReader, and a reader one that decodes field by field. Text fields are fixed-width
 * UTF-8 runs with NUL characters removed and trailing white space trimmed, while reserved areas
 * are kept as raw byte arrays. IM0 also exposes two flags that report when its software revision
 * holds all-255 parts or its hardware revision holds 65535.
 */
using PrireLin.Infrastructure.Helper;
using System;
using System.Globalization;
using System.Text;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Decoders for OBTANOR identification and maintenance records; every record is read
    /// big-endian and may start with a 10-byte header that is skipped.
    /// </summary>
    public class ObtanorIamSupport
	{
        public class IM0
        {
            /// <summary>
            /// Adds up to 54 bytes of record body, the same total as each other record class here.
            /// </summary>
            public static int MinSize = 2 + 20 + 16 + 2 + 1 + 5 + 2 + 2 + 1 + 1 + 2;
            /// <summary>
            /// Adds the 10 header bytes, giving 64, for data decoded with containsHeader true.
            /// </summary>
            public static int MinSizeWithHeader = 10 + MinSize;

            public bool IsSupported { get; private set; }
            public bool UsePaImSoftwareRevision
            {
                // True only for type 'V' with major, minor and build all 255, which
                // SoftwareRevision renders as V255.255.255; V1.2.3 or U255.255.255 gives false.
                get { return this.SoftwareRevisionType == 'V' && this.SoftwareRevisionMajor == 255 && this.SoftwareRevisionMinor == 255 && this.SoftwareRevisionBuild == 255; }
            }
            public bool UsePaImHardwareRevision 
            {
                // True only for 65535, with all bits set in the 16-bit value; any other revision,
                // for example 1, gives false.
                get { return this.HardwareRevision == 65535; }
            }

            // Manufacturer Id
            public ushort ManufacturerId { get; private set; }

            // Order ID
            public string OrderId { get; private set; }

            // Serial Number
            public string SerialNumber { get; private set; }

            // Hardware Revision
            public ushort HardwareRevision { get; private set; }

            // Software Revision
            public char SoftwareRevisionType { get; private set; }
            public byte SoftwareRevisionMajor { get; private set; }
            public byte SoftwareRevisionMinor { get; private set; }
            public byte SoftwareRevisionBuild { get; private set; }
            public string SoftwareRevision { get; private set; }

            // Revision counter
            public ushort RevisionCounter { get; private set; }

            // Profile ID 
            public ushort ProfileId { get; private set; }

            // Profile specific type (profile > v4.x)
            public ushort ProfileSpecificType { get; private set; }

            // IM version
            public byte ImVersionHigh { get; private set; }
            public byte ImVersionLow { get; private set; }
            public string ImVersion { get; private set; }

            // IM supported 
            public ushort ImSupported { get; private set; }

            /// <summary>
            /// Yields an empty record: IsSupported false, strings null and numbers zero.
            /// </summary>
            public IM0()
            {
                this.IsSupported = false;
            }

            /// <summary>
            /// Wraps the array in a big-endian reader and delegates to the reader constructor, so
            /// both paths decode identically.
            /// </summary>
            public IM0(byte[] imData, bool containsHeader = false)
                : this(new EndianBinaryReader(imData, Endianness.BigEndian), containsHeader)
            {
            }

            /// <summary>
            /// Fields are read strictly in wire order; reordering any read shifts every later
            /// field.
            /// </summary>
            public IM0(EndianBinaryReader reader, bool containsHeader = false)
            {
                // The header content is discarded unread; with containsHeader false, the first
                // bytes are taken as ManufacturerId.
                if (containsHeader)
                    reader.ReadBytes(10);

                this.ManufacturerId = reader.ReadUInt16(); // Manufacturer Id
                // Fixed 20-byte text: NUL characters are removed wherever they occur and trailing
                // white space is trimmed, so AB12 followed by NUL padding becomes AB12, while
                // leading spaces remain.
                this.OrderId = Encoding.UTF8.GetString(reader.ReadBytes(20)).Replace("\0", string.Empty).TrimEnd(); // Order Id
                this.SerialNumber = Encoding.UTF8.GetString(reader.ReadBytes(16)).Replace("\0", string.Empty).TrimEnd(); // Serial Number
                this.HardwareRevision = reader.ReadUInt16(); // Hardware Revision
                // ReadChar supplies the revision type letter that UsePaImSoftwareRevision compares
                // with 'V'.
                this.SoftwareRevisionType = reader.ReadChar(); // Software Revision Type
                this.SoftwareRevisionMajor = reader.ReadByte(); // Software Revision Major
                this.SoftwareRevisionMinor = reader.ReadByte(); // Software Revision Minor
                this.SoftwareRevisionBuild = reader.ReadByte(); // Software Revision Build
                // The type character is followed by the three parts, e.g. 'V', 1, 2, 3 gives
                // V1.2.3; numbers use the invariant culture.
                this.SoftwareRevision = string.Format("{0}{1}.{2}.{3}",
                    this.SoftwareRevisionType,
                    this.SoftwareRevisionMajor.ToString(CultureInfo.InvariantCulture),
                    this.SoftwareRevisionMinor.ToString(CultureInfo.InvariantCulture),
                    this.SoftwareRevisionBuild.ToString(CultureInfo.InvariantCulture));
                // This and the two 16-bit values after it are read big-endian, like
                // ManufacturerId.
                this.RevisionCounter = reader.ReadUInt16(); // Revision Counter
                this.ProfileId = reader.ReadUInt16(); // Profile ID
                this.ProfileSpecificType = reader.ReadUInt16(); // Profile specific type
                this.ImVersionHigh = reader.ReadByte(); // IM Version high
                this.ImVersionLow = reader.ReadByte(); // IM Version low
                // The high and low bytes are joined with a dot, e.g. 1 and 2 give 1.2.
                this.ImVersion = string.Format("{0}.{1}", this.ImVersionHigh.ToString(CultureInfo.InvariantCulture), this.ImVersionLow.ToString(CultureInfo.InvariantCulture));
                this.ImSupported = reader.ReadUInt16(); // IMs supported

                // Set last, so IsSupported is true only once every field has been read.
                this.IsSupported = true;
            }
        }

        public class IM1
        {
            /// <summary>
            /// 32 bytes for TagFunction plus 22 for TagLocation, 54 in all.
            /// </summary>
            public static int MinSize = 32 + 22;
            public static int MinSizeWithHeader = 10 + MinSize;

            public bool IsSupported { get; private set; }
            public string TagFunction { get; private set; }
            public string TagLocation { get; private set; }

            public IM1()
            {
                this.IsSupported = false;
            }

            public IM1(byte[] imData, bool containsHeader = false)
                : this(new EndianBinaryReader(imData, Endianness.BigEndian), containsHeader)
            {
            }

            public IM1(EndianBinaryReader reader, bool containsHeader = false)
            {
                if (containsHeader)
                    reader.ReadBytes(10);

                // Both tags use the same NUL stripping and trailing trim as the IM0 text, so an
                // all-NUL field yields an empty string.
                this.TagFunction = Encoding.UTF8.GetString(reader.ReadBytes(32)).Replace("\0", string.Empty).TrimEnd(); // TAG_FUNCTION
                this.TagLocation = Encoding.UTF8.GetString(reader.ReadBytes(22)).Replace("\0", string.Empty).TrimEnd(); // TAG_LOCATION

                this.IsSupported = true;
            }
        }

        public class IM2
        {
            /// <summary>
            /// 16 bytes of installation date text plus 38 reserved bytes.
            /// </summary>
            public static int MinSize = 16 + 38;
            public static int MinSizeWithHeader = 10 + MinSize;

            public bool IsSupported { get; private set; }
            public string InstallationDate { get; private set; }
            public byte[] Reserved { get; private set; }

            public IM2()
            {
                this.IsSupported = false;
            }

            public IM2(byte[] imData, bool containsHeader = false)
                : this(new EndianBinaryReader(imData, Endianness.BigEndian), containsHeader)
            {
            }

            public IM2(EndianBinaryReader reader, bool containsHeader = false)
            {
                if (containsHeader)
                    reader.ReadBytes(10);

                // The date stays text as decoded; no date parsing is done.
                this.InstallationDate = Encoding.UTF8.GetString(reader.ReadBytes(16)).Replace("\0", string.Empty).TrimEnd(); // INSTALLATION_DATE
                // The reserved bytes are kept raw, not decoded.
                this.Reserved = reader.ReadBytes(38); // Reserved

                this.IsSupported = true;
            }
        }

        public class IM3
        {
            public static int MinSize = 54;
            public static int MinSizeWithHeader = 10 + MinSize;

            public bool IsSupported { get; private set; }
            public string Descriptor { get; private set; }

            public IM3()
            {
                this.IsSupported = false;
            }

            public IM3(byte[] imData, bool containsHeader = false)
                : this(new EndianBinaryReader(imData, Endianness.BigEndian), containsHeader)
            {
            }

            public IM3(EndianBinaryReader reader, bool containsHeader = false)
            {
                if (containsHeader)
                    reader.ReadBytes(10);

                // The whole 54-byte body is one descriptor string.
                this.Descriptor = Encoding.UTF8.GetString(reader.ReadBytes(54)).Replace("\0", string.Empty).TrimEnd(); // Descriptor

                this.IsSupported = true;
            }
        }

        public class IM4
        {
            public static int MinSize = 16 + 38;
            public static int MinSizeWithHeader = 10 + MinSize;

            public bool IsSupported { get; private set; }
            public string InstallationDate { get; private set; }
            public byte[] Reserved { get; private set; }

            public IM4()
            {
                this.IsSupported = false;
            }

            public IM4(byte[] imData, bool containsHeader = false)
                : this(new EndianBinaryReader(imData, Endianness.BigEndian), containsHeader)
            {
            }

            public IM4(EndianBinaryReader reader, bool containsHeader = false)
            {
                if (containsHeader)
                    reader.ReadBytes(10);

                // The whole 54-byte body is kept as raw bytes; no text is decoded from it.
                this.Reserved = reader.ReadBytes(54); // Reserved

                this.IsSupported = true;
            }
        }

        public class PA_IM0
        {
            /// <summary>
            /// Two version bytes, two 16-byte revision texts, 18 reserved bytes and a 16-bit
            /// PaImSupported value: 54 bytes.
            /// </summary>
            public static int MinSize = 1 + 1 + 16 + 16 + 18 + 2;
            public static int MinSizeWithHeader = 10 + MinSize;

            public bool IsSupported { get; private set; }
            public byte PaImVersionHigh { get; private set; }
            public byte PaImVersionLow { get; private set; }
            public string PaImVersion { get; private set; }
            public string HardwareRevision { get; private set; }
            public string SoftwareRevision { get; private set; }
            public byte[] Reserved { get; private set; }
            public ushort PaImSupported { get; private set; }

            
            public PA_IM0()
            {
                this.IsSupported = false;
            }

            public PA_IM0(byte[] imData, bool containsHeader = false)
                : this(new EndianBinaryReader(imData, Endianness.BigEndian), containsHeader)
            {
            }

            public PA_IM0(EndianBinaryReader reader, bool containsHeader = false)
            {
                if (containsHeader)
                    reader.ReadBytes(10);

                this.PaImVersionHigh = reader.ReadByte();
                this.PaImVersionLow = reader.ReadByte();
                // Joined as high.low, e.g. bytes 3 and 1 give 3.1.
                this.PaImVersion = string.Format("{0}.{1}", this.PaImVersionHigh.ToString(CultureInfo.InvariantCulture), this.PaImVersionLow.ToString(CultureInfo.InvariantCulture));
                // Unlike IM0, the revisions here are fixed 16-byte texts, not numbers.
                this.HardwareRevision = Encoding.UTF8.GetString(reader.ReadBytes(16)).Replace("\0", string.Empty).TrimEnd(); // HardwareRevision
                this.SoftwareRevision = Encoding.UTF8.GetString(reader.ReadBytes(16)).Replace("\0", string.Empty).TrimEnd(); // SoftwareRevision
                this.Reserved = reader.ReadBytes(18);
                // Read as one big-endian 16-bit value.
                this.PaImSupported = reader.ReadUInt16(); // PaImSupported

                // As in the other records, only a fully read body sets IsSupported.
                this.IsSupported = true;
            }
        }

    }
}
