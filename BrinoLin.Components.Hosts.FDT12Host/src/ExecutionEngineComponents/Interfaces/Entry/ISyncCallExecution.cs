using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;


namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry
{
    /// <summary>
    /// Interfaces that defines the synchronous execution mechanism provided by the execution engine framework to inject synchronous calls
    /// </summary>
    /// <remarks>
    /// To actually support synchronous execution, this interface has to be implemented by the owner of the execution engine framework.
    /// It will be applied to the protected method "InterruptableExecution" by using the provided <see cref="ExecuteSynchronous"/> sample implementation. 
    /// </remarks>
    public interface ISyncCallExecution
    {
        #region Methods

        /// <summary>
        /// Injects a synchronous call
        /// </summary>
        /// <param name="syncCall">Contains necessary information to execute the targeted synchronous call</param>
        /// <returns>A call specific return code</returns>
        object Execute(ISyncCallContainer syncCall);
        #endregion
    }
}
