using System;
using System.Runtime;
using System.Runtime.Serialization;
using Fdt;
using Fdt.Datatypes;
using Fdt.Dtm.Network.Obtanor;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// This datatype is expected by the Master predecessor in its OnConnectCompleted() method.
    /// </summary>
    [DataContract]
    public class Dpv1ConnectResponse : ConnectResponse
    {
        /// <summary>
        /// The API being returned by this response
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Api
        {
            get; set;
        }

        /// <summary>
        /// busAddress PA's bus address assigned to field device
        /// Within bus the PA device wait for call via this address
        /// </summary>
        [DataMember(IsRequired = true)]
        public ObtanorDeviceAddress BusAddress
        {
            get; set;
        }

        /// <summary>
        /// The connect responses error code
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] ErrorCode
        {
            // This is required, and the convenience constructor does not check it for null.
            get; set;
        }

        /// <summary>
        /// The connect responses indicated maximum length data unit.
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte? MaxLenDataUnit
        {
            // This is nullable so that an absent value is distinct from 0.
            get; set;
        }

        /// <summary>
        /// Communication related initiate parameter.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ObtanorNetworkAddress SrcNetworkAddress
        {
            get; set;
        }

        /// <summary>
        /// Communication related connect parameter.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ObtanorNetworkAddress DestNetworkAddress
        {
            get; set;
        }

        /// <summary>
        /// Communication related connect parameter.
        /// </summary>
        [DataMember(IsRequired = false)]
        public FdtList<ObtanorSlaveAddress> RedundantAddresses
        {
            get; set;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1ConnectResponse()
        {
        }

        /// <summary>
        /// Convenience constructor for required values.
        /// </summary>
        /// <param name="communicationRef">Associated subscription reference.</param>
        /// <param name="busAddress">Required value of response.</param>
        /// <param name="api">Required value of response.</param>
        /// <param name="errorCode">Required value of response.</param>
        public Dpv1ConnectResponse(Guid communicationRef, byte api, byte busAddress, byte[] errorCode)
        {
            this.Api = api;
            // The byte is wrapped in a new ObtanorDeviceAddress, as in the connect request.
            this.BusAddress = new ObtanorDeviceAddress(busAddress);
            this.ErrorCode = errorCode;
            // This is the inherited reference that ties the response to its communication. It
            // stays Guid.Empty after the default constructor.
            this.CommunicationReference = communicationRef;
        }
    }
}
