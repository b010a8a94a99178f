using PrireLin.Infrastructure.Helper;

namespace PrireLin.DataTypes
{
  /// <summary>
  /// Enumaration of definitions for device status indications.
  /// </summary>
  public enum ENamurStatus
  {
    /// <summary>
    /// No device status defined.
    /// </summary>
    [EnumEntryLabel]
    [EnumEntryImageEntry("16px", IsDefault = true)]
    [EnumEntryImageEntry("32px")]
    [EnumEntryImageEntry("12px")]
    None,

    /// <summary>
		/// Diagnosis deactivated
		/// </summary>
    [EnumEntryLabel("Namur.Strings", "DeviceStatus.Disabled", "3030b92c-4391-4416-a806-17e08415f342", "Diagnosis deactivated", "Text for Namur Status")]
    [EnumEntryHelp("Namur.Strings", "DeviceStatus.Disabled.Help", "75e5f0b8-67db-4c54-8b4e-e8a11b6fcb50", "Diagnosis deactivated", "Text for Namur Status")]
    [EnumEntryImageEntry("16px", "DataTypes.Namur.Icons", "DeviceStatus.Disabled", IsDefault = true)]
    [EnumEntryImageEntry("32px", "DataTypes.Namur.Icons", "DeviceStatus.Disabled.32px")]
    [EnumEntryImageEntry("12px", "DataTypes.Namur.Icons", "DeviceStatus.Disabled.12px")]
    Disabled,

    /// <summary>
		/// Output signal valid
		/// </summary>
    [EnumEntryLabel("Namur.Strings", "DeviceStatus.Ok", "8cf86ecc-1743-48cf-a35c-2906d8251d81", "Output signal valid", "Text for Namur Status")]
    [EnumEntryHelp("Namur.Strings", "DeviceStatus.Ok.Help", "05b01700-144b-469e-a1de-682d4cfa3969", "Output signal valid", "Text for Namur Status")]
    [EnumEntryImageEntry("16px", "DataTypes.Namur.Icons", "DeviceStatus.Ok", IsDefault = true)]
    [EnumEntryImageEntry("32px", "DataTypes.Namur.Icons", "DeviceStatus.Ok.32px")]
    [EnumEntryImageEntry("12px", "DataTypes.Namur.Icons", "DeviceStatus.Ok.12px")]
    Ok,

    /// <summary>
		/// Maintenance required
		/// </summary>
    [EnumEntryLabel("Namur.Strings", "DeviceStatus.MaintenanceRequired", "30a93cf8-f329-498b-a0ec-6feecd8eec62", "Maintenance required", "Text for Namur Status")]
    [EnumEntryHelp("Namur.Strings", "DeviceStatus.MaintenanceRequired.Help", "9028921d-a2f2-4216-b2e8-81998e193dc1", "Maintenance required", "Text for Namur Status")]
    [EnumEntryImageEntry("16px", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired", IsDefault = true)]
    [EnumEntryImageEntry("32px", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired.32px")]
    [EnumEntryImageEntry("12px", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired.12px")]
    MaintenanceRequired,

    /// <summary>
		/// Off-specification
		/// </summary>
    [EnumEntryLabel("Namur.Strings", "DeviceStatus.OutOfSpecification", "ee09f63e-0a2f-4cbf-be57-1851d7dfdb89", "Off-specification", "Text for Namur Status")]
    [EnumEntryHelp("Namur.Strings", "DeviceStatus.OutOfSpecification.Help", "d1ab178c-73ae-444c-be2e-5357081ad0ed", "Off-specification", "Text for Namur Status")]
    [EnumEntryImageEntry("16px", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification", IsDefault = true)]
    [EnumEntryImageEntry("32px", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification.32px")]
    [EnumEntryImageEntry("12px", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification.12px")]
    OutOfSpecification,

    /// <summary>
		/// Failure
		/// </summary>
    [EnumEntryLabel("Namur.Strings", "DeviceStatus.Failure", "0b6880a0-5500-4ca1-9e6b-3614d0b4053b", "Failure", "Text for Namur Status")]
    [EnumEntryHelp("Namur.Strings", "DeviceStatus.Failure.Help", "6c6119fb-09d2-4827-9c79-6eeab6422d36", "Failure", "Text for Namur Status")]
    [EnumEntryImageEntry("16px", "DataTypes.Namur.Icons", "DeviceStatus.Failure", IsDefault = true)]
    [EnumEntryImageEntry("32px", "DataTypes.Namur.Icons", "DeviceStatus.Failure.32px")]
    [EnumEntryImageEntry("12px", "DataTypes.Namur.Icons", "DeviceStatus.Failure.12px")]
    Failure,

    /// <summary>
    /// Function check (output signal temporarily not valid, e.g. during simulation)
    /// </summary>
    [EnumEntryLabel("Namur.Strings", "DeviceStatus.FunctionCheck", "5a0e0c55-6f0e-4d43-9c1a-2f6f0b8c4f11", "Function check", "Text for Namur Status")]
    [EnumEntryHelp("Namur.Strings", "DeviceStatus.FunctionCheck.Help", "5a0e0c55-6f0e-4d43-9c1a-2f6f0b8c4f12", "Function check", "Text for Namur Status")]
    FunctionCheck
  }

}
