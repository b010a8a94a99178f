/*
 * Holds a target width and pad character for string-to-string filters; StringPadLeft is the
 * concrete left-padding filter built on it. The constructors take plain objects and check their
 * runtime types with DbC.Require before unboxing. Reverse left-pads a string to the width, and
 * Forward strips the padding again and checks that the rest fits.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    #region StringPadding StringPadLeft
    public abstract class StringPaddingFilterBase : FilterBase
    {
        /// <summary>
        /// paddedSize must be a boxed Int32 exactly; a boxed short or long fails the `is Int32`
        /// check. With no pad character given, a space is used.
        /// </summary>
        protected StringPaddingFilterBase(object paddedSize)
        {
            DbC.Require(this, paddedSize is Int32, "String padding count argument is not int");
            _paddedSize = (Int32)paddedSize;
            _paddingChar = ' ';
        }

        protected StringPaddingFilterBase(object paddedSize, object paddingChar)
        {
            DbC.Require(this, paddedSize is Int32, "String padding count argument is not int");
            DbC.Require(this, paddingChar is char, "String padding char argument is not char");
            _paddedSize = (Int32)paddedSize;
            _paddingChar = (char)paddingChar;
        }

        override public Type InputType
        {
            get 
            {
                return typeof(StringValue);
            }
        }

        override public Type OutputType
        {
            get
            {
                return typeof(StringValue);
            }
        }
        
        /// <summary>
        /// Fixed at construction, so one filter instance always pads to the same width.
        /// </summary>
        protected readonly Int32 _paddedSize;

        protected readonly char _paddingChar;
    }

    public sealed class StringPadLeft : StringPaddingFilterBase
    {
        public StringPadLeft(object paddedSize) 
            : base(paddedSize)
        { } 

        public StringPadLeft(object paddedSize, object paddingChar)
            : base(paddedSize, paddingChar)
        { }

        public override CoDIAValue Forward(BrinoLin.BasicDataTypes.CoDIAValue value)
        {
            StringValue stringValue = value as StringValue;
            DbC.Require(this, stringValue != null, "Forward: Input object type incorrect");

            // TrimStart removes every leading pad character, including ones that belonged to the
            // value: with '0' padding, "000120" becomes "120" and "000" becomes "".
            String cleanString = stringValue.Value.TrimStart(_paddingChar);
            // Checked as a postcondition: input that is still longer than the width after
            // stripping fails here.
            DbC.Ensure(this, cleanString.Length <= _paddedSize, "String too long after trimming");

            return new StringValue(cleanString);            
        }

        public override CoDIAValue Reverse(BrinoLin.BasicDataTypes.CoDIAValue value)
        {
            StringValue stringValue = value as StringValue;
            DbC.Require(this, stringValue != null, "Forward: Input object type incorrect");
            // Longer strings are rejected rather than truncated. With width 6 and '0', "120"
            // becomes "000120", and a string of exactly 6 characters comes back unchanged.
            DbC.Require(this, stringValue.Value.Length <= _paddedSize, "String too long");

            return new StringValue(stringValue.Value.PadLeft(_paddedSize, _paddingChar));        
        }
    }
    #endregion
}
