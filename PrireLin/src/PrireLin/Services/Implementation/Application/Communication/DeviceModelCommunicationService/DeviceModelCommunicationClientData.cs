using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Implementation.Clients;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService {
    /// <summary>
    /// Client data for services.
    /// Upon returning from each service, a class is created which contains the return value and the request id
    /// of this request. Also, which ever parameters are passed to the service.
    /// The object is then passed to the <see cref="AsyncResult.Data"/> member.
    /// </summary>
    public abstract partial class DeviceModelCommunicationClientData : ServiceClientBaseData {
        #region common members

        /// <summary>
        /// The handle to the server connection object.
        /// </summary>
        public readonly ConnectionHandle Handle;

        /// <summary>
        /// The clientRef number which was passed to the request
        /// </summary>
        public int ClientRef;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        protected DeviceModelCommunicationClientData(int requestId, CoDIAException response, ConnectionHandle handle,
                                                int clientRef)
            : base(requestId, response) {
            // Shared by the read and write replies only; the connection state reply derives from
            // the base data type directly.
            Handle = handle;
            // ClientRef is a writable field, unlike Handle, so code holding the reply can change
            // it.
            ClientRef = clientRef;
        }

        #region ReadDeviceParametersResponse
        /// <summary>
        /// This class provides the client with the parameters of the ReadDeviceParametersResponse method.
        /// </summary>
        public partial class ReadDeviceParametersResponse : DeviceModelCommunicationClientData {
            #region Class member declarations

            /// <summary>
            /// an array of <see cref="DeviceParameterValue"/>
            /// </summary>
            public readonly DeviceParameterValue[] DeviceParameters;

            #endregion

            #region Constructors

            /// <summary>
            /// The array is kept by reference and may hold one entry per requested parameter, each
            /// with its own result.
            /// </summary>
            public ReadDeviceParametersResponse(int requestId, CoDIAException response, ConnectionHandle handle,
                                          int clientRef, DeviceParameterValue[] deviceParameters)
                : base(requestId, response, handle, clientRef) {
                // Not copied; changes the caller makes to the array show through this reply.
                DeviceParameters = deviceParameters;
            }

            #endregion
        }

        #endregion
        #region WriteDeviceParametersResponse
        /// <summary>
        /// This class provides the client with the parameters of the WriteDeviceParametersResponse method.
        /// </summary>
        public class WriteDeviceParametersResponse : DeviceModelCommunicationClientData {
            #region Class member declarations

            /// <summary>
            /// an array of <see cref="DeviceParameterValue"/>
            /// </summary>
            public readonly DeviceParameterValue[] DeviceParameters;

            #endregion

            #region Constructors

            /// <summary>
            /// constructor
            /// </summary>
            public WriteDeviceParametersResponse(int requestId, CoDIAException response, ConnectionHandle handle,
                                          int clientRef, DeviceParameterValue[] deviceParameters)
                : base(requestId, response, handle, clientRef) {
                // Stored by reference like the read reply, and not checked for null.
                DeviceParameters = deviceParameters;
            }


            #endregion
        }

        #endregion
        #region GetConnectionStateResponse
        /// <summary>
        /// This class provides the client with the parameters of the GetConnectionStateResponse method.
        /// </summary>
        public class GetConnectionStateResponse : ServiceClientBaseData {
            #region Class member declarations

            /// <summary>
            /// the <see cref="EGetConnectionState"/> of the connection object
            /// </summary>
            public readonly EGetConnectionState State;

            #endregion

            #region Constructors

            /// <summary>
            /// Constructor
            /// </summary>
            public GetConnectionStateResponse(int requestId, CoDIAException result, EGetConnectionState state)
                : base(requestId, result) {
                // The connection state query has no handle, so this type skips the handle and
                // client reference of the shared base.
                State = state;
            }

            #endregion
        }

        #endregion
    } //DeviceModelCommunicationClientData
}
