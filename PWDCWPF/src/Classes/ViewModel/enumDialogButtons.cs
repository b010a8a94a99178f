/*
 * Button sets for a dialog, from Ok alone to the retry variants; Ok is zero, the default, and the
 * rest count up by one.
 */
using System.Diagnostics.CodeAnalysis;
using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.Data.DataItem;
using IxmeLix5;
using static System.Net.Mime.MediaTypeNames;

namespace PWDCWPF.Classes.ViewModel
{
    /// <summary>
    /// similar to messagebox buttons
    /// </summary>
    public enum enumDialogButtons
    {
        Ok = 0,
        OkCancel,
        YesNo,
        YesNoCancel,
        CancelRetryIgnore,
        RetryCancel
    }
}
