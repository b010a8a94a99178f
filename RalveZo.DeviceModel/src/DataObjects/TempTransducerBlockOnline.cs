/*
 * Declares metadata for an online temperature transducer block that extends the offline one. It
 * has no methods: each behaviour comes from attributes. Writing LIN_TYPE or PRIMARY_VALUE_UNIT
 * makes the listed parameters be read back. The process value and both sensor limits are marked as
 * not source-synchronized when those two parameters are written. Their units are forwarded from
 * PRIMARY_VALUE_UNIT.
 */
using System;
using System.Diagnostics;


using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using Strings = RalveZo.DeviceModel.Strings;

namespace RalveZo.DeviceModel.DataObjects
{
	/// <summary>
	/// The two read-back lists match except that the LIN_TYPE list also includes
	/// PRIMARY_VALUE_UNIT. Both lists include a PV_SCALE parameter reached by path outside this
	/// block. EXTERNAL_RJ_VALUE depends on LIN_TYPE and PRIMARY_VALUE_UNIT, so it is re-read after
	/// either is written.
	/// </summary>
	[ApplyTo ("LIN_TYPE",	typeof (ReadParametersAfterWriteAttribute),
					new object[] 
					{ 
						"PRIMARY_VALUE",
						"PRIMARY_VALUE_UNIT",
						"UPPER_SENSOR_LIMIT",
						"LOWER_SENSOR_LIMIT",
						"EXTERNAL_RJ_VALUE",
						"^[x].AIFunctionBlock[x].PV_SCALE"
					})]
	[ApplyTo ("EXTERNAL_RJ_VALUE",	typeof (DependencyAttribute),
					new object[] 
                    { 
						typeof (NotSourceSynchronizedWhenWrittenDependency),
                        EConstraintDependencyUsage.Both,
                        "LIN_TYPE",
						"PRIMARY_VALUE_UNIT"
                    })]
	[ApplyTo ("PRIMARY_VALUE_UNIT",	typeof (ReadParametersAfterWriteAttribute),
					new object[] 
					{ 
						"PRIMARY_VALUE", 
						"UPPER_SENSOR_LIMIT", 
						"LOWER_SENSOR_LIMIT",
						"EXTERNAL_RJ_VALUE",
						"^[x].AIFunctionBlock[x].PV_SCALE"
					})]
	public class TempTransducerBlockOnline : TempTransducerBlockOffline
	{
		// These attributes target the record's Value member, so their dependency names carry a
		// "^." prefix where the class-level ones use bare names. The format "{0:0.###}" keeps at
		// most three decimals and drops trailing zeros: for example, 21.34567 shows as 21.346 and
		// 21.5 as 21.5. The default is NaN rather than 0, unlike the sensor limits below.
		[ApplyTo ("Value",	typeof (ConstantLabelAttribute),
						Strings.ResourceName,
						Strings.TempTransducerBlock.PRIMARY_VALUE.Label,
						"90b41b8f-be5c-4c18-b586-089d2ae17b7e",
						"Process value",
						"Label of Temperature Transducer Block 'PRIMARY_VALUE' field")]
		[ApplyTo ("Value", typeof (DynamicFormatStringAttribute), "{0:0.###}")]
		[ApplyTo ("Value",	typeof (DependencyAttribute),
					new object[] 
                    { 
						typeof (NotSourceSynchronizedWhenWrittenDependency),
                        EConstraintDependencyUsage.Both,
                        "^.LIN_TYPE",
						"^.PRIMARY_VALUE_UNIT"
                    })]
		[ApplyTo ("Value", typeof (ConstantHelpAttribute),
						Strings.ResourceName,
						Strings.TempTransducerBlock.PRIMARY_VALUE.Help,
						"4c51dff2-3654-4fd7-aa09-68d68491e91b",
						"Process value",
						"Help for Temperature Transducer Block 'PRIMARY_VALUE' field")]
		[ApplyTo ("Value", typeof (ConstantFloatDefaultAttribute), Single.NaN)]
		[ApplyTo ("Value", typeof (DynamicUnitAttribute), typeof (EUnit), 1998)]
		[ApplyTo ("Value",	typeof (DependencyAttribute),
					new object[] 
                    { 
						typeof (UnitForwarderDependency),
                        EConstraintDependencyUsage.Both,
                        "^.PRIMARY_VALUE_UNIT"
                    })]
		public class DS_101_PRIMARY_VALUE : DS_101_St_DataRecord
		{
			// Empty constructor; all content comes from the base record and the attributes on this
			// class.
			public DS_101_PRIMARY_VALUE() {}
		}

