using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Permissions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Text;

namespace BrinoLin.Infrastructure.Remoting.Proxies
{
    /// <summary>
    /// Provides a base implementation of a proxy that can be used to implement async calls to service object specified
    /// in derived classes. This class should be used in cases where a MST client services an MTA component that 
    /// (synchronous) calls back to the MST client.
    /// 
    /// In such case the we want the service object in the main STA-client call to call the client object asynchronously
    /// to avoid deadlocks I.e. when once thread is blocked inside a synchronous callback and the other thread is waiting
    /// inside the the synchronous call. Since an MTA component cannot be created in an STA thread, it has to be 
    /// created in a separate background MTA thread and a proxy set on the client object in this thread (the STA thread).
    /// That proxy will then make calls asynchronously back to the STA thread and tell the MTA component when the call is done.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")] //To avoid compiler warning
    public abstract class ServiceProxyBase : RealProxy
    {
        /// <summary>
        /// The name of the client object.
        /// </summary>
        protected string RealObjectName;

        /// <summary>
        /// The client object.
        /// </summary>
        protected MarshalByRefObject RealObject;

        /// <summary>
        /// The remoting URI to the client object.
        /// </summary>
        protected string Uri;

        /// <summary>
        /// ServiceProxyBase
        /// </summary>
        /// <param name="serviceType">The static class of the service object.</param>
        /// <param name="targetObject">The client object.</param>
        /// <param name="name">The name of the client object.</param>
        protected ServiceProxyBase(Type serviceType, MarshalByRefObject targetObject, string name)
            : this(serviceType, targetObject)
        {
            // Remove any dots in the name as such dots are used as separators in remoting URIs
            RealObjectName = name.Replace(".", "_");
        }

        /// <summary>
        /// ServiceProxyBase
        /// </summary>
        /// <param name="serviceType">The static class of the service object.</param>
        /// <param name="targetObject">The client object.</param>
        protected ServiceProxyBase(Type serviceType, MarshalByRefObject targetObject)
            : base(serviceType)
        {
            // The unnamed constructor derives the name from the type's full name, e.g. "A.B.C"
            // becomes "A_B_C".
            DbC.RequireParameterNotNull(this, targetObject);
            // Remove any dots in the name as such dots are used as separators in remoting URIs
            RealObjectName = targetObject.GetType().FullName.Replace(".", "_");
            RealObject = targetObject;

            // Get the URI of the client object
            var ObjRef = RemotingServices.Marshal(RealObject);
            // Marshal registers the real object with remoting, and its URI is stamped on forwarded
            // calls and object references.
            Uri = ObjRef.URI;
        }

        /// <summary>
        /// The invoke method that overrides the base proxy. It is called by .NET when a method on this object is invoked.
        /// It determines whether the client object is actually making the invoke or if the invoking party is the 
        /// service object. If the service object it invoked, the real method will be executed before this method returns.
        /// If the client object is making the invoke, the proxy to be used by the service object will be asked to marshal
        /// the call back to us, and the method will be invoked here.
        /// </summary>
        /// <param name="Message">The method called.</param>
        /// <returns>The result from the method that was called (from NetworkCallProxy)
        /// or from the service object itself.</returns>
        public sealed override IMessage Invoke(IMessage Message)
        {
            IMessage returnMessage = null;

            // Check if this is a constructor message.
            // There should only be one of those for each proxy.
            // We initialize the service object when we get the message.
            // Constructors on proxied objects are messages of this type.
            var constructionCallMessage = Message as IConstructionCallMessage;
            // A construction message is answered here and no real constructor runs; only the
            // server object is initialized.
            if (constructionCallMessage != null)
            {
                InitializeServerObject(constructionCallMessage);
                returnMessage = new ConstructionResponse(null, (IMethodCallMessage)Message);
            }

            // Check if this is a method invoke
            // We want to invoke methods on the client object
            var methodCallMessage = Message as IMethodCallMessage;
            if (constructionCallMessage == null && methodCallMessage != null)
            {
                var method = methodCallMessage.MethodBase as MethodInfo;
                DbC.RequireParameterNotNull(this, method);
                // Only void methods are forwarded through OnInvoke, because no result has to come
                // back, so the caller returns at once without waiting.
                if (method.ReturnType == typeof(void)) //The call is async!
                {
                    // We don't want to invoke these methods on the client object
                    Message.Properties["__Uri"] = Uri;

                    // Delegate the invoke to the virtual method
                    OnInvoke(methodCallMessage);
                    // An empty return message completes the call for the caller before the
                    // forwarded work finishes.
                    returnMessage = new ReturnMessage(null, null, 0, methodCallMessage.LogicalCallContext,
                                                      methodCallMessage);
                }
                else
                {
                    // Non-void calls are allowed only for this fixed set, run synchronously on the
                    // real object; any other name fails the contract.
                    switch (method.Name)
                    {
                        // Some methods that we want to always invoke on the client object
                        case "GetType":
                        case "InitializeLifetimeService":
                        case "ToString":
                        case "get_RemoteModuleCallProvider":
                        case "set_RemoteModuleCallProvider":
                        case "get_RemoteModuleName":
                        case "set_RemoteModuleName":
                        case "GetHashCode":
                            object result = method.Invoke(RealObject, methodCallMessage.Args);
                            // For a nice explanation on LogicalCallContext etc. see Rotor remoting.cs
                            returnMessage = new ReturnMessage(result, null, 0, methodCallMessage.LogicalCallContext,
                                                              methodCallMessage);
                        break;

                        // All other methods are not supported/allowed in this async proxy
                        default:
                        DbC.Fail(this,
                            new LazyString(
                                "Async method call with non-void return type, GetType, GetHashCode ",
                                "and InitializeLifetimeService allowed on object: ",
                                RealObject.ToString(), "but method: ",
                                method.Name, " is not supported.").ToString()
                            );
                        break;
                    }
                }
            }
            // Every allowed path sets returnMessage; reaching here with null means the message was
            // neither a construction nor a method call.
            DbC.Ensure(this, returnMessage != null, "returnMessage not set");
            return returnMessage;
        }

        /// <summary>
        /// Overrides the base proxy. Called by .NET when a proxy is marshalled to another thread. This proxy does not
        /// actually cause a network call to happen but only marshal calls inside the same process in different threads 
        /// (AppDomains). We need to override this method to keep track of the URI of the object we are proxying.
        /// That URI is needed to populate the hidden Uri property so that we can search a hash list of client objects.
        /// 
        /// The hashlist is checked to see if we already have a proxy for this object, in which case a reference is returned
        /// to the previous proxy instead. The value returned from this method is the actual proxied instance.
        /// </summary>
        /// <param name="ServerType">Specifies that the ObjRef should be for the type specified by this Type, rather than the Type
        /// of the RealObject.</param>
        /// <returns>Returns an object reference for the proxied object.</returns>
        public sealed override ObjRef CreateObjRef(Type ServerType)
        {
            // The URI from the constructor is used so every reference made from this proxy points
            // at the same registered object.
            return new ObjRef(RealObject, ServerType) { URI = Uri };
        }

        /// <summary>
        /// Override to specify the action to perform when a method is invoked in this derived class.
        /// </summary>
        /// <param name="methodCallMessage">The method call message.</param>
        protected abstract void OnInvoke(IMethodCallMessage methodCallMessage);
    }
}
