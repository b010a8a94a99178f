using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Diagnosis station status1 model.
    /// </summary>
    [Flags]
    public enum EDiagnosis_StationStatus1 : byte
    {
        /// <summary>
        /// Station_Non_Existent.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Station_Non_Existent.Label", "0d2e3608-ebb4-4ec5-b8a6-e8cded845495", "Station non-existent", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Station_Non_Existent.Help", "7c50a6c9-d707-443f-944d-cc0eb111a13d", "This bit is set by the DP-Master if the respective DP-Slave can not be reached over the line.", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        Station_Non_Existent = 0x01,
        /// <summary>
        /// Station_Not_Ready.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Station_Not_Ready.Label", "02f02870-d991-46e3-9cf3-d6fffb5bb1f9", "Station not ready", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Station_Not_Ready.Help", "55fda1be-0b8c-491a-8508-9fe202052ee4", "This bit is set by the DP-Slave if the DP-Slave is not yet ready for data transfer.", "n.a.")]
        Station_Not_Ready = 0x02,
        /// <summary>
        /// Cfg_Fault.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Cfg_Fault.Label", "108188f2-5dcc-4834-8614-890be9ac4f30", "Config fault", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Cfg_Fault.Help", "836ee5f5-7eeb-4b29-b6f6-4bb30edd52a2", "This bit is set by the DP-Slave as soon as the last received configuration data from the DP-master are different from these which the DP-Slave has determined.", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        Cfg_Fault = 0x04,
        /// <summary>
        /// Ext_Diag.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Ext_Diag.Label", "ad48be2e-593b-4d9e-813b-245ff1169a8a", "Ext diag", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Ext_Diag.Help", "5ba48626-cdfc-4ef2-8212-5c253914631c", "This bit is set by the DP-Slave. It indicates that a diagnostic entry exists in the slave specific diagnostic area (Ext_Diag_Data) if the bit is set to one. If the bit is set to zero a status message can exist in the slave specific diagnostic area (Ext_Diag_Data).", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        Ext_Diag = 0x08,
        /// <summary>
        /// Not_Supported.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Not_Supported.Label", "45adb44c-63ce-4e58-bdd8-11a3369ec33b", "Not supported", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Not_Supported.Help", "8899b6b2-bece-4a57-b6c9-5c5fc3c37c1d", "This bit is set by the DP-Slave as soon as a function was requested which is not supported from this DP-Slave.", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        Not_Supported = 0x10,
        /// <summary>
        /// Invalid_Slave_Response.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Invalid_Slave_Response.Label", "b4aebd49-b527-420e-b175-f5baff179987", "Invalid slave response", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Invalid_Slave_Response.Help", "0a8de9b5-aea7-4676-81c2-699b6ced4140", "This bit is set by the DP-Master as soon as receiving a not plausible response from an addressed DP-Slave.", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        Invalid_Slave_Response = 0x20,
        /// <summary>
        /// Prm_Fault.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Prm_Fault.Label", "50f6fb2b-467e-4726-9065-ae1aedc40544", "Parameter fault", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Prm_Fault.Help", "24a839c6-f8bf-46c1-be45-61aa3acb2a68", "This bit is set by the DP-Slave if the last parameter frame was faulty, e. g. wrong length, wrong ident number, invalid parameters.", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        Prm_Fault = 0x40,
        /// <summary>
        /// Master_Lock.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Master_Lock.Label", "55ee2b6f-5ac7-437d-96d1-896f504c490c", "Master lock", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus1.Master_Lock.Help", "edd735ad-9904-41a8-9682-fad231532402", "The DP-Slave has been parameterized from another master. This bit is set by the DP-Master (class 1), if the address in octet 4 is different from 255 and different from the own address.", "n.a.")]
        Master_Lock = 0x80,
    }
}
