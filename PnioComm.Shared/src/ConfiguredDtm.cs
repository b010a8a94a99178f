/*
 * Holds one configured device entry: its addressing (IP, subnet mask, gateway, MAC), station
 * names, FDT tag, system tag, device type and manufacturer identity, and a change state. One
 * constructor wraps an entry that already has a system tag and starts in state None. The other
 * creates a new entry in state Added, optionally flagged as having no DTM. SetDtmInfoParams later
 * fills in type and manufacturer data, which the Ultimate properties turn into display text with
 * fallbacks. OnGetHashData feeds all data members to the base class's hash data, and cloning is a
 * shallow member copy whose state can be replaced.
 */
using System;
using System.Net;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Extension.Fdt.Topology;
using PF.FT.Net;
using IPAddress = System.Net.IPAddress;

namespace PnioComm.Shared
{
    [Serializable]
    public class ConfiguredDtm : CustomHashDataServiceParameterBase, ICloneable
    {
        public string FdtTag;
        public string NameOfStationUser;
        public IPAddress Ip;
        /// <summary>
        /// The private setters mean the station name and network settings change only through the
        /// constructors, and the type and manufacturer members only through the constructors or
        /// SetDtmInfoParams.
        /// </summary>
        public string NameOfStation { get; private set; } = null;
        public IPAddress SubnetMask { get; private set; } = null;
        public IPAddress DefaultGateway { get; private set; } = null;
        public MacAddress? MacAddress { get; private set; } = null;
        public uint DeviceTypeId { get; private set; } = 0;
        public string DeviceType { get; private set; } = null;
        public uint ManufacturerId { get; private set; } = 0;
        public string Manufacturer { get; private set; } = null;
        public DtmState State;
        /// <summary>
        /// Readonly, so it is fixed at construction; the first constructor takes it as given, the
        /// second sets it to null or to the no-DTM sentinel.
        /// </summary>
        public readonly string SystemTag;

        private const string NoDtmAvailableSystemTag = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// Returns null for a null input, otherwise a shallow copy whose State is replaced only
        /// when newState has a value, so the source object's State is not touched.
        /// </summary>
        public static ConfiguredDtm Clone(ConfiguredDtm confDtm, DtmState? newState = null)
        {
            ConfiguredDtm result = null;
            if(confDtm != null)
            {
                result = confDtm.Clone() as ConfiguredDtm;
                if (newState.HasValue)
                    result.State = newState.Value;
            }
            return result;
        }

        /// <summary>
        /// Leaves DeviceTypeId and ManufacturerId at 0 and the type and manufacturer names null
        /// until SetDtmInfoParams supplies them.
        /// </summary>
        public ConfiguredDtm(string systemTag, IPAddress ipAddress, IPAddress subnetMask, IPAddress defaultGateway, MacAddress? macAddress, string nameOfStation, string nameOfStationUser, string fdtTag)
        {
            SystemTag      = systemTag;
            Ip             = ipAddress;
            SubnetMask     = subnetMask;
            DefaultGateway = defaultGateway;
            MacAddress     = macAddress;
            NameOfStation  = nameOfStation;
            NameOfStationUser = nameOfStationUser;
            FdtTag         = fdtTag;
            State          = DtmState.None;
        }

        /// <summary>
        /// Creates a ConfiguredDtm in state Added; with dtmAvailble set to false it is marked as having no DTM.
        /// </summary>
        public ConfiguredDtm(IPAddress ipAddress, IPAddress subnetMask, IPAddress defaultGateway, MacAddress? macAddress, uint manufacturerId, uint deviceTypeId, string nameOfStation, string nameOfStationUser, string fdtTag = null, bool dtmAvailble = true)
        {
            Ip             = ipAddress;
            SubnetMask     = subnetMask;
            DefaultGateway = defaultGateway;
            MacAddress     = macAddress;
            ManufacturerId = manufacturerId;
            DeviceTypeId   = deviceTypeId;
            NameOfStation  = nameOfStation;
            NameOfStationUser = nameOfStationUser;
            FdtTag         = fdtTag;
            // Null here means a DTM is available, since DtmAvailable only tests for the sentinel.
            SystemTag      = dtmAvailble ? null : NoDtmAvailableSystemTag ;
            State          = DtmState.Added;
        }

