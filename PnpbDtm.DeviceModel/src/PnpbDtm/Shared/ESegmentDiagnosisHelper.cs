using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;

namespace PnpbDtm.Shared
{
    /// <summary>
    /// This class contains all functionality related to the methods of ESegmentDiagnosis
    /// </summary>
    public static class ESegmentDiagnosisHelper
    {
        /// <summary>
        /// Decides which severity shall be used to display the diagnosis 
        /// </summary>
        public static ENamurStatus GetDiagSeverity(ESegmentDiagnosis diag)
        {
            // Order matters: Fault outranks maintenance demanded, which outranks maintenance
            // required, so combined flags report the most severe status; with none set the result
            // is Ok.
            if ((diag & ESegmentDiagnosis.SummaryStatusFault) != 0)
                return ENamurStatus.Failure;
            if ((diag & ESegmentDiagnosis.SummaryStatusMaintenanceDemanded) != 0)
                return ENamurStatus.OutOfSpecification;
            if ((diag & ESegmentDiagnosis.SummaryStatusMaintenanceRequired) != 0)
                return ENamurStatus.MaintenanceRequired;
            return ENamurStatus.Ok;
        }
    }
}
