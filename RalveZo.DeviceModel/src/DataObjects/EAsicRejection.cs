/*
 * Defines the two rejection settings for the physical block's ASIC_REJECTION field, 50 Hz as 0 and
 * 60 Hz as 1, each carrying a localized label.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using System.Xml.Serialization;

namespace RalveZo.DeviceModel.DataObjects {
	public enum
	EAsicRejection
	{
		/// <summary>
		/// Values are explicit, so reordering the entries leaves the stored numbers unchanged.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "PhysicalBlock.ASIC_REJECTION.Reject_50_Hertz.Label", "0ca5ba3b-bb7a-4f13-94d7-cfc55b73cdc4", "Reject 50 Hz", "Label of enum entry of Physical Block 'ASIC_REJECTION' field")]
		Reject_50_Hertz	=	0,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "PhysicalBlock.ASIC_REJECTION.Reject_60_Hertz.Label", "08f29919-e39b-48ee-9e54-5b27c4847242", "Reject 60 Hz", "Label of enum entry of Physical Block 'ASIC_REJECTION' field")]
		Reject_60_Hertz	=	1		
	}
}
