using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;


namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Exit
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
        /// Call back to handle synchronous calls
        /// </summary>
        /// <param name="syncCall">Contains the call to be handled</param>
        /// <returns>Returns the expected return value synchronously</returns>
        object Execute(ICallContainer syncCall);
        #endregion
    }
}
