/*
 * Immutable record of one LLDP neighbor seen on a local port, holding the remote device's address,
 * name and description and the remote port's name and description. All six values feed the hash
 * data, and Clone makes a shallow copy.
 */
using BrinoLin.BasicDataTypes;
using System;
using System.Collections;

namespace PnpbDtm.Shared
{
    [Serializable]
    public class LldpNeighborInfo : CustomHashDataServiceParameterBase, ICloneable
    {
        public readonly byte LocalPort;
        public readonly string RemoteDeviceAddress;
        public readonly string RemoteDeviceName;
        public readonly string RemoteDeviceDescription;
        public readonly string RemotePortName;
        public readonly string RemotePortDescription;

        public LldpNeighborInfo(byte localPort, string remoteDeviceAddress, string remoteDeviceName, string remoteDeviceDescription, string remotePortName, string remotePortDescription)
        {
            this.LocalPort = localPort;
            this.RemoteDeviceAddress = remoteDeviceAddress;
            this.RemoteDeviceName = remoteDeviceName;
            this.RemoteDeviceDescription = remoteDeviceDescription;
            this.RemotePortName = remotePortName;
            this.RemotePortDescription = remotePortDescription;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(LocalPort);
            // Null strings are replaced by empty ones, so a neighbor with a null name and one with
            // an empty name add identical hash fields.
            customHashFields.Add(RemoteDeviceAddress ?? "");
            customHashFields.Add(RemoteDeviceName ?? "");
            customHashFields.Add(RemoteDeviceDescription ?? "");
            customHashFields.Add(RemotePortName ?? "");
            customHashFields.Add(RemotePortDescription ?? "");
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
