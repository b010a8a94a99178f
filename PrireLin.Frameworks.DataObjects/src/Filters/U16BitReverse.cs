/*
 * A filter whose Forward and Reverse are identical: each checks for a U16Value and passes it
 * through BitShifter.ReverseBits. A round trip therefore returns the input only if that call
 * undoes itself. Input and output types are both U16Value, so the filter never changes the value's
 * type.
 */
namespace PrireLin.Frameworks.DataObjects.Filters
{
    using System;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.Framework;
    using PrireLin.Infrastructure.Helper;

    public sealed class U16BitReverse : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            U16Value input = value as U16Value;
            DbC.Require(this, input != null, "Forward: " + "Input object type incorrect");
            return new U16Value(BitShifter.ReverseBits(input.Value));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            U16Value input = value as U16Value;
            DbC.Require(this, input != null, "Reverse: " + "Input object type incorrect");
            return new U16Value(BitShifter.ReverseBits(input.Value));            
        }

        public override Type InputType
        {
            get { return typeof(U16Value); }
        }

        public override Type OutputType
        {
            get { return typeof(U16Value); }
        }
        
    }
}
