/*
 * Converts a U8Value to a BooleanValue, treating any byte above zero as true, and converts back to
 * 1 or 0.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U8ToBoolean : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            U8Value val = value as U8Value;
            DbC.Require(this, val != null, "Forward: Input object type incorrect");
            // For an unsigned byte, greater than zero is the same as nonzero, so 0 is false and 1
            // to 255 are true.
            return new BooleanValue(val.Value > 0);
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            BooleanValue val = value as BooleanValue;
            DbC.Require(this, val != null, "Reverse: Input object type incorrect");
            return new U8Value(val.Value ? (byte)1 : (byte)0);
        }

        public override Type InputType { get { return typeof(U8Value); } }
        public override Type OutputType { get { return typeof(BooleanValue); } }
    }
}
