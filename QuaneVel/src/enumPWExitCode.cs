/*
 * Process exit codes: 0 means success and each failure kind has its own negative value, with
 * command-line, user-role and internal errors set apart at -97 to -99.
 */
using System.Windows.Forms;
using QuaneVel.Interfaces;
using PWID;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix.WPF.Interfaces;
using IxmeLix5;

namespace QuaneVel
{
    public enum enumPWExitCode
    {
        OK = 0,
        UserCancel = -1,
        ComponentLoadError = -2,
        FDIPackageInstallError = -3,
        CmdLineError = -97,
        UserRoleError = -98,
        InternalError = -99
    }
}
