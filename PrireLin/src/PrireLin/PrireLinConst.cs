using System;

namespace PrireLin
{
  //---- ATTENTION -----------------------------------------------------------------
  //     All registry paths must be stored without starting backslash.
  // --------------------------------------------------------------------------------

  /// <summary>
  /// Namespace für PrireLin-Konstanten
  /// </summary>
  public static class PrireLinConst
  {
    //
    #region Common constants

    /// <summary>
    /// Name of the company.
    /// </summary>
    public const String CompanyName = "Dordevel+Quadalio";

    /// <summary>
    /// Registry-Key for all common settings in LORVINOR software suite.
    /// </summary>
    public const String RegistryBasePath = "SOFTWARE\\Dordevel+Quadalio\\";

    /// <summary>
    /// Registry-Key für PrireLin migrated from PARASssl (v5.9)
    /// </summary>
    public const String PrireLinRegistryBasePath = RegistryBasePath + "PrireLin\\";

    /// <summary>
    /// PrireLin Registry value flag indicating whether the debugger should be
    /// started when a PrireLin module is starting or not.
    /// </summary>
    public const String EnableDebuggerRegistryValue = "EnableDebugger";

    /// <summary>
    /// Manufacturer id of PNO devices.
    /// </summary>
    public const ushort PNO_ManufacturerId = 93;

    /// <summary>
    /// Manufacturer id of FF devices.
    /// </summary>
    public const uint FF_ManufacturerId = (uint)0x00502B46;

		#endregion

		/// <summary>
		/// Offers access to assembly configuration names. Should probably only be used
		/// in extreme cases, where there is no other way.
		/// </summary>
		public static class AssemblyConfiguration
		{
			/// <summary>
			/// A Assembly was compiled in Beta configuration (no debugging).
			/// </summary>
			public const string Beta = "Beta";

			/// <summary>
			/// A Assembly was compiled in Release configuration (debugging).
			/// </summary>
			public const string Release = "Release";
		}

		/// <summary>
		/// Identifiers used for the services container.
		/// </summary>
		public static class DataObjectContainerServicesIdentifier
		{
			/// <summary>
			/// Identifier for the ResourceManagerClient. Value = "ResourceManager".
			/// </summary>
			public const string ResourceManager = "ResourceManager";

			/// <summary>
			/// Identifier for the MessagingServiceClient. Value = "MessagingService".
			/// </summary>
			public const string MessagingService = "MessagingService";

			/// <summary>
			/// Identifier for the FunctionExecutionServiceClient. Value =
			/// "FunctionExecutionService".
			/// </summary>
			public const string FunctionExecutionService = "FunctionExecutionService";

			/// <summary>
			/// Identifier for the SequenceDomain cotaining all worker threads that
			/// have been created by the toolset implementation. Value =
			/// "SequenceDomain".
			/// </summary>
			public const string SequenceDomain = "SequenceDomain";

			/// <summary>
			/// Identifier for the Explicit Communication Service as DataObject Server 
			/// Only allowed within this namespace Value = "ExplicitDataObjectCommunicationServer".
			/// </summary>
			public const string ExplicitDataObjectCommunicationServer = "ExplicitDataObjectCommunicationServer";

			/// <summary>
			/// Identifier for the Explicit Communication Service as DataObject Client Value = "ExplicitDataObjectCommunicationClient".
			/// </summary>
			public const string ExplicitDataObjectCommunicationClient = "ExplicitDataObjectCommunicationClient";

			/// <summary>
			/// Identifier for the Explicit Main Port Communication Service as DataObject Server 
			/// Only allowed within this namespace Value = "ExplicitMainPortDataObjectCommunicationServer".
			/// </summary>
			public const string ExplicitMainPortDataObjectCommunicationServer = "ExplicitMainPortDataObjectCommunicationServer";

			/// <summary>
			/// Identifier for the Explicit Main Port Communication Service as DataObject Client. Value = "ExplicitMainPortDataObjectCommunicationClient".
			/// </summary>
			public const string ExplicitMainPortDataObjectCommunicationClient = "ExplicitMainPortDataObjectCommunicationClient";

		   	/// <summary>
			/// Identifier for the PerUserSettings. Value = "PerUserSettings".
			/// </summary>
			public const string PerUserSettings = "PerUserSettings";
		  
