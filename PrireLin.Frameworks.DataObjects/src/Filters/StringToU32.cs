/*
 * Parses a StringValue into a U32Value in Forward and formats it back to text in Reverse.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class StringToU32 : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as StringValue;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            // Convert.ToUInt32 parses with the current culture: "42" gives 42 and a null string
            // gives 0, "-1" or anything above 4294967295 raises OverflowException, and non-numeric
            // text raises FormatException.
            return new U32Value(Convert.ToUInt32(val.Value));

        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Reverse: Input object type incorrect");
            // The result is plain decimal digits, so "007" comes back as "7".
            return new StringValue(Convert.ToString(val.Value));
        }

        public override Type InputType
        {
            get { return typeof(StringValue); }
        }

        public override Type OutputType
        {
            get { return typeof(U32Value); }
        }

    }
}
