using System.Runtime.Serialization;
using Fdt.Datatypes;

namespace Fdt.Dtm.Network.Obtanor
{
    /// <summary>
    /// Obtanor Network Data datatype.
    /// </summary>
    [DataContract]
    public sealed class ObtanorNetworkData : ProtocolNetworkData
    {
        /// <summary>
        /// Reference to the revision-specific GSD file.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Document DeviceDescriptionReference { get; set; }

        /// <summary>
        /// Flag EN.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SlaveFlagExtraAlarmSap { get; set; }

        /// <summary>
        /// Flag DV1DR.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SlaveFlagDpv1DataTypes { get; set; }

        /// <summary>
        /// Flag DV1.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SlaveFlagDpv1Slave { get; set; }

        /// <summary>
        /// Flag DV0PUB.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SlaveFlagPublisherSupport { get; set; }

        /// <summary>
        /// Flag FS.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SlaveFlagFailSafe { get; set; }

        /// <summary>
        /// Flag NA_TO_ABORT.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SlaveFlagNaToAbort { get; set; }

        /// <summary>
        /// Flag STATUS_NA_IGNORE_AUTO_CLEAR.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SlaveFlagIgnoreAutoClear { get; set; }

        /// <summary>
        /// Max diagnostic data length.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte MaxDiagDataLen { get; set; }

        /// <summary>
        /// Max alarm length.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte MaxAlarmLen { get; set; }

        /// <summary>
        /// Max channel data length.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte MaxChannelDataLen { get; set; }

        /// <summary>
        /// Diagnostic max update delay in seconds.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte DiagUpdateDelay { get; set; }

        /// <summary>
        /// Last warning alarm mode.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte AlarmMode { get; set; }

        /// <summary>
        /// Response timeout in MS.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort C1ResponseTimeout { get; set; }

        /// <summary>
        /// WD on flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataWdOn { get; set; }

        /// <summary>
        /// Freeze mode flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataFreezeMode { get; set; }

        /// <summary>
        /// Sync mode flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataSyncMode { get; set; }

        /// <summary>
        /// Lock request flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataLockReq { get; set; }

        /// <summary>
        /// Unlock request flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataUnlockReq { get; set; }

        /// <summary>
        /// Watch dog factor 1.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte PrmDataWdFact1 { get; set; }

        /// <summary>
        /// Watch dog factor 2.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte PrmDataWdFact2 { get; set; }

        /// <summary>
        /// Min Tsdr (min 11).
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte PrmDataMinTsdr { get; set; }

        /// <summary>
        /// ID (unique key for vendor and device).
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort PrmDataIdentNumber { get; set; }

        /// <summary>
        /// Groups to which a slave belongs.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte PrmDataGroupIdent { get; set; }

        /// <summary>
        /// Watch dog base value in ms 1/10 ms.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataWdBase1ms { get; set; }

        /// <summary>
        /// Fail safe flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataFailSafe { get; set; }

        /// <summary>
        /// The concrete device has a failsafe datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataFailSafeRequired { get; set; }

        /// <summary>
        /// DPV1 enable flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataDpv1Enable { get; set; }

        /// <summary>
        /// Check cfg flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataCheckCfgMode { get; set; }

        /// <summary>
        /// Update alarm flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataUpdateAlarm { get; set; }

        /// <summary>
        /// The concrete device has a updatealarm datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataUpdateAlarmRequired { get; set; }

        /// <summary>
        /// Status alarm flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataStatusAlarm { get; set; }

        /// <summary>
        /// The concrete device has a statusalarm datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataStatusAlarmRequired { get; set; }

        /// <summary>
        /// Manufacturer specific alarm flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataManufacturerSpecificAlarm { get; set; }

        /// <summary>
        /// The concrete device has a manufactorerspecificalarm datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataManufacturerSpecificAlarmRequired { get; set; }

        /// <summary>
        /// Diagnostic alarm flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataDiagnosticAlarm { get; set; }

        /// <summary>
        /// The concrete device has a diagnosticalarm datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataDiagnosticAlarmRequired { get; set; }

        /// <summary>
        /// Process alarm flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataProcessAlarm { get; set; }

        /// <summary>
        /// The concrete device has a processalarm datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataProcessAlarmRequired { get; set; }

        /// <summary>
        /// Pull plug alarm flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataPullPlugAlarm { get; set; }

        /// <summary>
        /// The concrete device has a pullplugalarm datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataPullPlugAlarmRequired { get; set; }

        /// <summary>
        /// TAP: check block structure flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataBlockStructure { get; set; }

        /// <summary>
        /// The concrete device has a blockstructure datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataBlockStructureRequired { get; set; }

        /// <summary>
        /// Isochron mode flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataIsochronMode { get; set; }

        /// <summary>
        /// The concrete device has a isochronmode datatype required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataIsochronModeRequired { get; set; }

        /// <summary>
        /// Prm command flag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrmDataPrmCmd { get; set; }

        /// <summary>
        /// User parameter data,
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] PrmDataUsrPrmData { get; set; }

        /// <summary>
        /// Raw configuration bytes. Like the other byte arrays here it is required in the contract,
        /// so a null value fails serialization even though the constructor leaves it null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] CfgData { get; set; }

        /// <summary>
        /// Raw bytes, stored as given; no length or content check is done in this class.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] AddTabData { get; set; }

        /// <summary>
        /// Raw user bytes, stored as given; no length check is made here.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] SlaveUserData { get; set; }

        /// <summary>
        /// Raw bytes, stored as given; no length check is made here.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] ExtPrmData { get; set; }

        /// <summary>
        /// The length of the input area in bytes.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort CurrentInputLen { get; set; }

        /// <summary>
        /// The length of the output area in bytes
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort CurrentOutputLen { get; set; }

        /// <summary>
        /// The maximal number of modules for the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort MaxModules { get; set; }

        /// <summary>
        /// The maximal input length for the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort MaxInputLen { get; set; }

        /// <summary>
        /// The maximal output length for the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort MaxOutputLen { get; set; }

        /// <summary>
        /// The maximal data length for the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort MaxDataLen { get; set; }

        /// <summary>
        /// Empty c'tor.
        /// </summary>
        public ObtanorNetworkData()
        {
            // Eleven is the documented minimum for PrmDataMinTsdr, so a new object starts at the
            // smallest allowed value and not at 0. On deserialization this constructor does not
            // run, and the value comes from the data. Every other member keeps its default: false,
            // 0 or a null array.
            PrmDataMinTsdr = 11;
        }

        /// <summary>
        /// Always reports the data as writable, whatever the flag values are.
        /// </summary>
        protected override bool GetIsWritable()
        {
            return true;
        }
    }
}
