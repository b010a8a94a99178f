/*
 * Implements the COM object that an FDT 1.2 frame creates for a DTM and passes each frame call on
 * to an FDT12Host, logging it on entry and exit. The proxy moves through states checked by
 * ChangeState. InitNew or a persistence Load comes first and records the device application name,
 * plus any loaded data. Environment, which brings the system tag, then creates the host, feeds it
 * that name and data and makes it active. Nearly every later call is passed on only when
 * _runtimeInformation.CheckFDTHost accepts it; otherwise the call returns its default (false, null
 * or nothing). Outgoing frame calls are wrapped so that the Log* methods record them as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Extensions.Fdt.PersistenceConversion;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy.Types;
using BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// The COM face of every DTM on this framework: the FDT 1.2 object that a frame creates by its
    /// ProgId. It holds the runtime information of the DTM class, creates the FDT 1.2 host when the
    /// frame starts a new instance (InitNew) or loads one (IPersistStreamInit/IPersistPropertyBag),
    /// and hands each FDT call on to that host, logging it. The frame's container is handed to the
    /// host wrapped in DTMCallbacks, the parent's communication wrapped in DTMCommunicationCallbacks,
    /// so that the calls going out are logged by this proxy too.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public abstract class DTMTransparentProxyBase : MarshalByRefObject,
        IDtm, IDtmInformation, IDtmActiveXInformation, IDtmDocumentation, IDtmChannel, IDtmParameter,
        IFdtEvents, IFdtCommunicationEvents, UCOMIPersistStreamInit, UCOMIPersistPropertyBag,
        IDtmDirectExecution, IProxyControlManagement
    {
        #region Fields

        /// <summary>The runtime information of this DTM class and instance.</summary>
        protected readonly RuntimeInformation _runtimeInformation;

        /// <summary>
        /// Chosen once in the constructor and handed to every host this proxy creates; it decides
        /// on which thread calls out to the frame run.
        /// </summary>
        private readonly IOutgoingCallsThreadProvider _outgoingCallsThreadProvider;
        /// <summary>
        /// Given to each host at creation; this adaptor always yields an empty filter list.
        /// </summary>
        private readonly IFrameSpecificAdaptor _frameAdaptor = new ConfiguredFiltersAdaptor();
        /// <summary>
        /// Created in Environment around the frame's container and passed to the host there, so it
        /// is null until Environment has run.
        /// </summary>
        private DTMCallbacks _dtmCallbacks;
        /// <summary>
        /// Set by InitNew (the folder taken from the device type) or by LoadData (the stored name).
        /// Environment passes it to the host and SaveData writes it back.
        /// </summary>
        private string _deviceApplicationName;
        /// <summary>
        /// Set only by LoadData. Environment reads it, when the state is FDTStateExistingCreated,
        /// to give the host its stored data.
        /// </summary>
        private DTMProxyPersistency _loadedData;

        #endregion

        #region Construction

        /// <summary>
        /// Creates the proxy of a DTM class.
        /// </summary>
        /// <param name="productCode">The product name of the DTM.</param>
        /// <param name="guiControlType">The GUI proxy class (on GUITransparentProxy) of the DTM.</param>
        /// <param name="persistenceConverter">Reads data that a former product version saved in
        /// another format; null when there is none.</param>
        protected DTMTransparentProxyBase(string productCode, Type guiControlType, IPersistentDataConverter persistenceConverter)
        {
            // The persistence converter is not checked here, because null means the DTM has no
            // former format to read.
            DbC.RequireParameterNotNull(this, productCode);
            DbC.RequireParameterNotNull(this, guiControlType);

            // GetType gives the concrete subclass, so the version, build time, company and COM
            // identity are those of the DTM's own assembly, not of this base assembly.
            Type dtmType = GetType();
            Assembly dtmAssembly = dtmType.Assembly;
            // The host path is the folder of the FDT12Host assembly, which can differ from the DTM
            // assembly's folder.
            string hostPath = Path.GetDirectoryName(typeof(FDT12Host).Assembly.Location);

            FrameApplicationInformation frameInfo = new FrameApplicationInformation();

            _runtimeInformation = new RuntimeInformation(hostPath, productCode, GetCompany(dtmAssembly),
                dtmAssembly.GetName().Version.ToString(), ReflectionHelper.GetAssemblyBuildTime(dtmAssembly),
                dtmType, guiControlType, persistenceConverter, frameInfo, dtmAssembly);

            // Outgoing calls go to the creating GUI thread through a hidden window, which needs
            // that thread's message loop; without one they run directly.
            if (Application.MessageLoop)
                _outgoingCallsThreadProvider = new OldGuiThreadExecutionProvider(Thread.CurrentThread.ManagedThreadId);
            else
                _outgoingCallsThreadProvider = new DummyThreadProvider();

            // Runs once per created COM object, so each frame-created instance leaves one creation
            // entry in the log.
            Log.Info(this, "Created DTM " + productCode + " (" + _runtimeInformation.DTMProxyProgId + ") in frame " +
                frameInfo.ApplicationFrameName + " (" + frameInfo.TechnicalFrameName + " " + frameInfo.RawVersion + ")");
        }

        /// <summary>
        /// Reads the company from the assembly's AssemblyCompanyAttribute, without inherited
        /// attributes.
        /// </summary>
        private static string GetCompany(Assembly assembly)
        {
            // An assembly without the attribute yields an empty array, and then the company is the
            // empty string.
            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            return attributes.Length > 0 ? ((AssemblyCompanyAttribute)attributes[0]).Company : string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>The runtime information of this DTM.</summary>
        internal RuntimeInformation Runtime
        {
            // Used by the channel, callback and GUI proxies to share this instance's state,
            // settings and exception handling.
            get { return _runtimeInformation; }
        }

        /// <summary>
        /// The host currently held by the active-host wrapper; GetInformation and GetSearchPaths
        /// treat null as "no host created yet".
        /// </summary>
        private FDT12Host Host
        {
            // No own null check: callers must make sure the active-host wrapper holds a host,
            // through CheckFDTHost, IsValid or a null test.
            get { return _runtimeInformation.ActiveFDT12Host.FDT12Host; }
        }

        #endregion

        #region Overridables

        /// <summary>
        /// The schema folders of the DTM's protocols (protocol id to folder); null when it has none.
        /// </summary>
        protected virtual IDictionary<string, string> GetDtmSchemaPaths()
        {
            // The base class returns null; subclasses override this to name schema folders per
            // protocol id.
            return null;
        }

        #endregion

        #region Host handling

        /// <summary>
        /// Builds the host with the current system tag, host path, frame adaptor, thread provider,
        /// this proxy as owner, frame info and beta flag. GetInformation can call it before
        /// Environment has set a system tag.
        /// </summary>
        private void CreateHost()
        {
            _runtimeInformation.ActiveFDT12Host.Create(_runtimeInformation.SystemTag, _runtimeInformation.HostPath,
                _frameAdaptor, _outgoingCallsThreadProvider, this, _runtimeInformation.FrameInfo, _runtimeInformation.BetaVersion);
        }

        /// <summary>
        /// The device application folder of the device type that InitNew gets: a DTMInit document
        /// with the DtmDeviceType of GetInformation (or that type's node id itself), whose node id
        /// is "&lt;folder&gt;.&lt;hash of the host path&gt;".
        /// </summary>
        private static string GetDeviceApplicationFolder(string deviceType)
        {
            // A plain node id is used as it is; only text starting with '<' (after leading
            // whitespace) is parsed as a DTMInit document.
            string nodeId = deviceType;
            // Ordinal comparison keeps the '<' test independent of the current culture.
            if (deviceType.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                XmlDocument initDocument = new XmlDocument();
                initDocument.LoadXml(deviceType);
                // local-name() finds DtmDeviceType whatever namespace prefix the frame used in the
                // document.
                XmlElement deviceTypeElement = initDocument.SelectSingleNode("//*[local-name()='DtmDeviceType']") as XmlElement;
                // A document without DtmDeviceType fails this contract; InitNew catches the
                // resulting exception and returns false.
                DbC.Require(typeof(DTMTransparentProxyBase), deviceTypeElement != null, "The device type document names no DtmDeviceType.");
                nodeId = deviceTypeElement.GetAttribute("nodeId");
            }
            // Cuts the node id at its last '.', so "Valve.123abc" gives "Valve". An id with no
            // dot, or whose only dot is at index 0 (such as ".x"), is returned whole because
            // hashStart is not above 0.
            int hashStart = nodeId.LastIndexOf('.');
            return hashStart > 0 ? nodeId.Substring(0, hashStart) : nodeId;
        }

        /// <summary>
        /// Moves the proxy to newState when the runtime information allows that step. Otherwise it
        /// reports the attempted change (from the current to the wanted state) for the calling
        /// method and returns false, leaving the state unchanged.
        /// </summary>
        private bool ChangeState(MethodBase method, DTMProxyState newState)
        {
            if (_runtimeInformation.CanSetProxyState(newState))
            {
                _runtimeInformation.SetProxyState(newState);
                return true;
            }
            _runtimeInformation.ProcessProxyStateError(method, _runtimeInformation.DTMProxyState, newState);
            return false;
        }

        /// <summary>
        /// Ends the remoting lifetime sponsorship of this object (the host has been closed).
        /// </summary>
        internal void UnregisterLifetimeSponsor()
        {
            // Paired with InitializeLifetimeService: once unregistered, the lease is no longer
            // renewed for this object.
            RemoteObjectLifetimeSponsor.UnregisterSponsor(this);
        }

        /// <summary>
        /// LinkDemand requires callers of this override to hold the Infrastructure security
        /// permission.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
        public override object InitializeLifetimeService()
        {
            // The base lease is registered with the shared sponsor so that the remoting lifetime
            // of this proxy is renewed while it is in use.
            object lease = base.InitializeLifetimeService();
            RemoteObjectLifetimeSponsor.RegisterSponsor(lease as ILease);
            return lease;
        }

        #endregion

        #region IDtm Members

        public bool Config(string userInfo)
        {
            // Each IDtm member follows the same pattern: log entry, ask CheckFDTHost, pass to the
            // host only when allowed, log and return the result, which stays at its default
            // otherwise.
            LogEnter("IDtm.Config", userInfo);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.Config(userInfo);
            LogExit("IDtm.Config", result);
            return result;
        }

        public bool Environment(string systemTag, IFdtContainer container)
        {
            LogEnter("IDtm.Environment", systemTag, container);
            bool result = false;
            // Only a proxy prepared by IDtm.InitNew (FDTStateNewEnabled) or by a persistence Load
            // (FDTStateExistingCreated) may receive the environment. Any other state is reported
            // as a failed change to HostActive and returns false.
            if (_runtimeInformation.DTMProxyState == DTMProxyState.FDTStateNewEnabled
                || _runtimeInformation.DTMProxyState == DTMProxyState.FDTStateExistingCreated)
            {
                // Remembered before any change, because it decides between feeding loaded data
                // before Environment and calling InitNew on the host after it.
                bool isNew = _runtimeInformation.DTMProxyState == DTMProxyState.FDTStateNewEnabled;
                // The tag and container are stored before the host is created, so CreateHost and
                // the DTMCallbacks see them.
                _runtimeInformation.SystemTag = systemTag;
                _runtimeInformation.FrameApplication = container;
                _dtmCallbacks = new DTMCallbacks(_runtimeInformation, this);

                try
                {
                    // The host takes its system tag when it is created (its device application's
                    // FdtSystemTag, its channels, its sequence domains), so it is created and started
                    // here, where the frame gives the tag.
                    CreateHost();
                    // A loaded instance gets its stored data, its format flag and the device
                    // application name before Environment. _loadedData is set by LoadData, which
                    // is the only way to reach FDTStateExistingCreated.
                    if (!isNew)
                        Host.SetPersistentData(_loadedData.EmbeddedData, _loadedData.IsBrinoLinFormat, _deviceApplicationName);
                    // A new, empty Hashtable is handed to the host with every Environment call.
                    result = Host.Environment(systemTag, _dtmCallbacks, new Hashtable());
                    // A new instance is initialised on the host only after the host has accepted
                    // the environment. A false from Environment skips InitNew.
                    if (result && isNew)
                        result = Host.InitNew(_deviceApplicationName);
                }
                catch (Exception ex)
                {
                    // Any exception from host creation or start is passed to the exceptions
                    // handler and turns into a false result; the state then stays where it was.
                    _runtimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), ex, true, false);
                    result = false;
                }
                // The state becomes HostActive only after every step succeeded, and the result is
                // false if that change is refused.
                if (result)
                    result = ChangeState(MethodBase.GetCurrentMethod(), DTMProxyState.HostActive);
            }
            else
                _runtimeInformation.ProcessProxyStateError(MethodBase.GetCurrentMethod(), _runtimeInformation.DTMProxyState, DTMProxyState.HostActive);
            LogExit("IDtm.Environment", result);
            return result;
        }

        public string GetFunctions(string operationState)
        {
            LogEnter("IDtm.GetFunctions", operationState);
            string result = null;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.GetFunctions(operationState);
            LogExit("IDtm.GetFunctions", result);
            return result;
        }

        public bool InitNew(string deviceType)
        {
            LogEnter("IDtm.InitNew", deviceType);
            bool result = false;
            // InitNew is accepted only if the proxy may enter FDTStateNewCreated. A second
            // InitNew, or one after a Load, is refused by ChangeState and returns false.
            if (ChangeState(MethodBase.GetCurrentMethod(), DTMProxyState.FDTStateNewCreated))
            {
                try
                {
                    // Environment, which gives the system tag, creates and starts the host.
                    _deviceApplicationName = GetDeviceApplicationFolder(deviceType);
                    // A parse failure throws before this line, so the proxy then stays in
                    // FDTStateNewCreated and the result is false.
                    result = ChangeState(MethodBase.GetCurrentMethod(), DTMProxyState.FDTStateNewEnabled);
                }
                catch (Exception ex)
                {
                    _runtimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), ex, true, false);
                    result = false;
                }
            }
            LogExit("IDtm.InitNew", result);
            return result;
        }

        public bool InvokeFunctionRequest(string invokeId, string functionCall)
        {
            LogEnter("IDtm.InvokeFunctionRequest", invokeId, functionCall);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.InvokeFunctionRequest(invokeId, functionCall);
            LogExit("IDtm.InvokeFunctionRequest", result);
            return result;
        }

        public bool PrepareToDelete()
        {
            LogEnter("IDtm.PrepareToDelete");
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.PrepareToDelete();
            LogExit("IDtm.PrepareToDelete", result);
            return result;
        }

        public bool PrepareToRelease()
        {
            LogEnter("IDtm.PrepareToRelease");
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.PrepareToRelease();
            LogExit("IDtm.PrepareToRelease", result);
            return result;
        }

        public bool PrepareToReleaseCommunication()
        {
            LogEnter("IDtm.PrepareToReleaseCommunication");
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.PrepareToReleaseCommunication();
            LogExit("IDtm.PrepareToReleaseCommunication", result);
            return result;
        }

        public bool PrivateDialogEnabled(bool enabled)
        {
            LogEnter("IDtm.PrivateDialogEnabled", enabled);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.PrivateDialogEnabled(enabled);
            LogExit("IDtm.PrivateDialogEnabled", result);
            return result;
        }

        public bool ReleaseCommunication()
        {
            LogEnter("IDtm.ReleaseCommunication");
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.ReleaseCommunication();
            LogExit("IDtm.ReleaseCommunication", result);
            return result;
        }

        public bool SetCommunication(IFdtCommunication communication)
        {
            LogEnter("IDtm.SetCommunication", communication);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.SetCommunication(communication == null ? null : new DTMCommunicationCallbacks(communication, this));
            LogExit("IDtm.SetCommunication", result);
            return result;
        }

        public bool SetLanguage(int languageId)
        {
            LogEnter("IDtm.SetLanguage", languageId);
            // The language is stored even when no host exists yet, so it is kept in the runtime
            // information for the host created later.
            _runtimeInformation.LanguageIdentifier = languageId;
            bool result = true;
            // Without a valid host the call still succeeds (true), since the value has been
            // stored.
            if (_runtimeInformation.ActiveFDT12Host.IsValid())
                result = Host.SetLanguage(languageId);
            LogExit("IDtm.SetLanguage", result);
            return result;
        }

        #endregion

        #region IDtmInformation Members

        /// <summary>
        /// The DTM information document: the DTM's name, vendor and version and the device types of
        /// the device applications installed for its ProgId.
        /// </summary>
        public string GetInformation()
        {
            LogEnter("IDtmInformation.GetInformation");
            string result = null;
            try
            {
                // Unlike the other members, this one creates a host when none exists. The frame
                // may ask for the information before InitNew or Environment, and the host must
                // list the installed device types.
                if (Host == null)
                    CreateHost();

                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
                // The fdt prefix is declared on the root, and both the DtmInfo name attribute and
                // VersionInformation use this namespace.
                const string fdtNamespace = "x-schema:FDTDataTypesSchema.xml";
                XmlElement root = doc.CreateElement("FDT", "x-schema:DTMInformationSchema.xml");
                root.SetAttribute("xmlns:fdt", fdtNamespace);
                doc.AppendChild(root);
                XmlElement dtmInfo = doc.CreateElement("DtmInfo", root.NamespaceURI);
                dtmInfo.SetAttribute("name", fdtNamespace, _runtimeInformation.DTMProxyName);
                root.AppendChild(dtmInfo);
                XmlElement version = doc.CreateElement("fdt", "VersionInformation", fdtNamespace);
                version.SetAttribute("name", _runtimeInformation.DTMProxyName);
                version.SetAttribute("vendor", _runtimeInformation.DTMProxyVendor);
                version.SetAttribute("version", _runtimeInformation.DTMProxyVersion);
                // The build date is formatted with the invariant culture, so the yyyy-MM-dd text
                // does not vary with the machine's regional settings.
                version.SetAttribute("date", _runtimeInformation.DTMBuildDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
                dtmInfo.AppendChild(version);
                XmlElement deviceTypes = doc.CreateElement("DtmDeviceTypes", root.NamespaceURI);
                dtmInfo.AppendChild(deviceTypes);

                // The host appends one entry per available device type under DtmDeviceTypes, using
                // this same document so that the nodes belong to it.
                Host.AddAvailableDevicesTypes(doc, deviceTypes);
                result = doc.OuterXml;
            }
            catch (Exception ex)
            {
                // On any error the result stays null and the exception is passed to the exceptions
                // handler, not thrown to the frame.
                _runtimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), ex, true, false);
            }
            LogExit("IDtmInformation.GetInformation", result);
            return result;
        }

        #endregion

        #region IDtmActiveXInformation Members

        public string GetActiveXGuid(string functionCall)
        {
            LogEnter("IDtmActiveXInformation.GetActiveXGuid", functionCall);
            string result = null;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = _runtimeInformation.GUIProxyClassId.ToString("B"); // the DTM's GUI class, given to the constructor
            LogExit("IDtmActiveXInformation.GetActiveXGuid", result);
            return result;
        }

        public string GetActiveXProgId(string functionCall)
        {
            LogEnter("IDtmActiveXInformation.GetActiveXProgId", functionCall);
            string result = null;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = _runtimeInformation.GUIProxyProgId; // the DTM's GUI class, given to the constructor
            LogExit("IDtmActiveXInformation.GetActiveXProgId", result);
            return result;
        }

        #endregion

        #region IDtmDocumentation Members

        public string GetDocumentation(string functionCall)
        {
            LogEnter("IDtmDocumentation.GetDocumentation", functionCall);
            string result = null;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.GetDocumentation(functionCall);
            LogExit("IDtmDocumentation.GetDocumentation", result);
            return result;
        }

        #endregion

        #region IDtmChannel Members

        /// <summary>
        /// The host's channels, each wrapped in the channel proxy of its kind, the most specific
        /// interface first.
        /// </summary>
        public IFdtChannelCollection GetChannels()
        {
            LogEnter("IDtmChannel.GetChannels");
            ChannelCollectionProxy result = null;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
            {
                List<ChannelProxy> channels = new List<ChannelProxy>();
                // The checks run from the most derived interface to the least, because a channel
                // implementing IFdtChannelSubTopology2 may also implement IFdtChannelScan and
                // IFdtCommunication. Reordering them would give such channels a less capable
                // proxy.
                foreach (FDTChannel channel in Host.GetChannels())
                {
                    if (channel is IFdtChannelSubTopology2)
                        channels.Add(new ScanningWithChildrenAddressesCommunicationChannelProxy(channel, _runtimeInformation, this, channel.Identifier));
                    else if (channel is IFdtChannelScan)
                        channels.Add(new ScanningCommunicationChannelProxy(channel, _runtimeInformation, this, channel.Identifier));
                    else if (channel is IFdtCommunication)
                        channels.Add(new CommunicationChannelProxy(channel, _runtimeInformation, this, channel.Identifier));
                    else
                        channels.Add(new ProcessChannelProxy(channel, _runtimeInformation, this, channel.Identifier));
                }
                // The collection carries the channel revision from the host's device type
                // information, next to the wrapped channels.
                result = new ChannelCollectionProxy(_runtimeInformation, this, channels.ToArray(),
                    Host.HostRuntimeInformation.DeviceTypeInformation.Channels.Revision);
            }
            LogExit("IDtmChannel.GetChannels", result);
            return result;
        }

        #endregion

        #region IDtmParameter Members

        public string GetParameters(string parameterPath)
        {
            LogEnter("IDtmParameter.GetParameters", parameterPath);
            string result = null;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.GetParameters(parameterPath);
            LogExit("IDtmParameter.GetParameters", result);
            return result;
        }

        public bool SetParameters(string parameterPath, string xmlDocument)
        {
            LogEnter("IDtmParameter.SetParameters", parameterPath, xmlDocument);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.SetParameters(parameterPath, xmlDocument);
            LogExit("IDtmParameter.SetParameters", result);
            return result;
        }

        /// <summary>The frame's form with protocol and system tag: the DTM's own parameters of the path.</summary>
        string IDtmParameter.GetParameters(string parameterPath, string protocolId, string systemTag)
        {
            // protocolId and systemTag are ignored; the call goes to the public overload, which
            // does the logging and host check.
            return GetParameters(parameterPath);
        }

        /// <summary>The frame's form with the system tag: writes the DTM's own parameters of the path.</summary>
        bool IDtmParameter.SetParameters(string parameterPath, string systemTag, string xmlDocument)
        {
            // systemTag is ignored; the call goes to the public overload with the path and
            // document only.
            return SetParameters(parameterPath, xmlDocument);
        }

        #endregion

        #region IFdtEvents Members

        public void OnChildParameterChanged(string systemTag)
        {
            LogEnter("IFdtEvents.OnChildParameterChanged", systemTag);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.OnChildParameterChanged(systemTag);
            LogExit("IFdtEvents.OnChildParameterChanged", null);
        }

        public void OnLockDataSet(string systemTag, string userName)
        {
            LogEnter("IFdtEvents.OnLockDataSet", systemTag, userName);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.OnLockDataSet(systemTag, userName);
            LogExit("IFdtEvents.OnLockDataSet", null);
        }

        public void OnParameterChanged(string systemTag, string parameter)
        {
            LogEnter("IFdtEvents.OnParameterChanged", systemTag, parameter);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.OnParameterChanged(systemTag, parameter);
            LogExit("IFdtEvents.OnParameterChanged", null);
        }

        public bool OnUnlockDataSet(string systemTag, string userName)
        {
            LogEnter("IFdtEvents.OnUnlockDataSet", systemTag, userName);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.OnUnlockDataSet(systemTag, userName);
            LogExit("IFdtEvents.OnUnlockDataSet", result);
            return result;
        }

        #endregion

        #region IFdtCommunicationEvents Members

        public void OnAbort(string communicationReference)
        {
            LogEnter("IFdtCommunicationEvents.OnAbort", communicationReference);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.OnAbort(communicationReference);
            LogExit("IFdtCommunicationEvents.OnAbort", null);
        }

        public void OnConnectResponse(string invokeId, string response)
        {
            LogEnter("IFdtCommunicationEvents.OnConnectResponse", invokeId, response);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.OnConnectResponse(invokeId, response);
            LogExit("IFdtCommunicationEvents.OnConnectResponse", null);
        }

        public void OnDisconnectResponse(string invokeId, string response)
        {
            LogEnter("IFdtCommunicationEvents.OnDisconnectResponse", invokeId, response);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.OnDisconnectResponse(invokeId, response);
            LogExit("IFdtCommunicationEvents.OnDisconnectResponse", null);
        }

        public void OnTransactionResponse(string invokeId, string response)
        {
            // Transaction responses are logged as communication, separate from the incoming-call
            // entries of the other events.
            LogBeginOutgoingCommunication("IFdtCommunicationEvents.OnTransactionResponse", invokeId, response);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.OnTransactionResponse(invokeId, response);
            LogEndOutgoingCommunication("IFdtCommunicationEvents.OnTransactionResponse", null);
        }

        #endregion

        #region Online parameter and single-device data access (for the DTMs that offer them)

        /// <summary>
        /// The online-parameter and single-device members are protected, so a DTM subclass that
        /// offers those interfaces can pass its own implementations through them.
        /// </summary>
        protected bool CancelAction(string invokeId)
        {
            LogEnter("IDtmOnlineParameter.CancelAction", invokeId);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.CancelAction(invokeId);
            LogExit("IDtmOnlineParameter.CancelAction", result);
            return result;
        }

        protected bool DownloadRequest(string invokeId, string parameterPath)
        {
            LogEnter("IDtmOnlineParameter.DownloadRequest", invokeId, parameterPath);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.DownloadRequest(invokeId, parameterPath);
            LogExit("IDtmOnlineParameter.DownloadRequest", result);
            return result;
        }

        protected bool UploadRequest(string invokeId, string parameterPath)
        {
            LogEnter("IDtmOnlineParameter.UploadRequest", invokeId, parameterPath);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.UploadRequest(invokeId, parameterPath);
            LogExit("IDtmOnlineParameter.UploadRequest", result);
            return result;
        }

        /// <summary>Cancels the pending single-device data access request with the invoke id.</summary>
        protected bool CancelRequest(string invokeId)
        {
            LogEnter("IDtmSingleDeviceDataAccess.CancelRequest", invokeId);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.CancelAction(invokeId);
            LogExit("IDtmSingleDeviceDataAccess.CancelRequest", result);
            return result;
        }

        protected void ItemListRequest(string invokeId)
        {
            LogEnter("IDtmSingleDeviceDataAccess.ItemListRequest", invokeId);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.ItemListRequest(invokeId);
            LogExit("IDtmSingleDeviceDataAccess.ItemListRequest", null);
        }

        protected void ReadRequest(string invokeId, string itemSelectionList)
        {
            LogEnter("IDtmSingleDeviceDataAccess.ReadRequest", invokeId, itemSelectionList);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.ReadRequest(invokeId, itemSelectionList);
            LogExit("IDtmSingleDeviceDataAccess.ReadRequest", null);
        }

        protected void WriteRequest(string invokeId, string itemList)
        {
            LogEnter("IDtmSingleDeviceDataAccess.WriteRequest", invokeId, itemList);
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                Host.WriteRequest(invokeId, itemList);
            LogExit("IDtmSingleDeviceDataAccess.WriteRequest", null);
        }

        #endregion

        #region IDtmDirectExecution Members

        public object[] ExecuteDirect(string callerSystemTag, string functionName, string[] functionParameters)
        {
            LogEnter("IDtmDirectExecution.ExecuteDirect", callerSystemTag, functionName);
            object[] result = null;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = _runtimeInformation.ActiveFDT12Host.ExecuteDirect(callerSystemTag, functionName, functionParameters);
            LogExit("IDtmDirectExecution.ExecuteDirect", result);
            return result;
        }

        #endregion

        #region IProxyControlManagement Members

        public string[] GetSearchPaths()
        {
            // Not logged and not checked by CheckFDTHost; returns an empty array (never null)
            // while no host exists.
            return Host != null ? Host.GetSearchPaths() : new string[0];
        }

        public object[] InitializeControlModule(string invokeId, string xmlFunctionInformation)
        {
            LogEnter("IProxyControlManagement.InitializeControlModule", invokeId, xmlFunctionInformation);
            object[] result = null;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.InitializeControlModule(invokeId, xmlFunctionInformation);
            LogExit("IProxyControlManagement.InitializeControlModule", result);
            return result;
        }

        public bool CreateControlModule(int controlModuleHandle, string invokeId, Control ctrl, string xmlFunctionInformation, string remotingChannelUrl)
        {
            LogEnter("IProxyControlManagement.CreateControlModule", controlModuleHandle, invokeId, ctrl, xmlFunctionInformation, remotingChannelUrl);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.CreateControlModule(controlModuleHandle, invokeId, ctrl, remotingChannelUrl);
            LogExit("IProxyControlManagement.CreateControlModule", result);
            return result;
        }

        public bool CloseControlModule(string invokeId, Control control)
        {
            LogEnter("IProxyControlManagement.CloseControlModule", invokeId, control);
            bool result = false;
            if (_runtimeInformation.CheckFDTHost(true, true, false))
                result = Host.CloseControlModule(invokeId, control);
            LogExit("IProxyControlManagement.CloseControlModule", result);
            return result;
        }

        /// <summary>Shows the error to the user through the frame; it is not thrown on.</summary>
        public void DisplayErrorMessage(Exception exception)
        {
            // Runs through the same handler, with the same flags, as the exceptions caught inside
            // this class.
            _runtimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), exception, true, false);
        }

        #endregion

        #region Persistence

        /// <summary>
        /// The data of this instance: the device application name and the host's persistent data
        /// in the framework's header format.
        /// </summary>
        private byte[] SaveData()
        {
            // Saving needs a valid host; before Environment has created one, this contract fails
            // and Save, GetSizeMax and the property bag Save fail with it.
            DbC.Require(this, _runtimeInformation.ActiveFDT12Host.IsValid(), "The DTM has no data to save in its current state.");
            // The device application name is stored next to the host data, so a later Load can
            // give it back to Environment.
            DTMProxyPersistency persistency = new DTMProxyPersistency(_deviceApplicationName);
            persistency.EmbeddedData = Host.Save();
            Guid persistencyIdentifier;
            // The identifier produced by serialization is not used here; only the bytes are
            // returned.
            return persistency.Serialize(out persistencyIdentifier);
        }

        /// <summary>
        /// Reads the data that SaveData wrote (or a former product's format, through the persistence
        /// converter); Environment creates the host of the loaded instance with it and starts it.
        /// </summary>
        private void LoadData(Stream stream)
        {
            // The state change comes first: if a Load is not allowed in the current state, nothing
            // is read and _loadedData stays as it was.
            if (!ChangeState(MethodBase.GetCurrentMethod(), DTMProxyState.FDTStateExistingCreated))
                return;

            DTMProxyPersistency persistency = new DTMProxyPersistency();
            Guid persistencyIdentifier;
            // The converter from the constructor is given to the deserializer so that data saved
            // in a former format can still be read.
            persistency.Deserialize(stream, _runtimeInformation.PersistenceConverter, out persistencyIdentifier);
            // Errors while reading are reported, but loading goes on: the name and whatever data
            // was read are still kept for Environment.
            if (persistency.HasErrors)
                _runtimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), persistency.LastError, true, false);

            _deviceApplicationName = persistency.DeviceApplicationName;
            _loadedData = persistency;
        }

        void UCOMIPersist.GetClassID(out Guid pClassID)
        {
            // The GUID of the concrete subclass, so each DTM class reports its own class id rather
            // than that of this base type.
            pClassID = GetType().GUID;
        }

        /// <summary>S_OK (0): the frame saves on every request; the host keeps no changed flag of its own.</summary>
        int UCOMIPersistStreamInit.IsDirty()
        {
            // A constant 0, so the object is reported as dirty on every query.
            return 0;
        }

        void UCOMIPersistStreamInit.InitNew()
        {
            // A new instance gets its device type with IDtm.InitNew.
        }

        void UCOMIPersistPropertyBag.InitNew()
        {
            // A new instance gets its device type with IDtm.InitNew.
        }

#pragma warning disable 618
        void UCOMIPersistStreamInit.Load(UCOMIStream pStm)
        {
            LogEnter("IPersistStreamInit.Load");
            System.Runtime.InteropServices.STATSTG statstg;
            // Flag 1 is STATFLAG_NONAME, so no stream name is allocated.
            pStm.Stat(out statstg, 0x1);
            // The buffer is sized from the stream size reported by Stat, and the whole stream is
            // read in one call. An empty stream gives an empty buffer, which still goes to
            // LoadData and so still changes the state.
            byte[] data = new byte[(int)statstg.cbSize];
            if (data.Length > 0)
                pStm.Read(data, data.Length, IntPtr.Zero);
            // The bytes are wrapped in a MemoryStream, so stream loads and property bag loads
            // share the same LoadData path.
            using (MemoryStream stream = new MemoryStream(data))
                LoadData(stream);
            LogExit("IPersistStreamInit.Load", null);
        }

        void UCOMIPersistStreamInit.Save(UCOMIStream pStm, bool fClearDirty)
        {
            LogEnter("IPersistStreamInit.Save", fClearDirty);
            byte[] data = SaveData();
            // The whole serialized data is written in one call; fClearDirty is only logged, since
            // no dirty flag is kept.
            pStm.Write(data, data.Length, IntPtr.Zero);
            LogExit("IPersistStreamInit.Save", data.Length);
        }
#pragma warning restore 618

        void UCOMIPersistStreamInit.GetSizeMax(out long pcbSize)
        {
            // The size is found by serializing all data, so this costs as much as a Save and needs
            // a valid host in the same way.
            pcbSize = SaveData().Length;
        }

        void UCOMIPersistPropertyBag.Load(UCOMIPropertyBag pPropBag, UCOMIErrorLog pErrorLog)
        {
            LogEnter("IPersistPropertyBag.Load");
            // A missing property gives null, which is replaced by an empty array so that LoadData
            // still runs on an empty stream.
            byte[] data = DTMProxyPersistency.LoadFromPropertyBag(pPropBag) ?? new byte[0];
            using (MemoryStream stream = new MemoryStream(data))
                LoadData(stream);
            LogExit("IPersistPropertyBag.Load", null);
        }

        void UCOMIPersistPropertyBag.Save(UCOMIPropertyBag pPropBag, bool fClearDirty, bool fSaveAllProperties)
        {
            LogEnter("IPersistPropertyBag.Save", fClearDirty, fSaveAllProperties);
            // The bytes are the same ones IPersistStreamInit.Save writes, so both persistence
            // forms store identical data.
            DTMProxyPersistency.SaveToPropertyBag(pPropBag, SaveData());
            LogExit("IPersistPropertyBag.Save", null);
        }

        #endregion

        #region Logging

        /// <summary>
        /// The arguments of a logged call as text: strings quoted, null as "null", comma separated.
        /// </summary>
        public static string PrepareArguments(object[] args)
        {
            // A null array (as from a params call given an explicit null) gives empty text.
            if (args == null)
                return string.Empty;

            // For example, the arguments "abc", null and 5 become: "abc", null, 5 (the string
            // quoted, null as the word, numbers through their ToString).
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0)
                    text.Append(", ");
                object arg = args[i];
                if (arg == null)
                    text.Append("null");
                else if (arg is string)
                    text.Append('"').Append((string)arg).Append('"');
                else
                    text.Append(arg);
            }
            return text.ToString();
        }

        private void Write(string direction, string methodName, object[] args)
        {
            // The message is built only when debug logging is on, so the formatting costs nothing
            // when it is off.
            if (Log.IsEnabledFor.Debug(this))
                Log.Debug(this, direction + " [" + _runtimeInformation.SystemTag + "] " + methodName + ": " + PrepareArguments(args), null);
        }

        /// <summary>Logs a call of the frame into this DTM.</summary>
        protected internal void LogEnter(string methodName, params object[] args)
        {
            Write("Begin incoming call", methodName, args);
        }

        /// <summary>Logs the end of a call of the frame into this DTM and its result.</summary>
        protected internal void LogExit(string methodName, object result = null)
        {
            // The result is logged as a single argument, so a call without a result shows "null".
            Write("End   incoming call", methodName, new object[] { result });
        }

        /// <summary>Logs a call of this DTM out to the frame or another DTM.</summary>
        internal void LogBeginOutgoing(string methodName, params object[] args)
        {
            Write("Begin outgoing call", methodName, args);
        }

        /// <summary>Logs the end of a call of this DTM out to the frame or another DTM.</summary>
        internal void LogEndOutgoing(string methodName, params object[] result)
        {
            Write("End   outgoing call", methodName, result);
        }

        /// <summary>Logs a communication call (transactions) going out; kept apart from the other calls.</summary>
        internal void LogBeginOutgoingCommunication(string methodName, params object[] args)
        {
            Write("Begin communication", methodName, args);
        }

        /// <summary>Logs the end of a communication call and its result.</summary>
        internal void LogEndOutgoingCommunication(string methodName, params object[] result)
        {
            Write("End   communication", methodName, result);
        }

        #endregion

        #region Frame adaptor

        /// <summary>
        /// The frame-specific filters of this framework come from the device application's module
        /// configuration (FrameApplicationInformation.OverrideFilters, read by the filter
        /// supervisor), so the proxy adds none of its own.
        /// </summary>
        private sealed class ConfiguredFiltersAdaptor : IFrameSpecificAdaptor
        {
            public SimpleFilterBase[] GetFilter(FrameApplicationInformation frameInformation)
            {
                // Always an empty array, never null.
                return new SimpleFilterBase[0];
            }
        }

        #endregion
    }
}
