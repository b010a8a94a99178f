/*
 * DirectServer holds a target object and runs calls against it inside coroutine sequences.
 * GetClientProxy creates one IncomingClientProxy for a client interface type, and response calls
 * made through that proxy resume waiting sequences. CanExecute looks up a method on the target by
 * interface name and method name. Sequence_Execute starts a sequence whose function is
 * Sequence_Execute_Proxy, which unpacks the parameters and hands them to
 * Sequence_Execute_Impl_F809E91E.
 */
namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.Remoting;
    using System.Runtime.Serialization;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Services.AbstractService;
    using BrinoLin.Services.Extension.Fdt.Topology;

    public partial class DirectServer : INestedCallHandleProvider
    {
        private readonly object _target;
        private IncomingClientProxy _clientProxy;
        private readonly SerializationBinder _binder;
        /// <summary>
        /// Holds NestedCallHandle objects. The property below copies them into a typed array on
        /// every read, so callers cannot change the list.
        /// </summary>
        private readonly ArrayList _nestedCallHandles = new ArrayList();

        public NestedCallHandle[] NestedCallHandles
        {
            get { return _nestedCallHandles.ToArray(typeof(NestedCallHandle)) as NestedCallHandle[]; }
        }

        /// <summary>
        /// Returns the target
        /// </summary>
        public object Target
        {
            get { return _target; }
        }

        internal DirectServer(object target, SerializationBinder binder)
        {
            _target = target;
            _binder = binder;
        }

        /// <summary>
        /// Returns a transparent proxy for a certain type
        /// </summary>
        /// <param name="clientType">Type of the client interface</param>
        /// <returns>IAbstractClient Proxy Object</returns>
        public IAbstractClient GetClientProxy(Type clientType)
        {
            DbC.Require(this, clientType != null, "Type not set");
            // Only one proxy is allowed per server, so a second call fails this contract check.
            DbC.Require(this, _clientProxy == null, "ClientProxy already created");
            _clientProxy = new IncomingClientProxy(clientType, _binder);
            return _clientProxy.GetTransparentProxy() as MarshalByRefObject as IAbstractClient;
        }

        /// <summary>
        /// Tests if a certaing method can be executed on the targets.
        /// Returns the MethodInfo for the method, if it is allowed to execute the method, otherwhise null
        /// </summary>
        public MethodInfo CanExecute(string interfaceName, string methodName)
        {
            // If the target does not implement the named interface, the result is null. GetMethod
            // also returns null when the interface has no method with that name.
            Type intfType = _target.GetType().GetInterface(interfaceName);
            if (intfType != null)
            {
                return intfType.GetMethod(methodName);
            }
            return null;
        }

        /// <summary>
        /// The three indices must match the array order {nestedCallHandle, method,
        /// functionParameters} built in Sequence_Execute.
        /// </summary>
        [SynchronousExecutionAllowed]
        [SequenceImplementationFound]
        private void Sequence_Execute_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Execute_Impl_F809E91E(context, (NestedCallHandle)parameters[0], (MethodBase)parameters[1], (object[])parameters[2]);
        }

        /// <summary>
        /// A null context is replaced with a new one, and a disposed context throws.
        /// SequenceFunction must be set before ExecuteSequence, so the coroutine runs
        /// Sequence_Execute_Proxy with the packed parameters.
        /// </summary>
        public void Sequence_Execute(SequenceContext context, NestedCallHandle nestedCallHandle, MethodBase method, object[] functionParameters)
        {
            var sequenceImpl = new SequenceFunction(Sequence_Execute_Proxy);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. " +
                    "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceImpl;
            
            CoRoutine.ExecuteSequence(context, new object[] { nestedCallHandle, method, functionParameters });
        }
    }
}
