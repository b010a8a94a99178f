namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
    using System;
    using System.Collections;
    using BrinoLin.Services;
    using BrinoLin.Infrastructure.Logging;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.AsynchronousExecution;
	using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
	using BrinoLin.BasicDataTypes;
    
    /// <summary>
    /// This class is used to pass parameters to custom functions
    /// </summary>
    [Serializable]
    public class CoDIAValueFunctionParameters : FunctionParameters 
    {
        #region Fields

        /// <summary>
        /// Holds the reference to base parameter values
        /// </summary>
        public readonly FunctionParameters Parameters;

        /// <summary>
        /// A parameter that is to be passed to custom functions
        /// </summary>
        public readonly CoDIAValue[] Parameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoDIAValueFunctionParameters"/> class.
        /// </summary>
        /// <param name="parameters">A base parameter to be passed to this service parameter</param>
        /// <param name="parameter">A parameter to be passed to custom function</param>
        public CoDIAValueFunctionParameters(FunctionParameters parameters, CoDIAValue[] parameter) {
            // The arrays are stored by reference, so later changes to the caller's array show up
            // here.
            Parameter = parameter;
            Parameters = parameters;
        }
        
        /// <summary>
        /// Gets the serialized data.
        /// </summary>
        /// <param name="customHashFields">The list of fields to which append service parameter data</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // Only the value array goes into the hash data; the wrapped base Parameters object is
            // not included.
            customHashFields.Add(Parameter);
        }

        #endregion
    }
}
