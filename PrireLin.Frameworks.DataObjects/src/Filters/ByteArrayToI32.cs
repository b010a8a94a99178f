/*
 * Converts a four-byte ByteArrayValue to an I32Value in Forward and back in Reverse; InputType and
 * OutputType report these two value types.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class ByteArrayToI32 : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as ByteArrayValue;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            // The length check keeps the conversion to exactly the four bytes of one Int32,
            // because ToInt32 would read only the first four bytes of a longer array.
            DbC.Require(this, val.Length == 4, "Forward: Input bytearray size incorrect");
            // BitConverter uses the host byte order, so on a little-endian machine {0x01, 0x00,
            // 0x00, 0x00} gives 1, and GetBytes in Reverse uses the same order.
            return new I32Value(BitConverter.ToInt32(val.Value, 0));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var val = value as I32Value;
            DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
            return new ByteArrayValue(BitConverter.GetBytes(val.Value), false);
        }

        public override Type InputType
        {
            get { return typeof(ByteArrayValue); }
        }

        public override Type OutputType
        {
            get { return typeof(I32Value); }
        }
    }
}
