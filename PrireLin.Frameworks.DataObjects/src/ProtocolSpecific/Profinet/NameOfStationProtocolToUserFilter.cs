/*
 * Filter that converts a Profinet NameOfStation from protocol form to user form (Forward) and back
 * (Reverse), handing both conversions to ProfinetHelper. On a failed conversion it logs at debug
 * level and returns a fallback string instead of throwing.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Profinet;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
    /// <summary>
    /// Filter to convert the NameOfStation to the user form and vice versa.
    /// </summary>
    public sealed class NameOfStationProtocolToUserFilter : FilterBase
    {
        public override CoDIAValue Forward(CoDIAValue value)
        {
            StringValue input = value as StringValue;
            DbC.Require(this, input != null, "Forward: Input object type incorrect");

            // Overload resolution picks the static StringValue overload here, so this call does
            // not recurse.
            return Forward(input);
        }

        public override CoDIAValue Reverse(CoDIAValue value)
        {
            StringValue input = value as StringValue;
            DbC.Require(this, input != null, "Reverse: Input object type incorrect");

            return Reverse(input);
        }

        public static StringValue Forward(StringValue input)
        {
            string s = input.Value;
            string conv;
            string err;

            // Leading and trailing NUL and space characters are removed before conversion, so
            // "abc" padded with NULs is converted as "abc".
            s = s.Trim(new char[] { '\0', ' ' });
            conv = ProfinetHelper.ConvertNameOfStation_Protocol2User(s, out err, true);

            if (!string.IsNullOrEmpty(err))
            {
                Log.Debug(typeof(NameOfStationProtocolToUserFilter), string.Format("Converting NameOfStation ('{0}') from protocol to user failed !: {1}", input.Value, err));
                // A failed conversion returns the trimmed protocol text unchanged rather than an
                // error value.
                return new StringValue(s);
            }

            return new StringValue(conv);
        }

        public static StringValue Reverse(StringValue input)
        {
            string err;
            string conv = ProfinetHelper.ConvertNameOfStation_User2Protocol(input.Value, out err, true);

            if (!string.IsNullOrEmpty(err))
            {
                Log.Debug(typeof(NameOfStationProtocolToUserFilter), string.Format("Converting NameOfStation ('{0}') from user to protocol failed !: {1}", input.Value, err));
                // A failed conversion to protocol form yields an empty string, not the user's
                // input.
                return new StringValue("");
            }

            return new StringValue(conv);
        }

        public override Type InputType { get { return typeof(StringValue); } }
        public override Type OutputType { get { return typeof(StringValue); } }
    }
}
