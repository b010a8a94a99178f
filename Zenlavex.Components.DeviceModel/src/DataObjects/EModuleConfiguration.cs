/*
 * Names the module configurations a device can be set to, with one help entry and one label entry
 * per member from the Sk3DeviceModel.Strings table, so each option can be shown and explained. The
 * values build on each other: 0 offers no device parameters, 1 adds PA master settings, and 2 adds
 * ADM settings on top of those.
 */
using PrireLin.Infrastructure.Helper;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    public enum EModuleConfiguration
    {
        /// <summary>
        /// Default is 0, so default(EModuleConfiguration) and an unset field of this type read as
        /// Default.
        /// </summary>
        [EnumEntryHelp("Sk3DeviceModel.Strings", "ModuleConfigurationEnumListEntryDefault_Help", "fc40df32-3a35-4006-9e1a-223995fa2efd",
            "The default module provides no device parameter settings", "Channel assignment parameter")]
        [EnumEntryLabel("Sk3DeviceModel.Strings", "ModuleConfigurationEnumListEntryDefault", "8c64e290-2d77-48fc-9500-fb8f62092a0b",
            "Default", "Channel assignment parameter")]
        Default = 0,

        [EnumEntryHelp("Sk3DeviceModel.Strings", "ModuleConfigurationEnumListEntryPaBusConfiguration_Help", "7e856613-8ab3-4e74-a478-c3d03d71fee3",
            "The PA bus configuration provides PA master settings", "Channel assignment parameter")]
        [EnumEntryLabel("Sk3DeviceModel.Strings", "ModuleConfigurationEnumListEntryPaBusConfiguration", "81478016-bdea-46ee-bc9e-691198e826e0",
            "PA Bus Configuration", "Channel assignment parameter")]
        PABusConfiguration = 1,

        [EnumEntryHelp("Sk3DeviceModel.Strings", "ModuleConfigurationEnumListEntryPaBusConfigurationDiag_Help", "47b4a0b5-246b-4970-a2bc-c1b5c0943af8",
            "The PA Bus Configuration + ADM module provides PA master and ADM settings", "Channel assignment parameter")]
        [EnumEntryLabel("Sk3DeviceModel.Strings", "ModuleConfigurationEnumListEntryPaBusConfigurationDiag", "9756135b-fa4b-41cd-93e8-5a47d0a982c7",
            "PA Bus Configuration + ADM", "Channel assignment parameter")]
        PABusConfigurationDiag = 2
    }
}
