/*
 * Widens a U16Value to an I32Value in Forward and narrows it back in Reverse.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U16ToI32 : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as U16Value;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            // Every UInt16 value, 0 to 65535, fits in Int32, so Forward cannot overflow.
            return new I32Value(Convert.ToInt32(val.Value));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var val = value as I32Value;
            DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
            // Convert.ToUInt16 raises OverflowException for inputs outside 0 to 65535, such as -1
            // or 70000, instead of keeping the low sixteen bits.
            return new U16Value(Convert.ToUInt16(val.Value));
        }

        public override Type InputType
        {
            get { return typeof(U16Value); }
        }

        public override Type OutputType
        {
            get { return typeof(I32Value); }
        }
    }
}
