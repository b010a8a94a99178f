/*
 * Multiplies a U32Value by a fixed double factor in Forward and divides it by that factor in
 * Reverse, so both sides stay U32Value.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U32Scaler : FilterBase
    {
        private readonly Double _scalingFactor;

        public U32Scaler(object scalingFactor)
        {
            // The check runs before the unboxing cast, which needs a boxed Double exactly, so a
            // boxed integer factor does not pass.
            DbC.Require(this, scalingFactor is Double, "U32 Scaler argument is not double");
            _scalingFactor = (Double)scalingFactor;
        }

        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            // The product is cast back to UInt32 and the fraction is dropped: with factor 1.5,
            // 1000 gives 1500, but 3 gives 4.5, which is stored as 4.
            return new U32Value((UInt32)(val.Value * _scalingFactor));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
            // Division truncates in the same way, so Reverse turns that 4 into 2, not 3, and a
            // round trip is exact only when no fraction is dropped.
            return new U32Value((UInt32)(val.Value / _scalingFactor));
        }

        public override Type InputType
        {
            get { return typeof(U32Value); }
        }

        public override Type OutputType
        {
            get { return typeof(U32Value); }
        }
    }
}
