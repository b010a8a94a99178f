/*
 * A filter that scales a signed 16-bit value by a double factor fixed at construction: Forward
 * multiplies and Reverse divides. Both truncate toward zero when casting back to short. The
 * constructor requires a boxed double, so an int argument such as 2 fails the requirement.
 */
namespace PrireLin.Frameworks.DataObjects.Filters
{
    using System;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.Framework;

    public sealed class I16Scaler : FilterBase
    {
        private readonly double _scalingFactor;

        public I16Scaler(object scalingFactor)
        {
            DbC.Require(this, scalingFactor is double, "I16 Scaler argument is not double");
            _scalingFactor = (double)scalingFactor;
        }

        public override CoDIAValue Forward(CoDIAValue value)
        {
            var input = value as I16Value;
            DbC.Require(this, input != null, "Forward: " + "Input object type incorrect");
            // Truncation makes round trips inexact: with factor 0.1, Forward turns 25 into 2, and
            // Reverse turns 2 into 20.
            return new I16Value((short)(input.Value * _scalingFactor));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var input = value as I16Value;
            DbC.Require(this, input != null, "Reverse: " + "Input object type incorrect");
            return new I16Value((short)(input.Value / _scalingFactor));
        }

        public override Type InputType { get { return typeof(I16Value); } }
        public override Type OutputType { get { return typeof(I16Value); } }
    }
}
