/*
 * Defines the response records that a waiting sequence receives from the parameters service. Each
 * record passes the request id and result to ServiceClientBaseData and keeps its payload in a
 * readonly field.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation.Clients;
using Adm2.Services.Application.Topology;

namespace Adm2.Services.Implementation.Application.Topology
{
    /// <summary>
    /// The response objects of the parameters service, as the waiting sequence receives them.
    /// </summary>
    public static class FcdParametersClientData
    {
        public class GetPrivateParametersResponse : ServiceClientBaseData
        {
            public readonly FcdDtmParameters Parameters;

            public GetPrivateParametersResponse(int requestId, CoDIAException result, FcdDtmParameters parameters)
                : base(requestId, result)
            {
                this.Parameters = parameters;
            }
        }

        public class SetPrivateParametersResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Kept apart from the result handed to the base class, so a set response carries two
            /// exception-typed values side by side, stored unchanged.
            /// </summary>
            public readonly CoDIAException ResponseCode;

            public SetPrivateParametersResponse(int requestId, CoDIAException result, CoDIAException responseCode)
                : base(requestId, result)
            {
                this.ResponseCode = responseCode;
            }
        }
    }
}
