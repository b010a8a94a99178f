/*
 * Selects how the device gets its time by NTP: polling servers, listening to broadcasts, or off.
 * Each mode has a label, and the two active modes also have a help text.
 */
using PrireLin.Infrastructure.Helper;

namespace PnpbDtm.DeviceModel.Structure
{
    /// <summary>
    /// Disabled is declared last but has value 0, so it is the default value, and Enum.GetValues
    /// lists it first.
    /// </summary>
    public enum ENtpServerMode
    {
        [EnumEntryHelp("PnpbDtm.DeviceModel.Strings", "Firmware.ENtpServerMode.SNTP_MODE_POLL.Help", "4bbfd628-6e16-467b-8320-3893d743a81e", "Device actively polls the configured NTP servers for an actual time.", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryLabel("PnpbDtm.DeviceModel.Strings", "Firmware.ENtpServerMode.SNTP_MODE_POLL", "ea5a7192-88db-4a7a-88fc-f1945d6b1ef2", "Poll", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        SNTP_MODE_POLL = 1,

        /// <summary>
        /// Listen depends on a local NTP server sending broadcasts; in this mode the device only
        /// listens.
        /// </summary>
        [EnumEntryHelp("PnpbDtm.DeviceModel.Strings", "Firmware.ENtpServerMode.SNTP_MODE_LISTEN.Help", "b2e171b8-758b-462f-bb7c-e29c543465d1", "Device only listens to NTP broadcasts sent out by a local NTP server.", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryLabel("PnpbDtm.DeviceModel.Strings", "Firmware.ENtpServerMode.SNTP_MODE_LISTEN", "9683710b-46a7-465b-841e-f8927e809734", "Listen", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        SNTP_MODE_LISTEN = 2,

        /// <summary>
        /// This is the only member without an EnumEntryHelp attribute.
        /// </summary>
        [EnumEntryLabel("PnpbDtm.DeviceModel.Strings", "Firmware.ENtpServerMode.SNTP_MODE_DISABLED", "3ccc9eae-da64-4326-9b70-bdfd7a3d5b98", "Disabled", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        SNTP_MODE_DISABLED = 0,
    }
}
