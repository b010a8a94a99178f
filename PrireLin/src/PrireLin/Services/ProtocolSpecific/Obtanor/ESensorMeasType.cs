/*
 * Names the formulas that derive the primary value from two sensor values, each with a label
 * attribute carrying its key and readable text. The values are not contiguous: 0 and 1 select a
 * single sensor, 128 and 129 a difference, 192 the average.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Function that calculates PRIMARY_VALUE from the sensor values (SENSOR_MEAS_TYPE), one byte on the device.
    /// </summary>
    public enum ESensorMeasType : int
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorMeasType.PV_SV_1", "fd6787ff-bb9d-42f3-a46c-f961ce3704a9", "PV = SV_1", ".")]
        PV_SV_1 = 0,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorMeasType.PV_SV_2", "03590321-c8e2-43fc-ad1e-33acb7995222", "PV = SV_2", ".")]
        PV_SV_2 = 1,

        /// <summary>
        /// Difference formulas start at 128 (0x80), and 129 swaps the operands. With SV_1 = 10 and
        /// SV_2 = 4, this member gives 6 and the next one gives -6.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorMeasType.PV_SV_1_minus_SV_2", "d4ecfaed-ace6-44be-a281-54f85f9f136a", "PV = SV_1 - SV_2", ".")]
        PV_SV_1_minus_SV_2 = 128,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorMeasType.PV_SV_2_minus_SV_1", "27bb27b3-def0-4418-ba0f-675995bbb661", "PV = SV_2 - SV_1", ".")]
        PV_SV_2_minus_SV_1 = 129,

        /// <summary>
        /// 192 is 0xC0. With SV_1 = 10 and SV_2 = 4 the label's formula gives 1/2 * 14 = 7.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "SensorMeasType.PV_Average", "1a9ea8da-527d-4729-bc49-13fe1a407530", "PV = 1/2 * (SV_1 + SV_2)", ".")]
        PV_Average = 192
    }
}
