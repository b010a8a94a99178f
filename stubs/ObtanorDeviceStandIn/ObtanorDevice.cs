// Stand-in for an Obtanor DP field device (a DPV1 slave, e.g. a PA device behind its coupler): it holds the records
// (slot, index -> bytes) that a test or run gives it and answers the DPV1 reads and writes of the container's Obtanor
// channel from them. A record it does not hold is refused with the DPV1 error "invalid index"; a record it holds as
// read-only is refused for writes; a written record is held from then on. It makes up no data.
using System;
using System.Collections.Generic;
using OEMFDTContainer.Runtime;

namespace ObtanorDeviceStandIn
{
    /// <summary>One Obtanor DP station: its records by slot and index.</summary>
    public class ObtanorDevice : IObtanorDpv1Station
    {
        /// <summary>DPV1 error decode of the DPV1 services.</summary>
        public const byte ErrorDecodeDpv1 = 0x80;
        /// <summary>DPV1 error code 1: access, invalid index.</summary>
        public const byte InvalidIndex = 0xB0;
        /// <summary>DPV1 error code 1: access, write length error.</summary>
        public const byte WriteLength = 0xB1;
        /// <summary>DPV1 error code 1: access denied (read-only record).</summary>
        public const byte AccessDenied = 0xB6;

        private readonly Dictionary<int, byte[]> m_Records = new Dictionary<int, byte[]>();
        private readonly HashSet<int> m_ReadOnly = new HashSet<int>();
        private readonly List<string> m_Log = new List<string>();

        public ObtanorDevice(byte busAddress)
        {
            this.BusAddress = busAddress;
        }

        public byte BusAddress { get; private set; }

        /// <summary>When a length is fixed, a write must have exactly the record's length (true by default).</summary>
        public bool FixedRecordLength { get; set; } = true;

        private static int Key(byte slot, byte index) => slot << 8 | index;

        /// <summary>Gives the device a record (writable unless readOnly).</summary>
        public void SetRecord(byte slot, byte index, byte[] data, bool readOnly = false)
        {
            lock (m_Records)
            {
                m_Records[Key(slot, index)] = (byte[])data.Clone();
                if (readOnly)
                {
                    m_ReadOnly.Add(Key(slot, index));
                }
                else
                {
                    m_ReadOnly.Remove(Key(slot, index));
                }
            }
        }

        /// <summary>The record the device holds now, null when it holds none.</summary>
        public byte[] GetRecord(byte slot, byte index)
        {
            lock (m_Records)
            {
                byte[] data;
                return m_Records.TryGetValue(Key(slot, index), out data) ? (byte[])data.Clone() : null;
            }
        }

        /// <summary>The requests the device answered, as "R slot/index" and "W slot/index", in their order.</summary>
        public string[] Requests
        {
            get
            {
                lock (m_Records)
                {
                    return m_Log.ToArray();
                }
            }
        }

        public bool Read(byte slot, byte index, out byte[] data, out byte[] errorCode)
        {
            lock (m_Records)
            {
                m_Log.Add("R " + slot + "/" + index);
                byte[] record;
                if (!m_Records.TryGetValue(Key(slot, index), out record))
                {
                    data = null;
                    errorCode = new byte[] { ErrorDecodeDpv1, InvalidIndex, 0 };
                    return false;
                }
                data = (byte[])record.Clone();
                errorCode = null;
                return true;
            }
        }

        public bool Write(byte slot, byte index, byte[] data, out byte[] errorCode)
        {
            lock (m_Records)
            {
                m_Log.Add("W " + slot + "/" + index);
                byte[] record;
                errorCode = null;
                if (!m_Records.TryGetValue(Key(slot, index), out record))
                {
                    errorCode = new byte[] { ErrorDecodeDpv1, InvalidIndex, 0 };
                }
                else if (m_ReadOnly.Contains(Key(slot, index)))
                {
                    errorCode = new byte[] { ErrorDecodeDpv1, AccessDenied, 0 };
                }
                else if (FixedRecordLength && data.Length != record.Length)
                {
                    errorCode = new byte[] { ErrorDecodeDpv1, WriteLength, 0 };
                }
                if (errorCode != null)
                {
                    return false;
                }
                m_Records[Key(slot, index)] = (byte[])data.Clone();
                return true;
            }
        }
    }

    /// <summary>An Obtanor DP segment: the stations on it by bus address; an address without a station does not answer.</summary>
    public class ObtanorSegment : IObtanorDpv1Segment
    {
        private readonly Dictionary<byte, ObtanorDevice> m_Stations = new Dictionary<byte, ObtanorDevice>();

        /// <summary>Puts a station on the segment (replacing one at its address).</summary>
        public ObtanorDevice Add(ObtanorDevice device)
        {
            lock (m_Stations)
            {
                m_Stations[device.BusAddress] = device;
            }
            return device;
        }

        /// <summary>Takes the station at an address off the segment: it no longer answers.</summary>
        public void Remove(byte busAddress)
        {
            lock (m_Stations)
            {
                m_Stations.Remove(busAddress);
            }
        }

        public IObtanorDpv1Station FindStation(byte busAddress)
        {
            lock (m_Stations)
            {
                ObtanorDevice device;
                return m_Stations.TryGetValue(busAddress, out device) ? device : null;
            }
        }
    }
}
