namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// State of the hardware write protection (HW_WRITE_PROTECTION), one byte on the device.
    /// </summary>
    public enum EWriteProtection : int
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "WriteProtection.NotProtected", "b651c355-2346-4b51-93f3-29e62afe1710", "Not write protected", ".")]
        NotProtected = 0,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "WriteProtection.Protected", "85ef5582-2d51-40a6-aa0a-235b688d1d97", "Write protected", ".")]
        Protected = 1
    }
}
