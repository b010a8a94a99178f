/*
 * Makes up a test device module whose only state is a parameter string kept in DeviceDataset and
 * persisted as UTF-8 bytes. ParameterPort gives each IFdtAdapterServer request a new
 * FdtAdapterServer bound to that same dataset. SetParameters stores the inner XML of the
 * document's DtmDevice element, and GetParameters appends it again under the DtmDevice node the
 * caller passes in. DevicePortBase supplies the shared port lifecycle: activation and deactivation
 * always succeed, and the dataset it receives in PortInitializeInternals must be set before
 * GetService can bind a server to it.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;

// This assembly is the module "FDT12Host.TestDevice": a main port, the dynamic port "ParameterPort"
// that provides IFdtAdapterServer, the dynamic port "CommunicationPort" (CommunicationPort.cs), and a dataset holding the device's parameters (the DtmDevice
// content of the last SetParameters document).
[assembly: ModuleDefinition(typeof(FDT12Host.TestDevice.ParameterPort), typeof(FDT12Host.TestDevice.CommunicationPort), StaticMainPort = typeof(FDT12Host.TestDevice.DeviceMainPort),
    Dataset = typeof(FDT12Host.TestDevice.DeviceDataset))]

namespace FDT12Host.TestDevice
{
    /// <summary>
    /// Holds the device parameters as one XML fragment string; the empty string means nothing has
    /// been stored.
    /// </summary>
    public sealed class DeviceDataset : IModuleDataset
    {
        public string Parameters = string.Empty;

        public event DatasetModificationStateChanged DatasetModificationStateChanged;

        public void Initialize(string moduleName, string instanceName, System.Collections.IDictionary moduleConfig) { }

        public void SetPersistentState(int DatasetId) { }

        /// <summary>
        /// Resetting to default clears the parameters, so a later GetParameters adds nothing.
        /// </summary>
        public void SetDefault(bool IsPersistent) { Parameters = string.Empty; }

        /// <summary>
        /// Decodes the bytes as UTF-8, which reverses GetDataset. The version and format arguments
        /// are ignored.
        /// </summary>
        public void SetDataset(byte[] Data, int DataEncodingVersion, int DataEncodingFormat, bool IsPersistent)
        {
            Parameters = Encoding.UTF8.GetString(Data);
        }

        /// <summary>
        /// Reports fixed values 0, 1 and 1 for the id, encoding version and encoding format, and
        /// returns the parameters as UTF-8 bytes.
        /// </summary>
        public byte[] GetDataset(out int DatasetId, out int DataEncodingVersion, out int DataEncodingFormat)
        {
            DatasetId = 0;
            DataEncodingVersion = 1;
            DataEncodingFormat = 1;
            return Encoding.UTF8.GetBytes(Parameters);
        }

        public void Dispose() { }
    }

    /// <summary>
    /// Keeps the inner XML of the DtmDevice element of a SetParameters document and writes it back
    /// into the DtmDevice element of GetParameters.
    /// </summary>
    public sealed class FdtAdapterServer : ServiceBase, IFdtAdapterServer
    {
        private readonly IFdtAdapterClient _client;
        private readonly DeviceDataset _dataset;

        public FdtAdapterServer(IFdtAdapterClient client, DeviceDataset dataset) { _client = client; _dataset = dataset; }

        /// <summary>
        /// dtmDeviceNode must belong to doc, because the fragment is created by doc. With
        /// Parameters "&lt;Speed value=\"42\"/&gt;" the node gets that Speed element as a child.
        /// With empty Parameters the document goes back unchanged.
        /// </summary>
        public void GetParametersRequest(int requestId, XmlDocument doc, XmlElement dtmDeviceNode)
        {
            if (_dataset.Parameters.Length > 0)
            {
                XmlDocumentFragment fragment = doc.CreateDocumentFragment();
                fragment.InnerXml = _dataset.Parameters;
                dtmDeviceNode.AppendChild(fragment);
            }
            // The answer is the whole document's OuterXml, always reported with the fixed tag
            // "TestTag".
            _client.GetParametersResponse(requestId, CoDIAException.Success, doc.OuterXml, "TestTag");
        }

        /// <summary>
        /// A malformed document throws from LoadXml before any response is sent.
        /// </summary>
        public void SetParametersRequest(int requestId, string doc)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(doc);
            // Matching on local-name() finds DtmDevice whatever its namespace. In the test's
            // document the element sits in the default namespace
            // "x-schema:DTMParameterSchema.xml", where a plain "//DtmDevice" would find nothing.
            XmlNode device = document.SelectSingleNode("//*[local-name()='DtmDevice']");
            if (device == null)
            {
                _client.SetParametersResponse(requestId, new CoDIAException("No DtmDevice element in the parameters."), "TestTag");
                return;
            }
            // Replaces the earlier parameters rather than merging with them, and takes only the
            // first DtmDevice element.
            _dataset.Parameters = device.InnerXml;
            _client.SetParametersResponse(requestId, CoDIAException.Success, "TestTag");
        }

        /// <summary>
        /// Every other adapter request is refused with this error and null data.
        /// </summary>
        private static CoDIAException NotOffered() { return new CoDIAException("Not offered by the test device."); }

        public void GetChannelParameterRequest(int requestId, DtmChannel dtmChannel, GetRequestParameter parameter) { _client.GetChannelParameterResponse(requestId, NotOffered(), null); }
        public void SetChannelParameterRequest(int requestId, DtmChannel dtmChannel, SetRequestParameter parameter) { _client.SetChannelParameterResponse(requestId, NotOffered()); }
        public void IDtmSingleInstanceDataAccessGetItemListRequest(int requestId) { _client.IDtmSingleInstanceDataAccessGetItemListResponse(requestId, NotOffered(), null); }
        public void IDtmSingleInstanceDataAccessReadRequest(int requestId, string itemSelectionList) { _client.IDtmSingleInstanceDataAccessReadResponse(requestId, NotOffered(), null); }
        public void IDtmSingleInstanceDataAccessWriteRequest(int requestId, string itemSelectionList) { _client.IDtmSingleInstanceDataAccessWriteResponse(requestId, NotOffered(), null); }
        public void IDtmSingleDeviceDataAccessItemListRequest(int requestId) { _client.IDtmSingleDeviceDataAccessItemListResponse(requestId, NotOffered(), null); }
        public void IDtmSingleDeviceDataAccessReadRequest(int requestId, string itemSelectionList) { _client.IDtmSingleDeviceDataAccessReadResponse(requestId, NotOffered(), null); }
        public void IDtmSingleDeviceDataAccessWriteRequest(int requestId, string itemSelectionList) { _client.IDtmSingleDeviceDataAccessWriteResponse(requestId, NotOffered(), null); }
        public void IDtmOnlineDiagnosisGetDeviceStatusRequest(int requestId) { _client.IDtmOnlineDiagnosisGetDeviceStatusResponse(requestId, NotOffered(), null); }
    }

    /// <summary>
    /// Gives every port of the module a successful activation and deactivation, plus a hook for
    /// required services.
    /// </summary>
    public class DevicePortBase : IPortConnectServer
    {
        public object ModuleBuilderBlackBox { get; set; }

        protected DeviceDataset Dataset;

        public void PortInitializeInternals(IStatemachineContribution StatemachineContribution, IModuleDataset ModuleDataset, object StaticMainPort,
            Control Control, IResourceManager ResourceManager, System.Collections.IDictionary ModuleConfig, string ModuleName, string PortInstanceName)
        {
            // The cast holds because the ModuleDefinition attribute names DeviceDataset as the
            // module's dataset.
            Dataset = (DeviceDataset)ModuleDataset;
        }

        /// <summary>
        /// The handlers are attached and the subclass hook runs before the initialize response, so
        /// a subclass has its services once the port reports that it is initialized.
        /// </summary>
        public void PortInitializeRequest(int RequestId, RequiredServices RequiredServices, IApplicationServer ApplicationServer, IPortConnectClient PortConnectClient)
        {
            PortConnectClient.PortActivateRequest += id => PortConnectClient.PortActivateResponse(id, CoDIAException.Success);
            PortConnectClient.PortDeactivateRequest += id => PortConnectClient.PortDeactivateResponse(id, CoDIAException.Success);
            OnRequiredServices(RequiredServices);
            PortConnectClient.PortInitializeResponse(RequestId, CoDIAException.Success);
        }

        protected virtual void OnRequiredServices(RequiredServices requiredServices) { }

        public virtual IAbstractClient GetServiceClient(string PortAliasName, Type RequestedService) { return null; }

        public virtual IAbstractServer GetService(Type service, IAbstractClient client) { return null; }

        public void OnPersistenceSet() { }

        public void Dispose() { }
    }

    public class ParameterPort : DevicePortBase
    {
        public override IAbstractServer GetService(Type service, IAbstractClient client)
        {
            // All servers share one Dataset, so a value set through one request is read back
            // through another.
            return service == typeof(IFdtAdapterServer) ? new FdtAdapterServer((IFdtAdapterClient)client, Dataset) : null;
        }
    }
}
