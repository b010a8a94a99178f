using System;
using System.Runtime.Serialization;

using Fdt.Dtm.Network.Obtanor;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for response on a connect request of a Dpv0 device
    /// </summary>
    [DataContract]
    public class Dpv0ConnectResponse : ConnectResponse
    {
        #region Connect status enum
        ///<summary>
        /// Connect status indicating the state of the Device in its life list 
        ///</summary>
        [DataContract]
        public enum ObtanorConnectStatus
        {
            /// <summary>
            /// No Device in Data Exchange or Device At Life List,
            /// but accessible (with weaker functions) from other masters allowed
            /// </summary>
			[EnumMember]
            MasterConnectedOnly,
            /// <summary>
            /// Device is in the Life List – with the DPV0 level DP (this must be supported by the master) 
            /// </summary>
			[EnumMember]
            DeviceAtLifeList,
            /// <summary>
            /// Device is in the Data Exchange ( Data Exchange) of the same master
            /// </summary>
			[EnumMember]
            DeviceInDataExchange
        }
        #endregion

        #region Public fields, properties
        #region Static
        #endregion
        #region Instance

        /// <summary>
        /// Bus address of the Device
        /// </summary>
        [DataMember(IsRequired = true)]
        public ObtanorDeviceAddress BusAddress { get; set; }

        /// <summary>
        /// Connect status of the Device
        /// </summary>
        [DataMember(IsRequired = true)]
        public ObtanorConnectStatus ConnectStatus { get; set; }
        #endregion
        #endregion

        #region Construction
        /// <summary>
        /// create a new instance
        /// </summary>
        public Dpv0ConnectResponse()
            : base()
        { }

        /// <summary>
        /// create a new instance
        /// </summary>
        /// <param name="communicationReference">The communication reference of the corresponding <see cref="Dpv0ConnectRequest"/></param>
		/// <param name="busAddress">Device bus address</param>
        /// <param name="connectStatus">Connect status of the Device</param>
        public Dpv0ConnectResponse(Guid communicationReference, ObtanorDeviceAddress busAddress, ObtanorConnectStatus connectStatus)
            : this()
        {
            // BusAddress echoes the address of the device that was connected, so the caller can
            // match it to its request.
            BusAddress = busAddress;
            // The reference is taken from the matching Dpv0ConnectRequest; later transactions and
            // the disconnect use it to address this connection.
            CommunicationReference = communicationReference;
            // ConnectStatus uses the enum's three states; a status the receiver does not know
            // cannot be deserialized, so new values must be added on both ends.
            ConnectStatus = connectStatus;
        }
        #endregion
    }
}
