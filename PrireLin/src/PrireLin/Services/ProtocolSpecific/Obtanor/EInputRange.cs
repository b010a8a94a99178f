namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Input range of a sensor input (INPUT_RANGE), one byte on the device; the ranges below 251 are the device maker's.
    /// </summary>
    public enum EInputRange : int
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "InputRange.None", "1f27103e-d2c9-464f-b286-3c702749ae20", "None", ".")]
        None = 251
    }
}
