/*
 * A filter that moves 16 bits between unsigned and signed form with plain casts, keeping the bit
 * pattern in the default unchecked context.
 */
namespace PrireLin.Frameworks.DataObjects.Filters
{
    using System;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.Framework;

    public sealed class U16ToI16 : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            var input = value as U16Value;
            DbC.Require(this, input != null, "Forward: " + "Input object type incorrect");
            // Values above 32767 become negative: 65535 becomes -1 and 32768 becomes -32768, and
            // Reverse maps them back.
            return new I16Value((short)input.Value);
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            var input = value as I16Value;
            DbC.Require(this, input != null, "Reverse: " + "Input object type incorrect");
            return new U16Value((ushort)input.Value);
        }

        public override Type InputType { get { return typeof(U16Value); } }
        public override Type OutputType { get { return typeof(I16Value); } }
    }
}
