using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Infrastructure.Exceptions;


namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces
{
    /// <summary>
    /// Interface definition to inject asynchronous execution
    /// </summary>
    public interface IAsyncCallContainer : ICallContainer
    {
        #region Properties
        /// <summary>
        /// Retrieves the thread mode
        /// </summary>
        ThreadModes ThreadMode { get; }


        /// <summary>
        /// Retrieves the async call parameters
        /// </summary>
        object[] AsyncCallParameter { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Creates a container for a response
        /// </summary>
        /// <param name="responseParameters">Response parameters</param>
        /// <returns></returns>
        IAsyncCallContainer CreateResponse(params object[] responseParameters);
        #endregion
    }


    /// <summary>
    /// Defines a call container interface
    /// </summary>
    public interface ICallContainer
    {
        #region Properties
        /// <summary>
        /// Retrieves the default return value
        /// </summary>
        object DefaultValue { get; }


        /// <summary>
        /// Retrieves or sets the nested handle
        /// </summary>
        NestedHandleObject NestedHandle { get; set; }


        /// <summary>
        /// REtrieves the call mode
        /// </summary>
        CallModes CallMode { get; }
        #endregion
    }


    /// <summary>
    /// Interface defintion to inject synchronies execution
    /// </summary>
    public interface ISyncCallContainer : ICallContainer
    {
        #region Properties

        /// <summary>
        /// Used to determine the indented execution mode
        /// </summary>
        ExecutionModes ExecutionMode { get; }


        /// <summary>
        /// Checks wether a nested synchronous call is allowed
        /// </summary>
        /// <param name="nestedCall"></param>
        /// <returns></returns>
        bool IsNestedExecutionAllowed(ICallContainer nestedCall);
        #endregion
    }
}
