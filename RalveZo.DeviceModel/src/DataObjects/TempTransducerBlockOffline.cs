/*
 * Models the offline image of a temperature transducer block: the standard block parameters plus
 * sensor linearization, unit, bias, wire check, connection, wire compensation and reference
 * junction settings. Each setting is a data object whose attributes give its label and help
 * resources, default, allowed values or range, unit, device conversion filter and write priority.
 * Dependency attributes link the parameters into a chain rooted at LIN_TYPE: the primary unit,
 * sensor connection and reference junction type follow it, and bias, wire compensation and
 * external reference value follow those. All eight settings are persistent, writable both to the
 * device and through DA, and carry the PrimaryValue refresh type.
 */
using System;
using System.Xml.Serialization;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// The context entry Area = TempTrnsdcrBlock ties the container to that block area, as
    /// FirmwareUpdateContainer uses PhysicalBlock.
    /// </summary>
    [TreenodeCommContextAttribute("Area", "TempTrnsdcrBlock")]
    public class TempTransducerBlockOffline : DataObjectContainerBase
    {
        /// <summary>
        /// Narrows the inherited standard parameters by attaching DeviceAccessDeniedAttribute to
        /// four of them by name. ApplyTo takes the names as text, so they must match member names
        /// in StdBlockParameters, and a rename there is not checked by the compiler.
        /// </summary>
        [ApplyTo("ALERT_KEY", typeof(DeviceAccessDeniedAttribute)),
        ApplyTo("STRATEGY", typeof(DeviceAccessDeniedAttribute)),
        ApplyTo("TARGET_MODE", typeof(DeviceAccessDeniedAttribute)),
        ApplyTo("TAG_DESC", typeof(DeviceAccessDeniedAttribute))]
        public class StdTTBlockParameters : StdBlockParameters { }

        /// <summary>
        /// Typed as the narrowed subclass so the four access-denied markings apply to this block's
        /// standard parameters.
        /// </summary>
        public StdTTBlockParameters StdBlockParameters;

        /// <summary>
        /// Root of the dependency chain, with the lowest write priority number in the block. Each
        /// dependent parameter has a higher number than every parameter it depends on, e.g.
        /// LIN_TYPE 101, RJ_TYPE 110, EXTERNAL_RJ_VALUE 111. The enumeration lists only the allowed
        /// ELinType members, with RalveZoLinType passed alongside, and the default
        /// Electromotive_force__mV_ is among them. The device value is 8-bit and widened to Int32
        /// by U8ToI32.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.LIN_TYPE.Label", "29630f41-6f01-4917-b6f5-b690d4e6669d",
        "Linearization Type", "Label of Temperature Transducer Block 'LIN_TYPE' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.LIN_TYPE.Help", "112c7905-bbd7-442d-b148-e67fcdfc1b26",
        "Type of linearization", "Help for Temperature Transducer Block 'LIN_TYPE' field")]
        [ConstantEnumerationDefault((int)ELinType.Electromotive_force__mV_)]
        [ConstantEnumerationEnum(typeof(ELinType),
            typeof(RalveZoLinType),

            (int)ELinType.Type_of_linearization__Not_initialized_,                    //0
            (int)ELinType.Linear__no_T_C_conversion_,                                 //101
            (int)ELinType.Electromotive_force__mV_,                                   //102
            (int)ELinType.Type_B__Pt30Rh6___Pt6Rh__IEC_584__,                         //103
            (int)ELinType.Type_E__Ni10Cr___Cu45Ni__IEC_584__,                         //104
            (int)ELinType.Type_J__Fe___Cu45Ni__IEC_584__,                             //105
            (int)ELinType.Type_K__Ni10Cr___Ni__IEC_584__,                             //108
            (int)ELinType.Type_N__Ni_Cr_Si___Ni_Si__IEC_584__,                        //123
            (int)ELinType.Type_R__Pt13Rh___Pt__IEC_584__,                             //126
            (int)ELinType.Type_S__Pt10Rh___Pt__IEC_584__,                             //128
            (int)ELinType.Type_T__Cu___Cu45Ni__IEC_584__,                             //131
            (int)ELinType.Type_U__Cu___Cu45Ni_DIN_43710_,                             //133
            (int)ELinType.Type_L__Fe___Cu45Ni_DIN_43710_,                             //134
            (int)ELinType.Type_W3__W3Re25_W25Re25__Hoskins_,                          //135
            (int)ELinType.Type_W5__W5Re26_W26Re26__Hoskins_,                          //136
            (int)ELinType.Type_LR__Ni18Cr18Co___NiSi_Cu43Ni_CN50__Applied_Rsrch_Lab__137,
            (int)ELinType.Type_XK__NiCr___CuNi_Cu56Ni44__GOST_R_8_585_2001_138,
            (int)ELinType.Other_Based_on_PT100__IEC_751__240,                               //240
            (int)ELinType.Other_Based_on_PT200__IEC_751__241,                               //241
            (int)ELinType.Other_Based_on_PT500__IEC_751__242,                               //242
            (int)ELinType.Other_Based_on_PT1000__IEC_751__243,                              //243
            (int)ELinType.Other_Based_on_NICKEL_100__DIN_43760__244,                        //244
            (int)ELinType.Other_Based_on_NICKEL_120__MIL_3768__245,                         //245
            (int)ELinType.Other_Based_on_COPPER_10__G_O_S_T__6651___94__246,                //246
            (int)ELinType.Other_Based_on_COPPER_100__G_O_S_T__6651___94__247)]              //247
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [DeviceParameterWritable]
        [DAWritable]
        [Persistent]
        [ConstantWritePriority(101)]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.PrimaryValue)]
        public NonExtendableEnumerationDataObject LIN_TYPE;

        /// <summary>
        /// Enumeration over all of EUnit rather than a listed subset, with a DegreeC default. It
        /// depends on LIN_TYPE through Tistb_LinType_PriValueUnit_Dependency. Unlike the 8-bit
        /// enumerations in this block, it is read through U16ToI32. Its default and enum use
        /// Dynamic attributes, where LIN_TYPE uses Constant ones.
        /// </summary>
        [ConstantLabel("RalveZo.DeviceModel.Strings", "TempTransducerBlock.PRIMARY_VALUE_UNIT.Label", "b21d9498-412b-4bae-942c-4d940812d49c",
        "Process value unit", "Label of Temperature Transducer Block 'PRIMARY_VALUE_UNIT' field")]
        [ConstantHelp("RalveZo.DeviceModel.Strings", "TempTransducerBlock.PRIMARY_VALUE_UNIT.Help", "2903245c-565c-4e1a-8cfc-907b22e532c8",
        "Process value unit", "Help for Temperature Transducer Block 'PRIMARY_VALUE_UNIT' field")]
        [DynamicEnumerationDefault((int)EUnit.DegreeC)]               // °C /1001/
        [DynamicEnumerationEnum(typeof(EUnit))]
        [ConstantDeviceFilter(typeof(U16ToI32))]
        [ConstantWritePriority(102)]
        [DAWritable]
        [DeviceParameterWritable]
        [Dependency(typeof(Tistb_LinType_PriValueUnit_Dependency),
            "LIN_TYPE")]
        [Persistent]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.PrimaryValue)]
        public EnumerationDataObject PRIMARY_VALUE_UNIT;

        /// <summary>
        /// Float bias with default 0 and a dynamic unit from EUnit.
        /// UnitForwarderWhenSessionModifiedDependency, with usage Both, links it to
        /// PRIMARY_VALUE_UNIT, and its write priority 103 follows that parameter's 102. It has no
        /// device filter and no range attributes.
        /// </summary>
        [DependencyAttribute(typeof(UnitForwarderWhenSessionModifiedDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.PrimaryValue)]
        [ConstantFloatDefault(0)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.BIAS_1.Label", "38e96bfc-0ec1-4f05-89f2-0358465bf4ad",
        "BIAS 1", "Label of Temperature Transducer Block 'BIAS_1' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.BIAS_1.Help", "0ec19e46-4f42-4ac8-869b-ad653cc52365",
        "BIAS 1", "Help for Temperature Transducer Block 'BIAS_1' field")]
        [ConstantWritePriority(103)]
        [DAWritable]
        [DeviceParameterWritable]
        [DynamicUnit(typeof(EUnit), 1998)]
        [NoConstraints]
        [Persistent]
        public FloatDataObject BIAS_1;

        /// <summary>
        /// Allows only two ESensorWireCheck members, open-wire check and no check, and defaults to
        /// no check. It has no dependency, and its priority 104 lies between BIAS_1 and RJ_TYPE.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_WIRE_CHECK_1.Label", "a4e3a449-5976-4d23-a4cf-e77f0dc11690",
        "Sensor 1 Wire Checks", "Label of Temperature Transducer Block 'SENSOR_WIRE_CHECK_1' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_WIRE_CHECK_1.Help", "091d86d5-5fcf-4494-b6a7-267b22a28e69",
        "Sensor 1 Wire Checks", "Help for Temperature Transducer Block 'SENSOR_WIRE_CHECK_1' field")]
        [ConstantEnumerationDefault((int)ESensorWireCheck.SENSOR__NO_CHECK)]
        [ConstantEnumerationEnum(typeof(ESensorWireCheck),
                                 (int)ESensorWireCheck.SENSOR_WIRE_OPEN_CHECK,
                                 (int)ESensorWireCheck.SENSOR__NO_CHECK)]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [ConstantWritePriority(104)]
        [DAWritable]
        [DeviceParameterWritable]
        [NoConstraints]
        [Persistent]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.PrimaryValue)]
        public NonExtendableEnumerationDataObject SENSOR_WIRE_CHECK_1;

        /// <summary>
        /// Uses the generic enumeration over ESensorConnection with default TWO_WIRE. Unlike the
        /// other enumerations here, it has no member list, so no subset is declared in its
        /// attributes. Tistb_LinType_SensorConnection_Dependency ties it to LIN_TYPE. Its priority
        /// 120 is above LIN_TYPE's 101 and below COMP_WIRE1's 121, which depends on it.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_CONNECTION.Label", "cf581edf-2d4c-47ca-97b4-f573af15d0a5",
        "Sensor connection", "Label of Temperature Transducer Block 'SENSOR_CONNECTION' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_CONNECTION.Help", "f0d5e504-8977-4c04-8ff4-d8ad503c99df",
        "Sensor connection", "Help for Temperature Transducer Block 'SENSOR_CONNECTION' field")]
        [ConstantEnumerationDefault((int)ESensorConnection.TWO_WIRE)]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [ConstantWritePriority(120)]
        [DAWritable]
        [DeviceParameterWritable]
        [DependencyAttribute(typeof(Tistb_LinType_SensorConnection_Dependency), EConstraintDependencyUsage.Both, "LIN_TYPE")]
        [NoConstraints]
        [Persistent]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.PrimaryValue)]
        public GenericNonExtendableEnumerationDataObject<ESensorConnection> SENSOR_CONNECTION;

        /// <summary>
        /// Wire compensation in Ohm, fixed by ConstantUnit, with default 0 and limits 0 to 100.
        /// Alongside NoConstraints, the Constraint attribute adds MinMaxConstraintIfModified over
        /// those limits: for example, 120 lies outside 0..100, while 100 sits at the upper limit.
        /// It depends on SENSOR_CONNECTION, not directly on LIN_TYPE.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.COMP_WIRE1.Label", "acdc37e1-13f1-4aa5-a378-347a0d4917bf",
        "Sensor 1 Wire Compensation", "Label of Temperature Transducer Block 'COMP_WIRE1' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.COMP_WIRE1.Help", "806df42e-5858-4f42-b877-4b7dc9402296",
        "Sensor 1 Wire Compensation", "Help for Temperature Transducer Block 'COMP_WIRE1' field")]
        [ConstantFloatDefault(0.0F)]
        [ConstantFloatMax(100.0F)]
        [ConstantFloatMin(0.0F)]
        [ConstantUnit(typeof(EUnit), (int)EUnit.Ohm)]      /*  /1281/  */
        [ConstantWritePriority(121)]
        [DAWritable]
        [DeviceParameterWritable]
        [DependencyAttribute(typeof(Tistb_LinType_CompWire1_Dependency), EConstraintDependencyUsage.Both, "SENSOR_CONNECTION")]
        [NoConstraints]
        [Persistent]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.PrimaryValue)]
        [Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        public FloatDataObject COMP_WIRE1;

        /// <summary>
        /// Offers only INTERNAL and EXTERNAL_FIXED and defaults to INTERNAL. It follows LIN_TYPE
        /// through Tistb_LinType_RjType_Dependency and is 8-bit on the device, widened by U8ToI32.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.RJ_TYPE.Label", "41575233-2951-485f-90b5-d1ddee5c539d",
        "Reference junction type", "Label of Temperature Transducer Block 'RJ_TYPE' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.RJ_TYPE.Help", "a46c4eee-b7e9-4e38-b408-8ce97e90b2cd",
        "Reference junction type", "Help for Temperature Transducer Block 'RJ_TYPE' field")]
        [ConstantEnumerationDefault((int)ERjType.INTERNAL)]
        [ConstantEnumerationEnum(typeof(ERjType),
                            (int)ERjType.INTERNAL,
                            (int)ERjType.EXTERNAL_FIXED)]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [ConstantWritePriority(110)]
        [DAWritable]
        [DeviceParameterWritable]
        [DependencyAttribute(typeof(Tistb_LinType_RjType_Dependency), EConstraintDependencyUsage.Both, "LIN_TYPE")]
        [NoConstraints]
        [Persistent]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.PrimaryValue)]
        public NonExtendableEnumerationDataObject RJ_TYPE;

        /// <summary>
        /// External reference junction value with default 0, limits -50 to +200 and unit DegreeC,
        /// all declared through Dynamic attributes. Three dependencies feed it: a unit forwarder
        /// and Tistb_PriValueUnit_ExtRjValue_Dependency from PRIMARY_VALUE_UNIT, and
        /// Tistb_RjType_ExtRjValue_Dependency from RJ_TYPE. Its priority 111 is above both 102 and
        /// 110. MinMaxConstraintIfModified applies the range, so 250 lies above the +200 limit
        /// while the default 0 is inside.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.EXTERNAL_RJ_VALUE.Label", "a500257b-29dc-43a8-9089-ee150b1db4bf",
        "External reference junction value", "Label of Temperature Transducer Block 'EXTERNAL_RJ_VALUE' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.EXTERNAL_RJ_VALUE.Help", "f057b72a-f779-46e6-9389-a3488ae21520",
        "External reference junction value", "Help for Temperature Transducer Block 'EXTERNAL_RJ_VALUE' field")]
        [ConstantFloatDefault((float)0)]
        [ConstantWritePriority(111)]
        [DAWritable]
        [DeviceParameterWritable]
        [DependencyAttribute(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        [DependencyAttribute(typeof(Tistb_PriValueUnit_ExtRjValue_Dependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        [DependencyAttribute(typeof(Tistb_RjType_ExtRjValue_Dependency), EConstraintDependencyUsage.Both, "RJ_TYPE")]
        [DynamicFloatMax(+200.0F)]
        [DynamicFloatMin(-50.0F)]
        [DynamicUnit(typeof(EUnit), (int)EUnit.DegreeC)]               // °C /1001/
        [Persistent]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.PrimaryValue)]
        [Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        public FloatDataObject EXTERNAL_RJ_VALUE;
    }
}
