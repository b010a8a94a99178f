/*
 * A filter that widens an 8-bit unsigned value to 16 bits and narrows it back with Convert.
 * Forward always succeeds, because every byte value fits in 16 bits.
 */
namespace PrireLin.Frameworks.DataObjects.Filters
{
    using System;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.Framework;

    public sealed class U8ToU16 : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var input = value as U8Value;
            DbC.Require(this, input != null, "Forward: " + "Input object type incorrect");
            return new U16Value(Convert.ToUInt16(input.Value));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var input = value as U16Value;
            DbC.Require(this, input != null, "Reverse: " + "Input object type incorrect");
            // Convert.ToByte throws OverflowException above 255, so Reverse accepts only 0 to 255.
            return new U8Value(Convert.ToByte(input.Value));
        }

        public override Type InputType { get { return typeof(U8Value); } }
        public override Type OutputType { get { return typeof(U16Value); } }
        
    }
}
