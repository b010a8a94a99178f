using System;
using System.Reflection;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types
{
    /// <summary>
    /// The error handler delegate
    /// </summary>
    /// <param name="method">The corresponding method</param>
    /// <param name="ex">The occured exception</param>
    /// <param name="showMessage">Indicates, whether a message should be shown or not</param>
    /// <param name="propagateException">Indicates, whether the exception should be propated to an outer function</param>
    public delegate void ErrorHandlerDelegate(MethodBase method, Exception ex, bool showMessage, bool propagateException);
}
