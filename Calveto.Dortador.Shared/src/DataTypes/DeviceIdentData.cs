/*
 * Parses a fixed-layout, big-endian device identification record into read-only properties. Both
 * the throwing constructor and TryParse run the same Parse routine on an instance made by the
 * protected constructor, which must run first so IdentNumbers exists. Parse checks size, version
 * and profile type, reads the channel and slot header, collects up to ten non-zero ident numbers,
 * then reads six identification blocks of 56 bytes each. Only the size and header checks can fail;
 * block mismatches leave properties null or default instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrireLin.Infrastructure.Helper;
using static PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorIamSupport;

namespace Calveto.Dortador.Shared.DataTypes
{
    public class DeviceIdentData
    {
        /// <summary>
        /// Must stay equal to DortadorConst.Fap.DeviceIdentDataMinPayloadSize, since both describe the
        /// same record.
        /// </summary>
        public const int MinDataSize = 388;

        public byte Channel { get; private set; }
        public byte Address { get; private set; }
        public byte State { get; private set; }
        public byte Source { get; private set; }
        public short PhysicalBlockSlot { get; private set; }
        public short PhysicalBlockIndex { get; private set; }
        /// <summary>
        /// Holds only the non-zero ident numbers in record order, 0 to 10 entries; duplicates are
        /// kept.
        /// </summary>
        public List<ushort> IdentNumbers { get; private set; }
        /// <summary>
        /// Each block property is null when its block number did not match, and a default instance
        /// when the number matched but the length byte was not 54.
        /// </summary>
        public IM0 Iam0 { get; private set; }
        public IM1 Iam1 { get; private set; }
        public IM2 Iam2 { get; private set; }
        public IM3 Iam3 { get; private set; }
        public IM4 Iam4 { get; private set; }
        public PA_IM0 PaIam0 { get; private set; }


        protected DeviceIdentData()
        {
            IdentNumbers = new List<ushort>(10);
        }

        /// <summary>
        /// Throws ArgumentException with the Parse error text and parameter name data when the
        /// record is rejected.
        /// </summary>
        public DeviceIdentData(byte[] data)
            : this()
        {
            string error;
            if (!Parse(data, this, out error))
                throw new ArgumentException(error, "data");
        }

        /// <summary>
        /// On failure result is set to null and error holds the reason; on success error stays
        /// null.
        /// </summary>
        public static bool TryParse(byte[] data, out string error, out DeviceIdentData result)
        {
            result = new DeviceIdentData();
            error = null;
            if (!Parse(data, result, out error))
            {
                result = null;
                return false;
            }
            return true;
        }

        private static bool Parse(byte[] data, DeviceIdentData result, out string error)
        {
            error = null;

            // The minimum is the sum of the layout: 4 header bytes, 8 bytes from channel to slot
            // index, 10 × 4 ident bytes and 6 × 56 block bytes, 4 + 8 + 40 + 336 = 388. Bytes
            // beyond that are never read.
            if ((data == null) || (data.Length < MinDataSize))
            {
                // A null array is reported as Received=-1.
                error = string.Format("Data size is too small! Expected={0}; Received={1}", MinDataSize, (data == null) ? -1 : data.Length);
                return false;
            }

            MemoryStream ms = new MemoryStream(data);
            // Every multi-byte value in the record is read most significant byte first.
            EndianBinaryReader reader = new EndianBinaryReader(ms, Endianness.Big);

            byte version = reader.ReadByte();
            // Read only to advance past the byte; its value is not used.
            byte reserved1 = reader.ReadByte();
            ushort profileSpecificType = reader.ReadUInt16();

            // Both must be 1; e.g. version 2 with profile type 1 fails with Received=2/1 before
            // any property is set.
            if ((version != 1) || (profileSpecificType != 1))
            {
                error = string.Format("Version/ProfileSpecifcType incorrect! Expected=1/1; Received={0}/{1}", version, profileSpecificType);
                return false;
            }

            result.Channel = reader.ReadByte();
            result.Address = reader.ReadByte();
            result.State = reader.ReadByte();
            result.Source = reader.ReadByte();
            result.PhysicalBlockSlot = reader.ReadInt16();
            result.PhysicalBlockIndex = reader.ReadInt16();
            // Ten slots of four bytes each: the first two bytes are the ident number, the next two
            // are skipped. A zero value marks an empty slot and is not added.
            for (int i = 0; i < 10; i++)
            {
                ushort val = reader.ReadUInt16();
                if (val != 0)
                    result.IdentNumbers.Add(val);
                reader.ReadBytes(2);
            }

            // Each block starts with a block number and a length byte, followed by 54 bytes of
            // data. The first else belongs to the inner if, the second to the outer if.
            var iamBlock = reader.ReadByte();
            var iamVersion = reader.ReadByte();
            // When the block number does not match, the property stays null and its 54 data
            // bytes are skipped, so every later block is read from the right offset.
            if (iamBlock == 0)
                if (iamVersion == 54)
                    result.Iam0 = new IM0(reader, false);
                else
                {
                    // Matching block number but unexpected length: a default instance marks the
                    // block as present, and exactly 54 bytes are skipped whatever the length byte
                    // said.
                    result.Iam0 = new IM0();
                    reader.ReadBytes(54);
                }
            else
                reader.ReadBytes(54);

            // The same pattern repeats for blocks 1 to 4, each expected under its own block
            // number.
            iamBlock = reader.ReadByte();
            iamVersion = reader.ReadByte();
            if (iamBlock == 1)
                if (iamVersion == 54)
                    result.Iam1 = new IM1(reader, false);
                else
                {
                    result.Iam1 = new IM1();
                    reader.ReadBytes(54);
                }
            else
                reader.ReadBytes(54);

            iamBlock = reader.ReadByte();
            iamVersion = reader.ReadByte();
            if (iamBlock == 2)
                if (iamVersion == 54)
                    result.Iam2 = new IM2(reader, false);
                else
                {
                    result.Iam2 = new IM2();
                    reader.ReadBytes(54);
                }
            else
                reader.ReadBytes(54);

            iamBlock = reader.ReadByte();
            iamVersion = reader.ReadByte();
            if (iamBlock == 3)
                if (iamVersion == 54)
                    result.Iam3 = new IM3(reader, false);
                else
                {
                    result.Iam3 = new IM3();
                    reader.ReadBytes(54);
                }
            else
                reader.ReadBytes(54);

            iamBlock = reader.ReadByte();
            iamVersion = reader.ReadByte();
            if (iamBlock == 4)
                if (iamVersion == 54)
                    result.Iam4 = new IM4(reader, false);
                else
                {
                    result.Iam4 = new IM4();
                    reader.ReadBytes(54);
                }
            else
                reader.ReadBytes(54);

            // The last block is expected with block number 16 rather than 5.
            iamBlock = reader.ReadByte();
            iamVersion = reader.ReadByte();
            if (iamBlock == 16)
                if (iamVersion == 54)
                    result.PaIam0 = new PA_IM0(reader, false);
                else
                {
                    result.PaIam0 = new PA_IM0();
                    reader.ReadBytes(54);
                }
            else
                reader.ReadBytes(54);

            // Reaching here always counts as success, whatever the block contents were.
            return true;
        }
    }
}
