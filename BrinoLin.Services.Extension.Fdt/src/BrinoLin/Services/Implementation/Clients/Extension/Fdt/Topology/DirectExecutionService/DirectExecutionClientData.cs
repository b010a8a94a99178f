/*
 * Response data for a directly executed incoming call: request id, CoDIAException result and the
 * function's string result. The id and result go to the ServiceClientBaseData constructor and are
 * also kept in this class's own readonly fields.
 */
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService
{
    public static class DirectExecutionClientData
    {
        public class ExecuteIncomingCallResponse
            : ServiceClientBaseData
        {
            public readonly int RequestId;
            public readonly CoDIAException Result;
            /// <summary>
            /// Only this field is not passed to the base constructor.
            /// </summary>
            public readonly string FunctionResult;

            public ExecuteIncomingCallResponse(int requestId, CoDIAException result, string functionResult)
                : base(requestId, result)
            {
                RequestId = requestId;
                Result = result;
                FunctionResult = functionResult;
            }
        }

    }
}
