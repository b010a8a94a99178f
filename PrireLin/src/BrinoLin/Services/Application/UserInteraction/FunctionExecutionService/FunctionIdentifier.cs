using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;

namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
    /// <summary>
    /// Names a function for <see cref="IFunctionExecutionServer.InvokeFunctionRequest"/>: the
    /// function name and, for functions with a user interface, the module that implements it.
    /// </summary>
    [Serializable]
    public class FunctionIdentifier : CustomHashDataServiceParameterBase
    {
        /// <summary>
        /// Name of the function in the server.
        /// </summary>
        public readonly string FunctionName;

        /// <summary>
        /// Module that implements the function (null when the server itself runs it).
        /// </summary>
        public readonly string ModuleName;

        /// <summary>
        /// Identifies the function of the given name.
        /// </summary>
        public FunctionIdentifier(string functionName)
            : this(functionName, null)
        {
        }

        /// <summary>
        /// Identifies the function of the given name implemented in the given module.
        /// </summary>
        public FunctionIdentifier(string functionName, string moduleName)
        {
            FunctionName = functionName;
            ModuleName = moduleName;
        }

        /// <summary>
        /// Identifies the function a descriptor describes (the server looks it up by its internal name).
        /// </summary>
        public FunctionIdentifier(FunctionDescriptor functionDescriptor)
            : this(functionDescriptor.InternalName)
        {
        }

        /// <summary>
        /// Identifies the print function of a printable function: the function manager registers it
        /// under the internal name of the function followed by "-print".
        /// </summary>
        public static FunctionIdentifier CreatePrintFunctionIdentifier(FunctionDescriptor functionDescriptor)
        {
            return new FunctionIdentifier(functionDescriptor.InternalName + "-print");
        }

        public override string ToString()
        {
            return "FunctionIdentifier: " + FunctionName + (ModuleName == null ? "" : " (Module: " + ModuleName + ")");
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(FunctionName);
            customHashFields.Add(ModuleName);
        }
    }
}
