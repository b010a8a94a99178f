/*
 * Forwards each invocation made on a service proxy into a method-call queue instead of running it
 * on the caller's thread. OnInvoke hands the real object, its name, the call message and the
 * failure client to the queue. The call is then executed by whichever thread drains that queue.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using BrinoLin.Components.DeviceApplicationServer.ComponentGlue;
using BrinoLin.Infrastructure.Remoting.Proxies;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.DeviceApplicationServer.ComponentGlue
{
    public class QueueCallProxy : ServiceProxyBase
    {
        readonly IMethodCallQueueInput _Queue;
        readonly ISystemFailureClient _SysFailClient;

        public QueueCallProxy(Type serviceType, MarshalByRefObject targetObject, IMethodCallQueueInput queue, string name, ISystemFailureClient sysFailClient)
            : base(serviceType, targetObject, name)
        {
            // Only the queue is checked, so sysFailClient may be null and is passed on unchanged.
            DbC.RequireParameterNotNull(this, queue);

            _Queue = queue;
            _SysFailClient = sysFailClient;
        }

        /// <summary>
        /// While this symbol is undefined, calls to this method are left out of the build, so the
        /// thread check does not run.
        /// </summary>
        [Conditional("SOMETHING_WHICH_IS_NOT_SET")]
        private void CheckCoRoutineThreading(IMethodCallMessage msg)
        {
            // Debug check for false threading:
            if (!BrinoLin.Components.DeviceApplicationServer.ComponentGlue.CoDIAThread.IsCoDIAThread())
            {
                object arg = msg.GetInArg(0);
                if (arg is int)
                {
                    String name = msg.GetInArgName(0);
                    if ("RequestId" == name || "requestId" == name)
                    {
                        int requestId = (int)arg;
                    }
                }
            }
        }

        protected override void OnInvoke(IMethodCallMessage methodCallMessage)
        {
            _Queue.Enqueue(RealObject, methodCallMessage, RealObjectName, _SysFailClient);
        }
    }
}
