/*
 * Maps the device's NTP settings into data objects: a server mode, two server addresses and the
 * system time. The filter type named in each field's ConstantDeviceFilter attribute turns the raw
 * device value into the field's value. The two nested filters do that work for the address and
 * time fields. SystemTimeFilter turns a seven-byte record into a local DateTime, and
 * U32BEToIpFilter turns a 32-bit integer into dotted IPv4 text.
 */
namespace PnpbDtm.DeviceModel.Structure
{
    using System;
    using System.Net;
    using BrinoLin.BasicDataTypes;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.Filters;
    using PrireLin.Frameworks.DataObjects.Framework;
    using PrireLin.Infrastructure.Helper;

    #region Class NtpSettingsContainer

    #region NtpSettingsContainer
    /// <summary>
    /// Technology specific description. Class NtpSettingsContainer belongs to data-model (structures).
    /// </summary>
    public class NtpSettingsContainer : DataObjectContainerBase
    {
        #region Structure elements

        /// <summary>
        /// Class SystemTimeFilter
        /// </summary>
        private class SystemTimeFilter : FilterBase
        {
            public override Type InputType
            {
                get { return typeof(ByteArrayValue); }
            }

            public override Type OutputType
            {
                get { return typeof(DateTimeValue); }
            }

            /// <summary>
            /// Unpacks the record: bytes 0 and 1 form the year through BitShifter.MakeWord, and
            /// bytes 2 to 6 give month, day, hour, minute and second. A non-ByteArrayValue input
            /// makes the 'as' cast yield null, and the next line then throws. A record shorter than
            /// seven bytes throws IndexOutOfRangeException.
            /// </summary>
            public override CoDIAValue Forward(CoDIAValue value)
            {
                var input = value as ByteArrayValue;
                var bytes = input.Value;
                ushort year = BitShifter.MakeWord(bytes[0], bytes[1]);
                byte month = bytes[2];
                byte day = bytes[3];
                byte hour = bytes[4];
                byte minutes = bytes[5];
                byte seconds = bytes[6];
                // Milliseconds are fixed at zero and the kind is Local. Any out-of-range part,
                // such as month 0 or hour 24, makes the DateTime constructor throw
                // ArgumentOutOfRangeException.
                var result = new DateTime((int)year, (int)month, (int)day, (int)hour, (int)minutes, (int)seconds, 0, DateTimeKind.Local);
                return new DateTimeValue(result);
            }

            public override CoDIAValue Reverse(CoDIAValue value)
            {
                BrinoLin.Infrastructure.DesignByContract.DbC.Fail(this, "Not implemented");
                return null;
            }
        }

        /// <summary>
        /// Class U32BEToIpFilter
        /// </summary>
        private class U32BEToIpFilter : FilterBase
        {
            public override Type InputType
            {
                get { return typeof(U32Value); }
            }

            public override Type OutputType
            {
                get { return typeof(StringValue); }
            }

            public override CoDIAValue Forward(CoDIAValue value)
            {
                uint i = ((U32Value)value).Value;

                uint result;
                result = (i & 0x000000FF) << 24;
                result += (i & 0x0000FF00) << 8;
                result += (i & 0x00FF0000) >> 8;
                result += (i & 0xFF000000) >> 24;

                return new StringValue(new IPAddress(result).ToString());
            }

            public override CoDIAValue Reverse(CoDIAValue value)
            {
                BrinoLin.Infrastructure.DesignByContract.DbC.Fail(this, "Not implemented");
                return null;
            }
        }
        #endregion

        // The following fields represent the members of this structure.
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NtpSettings.NtpServerMode", "f259d0da-60f8-4dd2-bec9-f3ad269d24a4", "Server mode", "DAP parameter")]
        [DeviceParameter()]
        [NoConstraints()]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [DynamicEnumerationEnum(typeof(ENtpServerMode))]
        public EnumerationDataObject NtpServerMode;

        /// <summary>
        /// The device sends the first server address as a 32-bit integer, and U32BEToIpFilter shows
        /// it as dotted text.
        /// </summary>
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NtpSettings.Ntp1", "87e807e5-5dcb-4c88-be57-7515d9e32d21", "Server 1", "DAP parameter")]
        [DeviceParameter()]
        [NoConstraints()]
        [ConstantDeviceFilter(typeof(U32BEToIpFilter))]
        public StringDataObject Ntp1;

        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NtpSettings.Ntp2", "b037a88c-9511-4bbf-9bd1-0b01d100bc3b", "Server 2", "DAP parameter")]
        [DeviceParameter()]
        [NoConstraints()]
        [ConstantDeviceFilter(typeof(U32BEToIpFilter))]
        public StringDataObject Ntp2;

        /// <summary>
        /// The device sends the time as the seven-byte record that SystemTimeFilter unpacks into a
        /// local DateTime.
        /// </summary>
        [ConstantLabel("PnpbDtm.DeviceModel.Strings", "Dap.NtpSettings.SystemTime", "20282c66-cd00-4290-b674-99e7f95d8a3c", "System time", "DAP parameter")]
        [DeviceParameter()]
        [NoConstraints()]
        [ConstantDeviceFilter(typeof(SystemTimeFilter))]
        public DateTimeDataObject SystemTime;
        
        #endregion
    }
    #endregion
}
