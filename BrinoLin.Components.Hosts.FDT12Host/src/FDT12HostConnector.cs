/*
 * Bridges the execution gateway and the execution engine through two lazily built adapters that
 * share one gateway server. The required client carries outgoing calls: Execute passes them to the
 * engine's entry server, and the engine's ExecuteResponse stamps the result exception on the call
 * and notifies the gateway. The provided server carries incoming calls the other way. The engine's
 * ExecuteRequest wraps the call in a new CallRuntimeInformation tied to this connector and
 * notifies the gateway, and Execute returns the finished call with its exception to the engine's
 * exit client. Setup calls must create the adapters before Execute runs.
 */
using System;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.ExecutionGatewayService;
namespace BrinoLin.Components.Hosts.FDT12Host
{
    internal class FDT12HostConnector : ISignalConnector
    {
        #region RequiredAsyncCallExecutionClient
        class RequiredAsyncCallExecutionClient : ExecutionEngineComponents.Interfaces.Entry.IAsyncCallExecutionClient, ISignalConnector
        {
            /// <summary>
            /// Both fields start null and are filled by the setters. ExecuteResponse and Execute
            /// use them without checks, so InitializeRequiredService and SetExecutionGatewayServer
            /// must come first.
            /// </summary>
            ExecutionEngineComponents.Interfaces.Entry.IAsyncCallExecutionServer _ExecutionServer;
            IExecutionGatewayServer _GatewayServer;

            public RequiredAsyncCallExecutionClient()
            {
                _ExecutionServer = null;
                _GatewayServer = null;
            }
            public void SetExecutionServer(ExecutionEngineComponents.Interfaces.Entry.IAsyncCallExecutionServer value)
            {
                _ExecutionServer = value;
            }

            public void SetGatewayServer(IExecutionGatewayServer value)
            {
                _GatewayServer = value;
            }

            #region IAsyncCallExecutionClient
            public void ExecuteResponse(int requestId, CoDIAException result, ExecutionEngineComponents.Interfaces.IAsyncCallContainer responseCall)
            {
                // The type is checked first because the as-cast below gives null for any other
                // container type.
                DbC.Require(this, responseCall is CallRuntimeInformation, "Response call must be type of CallRutimeInformation!");
                var finalResponse = responseCall as CallRuntimeInformation;
                // The engine's result exception, null or not, replaces whatever exception the call
                // carried before the call goes to the gateway.
                finalResponse.Exception = result;
                _GatewayServer.ExecuteNotification(requestId, finalResponse);
            }
            #endregion

            //ISignalConnector function
            public void Execute(int requestId, CallRuntimeInformation asyncCallRequest)
            {
                _ExecutionServer.ExecuteRequest(requestId, asyncCallRequest);
            }
        }
        #endregion

        #region ProvidedAsyncCallExecutionServer
        class ProvidedAsyncCallExecutionServer : ExecutionEngineComponents.Interfaces.Exit.IAsyncCallExecutionServer, ISignalConnector
        {
            ExecutionEngineComponents.Interfaces.Exit.IAsyncCallExecutionClient _ExecutionClient;
            IExecutionGatewayServer _GatewayServer;
            /// <summary>
            /// The parent connector is passed into every CallRuntimeInformation built for an
            /// incoming request.
            /// </summary>
            readonly FDT12HostConnector _Parent;
            public ProvidedAsyncCallExecutionServer(FDT12HostConnector parent)
            {
                _ExecutionClient = null;
                _GatewayServer = null;
                _Parent = parent;
            }
            public void SetGatewayServer(IExecutionGatewayServer server)
            {
                _GatewayServer = server;
            }

            public void SetExecutionClient(ExecutionEngineComponents.Interfaces.Exit.IAsyncCallExecutionClient client)
            {
                _ExecutionClient = client;
            }
            
