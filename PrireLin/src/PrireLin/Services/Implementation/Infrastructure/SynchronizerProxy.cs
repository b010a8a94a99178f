namespace PrireLin.Services.Implementation.Infrastructure
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Activation;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;
    using System.Runtime.Serialization.Formatters;
    using System.Security.Permissions;

    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Infrastructure.Base.TimerService;

    /// <summary>
    /// Transparent proxy of an <see cref="MarshalByRefObject"/>.
    /// Has all the public functions of the proxied object.
    /// Handles all calls to the proxied object,
    /// and sychronizes the call with the clock,
    /// so all client's and services run 'at the same time'
    /// and in a determined order.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    internal class SynchronizerProxy : RealProxy
    {
        #region Fields
        /// <summary>
        /// The name of the service or client the proxy instance has been created for.
        /// </summary>
        private readonly string _nameOfProxiedObject;
        private readonly ITimerServer _timerServer;
        private readonly MarshalByRefObject _marshalByRefObject;
        private readonly string _uri;

        private readonly string _moduleName;

        private readonly string _sequenceDomain;
        #endregion

        #region Creation

        /// <summary>
        /// Creates a <see cref="SynchronizerProxy"/> for a given instance of an <see cref="MarshalByRefObject"/>
        /// using an <see cref="ITimerServer"/>.
        /// </summary>
        /// <param name="objectToBeProxied">Instance of the <see cref="MarshalByRefObject"/> under proxying.</param>
        /// <param name="type">A type for the proxy. Normaly this is a service </param>
        /// <param name="timerServer">Time server for synchronization.</param>
        /// <returns>.NET remoting proxy.</returns>
        public static object CreateProxy(object objectToBeProxied, Type type, ITimerServer timerServer, string moduleName, string sequenceDomain)
        {
            // Only interface types are accepted as the proxy type, so the transparent proxy
            // exposes exactly the service or client contract.
            DbC.Require(typeof(SynchronizerProxy), type.IsInterface, "Only interfaces should be proxied");
            DbC.Require(typeof(SynchronizerProxy), objectToBeProxied != null, "objectToBeProxied is null");
            DbC.Require(typeof(SynchronizerProxy), objectToBeProxied is MarshalByRefObject, "objectToBeProxied is no MarshalByRefObject");

            SynchronizerProxy instance = new SynchronizerProxy(
                type,
                objectToBeProxied as MarshalByRefObject,
                timerServer, 
                moduleName,
                sequenceDomain
            );

            // Callers receive the transparent proxy, not the target, so every call on it goes
            // through Invoke.
            return instance.GetTransparentProxy() as MarshalByRefObject;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizerProxy"/> class.
        /// </summary>
        /// <param name="targetType">Type of the object which should be proxied.</param>
        /// <param name="targetObject">Object which should be proxied.</param>
        /// <param name="timerServer">Time server for synchronization.</param>
        private SynchronizerProxy(Type targetType, MarshalByRefObject targetObject, ITimerServer timerServer, string moduleName, string sequenceDomain)
            : base(targetType)
        {
            this._nameOfProxiedObject = targetType.Name;
            this._marshalByRefObject = targetObject;
            // The target is marshalled here so its remoting URI can be stamped on each call
            // message; the URI is captured once and reused for every call.
            ObjRef reference = RemotingServices.Marshal(this._marshalByRefObject);
            this._uri = reference.URI;
            this._timerServer = timerServer;
            this._moduleName = moduleName;
            this._sequenceDomain = sequenceDomain;
        }
        #endregion

        /// <summary>
        /// Proxies a call to marshalByRefObject, which has been proxied by an instance of this class.
        /// </summary>
        /// <param name="message">An interface to the method being invoked.</param>
        /// <returns>The message to be returned to the caller upon completion of the requested method.</returns>
        public override IMessage Invoke(IMessage message)
        {
            IMessage returnMessage = null;

            if (message is IConstructionCallMessage)
            {
                IConstructionCallMessage ctorCallMessage = message as IConstructionCallMessage;
                InitializeServerObject(ctorCallMessage);
                returnMessage = new ConstructionResponse(null, (IMethodCallMessage)message);
            }

            IMethodCallMessage methodCallMessage = message as IMethodCallMessage;
            if (methodCallMessage != null)
            {
                // Every call is addressed to the marshalled target by setting the URI recorded at
                // construction.
                message.Properties["__Uri"] = this._uri;

                // A fresh SequenceContext in the configured domain is created per call, so each
                // call runs as its own sequence.
                this.Sequence_Call(
                    new SequenceContext(this._sequenceDomain),
                    this._marshalByRefObject,
                    methodCallMessage, 
                    this._nameOfProxiedObject
                );

                // The proxied method's return value and out arguments are not passed back; the
                // caller always receives a null return and no out arguments.
                returnMessage = new ReturnMessage(
                    null,
                    (object[])null,
                    0,
                    methodCallMessage.LogicalCallContext,
                    methodCallMessage
                );
            }
            
            // Every message handled here is expected to be a construction or method call; any
            // other kind fails this check.
            DbC.Ensure(this, returnMessage != null, "returnMessage not set");
            return returnMessage;
        }

        /// <summary>
        /// Runs as a resumable sequence step. Position 0 sends the clock sync request and may
        /// suspend; position 1 performs the actual call. A negative position or one above 1 is
        /// rejected.
        /// </summary>
        private void Sequence_Call_Impl(
            SequenceContext context,
            MarshalByRefObject mbrObj, 
            IMethodCallMessage callMsg, 
            string calleeInfo
        )
        {
            object[] execParams = null;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // On resumption, the argument array pushed before suspending is popped here; stack
            // order must match the push below.
            if (context.ExecutionPosition != 0) // if not the first execution 
                execParams = (object[])context.PopObject();

            // Position 0 synchronizes with the clock before the call; position 1 skips straight to
            // the invocation.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }

                // back log for executing extern delays for debugging
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                //SynchronizeRequest
                this._timerServer.SynchronizeRequest(context.RequestIdentifier, this._moduleName);

                // Yield lets other clients and services advance before this one waits for the
                // timer's response.
                context.Yield();

                // If a response is still pending, the state needed to resume is saved and the step
                // returns; execution continues at position 1 through Sequence_Call_Proxy.
                if (context.WaitForResponse(1))
                {
                    // Save parameters for next execution step
                    context.PushObject(execParams);

                    // Save common part of execution step
                    context.SequenceParameters[0] = mbrObj;
                    // The slot order 0 target, 1 message, 2 callee name must match the casts in
                    // Sequence_Call_Proxy.
                    context.SequenceParameters[1] = callMsg;
                    context.SequenceParameters[2] = calleeInfo;
                    return;
                }

                // The response arrived without suspending, so execution falls through to the call
                // in the same step.
                context.BreakAfterYield = true;
            }

            // back log for executing extern delays for debugging
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            LogTrace.Trace(this,
                "SynchronizerRealProxy \"" 
                + calleeInfo 
                + "\" calling ." 
                + callMsg.MethodBase.Name 
                + " with " 
                + callMsg.Args.Length 
                + " arguments"
            );
            
            // Exceptions thrown by the target propagate from here through the sequence.
            callMsg.MethodBase.Invoke(mbrObj, callMsg.Args);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Resume entry registered as the sequence function; it unpacks the parameters saved by
        /// Sequence_Call_Impl or passed at start.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_Call_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            this.Sequence_Call_Impl(
                context,
                (MarshalByRefObject)parameters[0],
                (IMethodCallMessage)parameters[1],
                (string)parameters[2]
            );
        }

        private void Sequence_Call(
            SequenceContext context,
            MarshalByRefObject mbrObj,
            IMethodCallMessage callMsg,
            string calleeInfo
        )
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_Call_Proxy);

            // A null context starts a new default sequence.
            if (context == null)
            {
                context = new SequenceContext();
            }

            // A disposed context means its sequence already finished and cannot be reused.
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException(
                    "SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."
                );
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;

            // The parameter array order matches the casts in Sequence_Call_Proxy.
            CoRoutine.ExecuteSequence(context, new object[] { mbrObj, callMsg, calleeInfo });
        }
    }
}
