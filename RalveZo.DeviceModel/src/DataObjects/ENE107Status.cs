/*
 * Defines six status levels, Good through Fail, numbered 0 to 5, and attaches to each a localized
 * label, a help text and icons in three sizes. Every entry has one label attribute, one help
 * attribute and three image attributes keyed x12, x16 and x32. IsDefault is set only on the x16
 * image. All label and help attributes share the same strings resource and use '.' as their last
 * argument.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using System.Xml.Serialization;

namespace RalveZo.DeviceModel.DataObjects {
	/// <summary>
	/// Values run without gaps from 0 to 5. A new level needs its own label, help and three image
	/// attributes to match the existing entries, and the x16 one should carry IsDefault like the
	/// others.
	/// </summary>
	public enum
	ENE107Status
	{
		/// <summary>
		/// The x16 resource names have no size suffix, while x12 and x32 add '.12px' and '.32px'.
		/// The attribute order differs from entry to entry, so lookups should select by size key,
		/// not by position.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.Good.Help", "348d0f52-4960-4a1a-91e1-aca75bfde43c", "Diagnostics active", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x16", "DataTypes.Namur.Icons", "DeviceStatus.Ok", IsDefault=true)]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x32", "DataTypes.Namur.Icons", "DeviceStatus.Ok.32px")]
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.Good.Label", "0370d68a-0366-4923-9e54-e1483805d85d", "Good", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x12", "DataTypes.Namur.Icons", "DeviceStatus.Ok.12px")]
		Good	=	0	
		,
		/// <summary>
		/// Passive uses the 'Disabled' icon set rather than icons named after the status, and its
		/// help text 'Diagnostics passive' differs from its label.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x12", "DataTypes.Namur.Icons", "DeviceStatus.Disabled.12px")]
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.Passive.Label", "55a16484-3da9-40b6-b79e-9e18eaa18560", "Passive", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x16", "DataTypes.Namur.Icons", "DeviceStatus.Disabled", IsDefault=true)]
		[ PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.Passive.Help", "692a4234-47f0-49ec-ab7b-27096dbfce3d", "Diagnostics passive", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x32", "DataTypes.Namur.Icons", "DeviceStatus.Disabled.32px")]
		Passive	=	1	
		,
		/// <summary>
		/// FunctionCheck shows the 'UnderTest' icons, and its label and help both read 'Check
		/// function'.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x16", "DataTypes.Namur.Icons", "DeviceStatus.UnderTest", IsDefault=true)]
		[ PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.FunctionCheck.Help", "2ddca16f-cb1b-4888-b5db-fe7e02d1e5fd", "Check function", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x32", "DataTypes.Namur.Icons", "DeviceStatus.UnderTest.32px")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x12", "DataTypes.Namur.Icons", "DeviceStatus.UnderTest.12px")]
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.FunctionCheck.Label", "5e03996a-7b49-4af9-a79e-717a1d4ae286", "Check function", ".")]
		FunctionCheck	=	2	
		,
		/// <summary>
		/// Label and help text are identical here, and the icon names match the status name.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.MaintenanceRequired.Help", "a8c15b8c-8585-4d27-aaec-cc0872b789ad", "Maintenance required", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.MaintenanceRequired.Label", "49a7b9f0-13f3-427c-81a2-6a2474071258", "Maintenance required", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x12", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired.12px")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x32", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired.32px")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x16", "DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired", IsDefault=true)]
		MaintenanceRequired	=	3	
		,
		/// <summary>
		/// Same pattern as MaintenanceRequired: identical label and help text, and icons named
		/// after the status.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.OutOfSpecification.Label", "264bf086-604e-4963-82a7-2a7ab90910f5", "Out of specification", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.OutOfSpecification.Help", "dd18ec96-de0d-49a0-b6fc-592c0ce01652", "Out of specification", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x32", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification.32px")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x16", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification", IsDefault=true)]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x12", "DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification.12px")]
		OutOfSpecification	=	4	
		,
		/// <summary>
		/// The resource keys use 'Fail' while the icons and displayed text use 'Failure'. Because
		/// keys and icon names are literal strings, renaming the entry does not change which
		/// strings or images load.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.Fail.Help", "c7a91894-52f0-46ab-a13b-6e496d5d0827", "Failure", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x16", "DataTypes.Namur.Icons", "DeviceStatus.Failure", IsDefault=true)]
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "Ne107Status.Fail.Label", "e76b552a-9a00-435f-bde8-1e22db16edcd", "Failure", ".")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x12", "DataTypes.Namur.Icons", "DeviceStatus.Failure.12px")]
		[ PrireLin.Infrastructure.Helper.EnumEntryImageEntryAttribute("x32", "DataTypes.Namur.Icons", "DeviceStatus.Failure.32px")]
		Fail	=	5		
	}
}
