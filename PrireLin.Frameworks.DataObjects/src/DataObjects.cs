/*
 * Models device data as typed data objects whose attributes, labels and device mapping are set by
 * decorator attributes rather than by code in each class. A byte-valued numeric object draws its
 * range and default from one lazily built shared template. A function block groups record objects,
 * and each record packs its fields into a fixed-size byte array for the device and unpacks them
 * again on write. Decorators forward settings to named sub-objects, replay settings declared on a
 * class and its base classes, and mark objects as device parameters. A bit-enumeration object
 * grows its entry list whenever a value carries bits the list does not yet name.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Infrastructure.Helper;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Numeric data object holding one unsigned byte; its range attributes live on the data object
    /// tree and are read and written by name rather than stored in fields.
    /// </summary>
    public class U8DataObject : Integer
    {
        #region C'tors
        public U8DataObject()
        {
            // Starts from the shared default U8Value so that an object built without an argument
            // still holds a value of the type the Value property casts to.
            _value = BrinoLin.BasicDataTypes.U8Value.DefaultInstance;
        }

        public U8DataObject(byte value)
        {
            _value = new BrinoLin.BasicDataTypes.U8Value(value);
        }
        #endregion

        #region Access static template
        /// <summary>
        /// Every U8DataObject shares the same template instance, so the defaults set there apply to
        /// all instances until an instance overrides an attribute.
        /// </summary>
        public static DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return U8StaticTemplate.Instance();
            }
        }

        /// <summary>
        /// Hands the shared template to framework code that holds only a base-class reference.
        /// </summary>
        public override DataObjectTemplate StaticTemplate
        {
            get
            {
                return GetStaticTemplate;
            }
        }
        #endregion

        #region C'tor helpers
        public byte Value
        {
            get
            {
                // The cast assumes VariantValue always holds a U8Value; the constructors and the
                // setter keep this true, but any other value type stored there makes the getter
                // throw InvalidCastException.
                return ((BrinoLin.BasicDataTypes.U8Value)VariantValue).Value;
            }
            set
            {
                // Wraps the byte in a new U8Value instead of changing the stored one, so any
                // framework logic behind the VariantValue setter still runs.
                VariantValue = new BrinoLin.BasicDataTypes.U8Value(value);
            }
        }

        public byte Min
        {
            get
            {
                // Reads go through the indexer while writes go through GetAttributeDataObject;
                // both rely on an attribute named "Min", which the static template registers with
                // a default of 0.
                return ((BrinoLin.BasicDataTypes.U8Value)this["Min"]).Value;
            }
            set
            {
                GetAttributeDataObject("Min").VariantValue = new BrinoLin.BasicDataTypes.U8Value(value);
            }
        }

        public byte Max
        {
            get
            {
                // Falls back to the template default of 255 unless the attribute has been changed.
                return ((BrinoLin.BasicDataTypes.U8Value)this["Max"]).Value;
            }
            set
            {
                GetAttributeDataObject("Max").VariantValue = new BrinoLin.BasicDataTypes.U8Value(value);
            }
        }

        public byte AbsMin
        {
            get
            {
                // AbsMin and AbsMax are kept separate from Min and Max; the template gives both
                // pairs the full byte range of 0 to 255 as defaults.
                return ((BrinoLin.BasicDataTypes.U8Value)this["AbsMin"]).Value;
            }
            set
            {
                GetAttributeDataObject("AbsMin").VariantValue = new BrinoLin.BasicDataTypes.U8Value(value);
            }
        }

        public byte AbsMax
        {
            get
            {
                return ((BrinoLin.BasicDataTypes.U8Value)this["AbsMax"]).Value;
            }
            set
            {
                GetAttributeDataObject("AbsMax").VariantValue = new BrinoLin.BasicDataTypes.U8Value(value);
            }
        }

        public byte Default
        {
            get
            {
                // Holds the template default of 0 until it is set.
                return ((BrinoLin.BasicDataTypes.U8Value)this["Default"]).Value;
            }
            set
            {
                GetAttributeDataObject("Default").VariantValue = new BrinoLin.BasicDataTypes.U8Value(value);
            }
        }

        #endregion

        #region Static Template

        /// <summary>
        /// Holds the attribute defaults shared by every U8DataObject and inherits further
        /// attributes from the Numeric template.
        /// </summary>
        class U8StaticTemplate : DataObjectTemplate
        {
            /// <summary>
            /// Created on the first call to Instance and then reused for the life of the process.
            /// </summary>
            private static U8StaticTemplate _instance = null;

            private U8StaticTemplate()
            {
                // Links to the Numeric template, so attributes that are not added here come from
                // the parent.
                Parent = Numeric.GetStaticTemplate;
                Name = "U8DataObjectStaticTemplate";

                // Each default is itself a U8DataObject, so the Min, Max and similar getters can
                // cast the attribute value to U8Value without conversion.
                AddAttribute("Min", new U8DataObject(0));
                AddAttribute("Max", new U8DataObject(255));
                AddAttribute("AbsMin", new U8DataObject(0));
                AddAttribute("AbsMax", new U8DataObject(255));
                AddAttribute("Default", new U8DataObject(0));
            }

            /// <summary>
            /// Returns the singleton instance of this template
            /// </summary>
            public static DataObjectTemplate Instance()
            {
                // Lazy creation means the template and its five attribute objects are built only
                // when a U8DataObject template is first requested.
                if (_instance == null) _instance = new U8StaticTemplate();
                return _instance;
            }
        }
        #endregion
    }
}

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    #region Function Blocks
    #region Discrete Output

    /// <summary>
    /// Function block whose public fields are record data objects; the field attributes decide
    /// whether each record can be written to the device and make the record's class-level settings
    /// take effect.
    /// </summary>
    public class DOFunctionBlock : DOFunctionBlockOffline
    {
        /// <summary>
        /// SP_D, OUT_D and RCAS_IN_D are writable device parameters, while READBACK_D and
        /// RCAS_OUT_D are read-only device parameters; all five also replay the attributes declared
        /// on their record classes.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameterWritable]
        public DS_102_SP_D SP_D;

        [ProcessClassAttributes]
        [DeviceParameterWritable]
        public DS_102_OUT_D OUT_D;

        [DeviceParameter]
        [ProcessClassAttributes]
        public DS_102_READBACK_D READBACK_D;

        [DeviceParameterWritable]
        [ProcessClassAttributes]
        public DS_102_RCAS_IN_D RCAS_IN_D;

        [ProcessClassAttributes]
        [DeviceParameter]
        public DS_102_RCAS_OUT_D RCAS_OUT_D;

        /// <summary>
        /// CHECK_BACK is a read-only device parameter whose raw device data passes through a
        /// ByteArrayToU32 filter; its bit list starts out from DynamicBitEnumerationEnum with no
        /// entries, so BitEnumerationDataObject adds an entry for each bit the device reports.
        /// </summary>
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.CHECK_BACK.Help", "b8c64102-5c83-4bfc-acfc-d483a81c42ba",
            "Detailed information of the device, bitwise coded. More than one message is possible at once.", "Help for DO Function Block 'CHECK_BACK' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.CHECK_BACK.Label", "25c73a8d-9b43-410d-a5f8-315c5cc3b61d",
            "CheckBack", "Label of DO Function Block 'CHECK_BACK' field")]
        [NoConstraints]
        [DeviceParameter]
        [ConstantDeviceFilter(typeof(ByteArrayToU32), new object[] { 3 })]
        [DynamicBitEnumerationEnum]
        public BitEnumerationDataObject CHECK_BACK;

        /// <summary>
        /// Uses the same filter and empty starting bit list as CHECK_BACK, so the two fields take
        /// in device data the same way.
        /// </summary>
        [NoConstraints]
        [DeviceParameter]
        [ConstantDeviceFilter(typeof(ByteArrayToU32), new object[] { 3 })]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.CHECK_BACK_MASK.Label", "9c90fb94-1aec-4a49-afc0-f4b9d905e14f",
            "CheckBack mask", "Label of DO Function Block 'CHECK_BACK_MASK' field")]
        [DynamicBitEnumerationEnum]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.CHECK_BACK_MASK.Help", "a3bb0abc-4345-4f7e-b2c9-39bea909c394",
            "Definition of supported CHECK_BACK information bits.", "Help for DO Function Block 'CHECK_BACK_MASK' field")]
        public BitEnumerationDataObject CHECK_BACK_MASK;

        /// <summary>
        /// The simulation record is writable but carries no ProcessClassAttributes, so any
        /// attributes declared on DS_51_DataRecord are not replayed through this field.
        /// </summary>
        [DeviceParameterWritable]
        public DS_51_DataRecord SIMULATE_D;

        /// <summary>
        /// Fields are left unassigned here; the record objects are expected to be created by the
        /// surrounding data object framework.
        /// </summary>
        public DOFunctionBlock() { }

        /// <summary>
        /// Setpoint of Function Block (DO) used in MODE AUTO. 
        /// </summary>
        /// <exclude />
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.SP_D.Value.Help", "c1559f67-fecb-4164-81a8-ef0a7a6035cc",
            "Setpoint of Function Block used in MODE AUTO.", "Help for DO Function Block 'SP_D' field")]
        [ApplyTo("Value", typeof(DAWritableAttribute))]
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.SP_D.Value.Label", "5393ecf9-03f6-47c2-ab52-ce7f61cce8af",
            "Setpoint", "Label of DO Function Block 'SP_D' field")]
        public class DS_102_SP_D : DS_102_DataRecord
        {
            /// <summary>
            /// The class adds nothing except its ApplyTo attributes, which reach into the inherited
            /// Value field and make it writable with a setpoint label and help text.
            /// </summary>
            public DS_102_SP_D() { }
        }

        /// <summary>
        /// This parameter is the process variable of the discrete output block in AUTO and RCAS mode and is the value
        /// specified by the operator/engineer in MAN and LO.
        /// In case of BAD status the valve goes to the position specified in ACTUATOR_ACTION.
        /// </summary>
        /// <exclude />
        [ApplyTo("Value", typeof(DAWritableAttribute))]
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.OUT_D.Value.Help", "e82211a5-be69-4469-bd9a-79837767d9b4",
           "This parameter is the process variable of the discrete output block in AUTO and RCAS mode and is the value " +
            "specified by the operator/engineer in MAN and LO. " +
            "In case of BAD status the valve goes to the position specified in ACTUATOR_ACTION.", "Help for DO Function Block 'OUT_D' field")]
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.OUT_D.Value.Label", "460a7646-737b-4978-82dd-2dca1fa84be2",
            "Out", "Label of DO Function Block 'OUT_D' field")]
        public class DS_102_OUT_D : DS_102_DataRecord
        {
            /// <summary>
            /// Like SP_D, this record marks its Value sub-object writable and sets its label and
            /// help through ApplyTo.
            /// </summary>
            public DS_102_OUT_D() { }
        }

        /// <summary>
        /// The actual position of the final control element and its sensors.
        /// </summary>
        /// <exclude />
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.READBACK_D.Value.Label", "57ab0423-dd3d-4537-9ce7-a86aeda71d2e",
            "Readback", "Label of DO Function Block 'READBACK_D' field")]
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.READBACK_D.Value.Help", "eed1d3e9-d2f2-4b8b-b094-0e1b546f1e61",
             "The actual position of the final control element and its sensors.", "Help for DO Function Block 'READBACK_D' field")]
        public class DS_102_READBACK_D : DS_102_DataRecord
        {
            /// <summary>
            /// Gives Value a label and help but no DAWritable attribute, so the read-back value
            /// stays read-only.
            /// </summary>
            public DS_102_READBACK_D() { }
        }

        /// <summary>
        /// Target Setpoint and status provided by a supervisory Host 
        /// to the discrete output block used in MODE RCAS.
        /// </summary>
        /// <exclude />
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.RCAS_IN_D.Value.Help", "bb0a25ae-5537-4a9e-bc61-66d18d76d181",
            "Target Setpoint and status provided by a supervisory Host to the discrete output block used in MODE RCAS.", "Help for DO Function Block 'RCAS_IN_D' field")]
        [ApplyTo("Value", typeof(DAWritableAttribute))]
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.RCAS_IN_D.Value.Label", "c2167e93-e3b3-4378-8dd4-1c5bd1c41367",
            "RCAS In", "Label of DO Function Block 'RCAS_IN_D' field")]
        public class DS_102_RCAS_IN_D : DS_102_DataRecord
        {
            /// <summary>
            /// Marks Value writable, matching the writable device-parameter attribute on the
            /// RCAS_IN_D field.
            /// </summary>
            public DS_102_RCAS_IN_D() { }
        }

        /// <summary>
        /// Function Block Setpoint and status provided to a supervisory host for monitoring /
        /// back calculation and to allow action to be taken under limited conditions or
        /// mode change.
        /// </summary>
        /// <exclude />
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.RCAS_OUT_D.Value.Help", "4df21ea0-4c04-49e0-ac27-c7c900c2f738",
            "Function Block Setpoint and status provided to a supervisory host for monitoring / back calculation and to allow " +
                    "action to be taken under limited conditions or mode change.", "Help for DO Function Block 'RCAS_OUT_D' field")]
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DOFunctionBlock.RCAS_OUT_D.Value.Label", "93533347-61a4-46d9-80a0-46f37d3967e5",
            "RCAS Out", "Label of DO Function Block 'RCAS_OUT_D' field")]
        public class DS_102_RCAS_OUT_D : DS_102_DataRecord
        {
            /// <summary>
            /// Labels Value without making it writable, like READBACK_D.
            /// </summary>
            public DS_102_RCAS_OUT_D() { }
        }
    }
    #endregion
    #endregion

    #region Obtanor Data Records

    #region DS 51
    /// <summary>
    /// Simulation DataRecord
    /// \library\HardwareProfile\OBTANOR_DP_01\DR\51\index.adc
    /// </summary>
    public class DS_51_DataRecord : SimpleRecordDataObjectBase
    {
        /// <summary>
        /// Simulated Value.
        /// </summary>
        [NoConstraints]
        [DynamicLabelAttribute("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Value.Label", "9ac3fcbf-5e73-4c0e-8bc6-8fe032b9da7d",
            "Simulated Value", "Label of DS_51 record 'Value' field")]
        [DynamicHelpAttribute("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Value.Help", "73ceb7b8-a2b5-46a7-94e8-b898f6527782",
                "Simulated Value", "Help for DS_51 record 'Value' field")]
        public U8DataObject Value;

        /// <summary>
        /// Simulated Quality.
        /// </summary>
        [NoConstraints]
        [DynamicEnumerationDefault(0)]
        [DynamicLabelAttribute("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Quality.Label", "8f6057ef-0ad6-48c3-8c88-44868a41b8f3",
            "Simulated Quality", "Label of DS_51 record 'Quality' field")]
        [DynamicEnumerationEnum(typeof(EValueQuality))]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Quality.Help", "77c105c2-0f78-48df-9cd5-8f11beeff89c",
            "Simulated Quality", "Help for DS_51 record 'Quality' field")]
        public EnumerationDataObject Quality;

        /// <summary>
        /// Simulated Limits.
        /// </summary>
        [NoConstraints]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Limits.Help", "32d5b3e0-a1b4-4e5b-b71e-e4012a6737ac",
            "Simulated Limits", "Help for DS_51 record 'Limits' field")]
        [DynamicLabelAttribute("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Limits.Label", "44a45026-7ad3-4d7c-a2db-0650f01ba678",
            "Simulated Limits", "Label of DS_51 record 'Limits' field")]
        [DynamicEnumerationEnum(typeof(EValueLimits))]
        [DynamicEnumerationDefault(0)]
        public EnumerationDataObject Limits;

        /// <summary>
        /// Simulation enabled.
        /// </summary>
        [NoConstraints]
        [DynamicBooleanDefault(false)]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Enabled.Help", "8515e588-5b66-4843-b90f-da5d18bd597c",
            "Simulation enabled", "Help for DS_51 record 'Enabled' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_51.Enabled.Label", "246b67bc-f203-4741-aa68-aa7afa7da3c1",
                    "Simulation enabled", "Label of DS_51 record 'Enabled' field")]
        public BooleanDataObject Enabled;


        #region Obtanor service data compatibility helpers
        /// <summary>
        /// Converts between the four fields and a 3-byte device array: byte 0 holds quality and
        /// limits together, byte 1 holds the simulated value, byte 2 holds the enabled flag.
        /// </summary>
        public override BrinoLin.BasicDataTypes.CoDIAValue RecordDeviceValue
        {
            get
            {
                // Uses a fixed length of 3 to match the size the setter requires, so a read
                // followed by a write gives back the same layout.
                byte[] outData = new byte[3];
                // Quality and Limits are stored as I32 enumeration values and are combined into a
                // single byte; the setter takes both back out of that same byte.
                outData[0] = ObtanorTypes.ByteFromQualityLimits(((BrinoLin.BasicDataTypes.I32Value)Quality.DeviceValue).Value, ((BrinoLin.BasicDataTypes.I32Value)Limits.DeviceValue).Value);
                outData[1] = ((BrinoLin.BasicDataTypes.U8Value)Value.DeviceValue).Value;
                // The flag is written as exactly 1 or 0.
                outData[2] = ((BrinoLin.BasicDataTypes.BooleanValue)Enabled.DeviceValue).Value ? (byte)1 : (byte)0;

                // Passes false as the second argument, unlike the raw array taken apart in the
                // setter; the setter reads only the Value property of the incoming ByteArrayValue.
                return new BrinoLin.BasicDataTypes.ByteArrayValue(outData, false);
            }
            set
            {
                // The incoming value must be a ByteArrayValue; any other CoDIAValue makes this
                // cast throw before the length check runs.
                byte[] inData = ((BrinoLin.BasicDataTypes.ByteArrayValue)value).Value;
                // Rejects any array that is not exactly 3 bytes long, because the lines below
                // index all three positions.
                BrinoLin.Infrastructure.DesignByContract.DbC.Ensure(this, inData.Length == 3, "DS-51 shall have a size of 3 bytes.");

                // Quality and Limits are both decoded from byte 0 and then widened to int for the
                // enumeration data objects.
                Quality.DeviceValue = new BrinoLin.BasicDataTypes.I32Value((int)ObtanorTypes.ByteToValueQuality(inData[0]));
                Limits.DeviceValue = new BrinoLin.BasicDataTypes.I32Value((int)ObtanorTypes.ByteToValueLimits(inData[0]));
                Value.DeviceValue = new BrinoLin.BasicDataTypes.U8Value(inData[1]);	//SimulationValue	        
                // Any nonzero byte means enabled; for example, a byte of 0x05 sets Enabled to true
                // and a byte of 0 sets it to false.
                Enabled.DeviceValue = new BrinoLin.BasicDataTypes.BooleanValue(inData[2] == 0 ? false : true);	//SimulationEnabled
            }
        }
        #endregion
    }
    #endregion

    #region DS 102
    /// <summary>
    /// FB Record base class.
    /// Present status and parameter information of the function block.
    /// \library\HardwareProfile\OBTANOR_DP_01\DR\102\index.adc
    /// </summary>
    public class DS_102_DataRecord : SimpleRecordDataObjectBase
    {
        /// <summary>
        /// The corresponding value of this function block record.
        /// Either it is read (e.G. READBACK) or an update of this value value
        /// is written (e.G. SP).
        /// </summary>
        /// <remarks>
        /// Spezify in derived class (template level) based on the functionblock's value
        /// data type. 
        /// </remarks>
        [NoConstraints]
        public U8DataObject Value;

        /// <summary>
        /// Quality associated with process value.
        /// </summary>
        [NoConstraints]
        [DynamicLabelAttribute("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_102.Quality.Label", "2f59f55a-e02c-4554-9731-d19adc11d724",
            "Quality", "Label of DS_102 record 'Quality' field")]
        [DynamicHelpAttribute("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_102.Quality.Help", "d5d1c7eb-8aa7-4099-a82f-581e19f641e2",
            "Quality", "Help for DS_102 record 'Quality' field")]
        [DynamicEnumerationEnum(typeof(EValueQuality))]
        [DynamicEnumerationDefault(0)]
        public EnumerationDataObject Quality;

        /// <summary>
        /// Limit if the process value exceeded its limits. 
        /// </summary>
        [NoConstraints]
        [DynamicLabelAttribute("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_102.Limits.Label", "4957203a-1611-4113-a2ef-7ca25089845b",
            "Limits", "Label of DS_102 record 'Limits' field")]
        [DynamicHelpAttribute("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_102.Limits.Help", "2f2cdd1b-8546-4a61-99f7-b03fa9aa2740",
            "Limits", "Help for DS_102 record 'Limits' field")]
        [DynamicEnumerationEnum(typeof(EValueLimits))]
        [DynamicEnumerationDefault(0)]
        public EnumerationDataObject Limits;

        #region Obtanor service data compatibility helpers

        /// <summary>
        /// Maps a DS-102 record to 2 bytes with the reverse field order of DS-51: byte 0 is the
        /// value and byte 1 packs quality and limits.
        /// </summary>
        public override BrinoLin.BasicDataTypes.CoDIAValue RecordDeviceValue
        {
            get
            {
                byte[] outData = new byte[2];

                // The cast relies on Value holding a U8Value; a device value of 200 becomes
                // outData[0] = 200.
                outData[0] = ((BrinoLin.BasicDataTypes.U8Value)Value.DeviceValue).Value;
                // Uses the same packing helper as DS-51, so both record types encode quality and
                // limits in one shared format.
                outData[1] = ObtanorTypes.ByteFromQualityLimits(((BrinoLin.BasicDataTypes.I32Value)Quality.DeviceValue).Value, ((BrinoLin.BasicDataTypes.I32Value)Limits.DeviceValue).Value);

                return new BrinoLin.BasicDataTypes.ByteArrayValue(outData, false);
            }
            set
            {
                // The value must be a ByteArrayValue, or this cast throws before the length check.
                byte[] inData = ((BrinoLin.BasicDataTypes.ByteArrayValue)value).Value;
                // Unlike DS-51, the length check builds a message containing the received bytes,
                // so a wrong-sized array can be seen in the failure report.
                if (inData.Length != 2)
                    BrinoLin.Infrastructure.DesignByContract.DbC.Fail(this, "DS-102 shall have a size of 2 bytes: " + StringUtils.ArrayToStringBuilder(inData));

                // Stores the raw byte as the value without checking it against the Min or Max
                // attributes.
                Value.DeviceValue = new BrinoLin.BasicDataTypes.U8Value(inData[0]);
                Quality.DeviceValue = new BrinoLin.BasicDataTypes.I32Value((int)ObtanorTypes.ByteToValueQuality(inData[1]));
                // Limits comes from the same byte as Quality, so neither can be changed on its own
                // through this setter.
                Limits.DeviceValue = new BrinoLin.BasicDataTypes.I32Value((int)ObtanorTypes.ByteToValueLimits(inData[1]));
            }
        }

        #endregion
    }

    #endregion
    #endregion
}

namespace PrireLin.Frameworks.DataObjects
{
    #region Application Specific classification attributes

    #region ApplyToAttribute
    /// <summary>
    /// Attribute to apply data object attributes to subitems of a data object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ApplyToAttribute : DataObjectFrameworkAttributeBase, ITreenodeDecoratorAttribute
    {
        /// <summary>
        /// Name of the sub-object that receives the forwarded attribute, for example "Value" on the
        /// DS_102 record classes.
        /// </summary>
        private readonly string _target;
        /// <summary>
        /// Created once, when the attribute is constructed, and then applied to the matching
        /// sub-object of each tree node this attribute decorates.
        /// </summary>
        private readonly IDataObjectDecoratorAttribute _attribute;

        private ApplyToAttribute(string target, IDataObjectDecoratorAttribute attribute)
        {
            DbC.RequireParameterNotNull(this, target);
            // The public constructors turn their arguments into an attribute using an as-cast, so
            // a type that is not a data object decorator reaches this point as null and fails the
            // assertion.
            DbC.Assert(this, attribute != null, "Supplied attribute is not an attribute intended to be used on data objects (must implement IDataObjectDecoratorAttribute)");
            _target = target;
            _attribute = attribute;
        }

        /// <summary>
        /// Creates the forwarded attribute through its parameterless constructor, as with
        /// typeof(DAWritableAttribute) on the setpoint record.
        /// </summary>
        public ApplyToAttribute(string target, Type attributeType)
            : this(target, Activator.CreateInstance(attributeType) as IDataObjectDecoratorAttribute)
        { }

        /// <summary>
        /// Passes the remaining arguments on to the attribute type's constructor, so the label and
        /// help strings given after the type are the constructor arguments of
        /// ConstantLabelAttribute or ConstantHelpAttribute.
        /// </summary>
        public ApplyToAttribute(string target, Type attributeType, params object[] attributeParameters)
            : this(target, Activator.CreateInstance(attributeType, attributeParameters) as IDataObjectDecoratorAttribute)
        { }

        /// <summary>
        /// The tree node must also implement IDataObjectNavigation, or the cast throws; the
        /// forwarded attribute is applied to the object found under the target name, not to the
        /// node itself.
        /// </summary>
        public void ApplyToTreenode(IDataObjectTreeNode treenode)
        {
            IDataObjectBase base_data_object = ((IDataObjectNavigation)treenode).FindDataObject(_target) as IDataObjectBase;
            _attribute.ApplyToDataObject(base_data_object);
        }
    }
    #endregion

    #region ProcessClassAttributes
    /// <summary>
    /// Replays the decorator attributes declared on a data object's class onto an object that a
    /// field declares with this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ProcessClassAttributesAttribute : DataObjectDecoratorAttributeBase
    {
        #region DataObjectDecoratorAttributeBase members

        /// <summary>
        /// Starts from the object's runtime type, so the attributes of a nested class such as
        /// DS_102_SP_D are used rather than those of the field's declared type.
        /// </summary>
        public override void ApplyToDataObject(IDataObjectBase dataObject)
        {
            // Cause the dataObject only to be a single record of a larger record
            ApplyToDataObjectRecursive(dataObject, dataObject.GetType());
        }

        /// <summary>
        /// Reads attributes declared directly on t and not inherited ones; walking to the base
        /// class happens only when t itself carries this attribute.
        /// </summary>
        private void ApplyToDataObjectRecursive(IDataObjectBase dataObject, Type t)
        {
            // Only attributes implementing IDataObjectDecoratorAttribute are collected, so
            // tree-node decorators on the same class are not applied here.
            object[] attributes = t.GetCustomAttributes(typeof(IDataObjectDecoratorAttribute), false);

            // Apply the attributes of this type explicitly
            Array.Sort(attributes);

            // When a type lists this attribute among its own, the walk moves to the base type
            // instead of applying it again, which would otherwise start the same walk over on the
            // same type.
            foreach (IDataObjectDecoratorAttribute attribute in attributes)
            {
                // Avoid recursion at this point for this attribute target
                if (attribute is ProcessClassAttributesAttribute)
                    ApplyToDataObjectRecursive(dataObject, t.BaseType);
                else
                    attribute.ApplyToDataObject(dataObject);
            }
        }

        public override int CompareTo(object obj)
        {
            // Because Array.Sort treats this attribute as smaller than any other it is compared
            // with, the base-class attributes are replayed before the attributes of the derived
            // class, and the derived class's attributes can then overwrite them.
            return -1; // Add always first as the consumer attributes might override these
        }

        #endregion

    }
    #endregion

    #region DeviceParameter
    /// <summary>
    /// Marks a data object as a device parameter and stores its device name in a template
    /// attribute, optionally adding a device access filter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public class DeviceParameterAttribute : ConstantInitializerAttributeBase
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and the object's tag is then used
        /// as the device name.
        /// </summary>
        private readonly string _deviceName;
        /// <summary>
        /// Optional filter type given as a named argument; when it is set, an instance of it is
        /// created and stored on the template each time the attribute is applied.
        /// </summary>
        public Type DeviceAccessFilter;

        public DeviceParameterAttribute(string name)
            : this()
        {
            _deviceName = name;
        }

        public DeviceParameterAttribute()
            : base("DeviceParameter")
        { }

        public override void ApplyToDataObject(IDataObjectBase dataObject)
        {
            // Lets the base class set up the template attribute named by _name before its initial
            // value is replaced below.
            base.ApplyToDataObject(dataObject);

            // The device parameter starts with the tag name, later the device might send another name
            if (_deviceName == null)
                dataObject.Template.GetAttributeDataObject(_name).InitialVariantValue = new StringValue(((IAttribute)dataObject).Tag);
            else
                dataObject.Template.GetAttributeDataObject(_name).InitialVariantValue = new StringValue(_deviceName);

            ((IDataObjectFlagsWritable)dataObject).IsDeviceParameter = true;

            // When no filter type is given, no DeviceAccessFilter attribute is created on the
            // template.
            if(DeviceAccessFilter!=null)
            {
                // The as-cast gives null for a type that does not implement IDeviceAccessFilter;
                // the assertion below reports that case.
                IDeviceAccessFilter daccess = Activator.CreateInstance(DeviceAccessFilter) as IDeviceAccessFilter;
                DbC.Assert(this, daccess != null, "Specified device access filter does not implement IDeviceAccessFilter");
                // Adds a new template attribute and stores the filter instance in it, wrapped in
                // an ObjectValue.
                IAttribute fm_id_attr = dataObject.Template.CreateDataObjectOnTemplate("DeviceAccessFilter");
                fm_id_attr.InitialVariantValue=new ObjectValue(daccess);
            }
        }
    }
    #endregion

    #region Enumerations

    #region BitEnumerationDataObject
    /// <summary>
    /// Generic non-readonly up-to-32-bit enum which translates bit-coded values.
    /// </summary>
    public class BitEnumerationDataObject : BitEnumerationDataObjectBase
    {
        #region C'tor
        public BitEnumerationDataObject()
            : base()
        { }

        /// <summary>
        /// Starts from the given bit pattern; any bits the list does not name are handled when the
        /// value is set.
        /// </summary>
        public BitEnumerationDataObject(uint value)
            : base(value)
        { }

        #endregion

        #region Guard PrototypeCreationFinished

        /// <summary>
        /// Called once building the prototype is complete, to check that the instance has its own
        /// writable bit list, which SetVariantValue replaces when unknown bits arrive.
        /// </summary>
        public override void PrototypeCreationFinished()
        {
            base.PrototypeCreationFinished();

            DbC.Assert(this, GetInstanceAttributeDataObject("BitEnumerationList") != null, "The BitEnumerationList attribute of this DataObject must be writable (use DynamicBitEnumerationValueListAttribute if constant is desired, use NonExtendableBitEnumerationDataObject)");
        }

        #endregion

        /// <summary>
        /// Adds a placeholder entry for every set bit that the current list does not name, then
        /// stores the value, so a display of the value never meets a bit without an entry.
        /// </summary>
        protected internal override void SetVariantValue(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
        {
            // The value must be a U32Value; the as-cast gives null for other types.
            U32Value v = value as U32Value;
            uint set_value = v.Value;
            BitEnumerationListValue bevc = EnumEntries;
            // Quick check on the whole value so the loop over each bit runs only when at least one
            // bit is missing from the list.
            if (!bevc.ContainsAllBits(v))
            {
                // See what bits are unknown and add them 
                List<BitEnumerationListEntry> new_entries = new List<BitEnumerationListEntry>();
                uint mask = (uint)0x1;
                // Tests all 32 bits in turn; mask starts at 0x1 and ends at 0x80000000.
                for (int i=0; i<32; i++)
                {
                    // For a value of 0x0A where bit 1 is listed and bit 3 is not, only the pass
                    // where i is 3 and mask is 0x8 adds an entry.
                    if ((set_value & mask) != 0 && !bevc.Contains(mask))
                    {
                        // The entry carries the bit index i as its display argument and mask as
                        // its bit value, so each unknown bit can be shown on its own.
                        new_entries.Add(
                            new BitEnumerationListEntry(
                                new LocalizedStringValue("PrireLin.DataObjects.Strings", "UNKNOWN_BITENUM_ENTRY", "8F4B94EA-645C-48fd-96DC-C2C3947E4956",
								"Unknown ({0})", "Invalid bit enumeration value display value (placeholder is replaced by bit number to have an indication which bit is unknown)", i),
								new LocalizedStringValue("PrireLin.DataObjects.Strings", "UNKNOWN_BITENUM_ENTRY_HELP", "6563AE96-D0A6-4832-ABC8-B2D65F909DC3",
								"Unknown bit enumeration value. May happen when application is outdated. Check for more recent version of this software.", "Invalid bit enumeration value help"),
								mask));
                    }
                    mask = mask << 1;
                }

                // Set new enum list (using placeholder attribute)
                BitEnumerationListAttributeDataObject bevc_attr_do = GetInstanceAttributeDataObject("BitEnumerationList") as BitEnumerationListAttributeDataObject;
                // Builds a new list from the existing entries plus the new ones rather than
                // changing the old list in place.
                bevc_attr_do.VariantValue = new BitEnumerationListValue(bevc_attr_do.Value, new_entries);
            }

            // The value is stored only after the list is extended, so the stored value and its
            // list stay consistent.
            base.SetVariantValue(value, flagsToSet, flagsToReset);
        }

    }

    /// <summary>
    /// Supplies the starting content of the "BitEnumerationList" attribute that
    /// BitEnumerationDataObject checks for and extends.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicBitEnumerationEnumAttribute : DynamicValueInitializerAttributeBase
    {
        /// <summary>
        /// Starts with the default bit list, so every displayed bit name has to be added from
        /// device values; CHECK_BACK and CHECK_BACK_MASK use this form.
        /// </summary>
        public DynamicBitEnumerationEnumAttribute()
            : base("BitEnumerationList", BitEnumerationListValue.DefaultInstance)
        { }

        /// <summary>
        /// Builds the bit list from one enum type through EnumListGenerator.
        /// </summary>
        public DynamicBitEnumerationEnumAttribute(Type enumType)
            : base("BitEnumerationList", new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(enumType)))
        { }

        /// <summary>
        /// Passes the visible mask to the list generator together with the enum type.
        /// </summary>
        public DynamicBitEnumerationEnumAttribute(Type enumType, UInt32 visibleMask)
            : base("BitEnumerationList", new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(enumType, visibleMask)))
        { }

        /// <summary>
        /// Combines a base enum with an extension enum into a single list.
        /// </summary>
        public DynamicBitEnumerationEnumAttribute(Type baseEnumType, Type extEnumType)
            : base("BitEnumerationList", new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(baseEnumType, extEnumType)))
        { }

        /// <summary>
        /// Combines two enum types and applies a visible mask in one list.
        /// </summary>
        public DynamicBitEnumerationEnumAttribute(Type baseEnumType, Type extEnumType, UInt32 visibleMask)
            : base("BitEnumerationList", new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(baseEnumType, extEnumType, visibleMask)))
        { }
    }

    #endregion
    #endregion

    #endregion
}
