/*
 * Wraps objects in queue-bound proxies and wires service endpoints to a module's call queue. Each
 * typed AssignQueue overload casts its object to MarshalByRefObject and passes the matching
 * interface type to the general AssignQueue. That method builds a QueueCallProxy and returns its
 * transparent proxy, which the overload casts back to the interface. AssignHostQueue works the
 * same way but takes the queue from the calling thread's local storage. SetServiceQueue builds no
 * proxy; it stores the module queue and the module name on the server or client itself.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using BrinoLin.Components.DeviceApplicationServer.ComponentGlue;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using PrireLin.Infrastructure.Exceptions;

namespace BrinoLin.Components.DeviceApplicationServer.ComponentGlue
{
	/// <summary>
	/// the Factory assigns the queues to the corresponding
	/// Proxyobjects
	/// </summary>
	public sealed class ProxyFactory
	{
		/// <summary>
		/// A private constructor, so the class cannot be instantiated; all of its members are
		/// static.
		/// </summary>
		private ProxyFactory()
		{
		}
		
		public static IApplicationClient AssignQueue(IApplicationClient Obj, IMethodCallQueueInput Queue, string Name, ISystemFailureClient sysFailClient)
		{
            // An object that is not a MarshalByRefObject becomes null here and is then rejected by
            // the precondition in the general AssignQueue.
            MarshalByRefObject newObj = Obj as MarshalByRefObject;
            object returnValue = AssignQueue(typeof(IApplicationClient), newObj, Queue, Name, sysFailClient);
            return returnValue as IApplicationClient;
		}

        /// <summary>
        /// The proxy type comes from ServiceServerType, and the queue is the one bound to the
        /// current thread, so this must run on a thread whose local storage holds a queue or a
        /// queue set.
        /// </summary>
        public static IAbstractServer AssignHostQueue(IAbstractServer Obj, Type ServiceServerType, string Name, ISystemFailureClient sysFailClient)
        {
            IMethodCallQueueInput threadQueue = GetHostThreadQueue();

            MarshalByRefObject newObj = Obj as MarshalByRefObject;
            object returnValue = AssignQueue(ServiceServerType, newObj, threadQueue, Name, sysFailClient);
            return returnValue as IAbstractServer;
        }

		public static IModuleLifetimeServer AssignQueue(IModuleLifetimeServer Obj, IMethodCallQueueInput Queue, string Name, ISystemFailureClient sysFailClient)
		{
            MarshalByRefObject newObj = Obj as MarshalByRefObject;
            object returnValue = AssignQueue(typeof(IModuleLifetimeServer), newObj, Queue, Name, sysFailClient);
            return returnValue as IModuleLifetimeServer;
		}
		
		public static IApplicationLifetimeServer AssignQueue(IApplicationLifetimeServer Obj, IMethodCallQueueInput Queue, string Name, ISystemFailureClient sysFailClient)
		{
            MarshalByRefObject newObj = Obj as MarshalByRefObject;
            object returnValue = AssignQueue(typeof(IApplicationLifetimeServer), newObj, Queue, Name, sysFailClient);
			return returnValue as IApplicationLifetimeServer;
		}

        public static IApplicationLifetimeClient AssignQueue(IApplicationLifetimeClient Obj, IMethodCallQueueInput Queue, string Name, ISystemFailureClient sysFailClient)
        {
            MarshalByRefObject newObj = Obj as MarshalByRefObject;
            object returnValue = AssignQueue(typeof(IApplicationLifetimeClient), newObj, Queue, Name, sysFailClient);
            return returnValue as IApplicationLifetimeClient;
        }

		public static void SetServiceQueue(IAbstractServer server, IMethodCallQueueInput moduleQueue, string moduleName)
		{
			DbC.RequireParameterNotNull(typeof(ProxyFactory), server);
			DbC.RequireParameterNotNull(typeof(ProxyFactory), moduleName);
			DbC.Require(typeof(ProxyFactory), moduleName != string.Empty, "Module name cannot be empty.");
			// The queue must also act as IRemoteServiceCallProvider, as MethodCallQueue does
			// through its Invoke, which queues the call under the given module name.
			DbC.Require(typeof(ProxyFactory), moduleQueue is IRemoteServiceCallProvider, "IRemoteModuleCallProvider must be implemented by module queue.");
			DbC.Require(typeof(ProxyFactory), server is IRemoteServiceSupport, "IRemoteServiceSupport must be implemented by service server.");

			IRemoteServiceSupport remoteSupport = server as IRemoteServiceSupport;
			// Both settings are written onto the server object itself; nothing is wrapped and
			// nothing is returned.
			remoteSupport.RemoteServiceCallProvider = moduleQueue as IRemoteServiceCallProvider;
			remoteSupport.RemoteModuleName = moduleName;
		}

		public static void SetServiceQueue(IAbstractClient client, IMethodCallQueueInput moduleQueue, string moduleName)
		{
			DbC.RequireParameterNotNull(typeof(ProxyFactory), client);
			DbC.RequireParameterNotNull(typeof(ProxyFactory), moduleName);
			DbC.Require(typeof(ProxyFactory), moduleName != string.Empty, "Module name cannot be empty.");
			DbC.Require(typeof(ProxyFactory), moduleQueue is IRemoteServiceCallProvider, "IRemoteModuleCallProvider must be implemented by module queue.");
			DbC.Require(typeof(ProxyFactory), client is IRemoteServiceSupport, "IRemoteServiceSupport must be implemented by service client.");

			IRemoteServiceSupport remoteSupport = client as IRemoteServiceSupport;
			// This is the same wiring as the server overload, applied to a service client.
			remoteSupport.RemoteServiceCallProvider = moduleQueue as IRemoteServiceCallProvider;
			remoteSupport.RemoteModuleName = moduleName;
		}

        public static object AssignQueue(Type Typ, MarshalByRefObject Obj, IMethodCallQueueInput Queue, string Name, ISystemFailureClient sysFailClient)
        {
            DbC.Require(typeof(ProxyFactory), Typ != null, "Type not set");
            DbC.Require(typeof(ProxyFactory), Obj != null, "Object not set -- not a MarshalByRefObject");
            DbC.Require(typeof(ProxyFactory), Queue != null, "Queue not set");
			
			// The proxy receives the type, target, queue, name and failure client; callers use its
			// transparent proxy in place of Obj.
			QueueCallProxy proxyObject = new QueueCallProxy(Typ, Obj, Queue, Name, sysFailClient);
			// A proxy of an interface is a MarshalByRefObject in .NET, but not under Mono: it is handed
			// on as the interface the caller asks for.
			object transparentProxy = proxyObject.GetTransparentProxy();

            return transparentProxy;
		}

        private static IMethodCallQueueInput GetHostThreadQueue()
        {
            // The thread-local slot holds either a single queue or a SignaledQueueSet; in the
            // second case the set's designated host queue is used.
            LocalDataStoreSlot tlsSlot = CoDIAThread.TLSAssignedQueue;
            object TLSContent = Thread.GetData(tlsSlot);

            IMethodCallQueueInput hostThreadQueue = TLSContent as IMethodCallQueueInput;

            if (hostThreadQueue == null)
            {
                SignaledQueueSet sqs = TLSContent as SignaledQueueSet;
                // Anything in the slot other than these two kinds fails this assertion.
                DbC.Assert(typeof(ProxyFactory), sqs != null, "unknown queue object found in thread local storage", null);

                hostThreadQueue = sqs.GetHostQueue();
            }

            DbC.Assert(typeof(ProxyFactory), hostThreadQueue != null, "Queue not set", null);
            return hostThreadQueue;
        }
    }
}
