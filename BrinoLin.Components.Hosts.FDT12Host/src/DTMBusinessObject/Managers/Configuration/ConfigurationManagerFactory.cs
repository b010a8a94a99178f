/*
 * Wires the configuration manager together and fills the module dataset with descriptive data
 * about the host, device and product. The constructor builds a chain in which a connector forwards
 * signals to a state machine, and the state machine calls handlers on an action layer. Activation
 * travels down that chain as an internal Activate signal. Deactivation and release need no
 * asynchronous work here, so their events are raised at once. SetModuleData must run before the
 * action layer can use the dataset, since that is where the layer receives its reference to it.
 */
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration
{
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
	using BrinoLin.Services.AbstractService;
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration;

	/// <summary>
	/// Factory of the configuration manager.
	/// </summary>
	internal partial class ConfigurationManagerFactory: ManagerFactoryBase
	{
		/// <summary>
		/// The connector is the only entry point to the state machine, which the constructor keeps
		/// only in a local variable.
		/// </summary>
		private readonly ConfigurationManagerConnector _configurationManagerConnector;
		private readonly ConfigurationManagerActionLayer _configurationManagerActionLayer;

		/// <summary>
		/// Gets the configuration Manager Connector Reference.
		///	<para>
		///	# PlugAndWork
		///	</para>
		/// </summary>
		/// <value>Configuration Manager Connector reference.</value>
		internal virtual ConfigurationManagerConnector CommunicationManagerConnectorRef
		{
			// Returns the same connector instance that GetSignalConnector hands out.
			get { return _configurationManagerConnector; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationManagerFactory"/> class.
		///	<para>
		///	# PlugAndWork
		///	</para>
		/// </summary>
		/// <param name="managers">The device managers factory.</param>
		/// <param name="hostRuntimeInformation">Host runtime information.</param>
		/// <param name="fdtOutgoingCallAdapter">The FDT out going call adapter.</param>
		internal ConfigurationManagerFactory(DTMBusinessObjectFactory managers, HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter)
			: base(managers, hostRuntimeInformation, fdtOutgoingCallAdapter)
		{
			// HostRuntimeInformation here is the base-class property, which the base constructor
			// has already set from the constructor argument.
			_configurationManagerActionLayer = new ConfigurationManagerActionLayer(fdtOutgoingCallAdapter, HostRuntimeInformation);

			// The state machine holds the action layer, so each signal it recognises ends in one
			// action-layer handler.
			ConfigurationManagerStateMachine stateMachine =
				new ConfigurationManagerStateMachine(_configurationManagerActionLayer);

			_configurationManagerConnector = new ConfigurationManagerConnector(stateMachine);
		}

		#region protected and internal members

		/// <summary>
		/// The framework routes incoming signals for this manager through this connector.
		/// </summary>
		protected internal sealed override ISignalConnector GetSignalConnector()
		{
			return _configurationManagerConnector;
		}

		protected internal sealed override void Activate()
		{
			// The identifier -1 is passed because activation is not tied to any external call. The
			// state machine answers the Activate signal by calling SetLanguage(0) on the action
			// layer.
			_configurationManagerConnector.Execute(-1,
				new CallRuntimeInformation(InternalSignals.Managers.Activate));
		}

		protected internal sealed override void DeactivateRequest()
		{
			// Nothing needs tearing down before deactivation, so the deactivated event is raised
			// synchronously.
			RaiseDeactivatedEvent();
		}

		/// <summary>
		/// Intentionally empty, because all set-up happens in the constructor and in SetModuleData.
		/// </summary>
		protected internal sealed override void Initialize()
		{
		}

		protected internal sealed override void ReleaseRequest()
		{
			// As with deactivation, the released event is raised at once with no pending work.
			RaiseReleasedEvent();
		}

		protected internal sealed override void SetModuleData(RootDataObject moduleDataset, System.Collections.IDictionary moduleAttributes, BrinoLin.Services.Infrastructure.ApplicationService.IApplicationServer applicationServer, string moduleName)
		{
			// The base class stores the module data first. After that, the action layer is given
			// the same dataset instance.
			base.SetModuleData(moduleDataset, moduleAttributes, applicationServer, moduleName);
			_configurationManagerActionLayer.DTMBusinessObjectDatasetRef = moduleDataset;
			// From here on, values are copied one by one from the runtime information into the
			// dataset leaves. moduleDataset must not be null, because every line dereferences it.
			var hostPaths = HostRuntimeInformation.HostPaths;
			var deviceTypeInformation = HostRuntimeInformation.DeviceTypeInformation;
			moduleDataset.DeviceApplicationInformation.DeviceApplicationPath.Value = hostPaths.DeviceApplicationPath;
			moduleDataset.DeviceApplicationInformation.DeviceApplicationsRoot.Value = hostPaths.DeviceApplicationsRoot;
			moduleDataset.DeviceApplicationInformation.DeviceApplicationRessourcePath.Value = hostPaths.ResourcesPath;
			moduleDataset.DeviceApplicationInformation.SharedDataPath.Value = hostPaths.SharedDataPath;
			moduleDataset.DeviceApplicationInformation.Date.Value = deviceTypeInformation.DeviceDate;
			moduleDataset.DeviceApplicationInformation.Description.Value = new BrinoLin.BasicDataTypes.LocalizedStringValue(deviceTypeInformation.DeviceDescription);
			moduleDataset.DeviceApplicationInformation.DeviceName.Value = deviceTypeInformation.DeviceName;
			moduleDataset.DeviceApplicationInformation.Vendor.Value = deviceTypeInformation.DeviceVendor;
			moduleDataset.DeviceApplicationInformation.Version.Value = deviceTypeInformation.DeviceVersion;
			moduleDataset.ProductInformation.ProductName.Value = new BrinoLin.BasicDataTypes.LocalizedStringValue(new BrinoLin.Infrastructure.Localization.UnlocalizedString(HostRuntimeInformation.ProductName));
			moduleDataset.ProductInformation.ProductManufacturer.Value = new BrinoLin.BasicDataTypes.LocalizedStringValue(new BrinoLin.Infrastructure.Localization.UnlocalizedString(HostRuntimeInformation.ProductVendor));
			moduleDataset.ProductInformation.ProductDate.Value = HostRuntimeInformation.ProductDate;
			moduleDataset.ProductInformation.ProductVersion.Value = HostRuntimeInformation.ProductVersion;
			moduleDataset.ProductInformation.ProductManufacturerIconPath.Value = deviceTypeInformation.DtmManufacturerIconPath;
			moduleDataset.ProductInformation.ProductDeviceIconPath.Value = deviceTypeInformation.DtmIconPath;
			moduleDataset.ProductInformation.ProductDescription.Value = new BrinoLin.BasicDataTypes.LocalizedStringValue(deviceTypeInformation.DtmDescription);
			moduleDataset.ProductInformation.ProductCopyrights.Value = new BrinoLin.BasicDataTypes.LocalizedStringValue(deviceTypeInformation.DtmCopyRights);
			moduleDataset.ProductInformation.BetaVersion.Value = HostRuntimeInformation.BetaVersion;
			moduleDataset.EnvironmentInformation.TechnicalExecutionEnvironmentName.Value = HostRuntimeInformation.FrameApplicationInformation.TechnicalFrameName;
			moduleDataset.EnvironmentInformation.ApplicationExecutionEnvironmentName.Value = HostRuntimeInformation.FrameApplicationInformation.ApplicationFrameName;
			// The frame version is stored in its string form, using ToString.
			moduleDataset.EnvironmentInformation.ExecutionEnvironmentVersion.Value = HostRuntimeInformation.FrameApplicationInformation.Version.ToString();
			moduleDataset.EnvironmentInformation.AutoReconnectDefault.Value = HostRuntimeInformation.FrameApplicationInformation.AutoReconnect;
		}

		#endregion
	}
}
