/*
 * Defines six device status categories, values 0 to 5, each with a localized label, help text and
 * three icons from DataTypes.Namur.Icons at 16, 32 and 12 pixels. On every entry the 16 pixel
 * image is the one marked IsDefault, and the resource keys use the prefix Ne107Status rather than
 * the enum's own name.
 */
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    public enum ENE107Status
    {
        /// <summary>
        /// Good is 0, so a zero or unset status reads as Good; its icon resources are named
        /// DeviceStatus.Ok, not after the entry.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "Ne107Status.Good.Help", "f02f935a-7c1b-4181-893e-90a6dc0f5767", "Diagnostics active", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "Ne107Status.Good.Label", "9eda3a83-9c5e-4dee-aca0-6c03006482e6", "Good", ".")]
        [EnumEntryImageEntry("x16", "DataTypes.Namur.Icons", "DeviceStatus.Ok", IsDefault = true)]
        [EnumEntryImageEntry("x32", "DataTypes.Namur.Icons", "DeviceStatus.Ok.32px")]
        [EnumEntryImageEntry("x12", "DataTypes.Namur.Icons", "DeviceStatus.Ok.12px")]
        Good = 0,
        /// <summary>
        /// Passive's icons come from the DeviceStatus.Disabled resources, and its help text says
        /// diagnostics are passive instead of repeating the label.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "Ne107Status.Passive.Help", "d68d3e6b-7c70-4ff1-900a-48440c8f7a1e", "Diagnostics passive", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "Ne107Status.Passive.Label", "0f328c94-5a8d-4887-acbe-994cc6efb481", "Passive", ".")]
        [EnumEntryImageEntry("x16", "DataTypes.Namur.Icons", "DeviceStatus.Disabled", IsDefault = true)]
        [EnumEntryImageEntry("x32", "DataTypes.Namur.Icons", "DeviceStatus.Disabled.32px")]
        [EnumEntryImageEntry("x12", "DataTypes.Namur.Icons", "DeviceStatus.Disabled.12px")]
        Passive = 1,
        /// <summary>
        /// FunctionCheck draws its images from DeviceStatus.UnderTest; its label and help hold the
        /// same default text under two separate keys.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "Ne107Status.FunctionCheck.Help", "84bf9b1d-041d-49eb-ba8b-17877e6533f3", "Check function", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "Ne107Status.FunctionCheck.Label", "73b8ef61-e6b5-4a38-9a01-23e052c5344a", "Check function", ".")]
        [EnumEntryImageEntry("x16", "DataTypes.Namur.Icons", "DeviceStatus.UnderTest", IsDefault = true)]
        [EnumEntryImageEntry("x32", "DataTypes.Namur.Icons", "DeviceStatus.UnderTest.32px")]
        [EnumEntryImageEntry("x12", "DataTypes.Namur.Icons", "DeviceStatus.UnderTest.12px")]
        FunctionCheck = 2,
        /// <summary>
        /// MaintenanceRequired and the entry after it keep image names that match the entry names,
        /// with the .32px and .12px suffixes marking the larger and smaller icons.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "Ne107Status.MaintenanceRequired.Help", "b0a824a1-414a-455b-8453-99ac3be470c4", "Maintenance required", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "Ne107Status.MaintenanceRequired.Label", "7a7afa58-6888-4fe5-b956-258901618598", "Maintenance required", ".")]
        [EnumEntryImageEntry("x16", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired", IsDefault = true)]
        [EnumEntryImageEntry("x32", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired.32px")]
        [EnumEntryImageEntry("x12", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired.12px")]
        MaintenanceRequired = 3,
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "Ne107Status.OutOfSpecification.Help", "e0052572-bf37-4888-bd63-73a323e44a34", "Out of specification", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "Ne107Status.OutOfSpecification.Label", "81f4e13e-a5fc-499c-86f6-07b0207d8bfd", "Out of specification", ".")]
        [EnumEntryImageEntry("x16", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification", IsDefault = true)]
        [EnumEntryImageEntry("x32", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification.32px")]
        [EnumEntryImageEntry("x12", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification.12px")]
        OutOfSpecification = 4,
        /// <summary>
        /// Fail is the last value, 5, and its images are named DeviceStatus.Failure; any value
        /// above 5 cast to this enum matches no entry.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "Ne107Status.Fail.Help", "d4dc27f2-ae03-4660-b975-7c473f8b28ad", "Failure", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "Ne107Status.Fail.Label", "9398826b-a1f0-4c36-8c93-b29d816bf50d", "Failure", ".")]
        [EnumEntryImageEntry("x16", "DataTypes.Namur.Icons", "DeviceStatus.Failure", IsDefault = true)]
        [EnumEntryImageEntry("x32", "DataTypes.Namur.Icons", "DeviceStatus.Failure.32px")]
        [EnumEntryImageEntry("x12", "DataTypes.Namur.Icons", "DeviceStatus.Failure.12px")]
        Fail = 5
    }
}
