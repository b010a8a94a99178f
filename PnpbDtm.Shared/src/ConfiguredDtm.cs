/*
 * Holds one device entry of a channel configuration: channel, address, tag, system tag and merge
 * state, plus device and manufacturer info that SetDtmInfoParams fills in later. One constructor
 * builds an entry in state None; the other builds one in state Added and can mark it as having no
 * DTM with a sentinel system tag. The Ultimate* properties turn whatever info is present into
 * display text, falling back from names to numeric ids and then to fixed text. Copies are shallow
 * memberwise clones, and the static Clone can set the copy's state in the same step.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using System;
using System.Collections;

namespace PnpbDtm.Shared
{
    [Serializable]
    public class ConfiguredDtm : CustomHashDataServiceParameterBase, ICloneable
    {
        #region type ...

        /// <summary>
        /// Several names share one value, so they compare equal, and a switch may list only one
        /// name per value because duplicate case labels do not compile.
        /// </summary>
        public enum DtmState
        {
            None,
            Modified,
            Added,
            Deleted,

            // The callers name the states so as well: the merge of a scan with the configuration
            // keeps a matching entry unchanged and marks one found only in the configuration deleted.
            NONE = None,
            Unchanged = None,
            ScanMergeMatchCompletely = None,
            ADDED = Added,
            New = Added,
            DELETED = Deleted,
            Removed = Deleted,
            ScanMergeOnlyInDescription = Deleted
        }

        #endregion

        #region constants ...

        /// <summary>
        /// Sentinel system tag that DtmAvailable compares against; only the second constructor sets
        /// it, when dtmAvailble is false.
        /// </summary>
        private const string NoDtmAvailableSystemTag = "00000000-0000-0000-0000-000000000000";

        #endregion

        #region properties ...

        public readonly string Channel;
        public string Tag;
        public uint Address;
        public DtmState State;
        public readonly string SystemTag;
        

        public uint IdentNo 
        { 
            get; 
            private set; 
        }

        public string DeviceType 
        {
            get;
            private set; 
        }
        
        public uint ManufacturerId 
        { 
            get; 
            private set; 
        }
        
        public string Manufacturer 
        { 
            get; 
            private set; 
        }

        #endregion properties

        #region methods ...

        /// <summary>
        /// Returns null for a null input; otherwise returns a memberwise copy, with State replaced
        /// only when newState has a value.
        /// </summary>
        public static ConfiguredDtm Clone(ConfiguredDtm confDtm, DtmState? newState = null)
        {
            ConfiguredDtm newDtm = null;

            if (confDtm != null)
            {
                newDtm = confDtm.Clone() as ConfiguredDtm;
                if (newState != null)
                    newDtm.State = newState.Value;
            }

            return newDtm;
        }

        public ConfiguredDtm(string systemTag, string channel, uint address, string tag)
        {
            SystemTag = systemTag;
            Channel = channel;
            Address = address;
            Tag = tag;
            State = DtmState.None;
        }

        /// <summary>
        /// Starts in state Added, with an IdentNo that SetDtmInfoParams will then keep. When
        /// dtmAvailble is true, SystemTag stays null, and null also reads as available in
        /// DtmAvailable.
        /// </summary>
        public ConfiguredDtm(string channel, uint address, uint identNo, string tag = null, bool dtmAvailble = true)
        {
            Channel = channel;
            Address = address;
            IdentNo = identNo;
            Tag = tag;
            SystemTag = dtmAvailble ? null : NoDtmAvailableSystemTag;
            State = DtmState.Added;
        }

        /// <summary>
        /// A null DtmType leaves everything unchanged; null ids become 0, which the Ultimate*
        /// properties treat as unknown.
        /// </summary>
        public void SetDtmInfoParams(DtmType fdtDtmDeviceParams)
        {
            if (fdtDtmDeviceParams != null)
                SetDtmInfoParams(fdtDtmDeviceParams.DeviceTypeId ?? 0, fdtDtmDeviceParams.Name, fdtDtmDeviceParams.ManufacturerId ?? 0, fdtDtmDeviceParams.Vendor);
        }

        public void SetDtmInfoParams(uint identNo, string deviceType, uint manufacturerId, string manufacturer)
        {
            // Only fills a missing ident number, so one given at construction wins over the DTM's
            // device type id; the other three values are overwritten on every call.
            if (IdentNo == 0)
                IdentNo = identNo;

            DeviceType = deviceType;
            ManufacturerId = manufacturerId;
            Manufacturer = manufacturer;
        }

        #endregion methods

        #region properties ...

        public bool DtmAvailable
        {
            get { return SystemTag != NoDtmAvailableSystemTag; }
        }

        public string UltimateDeviceType
        {
            get 
            {
                if (String.IsNullOrEmpty(DeviceType))
                {
                    // Example: no DeviceType and IdentNo 0x81A give "Device Ident Number: 0x081A";
                    // X4 pads to at least four hex digits.
                    if (IdentNo != 0)
                        return String.Format("Device Ident Number: 0x{0:X4}", IdentNo);
                    return "Unknown device type";
                }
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
                        // A null lookup result shows the id in decimal instead, for example
                        // "Manufacturer ID: 93".
                        ObtanorHelper.ManufacturerInfo mi = ObtanorHelper.GetManufacturerInfo(ManufacturerId);
                        return mi != null ? mi.Name : String.Format("Manufacturer ID: {0}", ManufacturerId);
                    }
                    return "Unknown manufacturer";
                }
                return Manufacturer;
            }
        }

        #endregion properties

        #region overrides ...

        /// <summary>
        /// Adds all nine fields, State and the SetDtmInfoParams values included, so each of them is
        /// part of the hash data.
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

        #endregion overrides

        #region ICloneable Member ...

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion ICloneable Member

        #region ...
        public override String ToString()
        {
            return base.ToString() + " Tag: " + Tag + " Address: " + Address;
        }
        #endregion
    }
}
