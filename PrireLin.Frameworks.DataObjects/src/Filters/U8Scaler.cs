/*
 * Filter that multiplies a U8Value by a fixed factor going forward and divides by that factor
 * going in reverse.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Filters
{
	public sealed class U8Scaler : FilterBase
	{
		readonly double _scalingFactor;

		public U8Scaler(object scalingFactor)
		{
			// The factor arrives as object, so a boxed int or float fails this check and only a
			// boxed double passes.
			DbC.Require(this, scalingFactor is double, "U8 Scaler argument is not double");
			_scalingFactor = (double) scalingFactor;
		}

		public override CoDIAValue Forward(CoDIAValue value)
		{
			var input = value as U8Value;

			DbC.Require( this, input != null, "Forward: Input object type incorrect" );

			// The byte cast truncates the product. For a factor of 1.5, 10 becomes 15, but 7
			// becomes 10 (from 10.5), and Reverse turns 10 into 6 rather than 7.
			return new U8Value( (byte) ( ( (double) input.Value ) * _scalingFactor ) );
		}

		public override CoDIAValue Reverse(CoDIAValue value)
		{
			var input = value as U8Value;

			DbC.Require( this, input != null, "Reverse: Input object type incorrect" );

			return new U8Value( (byte) ( ( (double) input.Value ) / _scalingFactor ) );
		}

		public override Type InputType { get { return typeof(U8Value); } }
		public override Type OutputType { get { return typeof(U8Value); } }
	}
}