			/// <summary>
			/// Identifier for the AllUsersSettings. Value = "AllUsersSettings".
			/// </summary>
			public const string AllUsersSettings = "AllUsersSettings";

			/// <summary>
			/// Identifier for the ModuleTimerServerClient. Value = "ModuleTimerServer".
			/// </summary>
			public const string ModuleTimerServer = "ModuleTimerServer";

			/// <summary>
			/// Identifier for the server that holds the DevicesModel and all global
			/// configuration modules. Value = "SessionManager".
			/// </summary>
			public const string SessionManager = "SessionManager";

			/// <summary>
			/// Identifier for the server that offers different services to store a
			/// device model in a file. Value = "OfflineDeviceModel".
			/// </summary>
			public const string OfflineDeviceModel = "OfflineDeviceModel";

			/// <summary>
			/// Identifier for service responsible for basic module configuration. Value = "ModuleConfig".
			/// </summary>
			public const string ModuleConfig = "ModuleConfig";

			/// <summary>
			/// Identifier for the Licensing server that gathers the license key. Value = "LicensingServer".
			/// </summary>
			public const string LicensingServer = "LicensingServer";

			/// <summary>
			/// Identifier for the MainPort on the container. Only for adapter and I/O-Systems.
			/// </summary>
			public const string MainPort = "MainPort";

			/// <summary>
			/// Identifier for the CurrentPort on the container. Only for adapter and I/O-Systems.
			/// </summary>
			public const string CurrentPort = "CurrentPort";
		}

    /// <summary>
    /// Sammlung von verfügbaren Konstanten für die Entscheidung ob eine GUI, das
    /// Module oder die ToolKomponenten Elemente anzeigen häßlich und verschwinden
    /// lassen können, die im Prinzip nicht benötigt sind.
    /// </summary>
    public static class GenericGuiModuleAttributes
    {
      /// <summary>
      /// Liegt der Attribut auf false, sollte Identification-Bereich nicht angezeigt werden.
      /// </summary>
      public const string IdentificationAreaAvailable = "IdentificationAreaAvailable";
      /// <summary>
      /// Soll der Identifikationsbereich angezeigt werden oder nicht?
      /// </summary>
      public const string ShowIdentificationArea = "ShowIdentificationArea";
      /// <summary>
      /// Soll die Statusleiste angezeigt werden oder nicht?
      /// </summary>
      public const string ShowStatusBar = "ShowStatusBar";
	 
	  /// <summary>
	  /// Name of a GUI module attribute. Like the other attributes in this class, the string value
	  /// matches the member name, so it can be looked up by either. Other code stores and finds the
	  /// attribute by this exact text, so changing the value breaks existing lookups even if the
	  /// constant is updated everywhere it is used.
	  /// </summary>
	  public const string AutomaticReconnectAlterable = "AutomaticReconnectAlterable";
    }

    /// <summary>
    /// PARAS invariant names
    /// Invariant names are unique and must be used for registry paths.
    /// They can´t be changed after the world is running.
    /// </summary>
    public static class InvariantName
    {
      /// <summary>
      /// PrireLin3 Host Applikation (DormeLia)
      /// </summary>
      public const string DormeLiaHost = "DormeLia";

      /// <summary>
      /// PrireLin3 Host Applikation (PFTestFrame)
      /// </summary>
      public const string PFTestFrame = "PFTestFrame";

      /// <summary>
      /// PrireLin3 ComponentTestHost
      /// </summary>
      public const string PFComponentTestHost = "PFComponentTestHost";

      /// <summary>
      /// FdtConta-Host-Applikation (FieldCare)
      /// </summary>
      public const string FieldCare = "FieldCare";

      /// <summary>
      /// FdtConta-Host-Applikation (Quanevel)
      /// </summary>
      public const string Quanevel = "Quanevel";

      /// <summary>
      /// FdtConta-Host-Applikation (dtmInspector)
      /// </summary>
      public const string DTMInspector = "dtmInspector";

      /// <summary>
      /// FdtConta-Host-Applikation (PDM)
      /// </summary>
      public const string PDM = "PDM";

      /// <summary>
      /// Frame adapter to make QuaneVel appear as an FDT 0.98 container
      /// </summary>
      public const string FdtContainer = "FdtContainer";

      /// <summary>
      /// FdtConta-Host-Applikation (FieldMate)
      /// </summary>
      public const string FieldMate = "FieldMate";

