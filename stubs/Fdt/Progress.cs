// Stand-in for the FDT 2 core library: Fdt.ApplicationId (the applications a DTM function serves)
// and Fdt.ProgressInfo (what a DTM reports of a running job).
namespace Fdt
{
    /// <summary>
    /// The applications a DTM function can serve; the frame labels its menus by these names.
    /// </summary>
    public enum ApplicationId
    {
        Main,
        Identify,
        Configuration,
        OfflineParametrisation,
        OnlineParametrisation,
        OfflineCompare,
        OnlineCompare,
        Diagnosis,
        MeasureValue,
        SetPoint,
        Simulation,
        Calibration,
        AssetManagement,
        AuditTrail,
        Network
    }

    /// <summary>
    /// How far a job has come, with a message for the user.
    /// </summary>
    public class ProgressInfo
    {
        public int PercentComplete { get; private set; }

        public string Message { get; private set; }

        public ProgressInfo(int percentComplete, string message)
        {
            this.PercentComplete = percentComplete;
            this.Message = message;
        }
    }
}
