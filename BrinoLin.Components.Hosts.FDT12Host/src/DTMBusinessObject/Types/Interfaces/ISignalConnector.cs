namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces
{
    /// <summary>
    /// Defines signal connection routine that will be used by the proxy and DTM implementations
    /// </summary>
    public interface ISignalConnector
    {
        #region Methods

        /// <summary>
        /// Connect to signal directly
        /// </summary>
        /// <param name="callIdentifier">The synchronization identifier used for synchronous calls</param>
        /// <param name="callRuntimeInformation">Contains call runtime information</param>
        void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation);
        #endregion
    }
}
