using System;

using System.Windows.Forms;
using BrinoLin.Frameworks.BasicDataObjects;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration
{
	/// <summary>
	/// Root container.
	/// </summary>
	public class RootDataObject : BasicDataObjectContainerBase
	{
		/// <summary>
		/// Each information group is its own container field. A plugin reads user, device, product,
		/// environment and language data through separate branches of this root.
		/// </summary>
		public UserInformationDataObject UserInformation;
		public DeviceFunctionsInformationObject DeviceFunctionsInformation;
		public DeviceApplicationInformationObject DeviceApplicationInformation;
		public ProductInformationObject ProductInformation;
		public EnvironmentInformationObject EnvironmentInformation;
		public LanguageInformationObject LanguageInformation;
		/// <summary>
		/// Only DatasetState is marked Persistent, and it starts as "default". StorageState carries
		/// no such mark and starts as "persistent", so the two states have separate defaults.
		/// </summary>
		[Persistent ]  	[StringDefault("default")  ]  public StringDataObject DatasetState;	// Defines the current DatasetState,
		[StringDefault("persistent")]  public StringDataObject StorageState;	// Defines the current StorageState.
	}

	/// <summary>
	/// User information container.
	/// </summary>
	public class UserInformationDataObject : BasicDataObjectContainerBase
	{
		public StringDataObject UserName;			// Defines the user name.
		public DateTimeDataObject LoginTime;			// Defines the login time.
		public StringDataObject LoginLocation;		// Defines the PC where the user was logged in.
		public StringDataObject SessionDescription;	// Defines the description of the current session.
		public StringDataObject ProjectName;			// Defines the description of the project.
		/// <summary>
		/// Both an empty and a null value mean the project is unlocked, so a check for a lock must
		/// test for both.
		/// </summary>
		public StringDataObject LockedByUser;		// Defines the user who is locked the project, if empty or null not locked.
		public StringDataObject OperationPhase;		// Defines the operation phase of the host.
		public UserCapabilitiesDataObject UserCapabilities;	// DefineS the capabilities this user has.
		/// <summary>
		/// Consumers check this flag before using the other user fields. When it turns false, they
		/// discard the user data they hold rather than merge it.
		/// </summary>
		public BooleanDataObject UserInfoValid;		// Defines if the information is valid, if false the previous information must be delete.
	}

	/// <summary>
	/// DeviceFunctionsInformationObject container.
	/// </summary>
	public class DeviceFunctionsInformationObject : BasicDataObjectContainerBase
	{
		/// <summary>
		/// This one flag switches online and offline function availability for the user as a whole,
		/// not per function.
		/// </summary>
		public BooleanDataObject OnlineFunctionsEnabled;	// Defines the online, offline functions be availible for the user.
		public PrivateDialogSettingDataObject PrivateDialogSetting;
	}

	/// <summary>
	/// DeviceApplicationInformationObject container.
	/// </summary>
	public class DeviceApplicationInformationObject : BasicDataObjectContainerBase
	{
		public StringDataObject DeviceName;
		public StringDataObject Vendor;
		public LocalizedStringDataObject   Description;
		public StringDataObject Version;
		public DateTimeDataObject Date;
		public StringDataObject DeviceApplicationPath;
		public StringDataObject DeviceApplicationsRoot;
		public StringDataObject DeviceApplicationRessourcePath;
		public StringDataObject SharedDataPath;
	}

	/// <summary>
	/// ProductInformationObject container.
	/// </summary>
	public class ProductInformationObject : BasicDataObjectContainerBase
	{
		public LocalizedStringDataObject ProductManufacturer;	// Defines the manufacturer from host .NET.
		public StringDataObject ProductManufacturerIconPath;	// Defines the path to the manufacturer specific FdtHost icon.
		public StringDataObject ProductDeviceIconPath;			// Defines the path to the Device Description library icon.
		public LocalizedStringDataObject ProductName;			// Defines the host name.
		public LocalizedStringDataObject ProductDescription;	// Defines the description of the host.
		public StringDataObject ProductVersion;			// Defines the version of the host.
		public DateTimeDataObject ProductDate;			// Defines the compilied date.
		public LocalizedStringDataObject ProductCopyrights;	// Defines the copyrights of the included parts.
		public BooleanDataObject BetaVersion;
	}

	/// <summary>
	/// EnvironmentInformationObject container.
	/// </summary>
	public class EnvironmentInformationObject : BasicDataObjectContainerBase
	{
		public StringDataObject TechnicalExecutionEnvironmentName;	// Table browser
		public StringDataObject ApplicationExecutionEnvironmentName;		// BrinoLin
		public StringDataObject ExecutionEnvironmentVersion;	// 4.0.2
		public BooleanDataObject AutoReconnectDefault;	// Defines the account AutoReconnect setting.
	}

	/// <summary>
	/// LanguageInformationObject container.
	/// </summary>
	public class LanguageInformationObject : BasicDataObjectContainerBase
	{
		public CultureInfoDataObject LanguageId;	// Defines the LanguageId setting.
	}
}
