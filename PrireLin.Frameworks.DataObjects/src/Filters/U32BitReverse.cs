/*
 * Passes a U32Value through BitShifter.ReverseBits in both directions, so input and output are
 * both U32Value.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U32BitReverse : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            return new U32Value(BitShifter.ReverseBits(val.Value));
        }

        /// <summary>
        /// Reverse repeats Forward's call, so it undoes Forward only if ReverseBits applied twice
        /// returns the original value.
        /// </summary>
        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
            return new U32Value(BitShifter.ReverseBits(val.Value));
        }

        public override Type InputType
        {
            // Both type properties report U32Value because neither direction changes the value
            // type.
            get { return typeof(U32Value); }
        }

        public override Type OutputType
        {
            get { return typeof(U32Value); }
        }
    }
}
