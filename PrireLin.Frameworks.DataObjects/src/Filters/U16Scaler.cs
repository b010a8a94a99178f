/*
 * A filter that scales an unsigned 16-bit value by a double factor fixed at construction, which
 * must be a boxed double. Forward multiplies and Reverse divides, and both truncate toward zero
 * when casting back to ushort.
 */
namespace PrireLin.Frameworks.DataObjects.Filters
{
    using System;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.Framework;

    public sealed class U16Scaler : FilterBase
    {
        private readonly double _scalingFactor;

        public U16Scaler(object scalingFactor)
        {
            DbC.Require(this, scalingFactor is double, "U16 Scaler argument is not double");
            _scalingFactor = (double)scalingFactor;
        }

        public override CoDIAValue Forward(CoDIAValue value)
        {
            var input = value as U16Value;
            DbC.Require(this, input != null, "Forward: " + "Input object type incorrect");
            return new U16Value((ushort)(input.Value * _scalingFactor));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var input = value as U16Value;
            DbC.Require(this, input != null, "Reverse: " + "Input object type incorrect");
            // Division truncates, so with factor 2.0 Forward maps 7 to 14, but Reverse maps 15 to
            // 7, which loses the odd remainder.
            return new U16Value((ushort)(input.Value / _scalingFactor));
        }

        public override Type InputType { get { return typeof(U16Value); } }
        public override Type OutputType { get { return typeof(U16Value); } }
    }
}