            #region IAsyncCallExecutionServer
            public void ExecuteRequest(int requestId, ExecutionEngineComponents.Interfaces.ICallContainer requestCall)
            {
                DbC.Require(this, requestCall is CallRuntimeInformation, "Request call must be type of CallRuntimeInformation!");
                var initial = requestCall as CallRuntimeInformation;
                // The engine's call is not forwarded as it is; a new CallRuntimeInformation is
                // built from it together with the owning connector.
                var final = 
                    new CallRuntimeInformation(_Parent, initial);
                _GatewayServer.ExecuteNotification(requestId, final);
            }
            #endregion

            //ISignalConnector function
            public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
            {
                _ExecutionClient.ExecuteResponse(callIdentifier, callRuntimeInformation.Exception, callRuntimeInformation);
            }
        }
        #endregion
        RequiredAsyncCallExecutionClient _RequiredClient;
        ProvidedAsyncCallExecutionServer _ProvidedServer;
        internal FDT12HostConnector()
        {
            _RequiredClient = null;
            _ProvidedServer = null;
        }
        #region Properties

        RequiredAsyncCallExecutionClient RequiredClient
        {
            get
            {
                // The client is created on first access, so SetExecutionGatewayServer,
                // GetServiceClient and InitializeRequiredService all share one instance per
                // connector.
                if (_RequiredClient == null) _RequiredClient = new RequiredAsyncCallExecutionClient();
                return _RequiredClient;
            }
        }
        ProvidedAsyncCallExecutionServer ProvidedServer
        {
            get
            {
                if (_ProvidedServer == null) _ProvidedServer = new ProvidedAsyncCallExecutionServer(this);
                return _ProvidedServer;
            }
        }
        #endregion
        #region ISignalConnector Members

        public void SetExecutionGatewayServer(IExecutionGatewayServer gatewayServer)
        {
            RequiredClient.SetGatewayServer(gatewayServer);
            ProvidedServer.SetGatewayServer(gatewayServer);
        }
        #endregion
        #region ExecutionClient Members

        public ExecutionEngineComponents.Interfaces.Entry.IAsyncCallExecutionClient GetServiceClient()
        {
            return RequiredClient;
        }

        public ExecutionEngineComponents.Interfaces.Exit.IAsyncCallExecutionServer GetServiceServer(ExecutionEngineComponents.Interfaces.Exit.IAsyncCallExecutionClient client)
        {
            // Each call replaces the exit client, so the most recent caller receives every later
            // response.
            ProvidedServer.SetExecutionClient(client);
            return ProvidedServer;
        }

        public void InitializeRequiredService(ExecutionEngineComponents.Interfaces.Entry.IAsyncCallExecutionServer server)
        {
            // This checks the field, not the property, so GetServiceClient or
            // SetExecutionGatewayServer must have built the required client before this call.
            DbC.Require(this, _RequiredClient != null, "Required client is not initialized before!");
            RequiredClient.SetExecutionServer(server);
        }

        /// <summary>
        /// Incoming kinds are checked first, so a call that also reports an outgoing kind still
        /// goes to the provided server. For example, an FDT incoming call ends up in the exit
        /// client's ExecuteResponse. The fields are read directly, so the adapters must already
        /// exist.
        /// </summary>
        public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            bool isExecutionStarted = false;
            if (callRuntimeInformation.IsFDTIncoming() ||
                callRuntimeInformation.IsInternalIncoming())
            {
                _ProvidedServer.Execute(callIdentifier, callRuntimeInformation);
                isExecutionStarted = true;
            }
            if (!isExecutionStarted)
                if (callRuntimeInformation.IsFDTOutgoing() ||
                    callRuntimeInformation.IsInternalOutgoing())
                {
                    _RequiredClient.Execute(callIdentifier, callRuntimeInformation);
                    isExecutionStarted = true;
                }
            // A call that is neither incoming nor outgoing leaves the flag false and fails this
            // postcondition.
            DbC.Ensure(this, isExecutionStarted, "Signal type is not supported.", null);
        }

        #endregion
    }
}
