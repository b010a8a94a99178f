using System.Runtime.Remoting.Messaging;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService;
using Xunit;

namespace DMComm.Tests
{
    /// <summary>A part of the module that the port under test never calls.</summary>
    internal sealed class NotCalled<T> : System.Runtime.Remoting.Proxies.RealProxy
    {
        private NotCalled() : base(typeof(T)) { }

        public static T Create() { return (T)new NotCalled<T>().GetTransparentProxy(); }

        public override IMessage Invoke(IMessage msg) { throw new System.NotSupportedException(((IMethodCallMessage)msg).MethodName); }
    }

    public class PassthroughPortTests
    {
        // The module deactivates a passthrough port before any client has asked it for a service:
        // the port's deactivation ends.
        [Fact]
        public void PortWithoutServicesIsDeactivated()
        {
            // The device application server runs the modules in threads marked as its own.
            System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot(PrireLin.Infrastructure.Helper.CoDIAThreadHelper.ThreadMarkerName), true);
            PortConnectClient portConnect = new PortConnectClient();
            IPortConnectServer port = new PassthroughPort();
            CodiaResourceManager.RegisterDeviceType("PassthroughPortTests", "instance");
            IResourceManager resources = CodiaResourceManager.GetResourceManager("PassthroughPortTests", "instance");
            port.PortInitializeInternals(NotCalled<IStatemachineContribution>.Create(), null, null, null, resources, new System.Collections.Hashtable(), "CommModule", "PassthroughPort-1");
            port.PortInitializeRequest(1, new RequiredServices(0, null, null, null), NotCalled<BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer>.Create(), portConnect);

            portConnect.Sequence_PortDeactivateContribute(new SequenceContext("CommModule"));

            Assert.Equal(0, CoRoutine.SequenceDomains.GetSequencesCount("CommModule"));
        }
    }
}
