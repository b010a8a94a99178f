using System;
using System.Linq;
using PrireLin.Infrastructure.Helper;


namespace PnpbDtm.Shared
{
    /// <summary>
    /// Segment diagnosis flag word from the firmware; bit values must match the device, and several
    /// bits can be set at once.
    /// </summary>
    [Flags]
    public enum ESegmentDiagnosis : UInt32
    {
        /// <summary>
        ///  Not used in device
        /// </summary>
        [EnumEntryLabel()]
        [EnumEntryVisible(false)]
        None                   = (UInt32)0x00000000,

		// these are *device* specific:

        /// <summary>
        /// Device group: Device; Type: Failure
        /// OBTANOR: no slave answering on OBTANOR in the live list 
        /// PROFINET: no slave sending cyclic data to IO controller for some time  </Root cause>
        /// <Effects> Process input data Bad </Effects>
        /// <Recommended actions>  </Recommended actions>
        /// <External conditions> none </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings","Firmware.ESegmentDiagnosis.NoSlave", "f4c621fe-3529-451a-9cc0-e5bca2ddf903"  , "No slave in live list", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.OutOfSpecification")]
        NoSlave                = (UInt32)0x00000001,

        /// <summary>
        /// Device group: Device; Type: Failure
        /// OBTANOR only: no slave answering on OBTANOR in the live list 
        /// </Root cause>
        /// <Effects> Communication to master is no failure </Effects>
        /// <Recommended actions>  </Recommended actions>
        /// <External conditions> - </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings","Firmware.ESegmentDiagnosis.WdTimeTooShort", "c264d7f8-de65-4b1b-a89d-502e887f64bf"  , "Watchdog time too short", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.OutOfSpecification")]
        WdTimeTooShort           = (UInt32)0x00000002,

        /// <summary>
        /// Device group: Device; Type: Maintenance required
        /// H1 device did not show up in the Token ring within set time (WDT_RECEIPT * 2.5 min = 7.5 min) </Root cause>
        /// <Effects> Process input data Bad </Effects>
        /// <Recommended actions> Check cable </Recommended actions>
        /// <External conditions> - </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings","Firmware.ESegmentDiagnosis.MasterNotInRing", "61d6652d-bd64-4f2b-94c2-676669cb176c"  , "PA Master not in token ring", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.MaintenanceRequired")]
        MasterNotInRing        = (UInt32)0x00000004,

        /// <summary>
        /// Device group: Device; Type: Failure
        /// </Root cause>
        /// <Effects> </Effects>
        /// <Recommended actions>  </Recommended actions>
        /// <External conditions> none </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings","Firmware.ESegmentDiagnosis.MauHwError", "f285aa84-88bc-473b-bb2c-bcfe9ffd87ae"  , "Segment MAU error", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.Failure")]
        MauHwError             = (UInt32)0x00000008,

        /// <summary>
        /// Device group: Device; Type: State Checking
        /// This diagnosis is activated by the system or module based on the firmware module status.
        /// </Root cause>
        /// <Effects> module status is maintenance required. Device application is still properly working </Effects>
        /// <Recommended actions> None </Recommended actions>
        /// <External conditions> None </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings","Firmware.ESegmentDiagnosis.AdmSegmentMr", "8264ec95-cdb3-4ad4-ad0e-49656b6872c9"  , "ADM: segment maintenance required", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.MaintenanceRequired")]
        AdmSegmentMr           = (UInt32)0x00000010,

        /// <summary>
        /// Device group: Device; Type: State Checking
        /// This diagnosis is activated by the system or module based on the firmware module status.
        /// </Root cause>
        /// <Effects> module status is out of specification. Device application is still working but the output value is manipulated </Effects>
        /// <Recommended actions> None </Recommended actions>
        /// <External conditions> None </External conditions>
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings","Firmware.ESegmentDiagnosis.AdmSegmentOos", "00287223-91ff-4d16-a474-ebbe48c3d237"  , "ADM: segment out of specification", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.OutOfSpecification")]
        AdmSegmentOos          = (UInt32)0x00000020,

// mainly for synchronization between gateway and device
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESegmentDiagnosis.SummaryStatusFault", "8ce7892b-7a4d-449f-bb27-4215c75e0334"  , "One or more fault diagnosis", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryVisible(false)]
        SummaryStatusFault = (UInt32)0x00000080,

        /// <summary>
        /// Summary and aggregate bits are hidden; bit 0x40 is skipped, so the summary bits start at
        /// 0x80.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESegmentDiagnosis.SummaryStatusMaintenanceDemanded", "73d917ab-c3f6-4a8c-ac3b-8879bc263926"  , "One or more maintenance demanded diagnosis", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryVisible(false)]
        SummaryStatusMaintenanceDemanded = (UInt32)0x00000100,

        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESegmentDiagnosis.SummaryStatusMaintenanceRequired", "be48c81a-b88d-4bcc-b74a-69d954eb544c"  , "One or more maintenance required diagnosis", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryVisible(false)]
        SummaryStatusMaintenanceRequired = (UInt32)0x00000200,

        /// <summary>
        /// The enum member name differs from its resource key, which uses AtLeastOne; the key is
        /// what locates the translated label, so renaming the member does not move the text.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESegmentDiagnosis.AtLeastOneCommError", "3c2a6062-16ce-495a-b770-9630cac69e5c"  , "One or more communication errors", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryVisible(false)]
        OneOrMoreCommError = (UInt32)0x00000400,

        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESegmentDiagnosis.AtLeastOnePrmFault", "c636d187-703e-4722-83ec-f4a97dbbb3c8"  , "One or more parameterization faults", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryVisible(false)]
        OneOrMoreParamFault     = (UInt32)0x00000800,
    }
}
