/*
 * Carries the data needed to create a control-based function by adding the function's instance
 * handle, identifier and parameters to the control port data. The constructor checks its contracts
 * before storing anything and passes the control, module name and channel URI to the base class.
 * OnGetHashData then adds the three function fields ahead of the base class's fields.
 */
namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
    using System.Collections;
    using System.Windows.Forms;
    using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
    using BrinoLin.Infrastructure.DesignByContract;
    using System;

    /// <summary>
    /// Data class for creating control based functions. Needed for serialization. May be used to transmit non standard data
    /// across module boundaries.
    /// </summary>
    [Serializable]    
    public class GUIFunctionInitializationData : ControlPortInitializationData
    {
        #region Fields.
        public readonly FunctionInstanceHandle FunctionInstanceHandle;
        public readonly FunctionIdentifier FunctionIdentifier;
        public readonly FunctionParameters FunctionParameters;
        #endregion

        #region Construction.
        public GUIFunctionInitializationData(   FunctionInstanceHandle functionHandle, 
                                                FunctionIdentifier functionIdentifier, 
                                                FunctionParameters parameters,
                                                Control control, 
                                                string providerModuleName, 
                                                string remotingChanelUri)
            :base(control, providerModuleName, remotingChanelUri)
        {
            // The handle and identifier must be non-null, and the identifier must carry a function
            // name; parameters are not checked, so FunctionParameters may be null.
            DbC.RequireParameterNotNull(this, functionHandle);
            DbC.RequireParameterNotNull(this, functionIdentifier);
            DbC.Require(this, functionIdentifier.FunctionName != null, "The GUI function name is not set correctly.");
            FunctionInstanceHandle = functionHandle;
            FunctionIdentifier = functionIdentifier;
            FunctionParameters = parameters;
        }
        #endregion

        /// <summary>
        /// Order matters for the hash field list: the three function fields go first, then the base
        /// class appends its own.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(FunctionInstanceHandle);
            customHashFields.Add(FunctionIdentifier);
            customHashFields.Add(FunctionParameters);
            base.OnGetHashData(customHashFields);
        }
    }
}
