using System;
using System.Runtime;
using System.Runtime.Serialization;
using Fdt;
using Fdt.Datatypes;
using Fdt.Dtm.Network.Obtanor;
using Fdt.Obtanor;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// This datatype is pushed by the Master predecessor to the DTM via the
    /// communicationProtocol parameter when IDTMCommunication4.InitCommunication4() is called.
    /// </summary>
    [DataContract]
    public class Dpv1ConnectRequest : ConnectRequest
    {
        /// <summary>
        /// APId Configured API to be used from DTM during connect()
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Api
        {
            // This is required by the contract. A default-constructed instance serializes the
            // value 0 unless it is set.
            get; set;
        }

        /// <summary>
        /// busAddress PA's bus address assigned to field device
        /// Within bus the PA device wait for call via this address
        /// </summary>
        [DataMember(IsRequired = true)]
        public ObtanorDeviceAddress BusAddress
        {
            // This is required by the contract. It stays null after the default constructor, so
            // the caller must set it before serializing.
            get; set;
        }

        /// <summary>
        /// Communication related initiate parameter.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ObtanorNetworkAddress SrcNetworkAddress
        {
            // This is optional and may stay null. The same applies to DestNetworkAddress and
            // RedundantAddresses.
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
        /// Implementation of base method to provide easy access from base class.
        /// </summary>
        public override Guid ProtocolId => ObtanorDpv1Info.ProtocolId;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1ConnectRequest()
        {
        }

        /// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="systemTag">The DTM's system tag.</param>
        /// <param name="api">Required value to construct a connect request.</param>
        /// <param name="busAddress">Required value to construct a connect request.</param>
        public Dpv1ConnectRequest(Guid systemTag, byte api, byte busAddress)
        {
            // This overload wraps the raw byte in a new ObtanorDeviceAddress. The other overload
            // stores the given instance as passed.
            this.Api = api;
            this.BusAddress = new ObtanorDeviceAddress(busAddress);
            // DtmSystemTag is inherited from the base request. The default constructor leaves it
            // at its default value.
            this.DtmSystemTag = systemTag;
        }

        /// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="systemTag">The DTM's system tag.</param>
        /// <param name="api">The API to be used during connect.</param>
        /// <param name="busAddress">The DTM node's bus address.</param>
        public Dpv1ConnectRequest(Guid systemTag, byte api, ObtanorDeviceAddress busAddress)
        {
            this.Api = api;
            // The address object is stored as passed, so a null argument leaves this required
            // member null.
            this.BusAddress = busAddress;
            this.DtmSystemTag = systemTag;
        }
    }
}
