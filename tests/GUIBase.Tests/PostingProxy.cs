using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;

namespace GUIBase.Tests
{
    /// <summary>
    /// The module boundary of the test host: a call through the interface is posted to the window's
    /// message loop and runs there later, as the module builder's proxies deliver a call to a service
    /// of another module. Only void methods (service requests) pass through it.
    /// </summary>
    public class PostingProxy : RealProxy
    {
        /// <summary>The calls that passed, by method name, in order.</summary>
        public static readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
        private readonly object target;
        private readonly Control loop;

        private PostingProxy(Type serviceType, object target, Control loop) : base(serviceType)
        {
            this.target = target;
            this.loop = loop;
        }

        public static T Create<T>(T target, Control loop)
        {
            return (T)new PostingProxy(typeof(T), target, loop).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object[] args = call.Args;
            Calls.Add(call.MethodName);
            loop.BeginInvoke(new MethodInvoker(delegate { call.MethodBase.Invoke(target, args); }));
            return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
        }
    }
}
