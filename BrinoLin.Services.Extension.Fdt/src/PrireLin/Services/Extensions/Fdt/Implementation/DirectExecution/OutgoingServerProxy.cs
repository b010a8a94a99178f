/*
 * Intercepts method calls on a server interface and runs each one as a coroutine sequence. Invoke
 * accepts only calls to void methods, starts a sequence in a fresh SequenceContext for the
 * configured domain, and then returns an empty ReturnMessage. Sequence_Invoke registers the proxy
 * function in that context and hands the call message to CoRoutine as the single sequence
 * parameter, which the proxy function unpacks again.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology;

using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService;

namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution
{
    public partial class OutgoingServerProxy : RealProxy
    {
        private readonly DtmInstance _targetInstance;
        private readonly ITopologyManagementServer _topologyManagementServer;
        private readonly IAbstractClient _client;
        private readonly string _sequenceDomain;
        private readonly NestedCallHandle _nestedCallHandle;
        private readonly SerializationBinder _binder;

        /// <summary>
        /// The constructor only stores its arguments; targetType goes to RealProxy and decides the
        /// interface the transparent proxy presents.
        /// </summary>
        public OutgoingServerProxy(
            Type targetType, SerializationBinder binder, IAbstractClient client, DtmInstance targetInstance, ITopologyManagementServer topologyManagementServer, string sequenceDomain, NestedCallHandle nestedCallHandle) : base(targetType)
        {
            _client = client; 
            _targetInstance = targetInstance;
            _topologyManagementServer = topologyManagementServer;
            _sequenceDomain = sequenceDomain;
            _nestedCallHandle = nestedCallHandle;
            _binder = binder;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var methodCallMessage = msg as IMethodCallMessage;
            if (methodCallMessage == null) DbC.Fail(this, "only IMethodCallMessage messages are supported");
            if (methodCallMessage.MethodBase is MethodInfo)
            {
                var info = methodCallMessage.MethodBase as MethodInfo;
                // Non-void methods are refused because the returned message never carries a return
                // value.
                if(info.ReturnType != typeof(void)) DbC.Fail(this, "Methods with return value are not supported");
            }

            // The return message has a null return value and no out arguments, and reuses the
            // call's logical call context.
            var rtm = new ReturnMessage(null, null, 0, methodCallMessage.LogicalCallContext, methodCallMessage);
            // Each call gets its own new SequenceContext in the configured sequence domain.
            Sequence_Invoke(new SequenceContext(_sequenceDomain), methodCallMessage);
            return rtm;
        }

        [SequenceImplementationFound]
        void Sequence_Invoke_Proxy_6306BF19(SequenceContext context)
        {
            var p = context.SequenceParameters;
            // Index 0 holds the call message because Sequence_Invoke passes a one-element
            // parameter array.
            Sequence_Invoke_Impl_6306BF19(context, (IMethodCallMessage)p[0]);
        }

        void Sequence_Invoke(SequenceContext context, IMethodCallMessage methodCallMessage)
        {
            var seqfunc = new SequenceFunction(Sequence_Invoke_Proxy_6306BF19);
            // A null context is replaced by a new one without a domain; a disposed context is
            // refused because its sequence has already finished.
            if(context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = seqfunc;
            CoRoutine.ExecuteSequence(context, new object[] { methodCallMessage });
        }
    }
}
