/*
 * Flags for the valve monitoring functions a device has enabled, where TravelTime and TravelCount
 * are separate bits that can be set together as 3.
 */
namespace Caltevia.DeviceModel.DataObjects
{
    using PrireLin.Infrastructure.Helper;
    using System;

    [Flags]
    public enum EValveMonitoring : uint
    {
        /// <summary>
        /// None is 0, meaning neither kind of monitoring is set, and it is marked not visible with
        /// EnumEntryVisible(false).
        /// </summary>
        [EnumEntryLabel]
        [EnumEntryVisible(false)]
        None = 0,
        /// <summary>
        /// Both bits carry the same label "Enabled", so only their help texts tell them apart:
        /// breakaway/transit times here, stroke count limit below.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "EValveMonitoring.TravelTime.Label", "5fd5244e-6dc8-4290-8810-b536a11fbf28", "Enabled", "Label of enum entry of VCTB 'VALVE_MONITORING' field")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "EValveMonitoring.TravelTime.Help", "18714794-dd00-4ca2-892f-5673e460b074", "Indicates if device monitors the adjusted breakaway/transit times", "Help of enum entry of VCTB 'VALVE_MONITORING' field")]
        TravelTime = 1,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "EValveMonitoring.TravelCount.Label", "f660cf69-0c34-477e-8424-3ee9aaeb84c3", "Enabled", "Label of enum entry of VCTB 'VALVE_MONITORING' field")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "EValveMonitoring.TravelCount.Help", "8e74b032-08db-489d-b607-d163909c88df", "Indicates if device monitors the adjusted stroke count limit", "Help of enum entry of VCTB 'VALVE_MONITORING' field")]
        TravelCount = 2,
    }
}
