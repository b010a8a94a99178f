/*
 * Flags enumeration of device status values with localized label and help attributes; None is
 * marked not visible.
 */
using PrireLin.Infrastructure.Helper;
using System;

namespace PnpbDtm.Shared
{
    [Flags]
    public enum ECustomDeviceStatus : uint
    {
        [EnumEntryVisibleAttribute(false)]
        [EnumEntryLabelAttribute()]
        None = 0x00,


        /// <summary>
        /// NoStatus takes its image attribute from a name and two numbers rather than an icon set,
        /// and UnconfiguredActiveDevice has no image attribute.
        /// </summary>
        [EnumEntryLabelAttribute("PnpbDtm.Shared.Strings", "ECustomDeviceStatus.NoStatus.Label", "a2789649-d7af-48b1-bfda-0abc8f41235a", "---", "n.a.")]
        [EnumEntryHelpAttribute("PnpbDtm.Shared.Strings", "ECustomDeviceStatus.NoStatus.Help", "1c8d399d-e617-4e4e-a79b-64cc6b68816a", "Device reports no status info", "n.a.")]
        [EnumEntryImageAttribute("12px", 12, 12)]
        NoStatus = 0x01,

        /// <summary>
        /// Separate bit from NoStatus, so both can be set at once as 0x03.
        /// </summary>
        [EnumEntryLabelAttribute("PnpbDtm.Shared.Strings", "ECustomDeviceStatus.UnconfiguredActiveDevice.Label", "46d5afb6-32e3-4eb5-a027-4f813724331d", "Device unconfigured", "n.a.")]
        [EnumEntryHelpAttribute("PnpbDtm.Shared.Strings", "ECustomDeviceStatus.UnconfiguredActiveDevice.Help", "c1f30fb0-6a95-4515-b55e-3fc0d31e4771", "Device is active but not configured in Profinet IO", "n.a.")]
        UnconfiguredActiveDevice = 0x02,
    }
}