        public void SetDtmInfoParams(DtmType fdtDtmDeviceParams)
        {
            // A null argument changes nothing; missing ids become 0, which the overload below
            // treats as no id.
            if(fdtDtmDeviceParams != null)
                SetDtmInfoParams((uint)(fdtDtmDeviceParams.DeviceTypeId ?? 0), fdtDtmDeviceParams.Name, (uint)(fdtDtmDeviceParams.ManufacturerId ?? 0), fdtDtmDeviceParams.Vendor);
        }

        public void SetDtmInfoParams(uint deviceTypeId, string deviceType, uint manufacturerId, string manufacturer)
        {
            // An id is only filled in while it is still 0, so an id passed to the constructor or
            // set earlier wins; e.g. ManufacturerId 42 stays 42 even if 7 is passed.
            if (DeviceTypeId == 0)
                DeviceTypeId = deviceTypeId;
            if (ManufacturerId == 0)
                ManufacturerId = manufacturerId;

            // The names, unlike the ids, are always overwritten, even with null or an empty
            // string.
            DeviceType   = deviceType;
            Manufacturer = manufacturer;
        }

        public bool DtmAvailable { get { return SystemTag != NoDtmAvailableSystemTag; } }

        public string UltimateDeviceType
        {
            get
            {
                if (String.IsNullOrEmpty(DeviceType))
                {
                    // Falls back to the id as eight hex digits, e.g. DeviceTypeId 0x1A gives
                    // "Device type ID: 0x0000001A".
                    if (DeviceTypeId != 0)
                        return String.Format("Device type ID: 0x{0:X8}", DeviceTypeId);
                    else
                        return "Unknown device type"; 
                }
                else
                    return DeviceType;
            }
        }

        public string UltimateManufacturer
        {
            get
            {
                if (String.IsNullOrEmpty(Manufacturer))
                {
                    if (ManufacturerId != 0)
                    {
                        // Looks up a name for the id; if none is found, the id is shown in
                        // decimal, unlike the hex form used for the device type.
                        PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorHelper.ManufacturerInfo info = PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorHelper.GetManufacturerInfo(ManufacturerId);
                        if (info != null)
                            return info.Name;
                        else
                            return String.Format("Manufacturer ID: {0}", ManufacturerId);
                    }
                    else
                        return "Unknown manufacturer";
                }
                else
                    return Manufacturer;
            }
        }

        /// <summary>
        /// Adds all thirteen data members, State included, so two entries that differ only in state
        /// contribute different hash fields.
        /// </summary>
        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
            customHashFields.Add(FdtTag);
            customHashFields.Add(NameOfStation);
            customHashFields.Add(NameOfStationUser);
            customHashFields.Add(Ip);
            customHashFields.Add(SubnetMask);
            customHashFields.Add(DefaultGateway);
            customHashFields.Add(MacAddress);
            customHashFields.Add(SystemTag);
            customHashFields.Add(State);
            customHashFields.Add(ManufacturerId);
            customHashFields.Add(Manufacturer);
            customHashFields.Add(DeviceTypeId);
            customHashFields.Add(DeviceType);
        }

        /// <summary>
        /// MemberwiseClone copies references, so the clone shares the IPAddress objects and strings
        /// with the source.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return string.Format("{0} FDT-Tag='{1}' NameOfStation='{2}' IP={3}", base.ToString(), FdtTag, NameOfStation, Ip);
        }


        /// <summary>
        /// Aliases share the underlying values, so DtmNew and Added are both 2 and compare equal;
        /// InitiallyInstantiated (4) has no alias.
        /// </summary>
        public enum DtmState
        {
            None,
            Modified,
            Added,
            Deleted,
            // Marked by the offline screen's status column; nothing in PnioComm sets it.
            InitiallyInstantiated,
            // The same states under the names the topology container uses.
            DtmUnchanged = None,
            DtmChanged = Modified,
            DtmNew = Added,
            DtmDeleted = Deleted,
            // ... and the names the topology scan screen uses.
            Equal = None,
            Removed = Deleted
        }
    } // class ConfiguredDtm
} // namespace PnioComm.Shared
