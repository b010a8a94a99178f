/*
 * Enumerates the module kinds a slot can hold for channel assignment (no module, short AI, long
 * AI), stored as unsigned 32-bit values.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using System.Reflection;
using System.Xml.Serialization;

namespace RalveZo.DeviceModel.DataObjects {
	public enum
	ESlotModule : uint
	{
		/// <summary>
		/// The values 257, 513 and 514 are not contiguous, so they cannot serve as array indices or
		/// be walked as a range.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "ChannelAssignmentEmptyModule", "78ab5508-0098-48db-9872-acda25103362", "No Module", "Channel Assignment")]
		EmptyModule	=	257	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "ChannelAssignmentAIShortModule", "40c24f5d-ba52-488c-8188-9c3f3f5b5b54", "AI (short)", "Channel Assignment")]
		AiShort	=	513	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "ChannelAssignmentAILongModule", "7cf5b49e-af6b-4d32-83c9-e7d2f12c2c23", "AI (long)", "Channel Assignment")]
		AiLong	=	514		
	}
}
