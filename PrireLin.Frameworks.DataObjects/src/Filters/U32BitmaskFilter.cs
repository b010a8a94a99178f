/*
 * Forces chosen bits of a U32Value on or off in Forward, while Reverse returns an unchanged copy
 * of its input.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    public sealed class U32BitmaskFilter : FilterBase
    {
        private readonly UInt32 _bitsToSet;
        private readonly UInt32 _bitsToReset;

        /// <summary>
        /// Both masks are stored as given, and a bit that appears in both ends up set because
        /// Forward clears bits before it sets them.
        /// </summary>
        public U32BitmaskFilter(UInt32 bitsToSet, UInt32 bitsToReset)
        {
            _bitsToSet = bitsToSet;
            _bitsToReset = bitsToReset;
        }

        public override CoDIAValue Forward(CoDIAValue value)
        {
            var val = value as U32Value;
            DbC.Require(this, (val != null), "Forward: Input object type incorrect");
            // For example, value 0b1010 with reset 0b0010 and set 0b0001 gives 0b1000 after
            // clearing and 0b1001 after setting.
            return new U32Value((val.Value & ~_bitsToReset) | _bitsToSet);
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            DbC.Require(this, (value is U32Value), "Reverse: Input object type incorrect");
            // Forward loses the earlier state of the bits it forces, so Reverse has nothing to
            // restore them from and passes back a clone.
            return value.Clone() as U32Value;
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
