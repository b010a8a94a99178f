namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// Defines a proxy interface for executing frame application functions directly.
    /// This proxy interface will be used if the frame application needs to invoke a function.
    /// This direct execution will not be serialized by a state machine and is not intended to be used by asynchronous execution.
    /// </summary>
    public interface IDtmDirectExecution
    {
        #region Methods
        /// <summary>
        /// Invokes a function on the DTM.
        /// </summary>
        /// <param name="callerSystemTag">SystemTag of calling routine</param>
        /// <param name="functionName">Name of the function to invoke</param>
        /// <param name="functionParameters">Function's parameters serialized as string array</param>
        /// <returns>Returns the result of the function serialized as object array</returns>
        object[] ExecuteDirect(string callerSystemTag, string functionName, string[] functionParameters);
        #endregion
    }
}
