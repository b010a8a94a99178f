/*
 * Flags enumeration of device diagnosis values, where each named entry carries a localized label,
 * help text and status image through attributes that point into a string resource set.
 */
using PrireLin.Infrastructure.Helper;
using System;

namespace PnpbDtm.Shared
{
    /// <summary>
    /// Each value is its own bit, so NoDiag and ProfinetConfigError can combine to 0x03; None is
    /// marked not visible.
    /// </summary>
    [Flags]
    public enum ECustomDeviceDiag : uint
    {
        [EnumEntryVisibleAttribute(false)]
        [EnumEntryLabelAttribute()]
        None = 0x00,

        [EnumEntryLabelAttribute("PnpbDtm.Shared.Strings", "ECustomDeviceDiag.NoDiag.Label", "f2a45637-5daf-451e-9f1d-664d8cd4c6e8", "No error", "n.a.")]
        [EnumEntryHelpAttribute("PnpbDtm.Shared.Strings", "ECustomDeviceDiag.NoDiag.Help", "648472bb-580f-4291-b827-cc7bb75498a4", "Device reports no diagnosis info", "n.a.")]
        [EnumEntryImageAttribute("DataTypes.Namur.Icons", "DeviceStatus.Ok")]
        NoDiag = 0x01,

        [EnumEntryLabelAttribute("PnpbDtm.Shared.Strings", "ECustomDeviceDiag.ProfinetConfigError.Label", "d8368b8c-4c3f-416a-9d70-9a446722823f", "Profinet config. error", "n.a.")]
        [EnumEntryHelpAttribute("PnpbDtm.Shared.Strings", "ECustomDeviceDiag.ProfinetConfigError.Help", "cb645712-3e5f-482a-a848-7693efbc64de", "Profinet configuration error", "n.a.")]
        [EnumEntryImageAttribute("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        ProfinetConfigError = 0x02,
    }
}