      /// <summary>
      /// FdtConta-Host-Applikation (DTMWorks Client Container)
      /// </summary>
      public const string DtmWorksClient = "DtmWorksClient";

      /// <summary>
      /// FdtConta-Host-Applikation (DTM Component Test Client)
      /// </summary>
      public const string DCCTestClient = "DCCTestClient";

      /// <summary>
      /// ABB DDC DTM Container
      /// </summary>
      public const string ABB_CBF = "ABBCBF";

      /// <summary>
      /// ABB 800xA DTM Container
      /// </summary>
      public const string ABB_800XA = "ABB800xA";

      /// <summary>
      /// ABB Composer DTM Container
      /// </summary>
      public const string ABB_COMPOSER = "ABBComposer";

      /// <summary>
      /// ABB SmartVision DTM Container
      /// </summary>
      public const string ABB_SMARTVISION = "ABBSmartVis";

      /// <summary>
      /// Foxboro Intelligent Automation Device Access DTM Container
      /// </summary>
      public const string INVENSYS_DEVICEACCESS = "InvensysDeviceAccess";

      /// <summary>
      /// Honeywell Experion PKS DTM Container
      /// </summary>
      public const string HoneywellExperion = "HoneywellExperion";

      /// <summary>
      /// Invensys Archestra SMC DTM Container
      /// </summary>
      public const string InvensysArchestra = "InvensysArchestra";

      /// <summary>
      /// Metso Automation / Valmet DNA System Housing DTM Container
      /// </summary>
      public const string MetsoDNA = "MetsoDNA";

      /// <summary>
      /// Rockwell FactoryTalk Asset Centre DTM Container
      /// </summary>
      public const string RockwellFTAC = "RockwellFTAC";
      
      /// <summary>
      /// Schneider Electric Unity Archive DTM Container
      /// </summary>
      public const string SchneiderUnity = "SchneiderUnity";


    }

    /// <summary>
    /// Constants representing all valid ModuleConfigKeys in the IModuleConfigurationService. 
    /// (for services and modules the registry keys provided by IFrameworkInterface.InstanceRegistryKeys
    /// can additionally be used)
    /// </summary>
    public static class ModuleConfigKeys
    {
      /// <summary>
      /// Constant key for the DeviceTypeId value in the IModuleConfigurationService. For modules this
      /// value is taken from the toolkit.
      /// </summary>
      public const string DeviceTypeId = "DeviceTypeId";
      
      /// <summary>
      /// Constant key for the DtmFamily value in the IModuleConfigurationService
      /// </summary>
      public const string DtmFamilyKey = "DTM Family";
      
      /// <summary>
      /// Constant key for the SharedDataPath value in the IModuleConfigurationService. 
      /// Only services have this value available.
      /// </summary>
      public const string SharedDataPathKey = "SharedDataPath";

      /// <summary>
      /// Constant key for the FrameworkPath value in the IModuleConfigurationService. 
      /// Only services have this value available.
      /// </summary>
      public const string FrameworkPathKey = "FrameworkPath";

      /// <summary>
      /// Constant key for the ApplicationPath value in the IModuleConfigurationService. 
      /// Only services have this value available.
      /// </summary>
      public const string ApplicationPathKey = "ApplicationPath";

      /// <summary>
      /// Constant key for the ResourcesPath value in the IModuleConfigurationService. 
      /// Only services have this value available.
      /// </summary>
      public const string ResourcesPathKey = "ResourcesPath";

      /// <summary>
      /// Constant key for the RegistryOverridePath value in the IModuleConfigurationService. 
      /// Only services have this value available.
      /// </summary>
      public const string RegistryOverridePathKey = "RegistryOverridePath";

	  /// <summary>
	  /// Constant key for the TechnicalEnvironmentName value in the IModuleConfigurationService.
	  /// </summary>
	  public const string TechnicalEnvironmentNameKey = "TechnicalEnvironmentName";

	  /// <summary>
	  /// Constant key for the ApplicationEnvironmentName value in the IModuleConfigurationService.
	  /// </summary>
	  public const string ApplicationEnvironmentNameKey = "ApplicationEnvironmentName";

	  /// <summary>
	  /// Constant key for the EnvironmentVersion value in the IModuleConfigurationService.
	  /// </summary>
	  public const string EnvironmentVersionKey = "EnvironmentVersion";

