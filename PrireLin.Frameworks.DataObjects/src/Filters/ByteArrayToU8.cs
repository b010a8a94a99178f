/*
 * Filter that converts between a ByteArrayValue of exactly one byte and a U8Value. Forward takes
 * that single byte, and Reverse wraps a byte back into a one-element array.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Filters
{
	public sealed class ByteArrayToU8 : FilterBase
	{
		public override CoDIAValue Forward(CoDIAValue value)
		{
			var input = value as ByteArrayValue;

			DbC.Require(this, input != null, "Forward: Input object type incorrect");
			// An array of any other length, including an empty one, fails the contract instead of
			// being truncated.
			DbC.Require(this, input.Length == 1, "Forward: Input bytearray size incorrect");

			return new U8Value( input.Value[0] );
		}

		public override CoDIAValue Reverse(CoDIAValue value)
		{
			var input = value as U8Value;

			DbC.Require(this, input != null, "Reverse: Input object type incorrect");

			return new ByteArrayValue(new[] {input.Value}, false);
		}

		public override Type InputType { get { return typeof(ByteArrayValue); } }
		public override Type OutputType { get { return typeof(U8Value); } }
	}
}
