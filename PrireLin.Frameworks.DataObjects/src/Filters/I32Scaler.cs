/*
 * Multiplies an I32Value by a fixed double factor in Forward and divides it by that factor in
 * Reverse, so both sides stay I32Value.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
	public sealed class I32Scaler : FilterBase
	{
		private readonly double _scalingFactor;

		public I32Scaler(object scalingFactor)
    	{
			// The check runs before the unboxing cast, which needs a boxed Double exactly, so a
			// boxed int such as 2 does not pass.
			DbC.Require(this, scalingFactor is Double, "I32 Scaler argument is not double");
			 _scalingFactor = (double)scalingFactor;
    	}
		public override CoDIAValue Forward(CoDIAValue value)
		{
			var val = value as I32Value;
			DbC.Require(this, (val != null), "Forward: Input object type incorrect");
			// The cast to Int32 drops the fraction toward zero: 7 with factor 0.5 gives 3.5,
			// stored as 3, and Reverse then gives 6, so a round trip can lose precision.
			return new I32Value((Int32)(val.Value * _scalingFactor));
		}

		public override CoDIAValue Reverse(CoDIAValue value)
		{
			var val = value as I32Value;
			DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
			return new I32Value((Int32)(val.Value / _scalingFactor));
		}

		public override Type InputType
		{
			get { return typeof(I32Value); }
		}

		public override Type OutputType
		{
			get { return typeof(I32Value); }
		}
	}
}
