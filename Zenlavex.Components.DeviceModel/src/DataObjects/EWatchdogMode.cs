/*
 * Chooses how the watchdog time is handled between the DP side and the PA side: Transparent passes
 * it on unchanged, and Fixed replaces it with a fixed value. Each choice has a help and a label
 * entry in Sk3DeviceModel.Strings.
 */
using PrireLin.Infrastructure.Helper;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    public enum EWatchdogMode
    {
        /// <summary>
        /// Transparent is 0, so default(EWatchdogMode) and an unset field of this type mean the
        /// time is forwarded unchanged.
        /// </summary>
        [EnumEntryHelp("Sk3DeviceModel.Strings", "MbpWatchdogModeTransparent_Help", "b30e3a1e-366f-4c84-9749-813d3066188b",
            "Watchdog time is forwarded from DP to PA without being changed", "MBP Master Device Model Parameter")]
        [EnumEntryLabel("Sk3DeviceModel.Strings", "MbpWatchdogModeTransparent", "f4dbbe4e-0c2d-48c5-a234-128786746c46",
            "Transparent", "MBP Master Device Model Parameter")]
        Transparent = 0,

        [EnumEntryHelp("Sk3DeviceModel.Strings", "MbpWatchdogModeFixed_Help", "1d5935e0-1081-48e3-86cd-80f49e9fa4fb",
            "Watchdog time is replaced by a fixed value on PA side", "MBP Master Device Model Parameter")]
        [EnumEntryLabel("Sk3DeviceModel.Strings", "MbpWatchdogModeFixed", "385059fb-5857-4216-bbfc-dc4e18c2637a",
            "Fixed", "MBP Master Device Model Parameter")]
        Fixed = 1
    }
}
