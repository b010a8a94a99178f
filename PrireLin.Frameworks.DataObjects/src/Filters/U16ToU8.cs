/*
 * Filter that narrows a U16Value to a U8Value going forward and widens it back going in reverse.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Filters
{
	public sealed class U16ToU8 : FilterBase
	{
		public override CoDIAValue Forward(CoDIAValue value)
		{
			var input = value as U16Value;

			DbC.Require(this, input != null, "Forward: Input object type incorrect");

			// Only the low byte is kept, so 0x1234 becomes 0x34. Reverse then gives 0x0034, and
			// the high byte cannot be recovered.
			return new U8Value( (byte) ( input.Value & 0xFF ) );
		}

		public override CoDIAValue Reverse(CoDIAValue value)
		{
			var input = value as U8Value;

			DbC.Require(this, input != null, "Reverse: Input object type incorrect");

			return new U16Value( input.Value );
		}

		public override Type InputType { get { return typeof(U16Value); } }
		public override Type OutputType { get { return typeof(U8Value); } }
	}
}
