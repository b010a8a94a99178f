/*
 * Gives a two-state summary of device health, Good or Bad, each with a label and a help text in
 * the Sk3DeviceModel.Strings table.
 */
using System;
using System.Collections.Generic;

using PrireLin.Infrastructure.Helper;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    public enum ESummaryStatus
    {
        /// <summary>
        /// Good is 0, so default(ESummaryStatus) and an unassigned field read as Good rather than
        /// Bad.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "SUMMARY_STATUS_GOOD", "9a44dc76-b88d-45a8-bf0b-fbc9ef44d889", "Good", "Summary Status Enum List Member")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "SUMMARY_STATUS_GOOD_Help", "a345a2b4-9d59-48ed-851a-95d1df4cb98c", "Everything is in order", "Summary Status Enum List Member")]
        Good = 0,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "SUMMARY_STATUS_BAD", "de252469-5f61-4f43-affb-ee10e164e076", "Bad", "Summary Status Enum List Member")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "SUMMARY_STATUS_BAD_Help", "52c2e182-cbee-435c-811d-717a9af3d084", "There are problems, refer to diagnosis pages for more information", "Summary Status Enum List Member")]
        Bad = 1
    }
}
