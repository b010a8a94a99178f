using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService {
    public abstract partial class DeviceModelCommunicationClientData {
        public partial class ReadDeviceParametersResponse {
            /// <summary>
            /// A reply to a read that was refused (e.g. wrong handle or connection not open): it carries
            /// no parameter values.
            /// </summary>
            public ReadDeviceParametersResponse(int requestId, CoDIAException response, ConnectionHandle handle, int clientRef)
                : this(requestId, response, handle, clientRef, null) {
            }
        }
    }
}
