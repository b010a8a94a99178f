// Stand-in for the licence server of the DTMs' device applications (the licence server itself is not
// in the repository; 061 holds only its data model). A device-application module whose one port offers
// what a device model requires under the port alias "Licensing": ILicensingServer and
// IBaseSubscriptionServer. It always refuses: every licence request is answered "not licensed", it grants
// nothing, holds no licence data to publish and checks no key. Subscriptions are taken, so that the
// callers' licence-data mirrors run.
using System;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation;
using PrireLin.Services.Application.DataAccess;
using PrireLin.Services.Application.Licensing.LicensingService;

[assembly: ModuleDefinition(typeof(LicensingServerStandIn.LicensingPort))]

namespace LicensingServerStandIn
{
    /// <summary>The port that a device model's "Licensing" alias is connected to.</summary>
    [ProvidedService(typeof(ILicensingServer), typeof(ILicensingClient))]
    [ProvidedService(typeof(IBaseSubscriptionServer), typeof(IBaseSubscriptionClient))]
    public class LicensingPort : DynamicPortBase
    {
        public LicensingPort() : base(false)
        {
        }

        protected override void Initialize()
        {
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            InitializeServicesResponse();
        }

        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            if (serviceName == typeof(ILicensingServer))
                return new RefusingLicensingServer((ILicensingClient)client);
            if (serviceName == typeof(IBaseSubscriptionServer))
                return new LicenceDataSubscriptionServer((IBaseSubscriptionClient)client);
            return base.GetService(serviceName, client);
        }
    }

    /// <summary>Answers every licensing request with a refusal.</summary>
    public sealed class RefusingLicensingServer : ServiceBase, ILicensingServer
    {
        private const string NotLicensedText = "Not licensed: no licence server is available.";

        private readonly ILicensingClient _client;

        public RefusingLicensingServer(ILicensingClient client)
        {
            _client = client;
        }

        private static CoDIAException NotLicensed()
        {
            return new LicensingException(NotLicensedText);
        }

        public void GetOperationLicenseRequest(int requestId, string operation)
        {
            Log.Info(this, "Licence for \"" + operation + "\" refused: " + NotLicensedText);
            _client.GetOperationLicenseResponse(requestId, NotLicensed(),
                new LocalizedStringValue("LicensingServerStandIn", "NotLicensed", string.Empty, NotLicensedText));
        }

        public void ReleaseOperationLicenseRequest(int requestId, string operation)
        {
            _client.ReleaseOperationLicenseResponse(requestId, NotLicensed());
        }

        public void GetKeyDescriptorRequest(int requestId, string licenseActivationKey)
        {
            _client.GetKeyDescriptorResponse(requestId, NotLicensed(), null);
        }

        public void GetKeyDescriptorRequest(int requestId, string licenseActivationKey, string deviceSerial)
        {
            _client.GetKeyDescriptorResponse(requestId, NotLicensed(), null);
        }

        public void GetLicensesRequest(int requestId)
        {
            _client.GetLicensesResponse(requestId, NotLicensed(), new ILicenseDescriptor[0]);
        }

        public void GetLicenseKeysRequest(int requestId)
        {
            _client.GetLicenseKeysResponse(requestId, NotLicensed(), new IKeyDescriptor[0]);
        }

        public void GetActiveLicenseRequest(int requestId)
        {
            _client.GetActiveLicenseResponse(requestId, NotLicensed(), null);
        }

        public void SetConnectedDeviceSerialRequest(int requestId, string deviceSerial)
        {
            _client.SetConnectedDeviceSerialResponse(requestId, NotLicensed());
        }

        public void GetDeviceReleaseKeyRequest(int requestId, IKeyDescriptor licenseActivationKey, string deviceActivationKey, string deviceSerial)
        {
            _client.GetDeviceReleaseKeyResponse(requestId, NotLicensed(), null);
        }
    }

    /// <summary>
    /// The licence data a device model mirrors: subscriptions are taken and kept, but there is no licence,
    /// so nothing is ever published.
    /// </summary>
    public sealed class LicenceDataSubscriptionServer : ServiceBase, IBaseSubscriptionServer
    {
        private readonly IBaseSubscriptionClient _client;
        private readonly Dictionary<int, int[]> _subscriptions = new Dictionary<int, int[]>();
        private int _lastSubscriptionId;

        public LicenceDataSubscriptionServer(IBaseSubscriptionClient client)
        {
            _client = client;
        }

        public void SubscribeRequest(int requestId, DataReference[] dataReferences)
        {
            int[] clientReferences = new int[dataReferences.Length];
            for (int i = 0; i < dataReferences.Length; i++)
                clientReferences[i] = dataReferences[i].ClientReference;
            int subscriptionId = ++_lastSubscriptionId;
            _subscriptions[subscriptionId] = clientReferences;
            _client.SubscribeResponse(requestId, CoDIAException.Success, clientReferences, subscriptionId);
        }

        public void UnsubscribeRequest(int requestId, int subscriptionId)
        {
            if (_subscriptions.Remove(subscriptionId))
                _client.UnsubscribeResponse(requestId, CoDIAException.Success);
            else
                _client.UnsubscribeResponse(requestId, new CoDIAException("Unknown subscription " + subscriptionId));
        }

        public void PublishRequest(int requestId, int subscriptionId)
        {
            if (_subscriptions.ContainsKey(subscriptionId))
                _client.PublishResponse(requestId, CoDIAException.Success, new PublishNotificationData[0]);
            else
                _client.PublishResponse(requestId, new CoDIAException("Unknown subscription " + subscriptionId), null);
        }
    }
}
