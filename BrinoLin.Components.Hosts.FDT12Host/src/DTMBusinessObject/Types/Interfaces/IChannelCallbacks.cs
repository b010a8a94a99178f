using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces
{
    /// <summary>
    /// Defines channel callbacks
    /// </summary>
    public interface IChannelCallbacks
    {
        #region Methods

        /// <summary>
        /// Is called when a Fieldbus telegram must be aborted
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="channelReference">channel reference</param>
        /// <param name="communicationReference">base communication reference</param>
        void OnAbortRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmChannel channelReference, string baseCommunicationReference, string communicationReference);


        /// <summary>
        /// Method is called when responding the disconnect service
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="channelReference">channel reference</param>
        /// <param name="baseCommunicationReference">base communication reference</param>
        /// <param name="successfulReleased">indicates, whether the FDT APP released the connection successfully or not</param>
        /// <param name="invokeId">See Jigfdt interface</param>
        /// <param name="response">See Jigfdt interface</param>
        void OnDisconnectResponseRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmChannel channelReference, string baseCommunicationReference, bool successfulReleased, string invokeId, string response);


        /// <summary>
        /// Method is called when responding the connect service
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="channelReference">channel reference</param>
        /// <param name="baseCommunicationReference">base communication reference</param>
        /// <param name="successfulCreated">indicates, whether the FDT APP created the connection successfully or not</param>
        /// <param name="invokeId">See Jigfdt interface</param>
        /// <param name="response">See Jigfdt interface</param>
        void OnConnectResponseRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmChannel channelReference, string baseCommunicationReference, bool successfulCreated, string invokeId, string response);


        /// <summary>
        /// Is called when the FDT Frame handled a Fieldbus response telegram
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="channelReference">channel reference</param>
        /// <param name="baseCommunicationReference">base communication reference</param>
        /// <param name="invokeId">See Jigfdt interface</param>
        /// <param name="response">See Jigfdt interface</param>
        void OnTransactionResponseRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmChannel channelReference, string baseCommunicationReference, string invokeId, string response);
        #endregion
    }
}
