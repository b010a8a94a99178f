#region generated source code (do not edit)
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Filters; 
using PrireLin.Frameworks.DataObjects.RulesAndDependencies; 
using PrireLin.Frameworks.DataObjects.Communication;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;


using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;





namespace Caltevia.DeviceModel.DataObjects
{
   [TreenodeCommContext("Area", "PhysicalBlock")]
    public class PhysicalBlockOffline : DataObjectContainerBase

    {
#region dataobject decorators
        
        [ConstantStringValidationRegex(@"[ -~]*", 0, 32)]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.DESCRIPTOR.Help", "89733046-3d5f-4c21-9d7a-1aa79c252586", "An additional description of the measuring point can be entered within the plant or process via this parameter", "Help for Physical Block 'DESCRIPTOR' field")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.DESCRIPTOR.Label", "a5c915ae-7f9b-4278-ad07-22f8f452bdfc", "Description", "Label of Physical Block 'DESCRIPTOR' field")]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Asynchronous)]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 32)]
        [Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        [DAWritable]
        [DeviceParameterWritable]
        [Persistent]
        public StringDataObject DESCRIPTOR;
        [ConstantStringValidationRegex(@"[ -~]*", 0, 32)]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.DEVICE_MESSAGE.Help", "d8176a70-6898-4165-9933-c4fb9ed93c54", "An additional description of the device can be entered within the plant or process via this parameter", "Help for Physical Block 'DEVICE_MESSAGE' field")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.DEVICE_MESSAGE.Label", "b263130b-c93f-4a8e-adce-adf1da5eff5e", "Message", "Label of Physical Block 'DEVICE_MESSAGE' field")]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Asynchronous)]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 32)]
        [Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        [DAWritable]
        [DeviceParameterWritable]
        [Persistent]
        public StringDataObject DEVICE_MESSAGE;
        [ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.DEVICE_INSTAL_DATE.Help", "313a7b70-77db-4019-bd1d-2bf9c71d01f4", "User parameter to enter the date on which the device has been installed in the plant", "Help for Physical Block 'DEVICE_INSTAL_DATE' field")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.DEVICE_INSTAL_DATE.Label", "42e05877-6dd5-40bb-a257-5aa88f38a13a", "Installation date", "Label of Physical Block 'DEVICE_INSTAL_DATE' field")]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Asynchronous)]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        [Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        [DAWritable]
        [DeviceParameterWritable]
        [Persistent]
        public StringDataObject DEVICE_INSTAL_DATE;
        [ConstantEnumerationDefault(127)]
        [ConstantEnumerationEnum(typeof(EIdentNumber))]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.Help", "8d13626f-a3a8-4498-9c8f-1191ac57239e", "OBTANOR Ident Number", "Help for Physical Block 'IDENT_NUMBER_SELECTOR' field")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.Label", "9d0a57e2-7dcc-43a3-8eb1-5b8dfb81afff", "Ident number", "Label of Physical Block 'IDENT_NUMBER_SELECTOR' field")]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Asynchronous)]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "TEMP_WRITE_LOCK.DataExchange", false)]
        [DeviceParameterWritable]
        [NoConstraints]
        [Persistent]
        public NonExtendableEnumerationDataObject IDENT_NUMBER_SELECTOR;
        [ConstantEnumerationDefault(1)]
        [ConstantEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.ECondensedStatusDiag))]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.COND_STATUS_DIAG.Help", "507100ff-2270-40f9-b1d2-e90e18b38e68", "Indicates whether Classic or Condensed diagnosis information is generated by device", "Help for Physical Block 'COND_STATUS_DIAG' field")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.COND_STATUS_DIAG.Label", "0a1540f0-82ca-46fa-8884-22718f0f1e8c", "Diagnostic mode", "Label of Physical Block 'COND_STATUS_DIAG' field")]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Asynchronous)]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "TEMP_WRITE_LOCK.DataExchange", false)]
        [DeviceParameterWritable]
        [NoConstraints]
        [Persistent]
        public NonExtendableEnumerationDataObject COND_STATUS_DIAG;
        [ApplicablePropagationInhibited]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Asynchronous)]
        [DeviceParameterWritable]
        public @DiagEventSwitchRecord DIAG_EVENT_SWITCH;        
        [ConstantStringDefault(@"Contoso Automation")]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "Manufacturer_Static.Help", "002ed200-2c36-4a70-9388-719ffb4ec748", "Manufacturer", "Help for (static) text shown as manufacturer in various places of DTM.")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "Manufacturer_Static.Label", "e5d3cf00-9c66-433f-a496-c5cea4f211f1", "Manufacturer", "Label for (static) text shown as manufacturer in various places of DTM.")]
        [NoConstraints]
        public StringDataObject Manufacturer_Static;
        [ConstantStringDefault(@"*D0-CALTEVIA-Ex12.PA*")]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DeviceId_Static.Help", "68ccae23-90b5-4184-8a71-733ba1bd254d", "Device ID", "Help for (static) text shown as device description in various places of DTM.")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DeviceId_Static.Label", "86648a8c-66c3-42c3-8eb7-d5c43f9b32ef", "Device ID", "Label for (static) text shown as device description in various places of DTM.")]
        [NoConstraints]
        public StringDataObject DeviceId_Static;
        [ConstantStringDefault(@"Multi Input Output Device")]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DeviceDescription_Static.Help", "e8886dc2-2466-41d2-a27b-a1729b775b8b", "Device description", "Help for (static) text shown as device description in various places of DTM.")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DeviceDescription_Static.Label", "ff405d67-84cd-47c0-89ac-9a9be1074621", "Device description", "Label for (static) text shown as device description in various places of DTM.")]
        [NoConstraints]
        public StringDataObject DeviceDescription_Static;
        [ConstantEnumerationDefault(0)]
        [ConstantEnumerationEnum(typeof(ECalteviaMode))]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Asynchronous)]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.CALTEVIA_MODE.Help", "14231f6d-72da-47ca-8d97-b6981767a5fc", "Device mode", ".")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.CALTEVIA_MODE.Label", "80c14270-4952-40ea-9f54-6ab07466a43f", "Device mode", ".")]
        [DeviceParameterWritable]
        [NoConstraints]
        [Persistent]
        public NonExtendableEnumerationDataObject CALTEVIA_MODE;
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.Channel14710CycleTime.Help", "f6603088-b227-4072-b5a0-ba55a455251a", "Cycle time for measurement cycle measuring channels 1, 4, 7 and 10", ".")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.Channel14710CycleTime.Caption", "57bb19b9-de3a-4317-b89b-4387a0a45108", "Measurement cycle time", ".")]
        [Dependency(typeof(BiChannelMeasurementCycleTimeDependency),
            "^.VCTransducerBlock[0].SENSOR_MODE",
            "^.VCTransducerBlock[0].SENSOR_ON_TIME",
            "^.VCTransducerBlock[1].SENSOR_MODE",
            "^.VCTransducerBlock[1].SENSOR_ON_TIME",
            "^.VCTransducerBlock[2].SENSOR_MODE",
            "^.VCTransducerBlock[2].SENSOR_ON_TIME",
            "^.VCTransducerBlock[3].SENSOR_MODE",
            "^.VCTransducerBlock[3].SENSOR_ON_TIME")]
        [NoConstraints]
        [SessionOnlyDataObject]
        public LocalizedStringDataObject Channel14710CycleTimeString;
        [ConstantHelp("Caltevia.DeviceModel.Strings", "PhysicalBlock.Channel2356891112CycleTime.Help", "374d8e31-ca1b-4080-95b8-9afbca12a03c", "Cycle time for measurement cycle measuring channels 2, 3, 5, 6, 8, 9, 11 and 12", ".")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "PhysicalBlock.Channel2356891112CycleTime.Caption", "4cf9e7c4-204d-4196-9f90-44a88e9cd120", "Measurement cycle time", ".")]
        [Dependency(typeof(BiChannelMeasurementCycleTime2Dependency),
            "^.VCTransducerBlock[0].SENSOR_A_MODE",
            "^.DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime",
            "^.VCTransducerBlock[0].SENSOR_B_MODE",
            "^.DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime",
            "^.VCTransducerBlock[1].SENSOR_A_MODE",
            "^.DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime",
            "^.VCTransducerBlock[1].SENSOR_B_MODE",
            "^.DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime",
            "^.VCTransducerBlock[2].SENSOR_A_MODE",
            "^.DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime",
            "^.VCTransducerBlock[2].SENSOR_B_MODE",
            "^.DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime",
            "^.VCTransducerBlock[3].SENSOR_A_MODE",
            "^.DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime",
            "^.VCTransducerBlock[3].SENSOR_B_MODE",
            "^.DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime")]
        [NoConstraints]
        [SessionOnlyDataObject]
        public LocalizedStringDataObject Channel2356891112CycleTimeString;
        #endregion

