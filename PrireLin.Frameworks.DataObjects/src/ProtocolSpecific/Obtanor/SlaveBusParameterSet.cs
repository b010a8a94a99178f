using System;
using System.IO;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Slave parameter set of a DP slave as the bus master keeps it: Slave_Para_Len, Sl_Flag, Slave_Type,
    /// 12 reserved octets, then Prm_Data (standard followed by user parameter data), Cfg_Data, Add_Tab and
    /// Slave_User_Data, each behind its length. Lengths count their own two octets and are written high
    /// byte first, so the standard parameter data starts at octet 18.
    /// </summary>
    public class SlaveBusParameterSet
    {
        [Flags]
        public enum SlFlag : byte
        {
            None = 0x00,
            NO_OUTPUT = None,
            New_Prm = 0x40,
            Active = 0x80
        }

        public enum SlaveType : byte
        {
            DP_Slave = 0,
            UNKNOWN = DP_Slave
        }

        private const int ReservedOctets = 12;
        private const int StandardPrmLength = 10;

        public SlFlag Sl_Flag;
        public SlaveType Slave_Type;
        public byte[] Standard_Prm_Data = new byte[0];
        public byte[] User_Prm_Data = new byte[0];
        public byte[] Cfg_Data = new byte[0];
        public byte[] Add_Tab = new byte[0];
        public byte[] Slave_User_Data = new byte[0];

        /// <summary>
        /// The parameter set in its binary form.
        /// </summary>
        public byte[] GetBinaryData()
        {
            MemoryStream body = new MemoryStream();
            body.WriteByte((byte)Sl_Flag);
            body.WriteByte((byte)Slave_Type);
            body.Write(new byte[ReservedOctets], 0, ReservedOctets);

            byte[] standardPrm = Standard_Prm_Data ?? new byte[0];
            byte[] userPrm = User_Prm_Data ?? new byte[0];
            byte[] prmData = new byte[standardPrm.Length + userPrm.Length];
            standardPrm.CopyTo(prmData, 0);
            userPrm.CopyTo(prmData, standardPrm.Length);

            WriteBlock(body, prmData);
            WriteBlock(body, Cfg_Data ?? new byte[0]);
            WriteBlock(body, Add_Tab ?? new byte[0]);
            WriteBlock(body, Slave_User_Data ?? new byte[0]);

            MemoryStream result = new MemoryStream();
            WriteLength(result, (int)body.Length + 2);
            body.WriteTo(result);
            return result.ToArray();
        }

        /// <summary>
        /// The parameter set read from its binary form (the reverse of GetBinaryData); null when the data
        /// is missing, too short or its lengths don't fit.
        /// </summary>
        public static SlaveBusParameterSet FromBinaryData(byte[] data)
        {
            if (data == null || data.Length < 2 + 2 + ReservedOctets || ReadLength(data, 0) != data.Length)
                return null;
            SlaveBusParameterSet set = new SlaveBusParameterSet();
            set.Sl_Flag = (SlFlag)data[2];
            set.Slave_Type = (SlaveType)data[3];
            int position = 4 + ReservedOctets;
            byte[][] blocks = new byte[4][];
            for (int i = 0; i < blocks.Length; i++)
            {
                if (position + 2 > data.Length)
                    return null;
                int length = ReadLength(data, position) - 2;
                if (length < 0 || position + 2 + length > data.Length)
                    return null;
                blocks[i] = new byte[length];
                Array.Copy(data, position + 2, blocks[i], 0, length);
                position += 2 + length;
            }
            if (position != data.Length || blocks[0].Length < StandardPrmLength)
                return null;
            set.Standard_Prm_Data = new byte[StandardPrmLength];
            Array.Copy(blocks[0], set.Standard_Prm_Data, StandardPrmLength);
            set.User_Prm_Data = new byte[blocks[0].Length - StandardPrmLength];
            Array.Copy(blocks[0], StandardPrmLength, set.User_Prm_Data, 0, set.User_Prm_Data.Length);
            set.Cfg_Data = blocks[1];
            set.Add_Tab = blocks[2];
            set.Slave_User_Data = blocks[3];
            return set;
        }

        private static int ReadLength(byte[] data, int position)
        {
            return (data[position] << 8) | data[position + 1];
        }

        private static void WriteBlock(Stream stream, byte[] data)
        {
            WriteLength(stream, data.Length + 2);
            stream.Write(data, 0, data.Length);
        }

        private static void WriteLength(Stream stream, int length)
        {
            if (length > ushort.MaxValue)
                throw new ArgumentOutOfRangeException("length", length, "A block of the slave parameter set is longer than 65535 octets.");
            stream.WriteByte((byte)(length >> 8));
            stream.WriteByte((byte)(length & 0xFF));
        }
    }
}
