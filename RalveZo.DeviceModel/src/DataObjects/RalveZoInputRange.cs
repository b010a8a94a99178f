/*
 * Lists the input ranges: voltage as 0, and four resistance ranges as 128 to 131. Each resistance
 * upper bound is twice the previous one: 650, 1300, 2600 and 5200 Ω.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using System;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using System.Xml.Serialization;

namespace RalveZo.DeviceModel.DataObjects {
	public enum
	RalveZoInputRange
	{
		/// <summary>
		/// Resource keys begin with 'BravibexInputRangeEnum' rather than the type name, so renaming
		/// this enum leaves the label lookup untouched.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "BravibexInputRangeEnum.Voltage.Label", "608c5d91-d5f8-44d7-b47b-8d93dff3dccf", "Voltage", "Enum Value Label")]
		Voltage	=	0	
		,
		/// <summary>
		/// The labels contain the Ω character, so the file must stay in an encoding that preserves
		/// it.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "BravibexInputRangeEnum.R650.Label", "0047b56f-d193-4f0a-bf7f-0a698e66bfa6", "Resistance 0 .. 650Ω", "Enum Value Label")]
		R650	=	128	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "BravibexInputRangeEnum.R1300.Label", "c225d1af-f630-47b7-a0ef-3e3e760db65b", "Resistance 0 .. 1300Ω", "Enum Value Label")]
		R1300	=	129	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "BravibexInputRangeEnum.R2600.Label", "861d2c3d-ec03-4af3-99ad-7b968be628a1", "Resistance 0 .. 2600Ω", "Enum Value Label")]
		R2600	=	130	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "BravibexInputRangeEnum.R5200.Label", "f7c8eed7-ad8e-4403-8ce1-8f68477b6612", "Resistance 0 .. 5200Ω", "Enum Value Label")]
		R5200	=	131		
	}
}
