/*
 * Converts between a one-byte ByteArrayValue and a BooleanValue in both directions, as a
 * FilterBase whose InputType and OutputType name those two value types.
 */
using System;
using System.Text;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class ByteArrayToBoolean : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            ByteArrayValue val = value as ByteArrayValue;
            DbC.Require(this, val != null, "Forward: Input object type incorrect");
            // Only a single byte is accepted, and BitConverter.ToBoolean yields true for any
            // nonzero byte, so 0x00 gives false and 0x05 gives true.
            DbC.Require(this, val.Length == 1, "Forward: Input bytearray size incorrect");
            return new BooleanValue(BitConverter.ToBoolean(val.Value, 0));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            BooleanValue val = value as BooleanValue;
            DbC.Require(this, val != null, "Reverse: Input object type incorrect");
            // BitConverter.GetBytes(bool) returns one byte, 1 or 0, so the result of Reverse
            // passes the length check in Forward.
            return new ByteArrayValue(BitConverter.GetBytes(val.Value), false);
        }

        public override Type InputType { get { return typeof(ByteArrayValue); } }
        public override Type OutputType { get { return typeof(BooleanValue); } }
    }
}
