/*
 * Converts a U32Value to an I32Value in Forward and back in Reverse using checked Convert calls,
 * not by reinterpreting bits.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U32ToI32 : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            // Convert.ToInt32 raises OverflowException for values above 2147483647 instead of
            // wrapping them to a negative number.
            return new I32Value(Convert.ToInt32(val.Value));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var val = value as I32Value;
            DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
            // Convert.ToUInt32 raises OverflowException for any negative input, such as -1,
            // instead of wrapping it.
            return new U32Value(Convert.ToUInt32(val.Value));
        }

        public override Type InputType
        {
            get { return typeof(U32Value); }
        }

        public override Type OutputType
        {
            get { return typeof(I32Value); }
        }
    }
}
