/*
 * A filter that shows an unsigned 16-bit value as an invariant-culture decimal string. One
 * configured value maps to a configured text in both directions instead.
 */
namespace PrireLin.Frameworks.DataObjects.Filters
{
    using System;
    using System.Globalization;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.Framework;

    public sealed class U16ToStringWithSpecialValue : FilterBase
    {
        private readonly ushort specialValue;
        private readonly string specialValueString;

        public U16ToStringWithSpecialValue(object specialValue, object specialValueString)
        {
            DbC.Require(this, specialValueString is string, "specialValueString argument is not string");
            // The boxed argument must be exactly a ushort; a boxed int such as 65535 fails the
            // requirement.
            DbC.Require(this, specialValue is ushort, "specialValue argument is not ushort");
            this.specialValue = Convert.ToUInt16(specialValue);
            this.specialValueString = specialValueString as string;
        }

        public override CoDIAValue Forward(CoDIAValue value)
        {
            U16Value input = value as U16Value;
            // With special value 65535 and text "n/a", 65535 becomes "n/a" and 12 becomes "12".
            if (input.Value == specialValue)
                return new StringValue(specialValueString);

            return new StringValue(input.Value.ToString(CultureInfo.InvariantCulture));
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            StringValue input = value as StringValue;
            // The match against the special text is exact and case-sensitive. Any other string
            // goes to Convert.ToUInt16, which parses with the current culture and throws on
            // non-numeric or out-of-range text.
            if (input.Value == specialValueString)
                return new U16Value(specialValue);

            return new U16Value(Convert.ToUInt16(input.Value));
        }

        public override Type InputType
        {
            get { return typeof(U16Value); }
        }

        public override Type OutputType
        {
            get { return typeof(StringValue); }
        }
        
    }
}
