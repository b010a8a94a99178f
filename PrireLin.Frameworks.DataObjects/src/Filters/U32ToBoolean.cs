/*
 * Converts a U32Value to a BooleanValue, where any nonzero number is true, and converts back to 1
 * for true and 0 for false.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U32ToBoolean : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            U32Value val = value as U32Value;
            DbC.Require(this, val != null, "Forward: Input object type incorrect");
            return new BooleanValue(val.Value != 0);
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            BooleanValue val = value as BooleanValue;
            DbC.Require(this, val != null, "Reverse: Input object type incorrect");
            // Reverse yields only 0 or 1, and Forward maps each of them back to the same boolean.
            return new U32Value(val.Value ? (ushort)1 : (ushort)0);
        }

        public override Type InputType { get { return typeof(U32Value); } }
        public override Type OutputType { get { return typeof(BooleanValue); } }
    }
}