      /// <summary>
      /// Constant key for the CyclicTransactionsMinimumDelay value in the IPerCommunicationChannelSettingsServiceClient. 
      /// </summary>
      public const string CyclicTransactionsMinimumDelayKey = "CyclicTransactionsMinimumDelayMS";

      /// <summary>
      /// Keys with all configurable informations about device types. To be used with the Get/SetDeviceInfoIntInitValue and Get/SetDeviceInfoStringInitValue methods of the
      /// IPerCommunicationChannelSettingsServiceClient.
      /// </summary>
      public const string DeviceInfo_Version = "DeviceTypeInfo_DeviceVersion";
      /// <summary>
      /// Device-type info key for the device name. It belongs to the same group as
      /// DeviceInfo_Version and is used with the Get/SetDeviceInfo...InitValue methods of
      /// IPerCommunicationChannelSettingsServiceClient. Every key in this group starts with
      /// "DeviceTypeInfo_", unlike the other keys in this class, so keep that prefix when adding a
      /// new key to the group.
      /// </summary>
      public const string DeviceInfo_Name = "DeviceTypeInfo_DeviceName";
      /// <summary>
      /// Device-type info key for the device vendor. It is used with the same
      /// Get/SetDeviceInfo...InitValue methods as the other DeviceTypeInfo_ keys and follows the
      /// same naming pattern.
      /// </summary>
      public const string DeviceInfo_Vendor = "DeviceTypeInfo_DeviceVendor";
      /// <summary>
      /// Device-type info key for the device date. The key is only a name, and this class does not
      /// fix whether it is read through the int or the string variant of the InitValue methods.
      /// Callers must use the same variant when setting and getting the value.
      /// </summary>
      public const string DeviceInfo_Date = "DeviceTypeInfo_DeviceDate";

      /// <summary>
      /// Key for the registry value that indicates whether the current device type is a internal
      /// device type (e.g. PFFdtHost devicetype) or not. Internal device types are [b]not[/b] 
      /// listed by the device catalog and can [b]not[/b] be found by device lookup.
      /// </summary>
      public const string IsInternalDeviceTypeKey = "IsInternalDeviceType";

      /// <summary>
      /// Constant key for the FdtSystemTag value in the IModuleConfigurationService. This
      /// value is only used/set/required by/for FDT hosts and configured by the FDT host's
      /// DTM (defaulting to empty string).
      /// </summary>
      public const string FdtHost_SystemTagKey = "FdtSystemTag";
    }

		/// <summary>
		/// Aliases for communication ports.
		/// </summary>
		public static class PortAliases
		{
			/// <summary>
			/// Alias for data synchronization.
			/// </summary>
			public const string DataSynchronization = "DataSync";

			/// <summary>
			/// Alias for function management.
			/// </summary>
			public const string FunctionExecution = "FunctionManager";

			/// <summary>
			/// Alias for user interaction.
			/// </summary>
			public const string Messaging = "Messaging";

			/// <summary>
			/// Alias for reading file based parameters
			/// </summary>
			public const string HostData = "HostData";

			/// <summary>
			/// Alias for license activation and handling
			/// </summary>
			public const string Licensing = "Licensing";
		}

		/// <summary>
    /// Name of the licensing operation.
    /// </summary>
    public const string UpDownloadLicensingOperationName = "UpDownload";

    /// <summary>
    /// Process name of the LORVINOR Activation Tool
    /// </summary>
    public const string ActivationToolProcessName = @"Activation";

    /// <summary>
    /// Install path of the LORVINOR Activation Tool
    /// </summary>
    public const string ActivationToolPath = @"\PF_Activation_Tool\Activation.exe";

	#region ApplicationMenu

	/// <summary>
	/// Key (path) of the standalone main menu in the interface configuration.
	/// </summary>
	public const string StandaloneFunctionMenuKey = "Standalone";

	/// <summary>
	/// Key (path) of the standalone toolbar menu in the interface configuration.
	/// </summary>
	public const string StandaloneToolbarMenuKey = "StandaloneToolbar";

	/// <summary>
	/// Key (path) of FDT root menu in the interface configuration.
	/// </summary>
	public const string FdtRootMenuKey = "FDTRootMenu";


	#endregion

  }
}
