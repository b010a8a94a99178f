using System;
using BrinoLin.Infrastructure.Localization;
using PrireLin;
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// EFsafeTypeXOFBOverride defines the different action how the output channel behaves when the fail state of
    /// the output is true (fail-state powerless input). 
    /// </summary>
    public enum EFsafeTypeXOFBOverride
    {
        /// <summary>
        /// Action according to Defined Actuator Action.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EFsafeTypeXOFBOverride.UseActuatorAction", @"d3a8bdb1-7a0e-4494-b2bc-d7d03115c7fd", @"Use mechanical fail-safe position", @".")]
        UseActuatorAction = 2
    }
}
