namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Lead breakage and short circuit detection of a sensor input (SENSOR_WIRE_CHECK), one byte on the device:
    /// bit 0 enables the short circuit check, bit 1 the lead breakage (wire open) check.
    /// </summary>
    public enum ESensorWireCheck : int
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorWireCheck.SENSOR__NO_CHECK", "5bd7d710-1229-4cdd-8d12-52c7de24c9b0", "No check", ".")]
        SENSOR__NO_CHECK = 0,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorWireCheck.SENSOR_SHORT_CHECK", "3e94fb0a-22ad-411c-8018-b06ef38f82b0", "Short circuit check", ".")]
        SENSOR_SHORT_CHECK = 1,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorWireCheck.SENSOR_WIRE_OPEN_CHECK", "235477f8-68c3-4057-ae4f-83051946c3ea", "Wire open check", ".")]
        SENSOR_WIRE_OPEN_CHECK = 2,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorWireCheck.SENSOR_WIRE_OPEN_SHORT_CHECK", "52948a57-9064-44c0-99be-694b3ec9dc48", "Wire open and short circuit check", ".")]
        SENSOR_WIRE_OPEN_SHORT_CHECK = 3
    }
}