#region dataobjects
        [ConstantLabel("TEMP_WRITE_LOCK")]
        [DeviceParameter]
        public TEMP_WRITE_LOCK_VirtRecord TEMP_WRITE_LOCK;
        public class TEMP_WRITE_LOCK_VirtRecord : VirtualBitfieldRecord
            {
            public TEMP_WRITE_LOCK_VirtRecord():
                base(typeof(ETempWriteLock))
            {
            }
            public override BrinoLin.BasicDataTypes.CoDIAValue RecordDeviceValue
            {
                get
                {
                    return new BrinoLin.BasicDataTypes.U16Value(Convert.ToUInt16((base.RecordDeviceValue as BrinoLin.BasicDataTypes.U32Value).Value));
                }
                set
                {
                    base.RecordDeviceValue = new BrinoLin.BasicDataTypes.U32Value(Convert.ToUInt32((value as BrinoLin.BasicDataTypes.U16Value).Value));
                }
            }
            }
        #endregion

        #region standard blocks               
        [ApplyTo("ALERT_KEY", typeof(DAWritableAttribute))]
        [ApplyTo("TAG_DESC", typeof(DAWritableAttribute))]
        [ApplyTo("TAG_DESC", typeof(ConstantDeviceFilterAttribute), (Int32) 0, typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToASCIIString))]
        [ApplyTo("TAG_DESC", typeof(ConstantDeviceFilterAttribute), 1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 32)]
        [ApplyTo("TAG_DESC", typeof(ConstraintAttribute), typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.StringRegexValidationMatchWhenSessionModifiedConstraint), PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both)]
        [ApplyTo("TAG_DESC", typeof(ConstantStringValidationRegexAttribute), "[ -~]*", 0, 32)]
        [ApplyTo("TAG_DESC", typeof(DynamicHelpAttribute), "Caltevia.DeviceModel.Strings", "PhysicalBlock.TAG_DESC.Help", "5db2f3a4-ced1-4ed7-b393-4effe08e7b8d", "Tag of the device", ".")]
        [ApplyTo("STRATEGY", typeof(DAWritableAttribute))]
        [ApplyTo("TARGET_MODE", typeof(DeviceAccessDeniedAttribute))]
        public class CalteviaPhyBlockStdParameters: StdBlockParameters 
        {           
        }
        public CalteviaPhyBlockStdParameters StdBlockParameters;
        #endregion

    }
}
#endregion
