/*
 * Serialises a record data object as a big-endian block: block type, block length, two fixed bytes
 * 1 and 0, then a payload that each subclass writes in GetPayload. Reading consumes those six
 * header bytes without comparing them to the stored values and lets SetPayload decode the rest.
 * RecordDeviceValue is sealed, so subclasses supply only the payload methods.
 */
using System.IO;
using BasicDataTypes = BrinoLin.BasicDataTypes;
using DataObjects = PrireLin.Frameworks.DataObjects;
using Util = PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
    public abstract class ProfinetBlockRecordDataObjectBase : PrireLin.Frameworks.DataObjects.Framework.SimpleRecordDataObjectBase
    {
        private readonly ushort _blockType;
        private readonly ushort _blockLength;

        protected abstract void GetPayload(Util.EndianBinaryWriter w);

        protected abstract void SetPayload(Util.EndianBinaryReader r);

        protected ProfinetBlockRecordDataObjectBase(ushort blockType, ushort blockLength)
        {
            _blockType = blockType;
            _blockLength = blockLength;
        }

        public sealed override BasicDataTypes.CoDIAValue RecordDeviceValue
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                Util.EndianBinaryWriter w = new Util.EndianBinaryWriter(ms, Util.Endianness.BigEndian);
                
                // The header is 2 + 2 + 1 + 1 = 6 bytes; with block type 33 the stream begins 00
                // 21, followed by the length.
                w.Write(_blockType);
                w.Write(_blockLength);
                w.Write((byte)1);
                w.Write((byte)0);

                GetPayload(w);

                return new BasicDataTypes.ByteArrayValue(ms.ToArray());
            }
            set
            {
                BasicDataTypes.ByteArrayValue v = value as BasicDataTypes.ByteArrayValue;
                MemoryStream ms = new MemoryStream(v.Value);
                Util.EndianBinaryReader r = new Util.EndianBinaryReader(ms, Util.Endianness.BigEndian);
                
                // The reader must stand after these six bytes before SetPayload runs, because
                // payload offsets are not passed along.
                r.ReadUInt16();
                r.ReadUInt16();
                r.ReadByte();
                r.ReadByte();

                SetPayload(r);
            }
        }
    }
}
