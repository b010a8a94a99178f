/*
 * Packs the PA watchdog mode and time into the two-byte record exchanged with the device, and
 * unpacks a received record back into the two fields. Both fields are persistent and writable.
 * Their dependencies look at the system diagnosis two levels up, and the time's dependency also
 * takes Mode, so whether a field can be written follows the device state and the chosen mode.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    /// <summary>
    /// The two fields reach the device only together, as one byte array built and parsed by
    /// RecordDeviceValue.
    /// </summary>
    public class MbpMasterWatchdogRecord : SimpleRecordDataObjectBase
    {

        /// <summary>
        /// Defaults to Transparent. The dependency tolerates the diagnosis path not existing, so
        /// the record can also be used where no SystemDiagnosis is present.
        /// </summary>
        [VirtualDeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "MbpWatchdogMode", "53d6014f-f959-4a35-9b79-eff7fb1d4432", "Watchdog Mode", "MBP Master Device Model Parameter")]
        [DynamicHelp("Sk3DeviceModel.Strings", "MbpWatchdogMode_Help", "acab1dbb-9785-4529-9f92-3d94c756abca", "Mode for the PA watchdog (Transparent / Fixed value)", "MBP Master Device Model Parameter")]
        [ConstantEnumerationDefault( EWatchdogMode.Transparent)]
        [NoConstraints]
        [DAWritable]
        [Persistent]
        [NonExistingArgumentTolerantDependencyAttribute(typeof( Container.CyclicParameterWriteProtectedDependency), "^.^.SystemDiagnosis.DIAGNOSIS")]
        public GenericNonExtendableEnumerationDataObject<EWatchdogMode> Mode;

        /// <summary>
        /// Range 2.0 to 25.0 s with default 5, shown with one decimal. One decimal matches the
        /// tenths resolution of the byte it is stored in.
        /// </summary>
        [VirtualDeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "MbpWatchdogTime", "03cbc601-3d15-4931-93ab-752a22e91117", "Watchdog Time", "MBP Master Device Model Parameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "MbpWatchdogTime_Help", "6ef626f4-b819-4b31-9fb0-b24de7e85481", "Fixed value for the PA watchdog", "MBP Master Device Model Parameter")]
        [DAWritable(Initial = false)]
        [ConstantUnit(PrireLin.Services.Units.UnitEnum.Time_Second)]
        [ConstantDoubleDefault(5)]
        [ConstantDoubleMax(25.0)]
        [ConstantDoubleMin(2.0)]
        [NonExistingArgumentTolerantDependencyAttribute(typeof(WatchdogTimeDaWritableDependency), "Mode", "^.^.SystemDiagnosis.DIAGNOSIS")]
        [Constraint(typeof(MinMaxConstraint))]
        [Persistent]
        [ConstantFormatString("{0:f1}")]
        public DoubleDataObject Time;

        /// <summary>
        /// The getter reads the current Value of both fields. The setter writes the fields'
        /// DeviceValue, not Value.
        /// </summary>
        public override BrinoLin.BasicDataTypes.CoDIAValue RecordDeviceValue
        {
            get
            {
                byte[] data = new byte[2];
                // Byte 0 is the mode's enum number cast to a byte.
                data[0] = (byte)Mode.Value;
                // Byte 1 holds the time in tenths of a second: 5.0 s gives 50 and the maximum 25.0
                // s gives 250, which still fits a byte. The cast truncates, so 2.57 s becomes 25.
                data[1] = (byte)(Time.Value * 10);
                return new ByteArrayValue(data, false);

            }

            set
            {
                // If value is not a ByteArrayValue, the as cast gives null and reading Value
                // throws. An array shorter than two bytes throws on the index below.
                byte[] data = (value as BrinoLin.BasicDataTypes.ByteArrayValue).Value;
                Mode.DeviceValue = new I32Value(data[0]);
                // Reverses the scaling: a received byte of 50 becomes 5.0 s.
                Time.DeviceValue = new DoubleValue((double)data[1] / 10);
            }
        }
    }
}
