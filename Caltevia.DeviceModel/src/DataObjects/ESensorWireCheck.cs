/*
 * Holds a sensor's wire fault flags as a uint bit set in which SC and LB combine, so 3 means both.
 */
using PrireLin.Infrastructure.Helper;
using System;

namespace Caltevia.DeviceModel.DataObjects
{
    [Flags]
    public enum ESensorWireCheck : uint
    {
        /// <summary>
        /// None is 0, so HasFlag(None) returns true for every value.
        /// </summary>
        [EnumEntryVisible(false)]
        [EnumEntryLabel()]
        None = 0,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorWireCheck.SC.Label", "b2fad34d-a9f8-4c04-9067-f614bb5ebbcc", "Lead short circuit", "Label of enum entry of VCTB 'SENSOR(_X)_WIRE_CHECK' field")]
        SC = 1,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorWireCheck.LB.Label", "56f40773-a6b1-409f-a7bf-6e57bd3587d9", "Lead breakage", "Label of enum entry of VCTB 'SENSOR(_X)_WIRE_CHECK' field")]
        LB = 2
    }
}
