/*
 * Sends an intercepted IMethodCallMessage to a target DTM through the topology management server
 * and delivers the answer back to _client. The Invoke sequence runs around a yield: it first
 * serializes the call and sends it. On the response it either replays the returned call on _client
 * by reflection or, on failure or an empty result, falls back to ReportFailure. ReportFailure
 * finds the matching response method by a naming rule on _client's interfaces and builds its
 * arguments itself.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;

namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution
{
    public partial class OutgoingServerProxy
    {
        /// <summary>
        /// Position 0 sends the call, serialized as "interface:method" with one DirectCallValue, to the
        /// target DTM through the topology management server and yields; position 1 unpacks the
        /// response call the target made and makes it on the client under the caller's request id.
        /// </summary>
        void Sequence_Invoke_Impl_6306BF19(SequenceContext context, IMethodCallMessage methodCallMessage)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                var call = new DirectArgHelper.DirectCallValue(methodCallMessage, _binder);
                // The operation name joins interface and method with a colon; for example, Foo on
                // IBar is sent as "IBar:Foo". The only argument is the whole call as XML.
                _topologyManagementServer.ExecuteDirectRequest(context.RequestIdentifier, _nestedCallHandle, _targetInstance,
                    call.TargetInterface + ":" + call.FunctionName, new[] { DirectArgHelper.Obj2Xml(call, _binder) });
                context.Yield();
                // When true, only the message is stored for the pass at position 1 and this pass
                // returns; otherwise the response is handled now.
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = methodCallMessage;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            DbC.AssertResponseType(this, context, typeof(TopologyManagementClientData.ExecuteDirectResponse));
            var response = context.ExecutionResult.Result as TopologyManagementClientData.ExecuteDirectResponse;
            // The intercepted call's first in-argument is the caller's request id. It replaces the
            // id the target used, so the client matches the answer to its own request.
            object requestId = methodCallMessage.InArgs[0];
            // A successful response with an empty FunctionResult carries no call to replay, so it
            // takes the failure path.
            if (response.IsSuccessful() && !string.IsNullOrEmpty(response.FunctionResult))
            {
                var responseCall = DirectArgHelper.Xml2Obj(response.FunctionResult, _binder) as DirectArgHelper.DirectCallValue;
                DbC.Assert(this, responseCall != null, "Unable to deserialize the response call");
                object[] parameters;
                MethodInfo responseMethod;
                // Unwrap resolves the response method against _client and produces its argument
                // array.
                responseCall.Unwrap(_client, _binder, out parameters, out responseMethod);
                parameters[0] = requestId;
                responseMethod.Invoke(_client, parameters);
            }
            else
            {
                // When the response has no ResponseCode, a FunctionIsNotSupportedException is
                // reported in its place.
                ReportFailure(requestId, methodCallMessage.MethodName, response.ResponseCode ?? new FunctionIsNotSupportedException());
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// A call that the target did not answer is reported on the client's "...Response" method of the
        /// same name (requestId, result, and default values for the rest).
        /// </summary>
        private void ReportFailure(object requestId, string requestName, CoDIAException result)
        {
            // For example, "GetParametersRequest" becomes "GetParametersResponse", while a name
            // without the suffix just gets it appended: "Config" becomes "ConfigResponse".
            string responseName = (requestName.EndsWith("Request") ? requestName.Substring(0, requestName.Length - "Request".Length) : requestName) + "Response";
            MethodInfo responseMethod = null;
            foreach (Type intf in _client.GetType().GetInterfaces())
                responseMethod = responseMethod ?? intf.GetMethod(responseName);
            ParameterInfo[] parameterInfos = responseMethod == null ? null : responseMethod.GetParameters();
            // The method must take the request id plus a second parameter able to hold the
            // exception's type; otherwise the failure is only logged.
            if (parameterInfos == null || parameterInfos.Length < 2 || !parameterInfos[1].ParameterType.IsAssignableFrom(result.GetType()))
            {
                Log.Error(this, "DirectExecution failed and " + responseName + " cannot report it", result);
                return;
            }
            var parameters = new object[parameterInfos.Length];
            parameters[0] = requestId;
            parameters[1] = result;
            for (int i = 2; i < parameters.Length; i++)
                parameters[i] = parameterInfos[i].ParameterType.IsValueType ? Activator.CreateInstance(parameterInfos[i].ParameterType) : null;
            responseMethod.Invoke(_client, parameters);
        }
    }
}
