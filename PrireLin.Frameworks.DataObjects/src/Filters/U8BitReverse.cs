/*
 * Filter that passes a U8Value through BitShifter.ReverseBits in both directions, so Forward and
 * Reverse are the same operation on the same type.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Filters
{
	public sealed class U8BitReverse : FilterBase
	{
		public override CoDIAValue Forward(CoDIAValue value)
		{
			var input = value as U8Value;

			DbC.Require( this, input != null, "Forward: Input object type incorrect" );

			// Because Forward and Reverse are identical, Reverse restores the original byte only
			// when applying ReverseBits twice gives back its input.
			return new U8Value( PrireLin.Infrastructure.Helper.BitShifter.ReverseBits( input.Value ) );
		}

		public override CoDIAValue Reverse(CoDIAValue value)
		{
			var input = value as U8Value;

			DbC.Require( this, input != null, "Reverse: Input object type incorrect" );

			return new U8Value( PrireLin.Infrastructure.Helper.BitShifter.ReverseBits( input.Value ) );
		}

		public override Type InputType { get { return typeof(U8Value); } }
		public override Type OutputType { get { return typeof(U8Value); } }
	}
}
