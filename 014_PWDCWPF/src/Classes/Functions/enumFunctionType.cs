using System.Diagnostics.CodeAnalysis;
using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.BaseClasses.ConstDefinitions;
using PWBaseAddin.BaseClasses.FactoryFunctions;
using PWBaseAddin.BaseClasses.Functions;
using PWBaseAddin.BaseClasses.HelperClasses;
using PWBaseAddin.BaseClasses.Helpers.WinFormHost;
using PWBaseAddin.BaseClasses.Properties;
using PWBaseAddin.BaseClasses.States;
using PWDCWPF.Classes.Data.DataItem;
using IxmeLix5;
using PWBaseAddin.BaseClasses.Helpers.FileStatus;

namespace PWDCWPF.Classes.Functions
{
    /// <summary> definie event type</summary>
    public enum enumFunctionType
    {
        /// <summary>
        /// Implicit values 0 to 3 in declaration order. Inserting a member shifts the numbers of
        /// the members after it.
        /// </summary>
        Upload,
        Download,
        UiFunction,
        AddinFunction
    }
}
