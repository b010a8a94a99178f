/*
 * Names the sensor wiring choices a device byte can hold, each with a label attribute carrying its
 * key and readable text.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Wiring of a resistance sensor (SENSOR_CONNECTION), one byte on the device.
    /// </summary>
    public enum ESensorConnection : int
    {
        /// <summary>
        /// Each value is the wire count minus two: TWO_WIRE is 0, THREE_WIRE 1, FOUR_WIRE 2. Zero
        /// is also the default, so an unset field reads as TWO_WIRE.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorConnection.TWO_WIRE", "12d2f1fb-3fc3-4182-b106-0ae3bf102a11", "2-wire", ".")]
        TWO_WIRE = 0,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorConnection.THREE_WIRE", "9b74fd59-89bd-4897-a504-bea5489183be", "3-wire", ".")]
        THREE_WIRE = 1,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorConnection.FOUR_WIRE", "4d214e5d-a7b5-450e-9340-08d0f2adca47", "4-wire", ".")]
        FOUR_WIRE = 2
    }
}
