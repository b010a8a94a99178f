/*
 * Reduces a system diagnosis flag set to the single NAMUR status used to display it.
 */
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;

namespace PnpbDtm.DeviceModel.Firmware
{
    public static class ESystemDiagnosisHelper
    {
        /// <summary>
        /// Decides which severity shall be used to display the diagnosis 
        /// </summary>
        public static ENamurStatus GetDiagSeverity(ESystemDiagnosis diag)
        {
            // Checks run from most to least severe, so fault plus maintenance required gives
            // Failure; no summary bit set gives Ok.
            if ((diag & ESystemDiagnosis.SummaryStatusFault) != 0)
                return ENamurStatus.Failure;
            if ((diag & ESystemDiagnosis.SummaryStatusMaintenanceDemanded) != 0)
                return ENamurStatus.OutOfSpecification;
            if ((diag & ESystemDiagnosis.SummaryStatusMaintenanceRequired) != 0)
                return ENamurStatus.MaintenanceRequired;
            return ENamurStatus.Ok;
        }
    }
}
