/*
 * Lists eight RalveZoLinType entries with consecutive values 240 to 247. Each is tied to a
 * localized label through a key of the form 'RalveZoLinType.<entry>.Label'.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using System;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using System.Xml.Serialization;

namespace RalveZo.DeviceModel.DataObjects {
	public enum
	RalveZoLinType
	{
		/// <summary>
		/// Entries have explicit values, so inserting a new one between existing entries must not
		/// shift numbers already in use.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "RalveZoLinType.PF_NI120_MINCO.Label", "fb0b6529-f43a-4e87-96a1-0b67d78dd728", "MINEMEX NI120 MINCO", "Enum Value Label")]
		PF_NI120_MINCO	=	240	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "RalveZoLinType.PF_NI200_DIN.Label", "751dd6a3-7ecb-4305-b60a-ce9c6bc1a28f", "MINEMEX NI200 DIN", "Enum Value Label")]
		PF_NI200_DIN	=	241	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "RalveZoLinType.PF_W5RE26.Label", "f35fa4cf-dc5b-44e3-b0cc-22bf12aa2f66", "MINEMEX W5RE26", "Enum Value Label")]
		PF_W5RE26	=	242	
		,
		/// <summary>
		/// PF_150_150mV covers a voltage span from -150 to 150 mV, as its label states.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "RalveZoLinType.PF_150_150mV.Label", "ac67b22a-6fae-4340-bb58-4380ca9d19ca", "MINEMEX -150 .. 150mV", "Enum Value Label")]
		PF_150_150mV	=	243	
		,
		/// <summary>
		/// The four resistance entries cover the same 0 to 650, 1300, 2600 and 5200 Ω spans as R650
		/// to R5200 in RalveZoInputRange. They use values 244 to 247 instead of 128 to 131, so
		/// converting between the two enums needs an explicit mapping, not a cast.
		/// </summary>
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "RalveZoLinType.PF_0_650Ohm.Label", "cef6cde1-8c96-4e34-9b8b-64c05b42f2f4", "MINEMEX 0 .. 650Ω", "Enum Value Label")]
		PF_0_650Ohm	=	244	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "RalveZoLinType.PF_0_1300Ohm.Label", "eebcd337-6d20-488e-b8ae-1c015a18b0bd", "MINEMEX 0 .. 1300Ω", "Enum Value Label")]
		PF_0_1300Ohm	=	245	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "RalveZoLinType.PF_0_2600Ohm.Label", "9b31c5a2-5b1c-4307-bc96-9c8802704d2d", "MINEMEX 0 .. 2600Ω", "Enum Value Label")]
		PF_0_2600Ohm	=	246	
		,
		[ PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("RalveZo.DeviceModel.Strings", "RalveZoLinType.PF_0_5200Ohm.Label", "547bd556-8d18-464a-9a70-4b10b91be163", "MINEMEX 0 .. 5200Ω", "Enum Value Label")]
		PF_0_5200Ohm	=	247		
	}
}