		// Typed as the nested record, so the Value attributes above describe this parameter; it
		// appears in both read-back lists.
		[ProcessClassAttributes()]
		[DeviceParameter()]
		public DS_101_PRIMARY_VALUE PRIMARY_VALUE;

		#region DeviceModel_TempTransducerBlockOnline.Initialize
		// Refreshed cyclically with default 0. Like PRIMARY_VALUE, it is unsynchronized after
		// LIN_TYPE or PRIMARY_VALUE_UNIT is written, and it takes its unit from
		// PRIMARY_VALUE_UNIT.
		[DeviceParameter()]
		[NoConstraints()]
		[ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.CYCLICAL)]
		[ConstantFloatDefault(0f)]
		[DynamicUnit(typeof(EUnit), 1998)]
		[ConstantHelp(PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings.ResourceName,
					  PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings.TempTransducerBlock.UPPER_SENSOR_LIMIT.Help,
					  "5efda717-3b33-4387-a664-4ec207df6c79",
					  "Upper Sensor Limit",
					  "Help for Temperature Transducer Block 'UPPER_SENSOR_LIMIT' field")]
		[ConstantLabel(PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings.ResourceName,
					   PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings.TempTransducerBlock.UPPER_SENSOR_LIMIT.Label,
					   "b3b74a0f-f39e-4d85-86cd-d4d06653ce2b",
					   "Upper Sensor Limit",
					   "Label of Temperature Transducer Block 'UPPER_SENSOR_LIMIT' field")]
		[DependencyAttribute(typeof(NotSourceSynchronizedWhenWrittenDependency),
					EConstraintDependencyUsage.Both,
					"LIN_TYPE", "PRIMARY_VALUE_UNIT")]
		[DependencyAttribute(typeof(UnitForwarderDependency),
					EConstraintDependencyUsage.Both,
					"PRIMARY_VALUE_UNIT")]
		public FloatDataObject UPPER_SENSOR_LIMIT;

		// Carries the same attribute set as UPPER_SENSOR_LIMIT apart from its texts, so changes to
		// one limit's refresh, default or dependencies should be repeated on the other.
		[DeviceParameter()]
		[NoConstraints()]
		[ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.CYCLICAL)]
		[ConstantFloatDefault(0f)]
		[DynamicUnit(typeof(EUnit), 1998)]
		[ConstantHelp(PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings.ResourceName,
					  PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings.TempTransducerBlock.LOWER_SENSOR_LIMIT.Help,
					  "5aacd77b-5bbe-4999-9e71-bca30ee5dd70",
					  "Lower Sensor Limit",
					  "Help for Temperature Transducer Block 'LOWER_SENSOR_LIMIT' field")]
		[ConstantLabel(PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings.ResourceName,
					   PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings.TempTransducerBlock.LOWER_SENSOR_LIMIT.Label,
					   "cdfbcb0c-be0c-4312-b693-ae77b50cc7fc",
					   "Lower Sensor Limit",
					   "Label of Temperature Transducer Block 'LOWER_SENSOR_LIMIT' field")]
		[DependencyAttribute(typeof(NotSourceSynchronizedWhenWrittenDependency),
					EConstraintDependencyUsage.Both,
					"LIN_TYPE", "PRIMARY_VALUE_UNIT")]
		[DependencyAttribute(typeof(UnitForwarderDependency),
					EConstraintDependencyUsage.Both,
					"PRIMARY_VALUE_UNIT")]
		public FloatDataObject LOWER_SENSOR_LIMIT;
		#endregion DeviceModel_TempTransducerBlockOnline.Initialize
	}
}
