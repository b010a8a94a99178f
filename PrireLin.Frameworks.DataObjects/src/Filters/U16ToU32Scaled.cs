/*
 * Multiplies a U16Value by a positive integer factor to give a U32Value in Forward, and divides a
 * U32Value by the same factor to give a U16Value in Reverse.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U16ToU32Scaled : FilterBase
    {
        private readonly Int32 _scalingFactor;

        public U16ToU32Scaled(object scalingFactor)
        {
            // The type check runs before the unboxing cast, which needs a boxed Int32 exactly, and
            // the later positive check keeps Reverse from dividing by zero.
            DbC.Require(this, scalingFactor is Int32, "U16ToU32Scaled: Scaler argument is not int");
            _scalingFactor = (Int32)scalingFactor;
            DbC.Require(this, _scalingFactor > 0, "U16ToU32Scaled: Scaler argument is not larger than 0");
        }

        /// <summary>
        /// Convert.ToUInt32 raises OverflowException when the product passes 4294967295: 65535 with
        /// factor 100000 gives 6553500000.
        /// </summary>
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as U16Value;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            // With factor 10, 1234 becomes 12340; the product is computed in Int64 arithmetic.
            return new U32Value(Convert.ToUInt32((Int64)val.Value * _scalingFactor));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
            // Integer division truncates, so 12345 with factor 10 gives 1234, and Convert.ToUInt16
            // raises OverflowException if the quotient is above 65535.
            return new U16Value(Convert.ToUInt16(val.Value / _scalingFactor));
        }

        public override Type InputType
        {
            get { return typeof(U16Value); }
        }

        public override Type OutputType
        {
            get { return typeof(U32Value); }
        }
    }
}
