/*
 * Holds one configured device entry of a channel: its channel, address, tag and change state, plus
 * device and manufacturer details filled in later from a DTM description. Entries are built either
 * from stored data with a system tag, starting in state None, or as new entries in state Added,
 * then completed through SetDtmInfoParams. The Ultimate properties turn whatever details are
 * present into display text, falling back to the ident number or manufacturer ID. Every value
 * declared here feeds OnGetHashData.
 */
using System;
using System.Collections;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.BasicDataTypes;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace Calveto.Dortador.Shared
{
    [Serializable]
    public class ConfiguredDtm : CustomHashDataServiceParameterBase, ICloneable
    {
        /// <summary>
        /// Sentinel system tag that marks an entry created without an available DTM; DtmAvailable
        /// compares against it.
        /// </summary>
        private const string NoDtmAvailableSystemTag = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// Unchanged and Removed are aliases with the same values as None and Deleted, so either
        /// name compares equal.
        /// </summary>
        public enum DtmState
        {
            None = 0,
            Modified = 1,
            Added = 2,
            Deleted = 3,
            // The device model and the offline screen name the unchanged and deleted states so.
            Unchanged = None,
            Removed = Deleted
        }

        public readonly string Channel;
        public uint IdentNo { get; private set; }
        public string Tag;
        public uint Address;
        public DtmState State;

        public readonly string SystemTag;
        public string DeviceType { get; private set; }

        public uint ManufacturerId { get; private set; }
        public string Manufacturer { get; private set; }

        /// <summary>
        /// Returns null for a null input; otherwise returns a copy whose State is replaced only
        /// when newState is given, leaving the source untouched.
        /// </summary>
        public static ConfiguredDtm Clone(ConfiguredDtm confDtm, DtmState? newState = null)
        {
            ConfiguredDtm newConfDtm = null;
            if (confDtm != null)
            {
                newConfDtm = confDtm.Clone() as ConfiguredDtm;
                if (newState.HasValue) newConfDtm.State = newState.Value;
            }
            return newConfDtm;
        }

        /// <summary>
        /// State starts as None, and IdentNo and the device details stay 0 or null until
        /// SetDtmInfoParams runs.
        /// </summary>
        public ConfiguredDtm(string systemTag, string channel, uint address, string tag)
        {
            SystemTag = systemTag;
            Channel = channel;
            Address = address;
            Tag = tag;
            State = DtmState.None;
        }

        /// <summary>
        /// A new entry, so State starts as Added.
        /// </summary>
        public ConfiguredDtm(string channel, uint address, uint identNo, string tag = null, bool dtmAvailble = true)
        {
            Channel = channel;
            Address = address;
            IdentNo = identNo;
            Tag = tag;
            // A null SystemTag still counts as available, because DtmAvailable only checks for the
            // sentinel.
            SystemTag = dtmAvailble ? null : NoDtmAvailableSystemTag;
            State = DtmState.Added;
        }

        /// <summary>
        /// Null input is ignored; missing ids in the description become 0, which the Ultimate
        /// properties treat as unknown.
        /// </summary>
        public void SetDtmInfoParams(DtmType fdtDtmDeviceParams)
        {
            if (fdtDtmDeviceParams != null)
                SetDtmInfoParams(fdtDtmDeviceParams.DeviceTypeId.GetValueOrDefault(), fdtDtmDeviceParams.Name,
                    fdtDtmDeviceParams.ManufacturerId.GetValueOrDefault(), fdtDtmDeviceParams.Vendor);
        }

        public void SetDtmInfoParams(uint identNo, string deviceType, uint manufacturerId, string manufacturer)
        {
            // An ident number already set, e.g. by the second constructor, is kept; the other
            // three values are always overwritten, even with null.
            if (IdentNo == 0) IdentNo = identNo;
            DeviceType = deviceType;
            ManufacturerId = manufacturerId;
            Manufacturer = manufacturer;
        }


        public bool DtmAvailable
        {
            get { return (SystemTag != NoDtmAvailableSystemTag); }
        }

        public string UltimateDeviceType
        {
            get
            {
                // Example: no DeviceType and IdentNo 0x81 gives "Device Ident Number: 0x0081",
                // since X4 pads to at least four hex digits.
                if (string.IsNullOrEmpty(DeviceType))
                    return (IdentNo != 0) ? string.Format("Device Ident Number: 0x{0:X4}", IdentNo) : "Unknown device type";
                return DeviceType;
            }
        }

        public string UltimateManufacturer
        {
            get
            {
                if (string.IsNullOrEmpty(Manufacturer))
                {
                    if (ManufacturerId != 0)
                    {
                        // The name from the manufacturer lookup is preferred; when the lookup
                        // returns null, the ID is shown in decimal, e.g. "Manufacturer ID: 93".
                        ObtanorHelper.ManufacturerInfo manInfo = ObtanorHelper.GetManufacturerInfo(ManufacturerId);
                        return (manInfo != null) ? manInfo.Name : string.Format("Manufacturer ID: {0}", ManufacturerId);
                    }
                    return "Unknown manufacturer";
                }
                return Manufacturer;
            }
        }

        /// <summary>
        /// Adds all nine values of this class, State included, so changing only the state also
        /// changes the hash data.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(Address);
            customHashFields.Add(Tag);
            customHashFields.Add(State);
            customHashFields.Add(SystemTag);
            customHashFields.Add(Channel);
            customHashFields.Add(IdentNo);
            customHashFields.Add(DeviceType);
            customHashFields.Add(Manufacturer);
            customHashFields.Add(ManufacturerId);
        }

        /// <summary>
        /// Shallow copy; each field declared in this class is a string, number or enum, so the copy
        /// shares no mutable data from this class.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return base.ToString() + " Tag: " + Tag + " Address: " + Address;
        }
    }
}
