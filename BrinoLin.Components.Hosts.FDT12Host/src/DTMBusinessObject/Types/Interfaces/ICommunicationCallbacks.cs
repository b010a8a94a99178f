using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces
{
    /// <summary>
    /// Communication callback interface definition
    /// </summary>
    internal interface ICommunicationCallbacks
    {
        #region Methods

        /// <summary>
        /// Is called when a Fieldbus telegram must be aborted
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="abortPrimaryConnection">Indicates, if the primary connection must be tetdown</param>
        /// <param name="fieldbusFrame">Telegram to be sent</param>
        void AbortRequest(NestedHandleObject nestedHandleObject, int callIdentifier, bool abortPrimaryConnection, string fieldbusFrame);


        /// <summary>
        /// Is called when a connection must be established
        /// </summary>
        /// <param name="sender">Interface pointer that sent this request</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">See Jigfdt interface</param>
        /// <param name="protocolId">See Jigfdt interface</param>
        /// <param name="fieldbusFrame">Telegram to send</param>
        void ConnectRequestRequest(ISignalConnector sender, int callIdentifier, string invokeId, string protocolId, string fieldbusFrame);
        
        
        /// <summary>
        /// Is called when a connection must be destroyed
        /// </summary>
        /// <param name="sender">Interface pointer that sent this request</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">See Jigfdt interface</param>
        /// <param name="fieldbusFrame">Telegram to send</param>
        void DisconnectRequestRequest(ISignalConnector sender, int callIdentifier, string invokeId, string fieldbusFrame);

        
        /// <summary>
        /// Is called when a Fieldbus telegram must be transmitted
        /// </summary>
        /// <param name="sender">Interface pointer that sent this request</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">See Jigfdt interface</param>
        /// <param name="fieldbusFrame">Telegram to send</param>
        void TransactionRequestRequest(ISignalConnector sender, int callIdentifier, string invokeId, string fieldbusFrame);
        #endregion
    }
}
