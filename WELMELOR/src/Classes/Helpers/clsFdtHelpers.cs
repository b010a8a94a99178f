/*
 * Turns an FDT application id string into the frame's user interface type with one parse and one
 * switch. There are three outcomes: a listed id maps to its own type, a parsed but unlisted id
 * maps to network management, and a string that does not parse maps to device-defined.
 */
using System;
using PWID.Enumerations;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// Maps FDT application ids (the caption a DTM passes when captionIsApplicationId is set) to
    /// the frame's user interface types.
    /// </summary>
    internal static class clsFdtHelpers
    {
        internal static QuaneVelEnumUserinterfaceType GetUserInterfaceType(string applicationid)
        {
            Fdt.ApplicationId id;
            // Parsing ignores case, so "main" and "MAIN" both give Main. A null or unknown name
            // fails and returns device-defined. A numeric string parses even when no member has
            // that value, and it then reaches the default branch.
            if (!Enum.TryParse(applicationid, true, out id))
            {
                return QuaneVelEnumUserinterfaceType.PW_FRM_DEVICEDEFINED;
            }
            switch (id)
            {
                case Fdt.ApplicationId.Main:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_MAINOPERATION;
                case Fdt.ApplicationId.Identify:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_IDENTIFY;
                case Fdt.ApplicationId.Configuration:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_CONFIGURATION;
                case Fdt.ApplicationId.OfflineParametrisation:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_PARAMETER;
                case Fdt.ApplicationId.OnlineParametrisation:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_ONLINE;
                case Fdt.ApplicationId.OfflineCompare:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_OFFLINE_COMPARE;
                case Fdt.ApplicationId.OnlineCompare:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_ONLINE_COMPARE;
                case Fdt.ApplicationId.Diagnosis:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_DIAGNOSIS;
                case Fdt.ApplicationId.MeasureValue:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_MEASUREMENT;
                case Fdt.ApplicationId.SetPoint:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_SETVALUE;
                case Fdt.ApplicationId.Simulation:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_SIMULATE;
                case Fdt.ApplicationId.Calibration:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_CALIBRATION;
                case Fdt.ApplicationId.AssetManagement:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_ASSET_MANAGEMENT;
                case Fdt.ApplicationId.AuditTrail:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_AUDIT_TRAIL;
                // Any Fdt.ApplicationId value not named above lands here.
                default:
                    return QuaneVelEnumUserinterfaceType.PW_FRM_NETWORKMANAGEMENT;
            }
        }
    }
}
