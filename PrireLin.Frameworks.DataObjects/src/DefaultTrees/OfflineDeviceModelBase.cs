/*
 * Defines the standard data object tree of a device model. It is an abstract root whose public
 * fields are child containers for capabilities, session, functions, communication, device type,
 * application, dataset state, environment, licensing and user information, plus an XML document.
 * Most containers hold only attributed fields and no logic. FunctionInformationContainer looks up
 * whether a named function is enabled. Once decorated, CommunicationInformationContainer flips its
 * automatic reconnect flag each time the toggle command runs, and a dependency copies the
 * up/download label text into the progress object's label.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;


namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
  /// <summary>
  /// Abstract root of the tree: each public field holds one child container or data object, and
  /// only derived models can construct it.
  /// </summary>
  public abstract class OfflineDeviceModelBase : DataObjectContainerBase
  {
    /// <summary>
    /// Capabilities of device.
    /// </summary>
    [NoConstraints]
    public CapabilitiesDataObject Capabilities;
    
    /// <summary>
    /// Information about access to device.
    /// </summary>
    public SessionStateContainer SessionState;

    /// <summary>
    /// Information about menus and functions.
    /// </summary>
    public FunctionInformationContainer FunctionInformation;

    /// <summary>
    /// Information about the Communication
    /// </summary>
    public CommunicationInformationContainer CommunicationInformation;

    /// <summary>
    /// Information about the device type.
    /// </summary>
    public DeviceTypeInformationContainer DeviceTypeInformation;

    /// <summary>
    /// Information About the application
    /// </summary>
    public DtmInformationContainer DtmInformation;

    /// <summary>
    /// Information about the state of the modifications of the device (offline and online).
    /// </summary>
    public DatasetStateContainer DatasetState;

    /// <summary>
    /// Information about the environment of the device model.
    /// </summary>
    public EnvironmentInformationContainer EnvironmentInformation; 
 
    /// <summary>
    /// Holds the license name and expiry plus the host and license flags; see LicensingContainer
    /// for the two flags that default to true.
    /// </summary>
    public LicensingContainer Licensing;
 
    /// <summary>
    /// Holds the user's capabilities as a single enum value.
    /// </summary>
    public UserInformationContainer UserInformation;

    /// <summary>
    /// The only field in this file marked Persistent; it holds an XML document and, like
    /// Capabilities, carries no constraints.
    /// </summary>
    [Persistent]
    [NoConstraints]
    public XmlDocumentDataObject OnlinePersistence;

    protected OfflineDeviceModelBase()
      : base()
    {
    }
  }

  /// <summary>
  /// Holds the menu and function descriptor lists and answers whether a function, looked up by its
  /// internal name, is enabled.
  /// </summary>
  public class FunctionInformationContainer : DataObjectContainerBase
  {
    [NoConstraints]
    public GenericListDataObject<MenuDescriptor> Menus;

    [NoConstraints]
    public GenericListDataObject<FunctionDescriptor> Functions;

    /// <summary>
    /// Searches Functions linearly by exact, case-sensitive name, and the first matching descriptor
    /// decides. With two entries named Reset, disabled first and enabled second, the result is
    /// false. A name with no entry, such as reset when only Reset exists, also gives false.
    /// </summary>
    public bool IsFunctionEnabled(string internalFunctionName)
    {
      foreach (FunctionDescriptor descriptor in this.Functions.Value)
      {
        if (descriptor.InternalName == internalFunctionName)
          return descriptor.Enabled;
      }

      return false;
    }
  }

  /// <summary>
  /// Holds the connection flags and commands plus the up/download progress and its label; Decorate
  /// wires up the automatic reconnect toggle.
  /// </summary>
  public class CommunicationInformationContainer : DataObjectContainerBase
  {
    /// <summary>
    /// Flag that indicates if communication with the device
    /// is desired at all.
    /// </summary>
    [NoConstraints]
    public BooleanDataObject CommunicationEnabled;

    /// <summary>
    /// State of communication link.
    /// </summary>
    [ConstantGenericEnumerationDefault(typeof(EConnectionState), EConnectionState.Disconnected)]
    [NoConstraints]
    public GenericEnumDataObject<EConnectionState> ConnectionState;

    /// <summary>
    /// Trigger for force reconnect (if not in automatic mode).
    /// </summary>
    [ConstantLabel("PrireLin.DataObjects.Strings", "TryReconnectCommand.Label", "9901f33e-449c-464e-aa64-8ae3bd705f56", "Connect", "Command to trigger reconnect in device model")]
    [DAWritable]
    [NoConstraints]
    [ConstantHelp("PrireLin.DataObjects.Strings", "TryReconnectCommand.Help", "c89b9610-9de0-4d8f-8c06-cfe6e813175d", "Tries to establish a connection to the device", @"Device Model Standard Parameter")]
    public CommandDataObject TryReconnect;

    /// <summary>
    /// Switch automatic reconnecting behavior between 'enabled' and 'disabled'
    /// </summary>
    [NoConstraints]
    [DAWritable]
    [ConstantLabel("PrireLin.DataObjects.Strings", "ToogleAutomaticReconnect.Label", "68f98ad2-862f-4777-8e92-56037952e0f5", "Switch automatic reconnect behavior", "Command to trigger reconnect in device model")]
    [ConstantHelp("PrireLin.DataObjects.Strings", "ToogleAutomaticReconnect.Help", "1552291e-a25e-4949-b441-f4fe7e99d277", "Toggles the state auf automatic reconnect behavior between enabled and disabled", @"Device Model Standard Parameter")]
    public CommandDataObject ToogleAutomaticReconnect;

    /// <summary>
    /// Automatic reconnect enabled or disabled
    /// </summary>
    [NoConstraints]
    [ConstantBooleanDefault(true)]
    public BooleanDataObject AutomaticReconnectEnabled;

    /// <summary>
    /// Visualisation of up/downlaod state.
    /// UpDownloadLabel and UpDownLoadProgress serve both for one progress!
    /// </summary>
    [IsNotApplicable]
    [Dependency(typeof(ProgressLabelForwarder), EConstraintDependencyUsage.SessionOnly, "UpDownloadLabel")]
    [NoConstraints]
    [DynamicLabel("")]
    public ProgressDataObject UpDownloadProgress;

    /// <summary>
    /// UpDownloadLabel and UpDownLoadProgress serve both for one progress!
    /// </summary>
    [NoConstraints]
    public LocalizedStringDataObject UpDownloadLabel;

    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
    {
      base.Decorate(name, forceInternal, initializationFinished, isSession);
      // Subscribes only after the base decoration has run. Each call to Decorate adds another
      // subscription, so it must run once per instance. Two subscriptions would flip the flag
      // twice per command and leave it unchanged.
      this.ToogleAutomaticReconnect.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(this.ToogleAutomaticReconnect_ExecuteCommandEvent);
    }

    /// <summary>
    /// Inverts AutomaticReconnectEnabled, which its default attribute sets to true, so the first
    /// command turns it false and the next turns it back to true. It then reports success to the
    /// command with an empty string array.
    /// </summary>
    private void ToogleAutomaticReconnect_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
    {
      this.AutomaticReconnectEnabled.Value = !this.AutomaticReconnectEnabled.Value;
      this.ToogleAutomaticReconnect.ExecutionFinishedWithSuccess(new string[0]);
    }

    /// <summary>
    /// Dependency named on UpDownloadProgress, with UpDownloadLabel as its argument and
    /// session-only usage. When calculated, it wraps the label object's inner value in a new
    /// LocalizedStringValue and assigns that as the progress object's label, so both fields show
    /// one progress.
    /// </summary>
    private class ProgressLabelForwarder : ArgumentListeningDependencyBase<ProgressDataObject, LocalizedStringDataObject>
    {
      public override void Calculate(object sender)
      {
        base.TargetObject.Label = new LocalizedStringValue(base.Argument1.Value.Value);
      }
    }
  }

  /// <summary>
  /// Device name, vendor, version and description, each with a localized label and help text given
  /// as resource namespace, key, uuid, default text and meta info.
  /// </summary>
  public class DeviceTypeInformationContainer : DataObjectContainerBase
  {
    [ConstantHelp("PrireLin.DataObjects.Strings", "DeviceName_Help", "13e4b9f6-24cc-44d6-a64e-2864e3365cc4", "Name of the device", @"Standard Device Information")]
    [ConstantLabel("PrireLin.DataObjects.Strings", "DeviceName", "1C15A9CA-77FE-4372-9C51-E5E7B0AA20FD", "Device name", @"Standard Device Information")]
    [NoConstraints]
    public StringDataObject DeviceName;

    [NoConstraints]
    [ConstantHelp("PrireLin.DataObjects.Strings", "DeviceVendor_Help", "07292fb2-38c7-4e71-9517-5fd3f1bc0a4f", "Vendor of the device", @"Standard Device Information")]
    [ConstantLabel("PrireLin.DataObjects.Strings", "DeviceVendor", "D393F245-BDEA-4cb1-8864-CB396E429782", "Device vendor", @"Standard Device Information")]
    public StringDataObject Vendor;

    [NoConstraints]
    [ConstantHelp("PrireLin.DataObjects.Strings", "DeviceVersion_Help", "efa80d2f-e37e-4b43-aece-5d1a157fe9b8", "Version of the device", @"Standard Device Information")]
    [ConstantLabel("PrireLin.DataObjects.Strings", "DeviceVersion", "B4AB6ACE-4789-4e29-B996-35CACDA2DEB7", "Device version", @"Standard Device Information")]
    public StringDataObject Version;

    [ConstantHelp("PrireLin.DataObjects.Strings", "DeviceDescription_Help", "f981ea5b-0a2a-4be1-bf28-12eabc88fad1", "Brief description of the device", @"Standard Device Information")]
    [ConstantLabel("PrireLin.DataObjects.Strings", "DeviceDescription", "87757eea-2aa5-429c-be56-ebeb012b4079", "Device description", @"Device Model Standard Parameter")]
    [NoConstraints]
    public LocalizedStringDataObject Description;
  }

  /// <summary>
  /// Application name, vendor, version, date and description, labelled like the device type fields.
  /// Name, vendor and description are localized strings, while the version is a plain string and
  /// the date a date-time.
  /// </summary>
  public class DtmInformationContainer : DataObjectContainerBase
  {
    [NoConstraints]
    [ConstantHelp("PrireLin.DataObjects.Strings", "DtmName_Help", "c5af073c-4b7a-4c82-8b82-b843b519ae72", "Name of the application", @"Standard DTM Information")]
    [ConstantLabel("PrireLin.DataObjects.Strings", "DtmName", "89606895-22BA-4840-B25E-DCC32B31454C", "Name", @"Standard DTM Information")]
    public LocalizedStringDataObject DtmName;

    [ConstantHelp("PrireLin.DataObjects.Strings", "DtmVendor_Help", "9a80d894-af82-4655-a96d-47e40f2f1086", "Vendor of the application", @"Standard DTM Information")]
    [ConstantLabel("PrireLin.DataObjects.Strings", "DtmVendor", "EAC33EC5-4192-42d9-A6EB-A530A332C27F", "Vendor", @"Standard DTM Information")]
    [NoConstraints]
    public LocalizedStringDataObject Vendor;

    [ConstantLabel("PrireLin.DataObjects.Strings", "DtmVersion", "C377FB22-B2CE-44ea-8051-169383A4DF69", "Version", @"Standard DTM Information")]
    [NoConstraints]
    [ConstantHelp("PrireLin.DataObjects.Strings", "DtmVersion_Help", "8dd1f966-7f9e-4d14-977b-69cc65f29dec", "Version of the application", @"Standard DTM Information")]
    public StringDataObject Version;

    [ConstantHelp("PrireLin.DataObjects.Strings", "DtmDate_Help", "f14d448c-4994-46c2-8486-fbfbcfa9b366", "Creation date of the application", @"Standard DTM Information")]
    [ConstantLabel("PrireLin.DataObjects.Strings", "DtmDate", "FC71EC7F-942F-458d-93AF-B28714F9CD9E", "Date", @"Standard DTM Information")]
    [NoConstraints]
    public DateTimeDataObject Date;

    [NoConstraints]
    [ConstantLabel("PrireLin.DataObjects.Strings", "DtmDescription", "41c953f1-3e68-429a-be26-dcf235435043", "Description", @"Standard DTM Information")]
    [ConstantHelp("PrireLin.DataObjects.Strings", "DtmDescription_Help", "4bfd43ab-a080-4cca-b32e-6aedbf38ff91", "Brief description of the application", @"Standard DTM Information")]
    public LocalizedStringDataObject Description;
  }

  /// <summary>
  /// License name and expiry plus host and license flags; only RunningInQualifiedHost and
  /// IsDeviceLicensed carry a default attribute, both true, and the other flags have none here.
  /// </summary>
  public class LicensingContainer : DataObjectContainerBase
  {
    [NoConstraints]
    public StringDataObject LicenseName;

    [NoConstraints]
    public BooleanDataObject IsTimeLimitedLicense;

    [NoConstraints]
    public DateTimeDataObject LicenseExpirationDate;

    [NoConstraints]
    public BooleanDataObject BetaVersion;

    [ConstantBooleanDefault(true)]
    [NoConstraints]
    public BooleanDataObject RunningInQualifiedHost;

    [NoConstraints]
    public BooleanDataObject RunningInRestrictedHost;

    [NoConstraints]
    public BooleanDataObject RunningInUnqualifiedHost;

    [ConstantBooleanDefault(true)]
    [NoConstraints]
    public BooleanDataObject IsDeviceLicensed;
  }

  public class UserInformationContainer : DataObjectContainerBase
  {
    [NoConstraints]
    public GenericEnumDataObject<EUserCapabilities> UserCapabilities;
  }
}
