using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.ProtocolSpecific.FF;
using PrireLin.Services.Implementation.Application.Communication;
using PrireLin.Infrastructure.Helper;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF {
    /// <summary>
    /// Online view of the resource block. It adds device-read identity, revision and diagnostic
    /// parameters to the offline set. Most are read only at device initialisation. RS_STATE,
    /// FAULT_STATE and the FD_*_ACTIVE bit strings have no RefreshType entry, so they are refreshed
    /// normally. CLR_FSTATE and SET_FSTATE are writable only while the FaultState feature is
    /// selected in FEATURES_SEL, and their writes are allowed to fail.
    /// </summary>
    public class FFResourceBlockOnlineContainer : FFResourceBlockOfflineContainer {

        #region Sub-DOs Table


        /// <summary>
        /// Parameter definition for MANUFAC_ID
        /// Unique identification number assigned to device manufacturer by the Fieldbus Foundation.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "MANUFAC_ID",
                                         "ece0acb9-d7b2-4cd6-983d-a3ed23e24610",
                                         "Manufacturer ID",
                                         "MANUFAC_ID")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "MANUFAC_ID.Help",
                                         "0d26447f-72fa-46c0-aa2b-b9bd2f981203",
                                         "Manufacturer ID",
                                         "MANUFAC_ID")]

        /// <summary>
        /// Format for manufacturer ID: 0x000001
        /// </summary>
        [ConstantFormatString("0x{0:X06}")]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public U32DataObject   MANUFAC_ID;


        
        /// <summary>
        /// Parameter definition for DEV_TYPE
        /// Set of common operating conditions for devices from a certain manufacturer.
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"DEV_TYPE",
                                         "5cf8cb7e-dc2a-40bf-8d5c-34ca9fc6f1c5",
										 "Device Type",
										 "DEV_TYPE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"DEV_TYPE.Help",
                                         "e58b734c-0fc1-4428-958d-a3bb560c0811",
										 "Device Type",
										 "DEV_TYPE")]

       
        /// <summary>
        /// Format for device type: 0x01A5
        /// </summary>
        [ConstantFormatString("0x{0:X04}")]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public U16DataObject   DEV_TYPE;

        
        /// <summary>
        /// Parameter definition for DEV_REV
        /// Device revision
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"DEV_REV",
                                         "25d0040c-2ae1-45a0-aba0-0b357fb7af25",
										 "Device Revision",
										 "DEV_REV")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"DEV_REV.Help",
                                         "5e88742d-8e1c-4942-9657-03b4aa1ec8a7",
										 "Device Revision",
										 "DEV_REV")]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public U8DataObject    DEV_REV;

        
        /// <summary>
        /// Parameter definition for DD_REV
        /// Number assigned by the manufacturer to identify the version of the device description.
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"DD_REV",
                                         "e8eb9b6a-96f1-4185-9ba3-ad8b82dddf88",
										 "DD Revision",
										 "DD_REV")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"DD_REV.Help",
                                         "303a22fe-e6f7-4e56-a8c4-09c450dd087c",
										 "DD Revision",
										 "DD_REV")]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public U8DataObject    DD_REV;

        
        /// <summary>
        /// Parameter definition for SW_REV
        /// Alphanumeric string specified by the manufacturer that identifies the version of software.
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"SW_REV",
                                         "490c106d-5910-4b12-8b09-ac56b23773f8",
										 "SW Revision",
										 "SW_REV")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"SW_REV.Help",
                                         "1afe8857-2a30-42ee-828a-dc8b937b3c0d",
										 "SW Revision",
										 "SW_REV")]

        /// <summary>
        /// Filter to transform raw data to a string of appropriate length 
        /// (outbound message length as specified in API page 199)
        /// (takes padding option of 32 spaces)
        /// necessary for reading the correct revision number of the device
        /// </summary>
        [ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1/*ReadConverterQueue*/, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 32)]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public StringDataObject SW_REV;


        /// <summary>
        /// Parameter definition for SERIAL_NUMBER
        /// Value of up to 20 letters and numbers that the device manufacturer has assigned to the device.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "SERIAL_NUMBER",
                                         "d00b9b65-2900-483e-bb8d-24649094d3d1",
                                         "Serial Number",
                                         "SERIAL_NUMBER")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "SERIAL_NUMBER.Help",
                                         "5da519b5-5397-43dd-8d72-36e524c72a67",
                                         "Serial Number",
                                         "SERIAL_NUMBER")]

        /// <summary>
        /// Filter to transform raw data to a string of appropriate length 
        /// (outbound message length as specified in API page 196)
        /// (takes padding option of 32 spaces)
        /// necessary for reading the correct serial number of the device
        /// </summary>
        [ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 32)]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public StringDataObject SERIAL_NUMBER;


        /// <summary>
        /// Parameter definition for ITK_VER
        /// Interoperability Test Kit version number 
        /// The ITK version will be n*100+m, where n is the major revision number, and m is 
        /// the minor version number and &lt; 100 (e.g., ITK revision 4.3a will be expected to return 
        /// a value of '403'). This parameter is a static revision mandatory parameter. 
        /// Its value is inherited from the ITK version used to verify interoperability of the device.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "ITK_VER",
                                         "5a022ece-4e67-4a63-93a8-7c255f4af3cd",
                                         "ITK Version",
                                         "ITK_VER")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "ITK_VER.Help",
                                         "f89dcacd-c7e7-4eea-a57e-b75f8fe9a89b",
                                         "ITK Version",
                                         "ITK_VER")]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public U16DataObject ITK_VER;


        /// <summary>
        /// Parameter definition for RS_STATE
        /// Resource State: On-Line, Standby, Auto-out-of-service, Mis-mode blocked, X Client BLK, Logic BLK
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "RS_STATE",
                                         "2ac12dc4-40b0-4c55-a8e3-bbb69a2686f9",
                                         "Resource State",
                                         "RS_STATE")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "RS_STATE.Help",
                                         "0edb5b18-1a54-4854-903b-2394efc2148c",
                                         "Resource State",
                                         "RS_STATE")]
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U8ToI32))]
        [NoConstraints()]
        [DeviceParameter()]
        public GenericNonExtendableEnumerationDataObject<EResourceState> RS_STATE;


        /// <summary>
        /// Parameter definition for MAX_NOTIFY
        /// Maximum number of unconfirmed alert notify messages allowed.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "MAX_NOTIFY",
                                         "54f49944-d17d-4a7f-a604-9c61045c1fed",
                                         "MAX_NOTIFY",
                                         "MAX_NOTIFY")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "MAX_NOTIFY.Help",
                                         "967fe57b-49a9-407e-a870-91e3cb772dae",
                                         "MAX_NOTIFY",
                                         "Help MAX_NOTIFY")]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public U8DataObject MAX_NOTIFY;


        /// <summary>
        /// Parameter definition for FEATURES
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "FEATURES",
                                         "5a323bf4-6820-47ef-872d-01c1bc47ebd1",
                                         "FEATURES",
                                         "FEATURES")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "FEATURES.Help",
                                         "4f9feeb9-7578-42d2-bf88-f4919adbfb3b",
                                         "FEATURES",
                                         "Help FEATURES")]

        /// <summary>
        /// Filter to transform raw data bits to match the enumeration bits
        /// (necessary when using the enumeration additions or bit enumerations)
        /// </summary>
        [ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.U16BitReverse))]
        [ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.U16ToU32))]
        [DynamicBitEnumerationEnum(typeof(EResourceFeatures))]
        [NoConstraints()]
        [DeviceParameter()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        public NonExtendableBitEnumerationDataObject FEATURES;


        /// <summary>
        /// Parameter definition for FAULT_STATE
        /// This parameter indicates whether a device fault has been detected (FF version 7.4 or higher only)
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "FAULT_STATE",
                                         "7ccb2c21-5c0c-4f2e-963b-3b58e5b1eebb",
                                         "FAULT_STATE",
                                         "FAULT_STATE")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "FAULT_STATE.Help",
                                         "7b3693a8-390c-434e-996e-08918013f289",
                                         "FAULT_STATE",
                                         "Help FAULT_STATE")]
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U8ToI32))]
        [NoConstraints()]
        [DeviceParameter()]
        public GenericNonExtendableEnumerationDataObject<EFaultState> FAULT_STATE;


        /// <summary>
        /// Parameter definition for CLR_FSTATE
        /// This writable parameter allows the host to deactivate fail alarm, offspec alarm, maintenance alarm, fail alert, 
        /// offspec alert and maintenance alert. These bits are auto-cleared after they are set. It is the pre-action state Off.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "CLR_FSTATE",
                                         "4013be7d-5c8d-43a4-82ac-c667983658fc",
                                         "CLR_FSTATE",
                                         "CLR_FSTATE")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                        "CLR_FSTATE.Help",
                                         "5c462307-a676-4ffc-aa12-b95b52e13567",
                                         "CLR_FSTATE",
                                         "Help CLR_FSTATE")]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        [DAWritable(FreezeSessionBeforeWrite = false)]
        // attribute causes zero call to call read
        // caused a loop because during dev init the PERFORM_ACTIONS is executed afterwards (no data models on the device)
        [ConstantImplicitWriteErrorMessage("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                         "FFCLR_FSTATE_ImplicitWriteFail",
                                         "e8d34a70-ed64-4084-9817-612baedaaf62",
                                         "Parameter is only writable when FEATURE_SEL.FaultState is enabled",
                                         "Message shown when implicit write to CLR_FSTATE fails")]
        [Dependency(typeof(DAWritableIfFeatureFaultStateEnabled), "FEATURES_SEL")]
        [DeviceParameterWritable()]
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U8ToI32))]
        [ConstantContextEntry("MayFail", true)]
        [NoConstraints()]
        public GenericNonExtendableEnumerationDataObject<EClrFState> CLR_FSTATE;
 
        
        /// <summary>
        /// Parameter definition for SET_FSTATE
        /// This writable parameter allows the host to initiate a pre-set fail alarm. The pre-action state is On and it
        /// is auto-cleared.
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"SET_FSTATE",
                                         "f37755a2-6674-4f51-a5b3-9d249d0b3714",
										 "SET_FSTATE",
										 "SET_FSTATE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"SET_FSTATE.Help",
                                         "75a969a4-a831-437a-bd9a-9abc0674b8b9",
										 "SET_FSTATE",
										 "Help SET_FSTATE")]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.DEVICEINITIALISATIONONLY)]
        [Dependency(typeof(DAWritableIfFeatureFaultStateEnabled), "FEATURES_SEL")]
        [DAWritable( FreezeSessionBeforeWrite = false )]
        // attribute causes zero call to call read
        // caused a loop because during dev init the PERFORM_ACTIONS is executed afterwards (no data models on the device)
        [ConstantImplicitWriteErrorMessage("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
                                         "FFSET_FSTATE_ImplicitWriteFail",
                                         "712cce29-efc4-48a1-8628-9bbb8d484e39",
                                         "Parameter is only writable when FEATURE_SEL.FaultState is enabled",
                                         "Message shown when implicit write to SET_FSTATE fails")]
        [DeviceParameterWritable()]
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U8ToI32))]
        [ConstantContextEntry("MayFail", true)]
        [NoConstraints()]
        public GenericNonExtendableEnumerationDataObject<ESetFState> SET_FSTATE;

        
        /// <summary>
        /// Parameter definition for FD_FAIL_ACTIVE
        /// Bit string indicating which Fail alarm/event is set.
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_FAIL_ACTIVE",
                                         "ccc7176c-66d9-4ab7-9378-7b60b3bf088d",
										 "FD_FAIL_ACTIVE",
										 "FD_FAIL_ACTIVE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_FAIL_ACTIVE.Help",
                                         "a4737ec4-3c2b-438d-9545-ac171e34ee12",
										 "FD_FAIL_ACTIVE",
										 "Help FD_FAIL_ACTIVE")]

        
		/// <summary>
		/// Generate bit enumeration from descriptive list from API table (page 525)
		/// </summary>
        [DynamicAttribute("BitEnumerationList")]
        /// <summary>
        /// Filter to transform raw data bits to match the enumeration bits
        /// (necessary when using the enumeration additions or bit enumerations)
        /// </summary>
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U32BitReverse))]
        [NoConstraints()]
        [DeviceParameter()]
        public BitEnumerationDataObject FD_FAIL_ACTIVE;


        /// <summary>
        /// Parameter definition for FD_OFFSPEC_ACTIVE
        /// Bit string indicating which Off Spec alarm/event is set.
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_OFFSPEC_ACTIVE",
                                         "c488af6d-e838-4b30-9769-d19aa16fbf6a",
										 "FD_OFFSPEC_ACTIVE",
										 "FD_OFFSPEC_ACTIVE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_OFFSPEC_ACTIVE.Help",
                                         "236b9ff5-aad7-4bf6-94c3-f61bff354258",
										 "FD_OFFSPEC_ACTIVE",
										 "Help FD_OFFSPEC_ACTIVE")]
        
		/// <summary>
		/// Generate bit enumeration from descriptive list from API table (page 527)
		/// </summary>
        [DynamicAttribute("BitEnumerationList")]
        /// <summary>
        /// Filter to transform raw data bits to match the enumeration bits
        /// (necessary when using the enumeration additions or bit enumerations)
        /// </summary>
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U32BitReverse))]
        [NoConstraints()]
        [DeviceParameter()]
        public BitEnumerationDataObject FD_OFFSPEC_ACTIVE;


        /// <summary>
        /// Parameter definition for FD_CHECK_ACTIVE
        /// Bit string indicating which Maintenance can be delayed alarm/event is set.
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_CHECK_ACTIVE",
                                         "747df516-7afd-4ee8-8ea0-eb0e82d2ea45",
										 "FD_CHECK_ACTIVE",
										 "FD_CHECK_ACTIVE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_CHECK_ACTIVE.Help",
                                         "808a2fe6-d2ac-4930-91e1-fc4f0d0b6005",
										 "FD_CHECK_ACTIVE",
										 "Help FD_CHECK_ACTIVE")]

		/// <summary>
		/// Generate bit enumeration from descriptive list from API table (page 529)
		/// </summary>
        [DynamicAttribute("BitEnumerationList")]
        /// <summary>
        /// Filter to transform raw data bits to match the enumeration bits
        /// (necessary when using the enumeration additions or bit enumerations)
        /// </summary>
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U32BitReverse))]
        [NoConstraints()]
        [DeviceParameter()]
        public BitEnumerationDataObject FD_CHECK_ACTIVE;


        /// <summary>
        ///  Parameter definition for FD_MAINT_ACTIVE
        /// Bit string indicating which Maintenance alarm/event is set.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_MAINT_ACTIVE",
                                         "a7b33090-5520-4a9f-b58f-84f7d464cffe",
										 "FD_MAINT_ACTIVE",
										 "FD_MAINT_ACTIVE")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_MAINT_ACTIVE.Help",
                                         "3ab7264b-f6dc-4d71-959d-9757acbcc73f",
										 "FD_MAINT_ACTIVE",
										 "Help FD_MAINT_ACTIVE")]

		/// <summary>
		/// Generate bit enumeration from descriptive list from API table (page 530)
		/// </summary>
        [DynamicAttribute("BitEnumerationList")]
        /// <summary>
        /// Filter to transform raw data bits to match the enumeration bits
        /// (necessary when using the enumeration additions or bit enumerations)
        /// </summary>
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U32BitReverse))]
        [NoConstraints()]
        [DeviceParameter()]
        public BitEnumerationDataObject FD_MAINT_ACTIVE;

        
        /// <summary>
        /// Parameter definition for FD_RECOMMEN_ACT
        /// This parameter is intended for use by diagnostic applications. 
        /// It is a set of recommended actions to be taken to repair known problems in the device, 
        /// as indicated either by the simulation diagnostics or diagnostics not mandated by the 
        /// Function Block Application Process Parts 1-4 specifications. The set consists of 
        /// up to two text strings for each diagnostic category (Fail, Offspec, Maint.)
        /// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_RECOMMEN_ACT",
                                         "2e111c90-0c9a-4f5b-a773-f9909e4eb15c",
										 "FD_RECOMMEN_ACT",
										 "FD_RECOMMEN_ACT")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings",
										"FD_RECOMMEN_ACT.Help",
                                         "b8195c8b-241c-407b-a4c8-78d4fd1feaa0",
										 "FD_RECOMMEN_ACT",
										 "Help FD_RECOMMEN_ACT")]
        [DynamicAttribute("EnumerationList")]

        /// <summary>
        /// Filter to transform raw data bits to match the enumeration values
        /// </summary>
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U16ToI32))]
        [NoConstraints()]
        [DeviceParameter()]
        public EnumerationDataObject FD_RECOMMEN_ACT;

        #endregion
    }
}
