/*
 * Holds one response type for each abort, close and open reply. Each passes the request id and
 * result to ServiceClientBaseData and keeps its typed payload in read-only fields.
 * CommunicationManagementClient creates one per reply and hands it to the sequence waiting on that
 * request id.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Response data passed from the communication management client to the waiting sequences.
    /// </summary>
    public static class CommunicationManagementClientData
    {
        public class AbortConnectionResponse : ServiceClientBaseData
        {
            public readonly AbortResponseParameters Parameters;

            public AbortConnectionResponse(int requestId, CoDIAException result, AbortResponseParameters parameters)
                : base(requestId, result)
            {
                Parameters = parameters;
            }
        }

        public class CloseConnectionResponse : ServiceClientBaseData
        {
            public readonly CloseResponseParameters Parameters;

            public CloseConnectionResponse(int requestId, CoDIAException result, CloseResponseParameters parameters)
                : base(requestId, result)
            {
                Parameters = parameters;
            }
        }

        public class OpenConnectionResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Both are stored as given, with no null checks, so readers of a failed open should
            /// check the result first.
            /// </summary>
            public readonly ConnectionHandle Handle;
            public readonly OpenResponseParameters ResponseData;

            public OpenConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, OpenResponseParameters responseData)
                : base(requestId, result)
            {
                Handle = handle;
                ResponseData = responseData;
            }
        }
    }
}
