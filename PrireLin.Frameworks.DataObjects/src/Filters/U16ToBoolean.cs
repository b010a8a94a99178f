/*
 * Maps a U16Value to a BooleanValue by comparing it with a configured false value or, when none is
 * set, with a configured true value. Reverse maps back by choosing a number that Forward reads as
 * the same boolean.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U16ToBoolean : FilterBase
    {
        /// <summary>
        /// -1 marks a value as undefined. The parameterless constructor defines only the false
        /// value 0, so any nonzero input reads as true.
        /// </summary>
        private readonly int _trueValue = -1;
        private readonly int _falseValue = -1;

        public U16ToBoolean()
        {
            _falseValue = 0;
        }

        public U16ToBoolean(int trueValue, int falseValue)
        {
            DbC.Assert(this, trueValue >= 0 || falseValue >= 0, "At least one value has to be defined! " 
                + "Use parameterless constructor if no value shall be defined");

            _falseValue = falseValue;
            _trueValue = trueValue;
        }

        public override CoDIAValue Forward(CoDIAValue value)
        {
            U16Value val = value as U16Value;
            DbC.Require(this, val != null, "Forward: Input object type incorrect");
            // The false value takes precedence: when it is defined, the true value is ignored here
            // and only used by Reverse. With (2, 7), input 7 gives false and 3 gives true.
            if (_falseValue >= 0)
            {
                return new BooleanValue(val.Value != _falseValue);
            }
            else
            {
                return new BooleanValue(val.Value == _trueValue);
            }
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            BooleanValue val = value as BooleanValue;
            DbC.Require(this, val != null, "Reverse: Input object type incorrect");
            int retVal = val.Value ? _trueValue : _falseValue;
            // An undefined target is replaced by one more than the other value. For example, the
            // default filter turns true into 0 + 1 = 1, and (5, -1) turns false into 6.
            if (retVal < 0)
            {
                if (val.Value)
                {
                    retVal = _falseValue + 1;
                }
                else
                {
                    retVal = _trueValue + 1;
                }
            }
            return new U16Value((ushort)retVal);
        }

        public override Type InputType { get { return typeof(U16Value); } }
        public override Type OutputType { get { return typeof(BooleanValue); } }
    }
}
