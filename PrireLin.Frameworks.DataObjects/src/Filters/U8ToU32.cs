/*
 * Widens a U8Value to a U32Value in Forward and narrows it back in Reverse.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U8ToU32 : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as U8Value;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            // Every byte value, 0 to 255, fits in UInt32, so Forward cannot overflow.
            return new U32Value(Convert.ToUInt32(val.Value));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
            // Convert.ToByte raises OverflowException for values above 255, for example 256,
            // instead of keeping the low eight bits.
            return new U8Value(Convert.ToByte(val.Value));
        }

        public override Type InputType
        {
            get { return typeof(U8Value); }
        }

        public override Type OutputType
        {
            get { return typeof(U32Value); }
        }
    }
}
