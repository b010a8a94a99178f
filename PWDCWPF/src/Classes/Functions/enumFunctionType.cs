/*
 * Names four kinds of function: upload, download, user interface and add-in.
 */
using System.Diagnostics.CodeAnalysis;
using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.Data.DataItem;
using IxmeLix5;

namespace PWDCWPF.Classes.Functions
{
    /// <summary> definie event type</summary>
    public enum enumFunctionType
    {
        Upload,
        Download,
        UiFunction,
        AddinFunction
    }
}
