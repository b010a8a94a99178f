namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
    using System;
    using BrinoLin.Infrastructure.Logging;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.Localization;
    
    /// <summary>
    /// This class is used to create service parameter to function executioin service
    /// </summary>
    [Serializable]
    public abstract class FunctionParameters : CustomHashDataServiceParameterBase 
    {
        #region Constructors

        /// <summary>
        /// Abstract with a protected constructor, so parameter objects are always created through a
        /// concrete subclass such as CoDIAValueFunctionParameters.
        /// </summary>
        protected FunctionParameters():base()
        {
            
        }

        #endregion
    }
}
