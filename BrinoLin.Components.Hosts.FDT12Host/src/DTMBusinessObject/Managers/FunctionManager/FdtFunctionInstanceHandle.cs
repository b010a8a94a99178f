using System;
using System.Collections;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager
{
    /// <summary>
    /// Handle of a function instance that the host runs for an FDT request; it is identified by
    /// the FDT invoke id. Serializable, because handles leave the server in client notifications.
    /// </summary>
    [Serializable]
    internal class FdtFunctionInstanceHandle : FunctionInstanceHandle
    {
        public readonly string InvokeId;

        public FdtFunctionInstanceHandle(string invokeId)
        {
            InvokeId = invokeId;
        }

        public override string ToString()
        {
            return "FdtFunctionInstanceHandle: " + InvokeId;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(InvokeId);
        }
    }
}
