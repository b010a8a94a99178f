/*
 * Three button states, with Disabled as zero, so a default value means disabled.
 */
using System.Diagnostics.CodeAnalysis;
using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.Data.DataItem;
using IxmeLix5;

namespace PWDCWPF.Classes.ViewModel
{
    /// <summary>
    /// possible button states
    /// </summary>
    public enum enumButtonState
    {
        Disabled = 0,
        Enabled,
        Active
    }
}
