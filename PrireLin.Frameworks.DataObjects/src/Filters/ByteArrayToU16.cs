/*
 * A filter that converts between a two-byte array and an unsigned 16-bit value through
 * BitConverter, so byte order follows the platform (BitConverter.IsLittleEndian). Forward requires
 * exactly two bytes, and Reverse produces the two bytes of the ushort.
 */
namespace PrireLin.Frameworks.DataObjects.Filters
{
    using System;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.Framework;

    public sealed class ByteArrayToU16 : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            ByteArrayValue input = value as ByteArrayValue;
            DbC.Require(this, input != null, "Forward: " + "Input object type incorrect");
            DbC.Require(this, input.Length == 2, "Forward: Input bytearray size incorrect");
            // On a little-endian machine, the bytes {0x34, 0x12} give 0x1234 (4660), and {0xFF,
            // 0xFF} gives 65535.
            return new U16Value(BitConverter.ToUInt16(input.Value, 0));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            U16Value input = value as U16Value;
            DbC.Require(this, input != null, "Reverse: " + "Input object type incorrect");
            return new ByteArrayValue(BitConverter.GetBytes(input.Value), false);
        }

        public override Type InputType
        {
            get { return typeof (ByteArrayValue); }
        }

        public override Type OutputType
        {
            get { return typeof(U16Value); }
        }
        
    }
}
