// Part of the device stand-ins: the device file of a run, an XML file that names the stations the stand-ins hold.
// The container stand-in reads the file that its setting names when it starts (FieldbusSegments.StartDeviceFile):
// the Obtanor DP/PA stations go on the container's Obtanor segment, the Profinet stations are started as Profinet
// device stand-ins on their loopback addresses and put on the DCP stand-in's segment. Form (numbers decimal or 0x hex;
// a record's data as hex bytes, padded with zeros to its length if it has one, or as ASCII text, padded with blanks):
//   <Devices>
//     <ObtanorStation busAddress="5" segment="1" identNumber="0x0E89">   (segment, identNumber: a gateway's live list shows it;
//                                                                         only that segment's slot of a gateway reaches it)
//       <Record slot="0" index="18" text="TT-101" length="32" />
//       <Record slot="1-8" index="21" hex="08" />                      (the same record in slots 1 to 8)
//       <Record slot="0" index="16" length="20" />                     (20 zero bytes)
//     </ObtanorStation>
//     <ProfinetStation nameOfStation="gateway-1" ip="127.0.84.1" vendorId="93" deviceId="0x2000" instance="1"
//                      productType="HD2-GTR-4PA" mac="00-0A-1B-2C-3D-01">
//       <Value key="Serial" value="GW-0001" />                          (another discovery value of the station)
//       <Record api="0" slot="0" subslot="1" index="0x1009" hex="00 00 13 88" />
//       <Record api="0" slot="1" subslot="1" index="0x2000" length="508" />  (a segment's (a spur's) live list: the stations
//                                                                           that name the segment stand in it)
//     </ProfinetStation>
//   A Profinet station with an I&M0 record (slot 0, subslot 1, index 0xAFF0) is a field switch: its spurs' stations get
//   their cached identification in the switch's form (ListPaStations).
//   </Devices>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using OEMFDTContainer.Runtime;
using PF.FT.Communication.Pfdcp;
using ProfinetIOStack;

namespace ObtanorDeviceStandIn
{
    /// <summary>The stations of a device file.</summary>
    public static class DeviceFile
    {
        /// <summary>The files started in this process, each with its Obtanor segment.</summary>
        private static readonly Dictionary<string, ObtanorSegment> s_Started = new Dictionary<string, ObtanorSegment>();

        /// <summary>
        /// The container's start: the file's Obtanor stations become the container's Obtanor segment, its Profinet
        /// stations are started and put on the DCP segment; a file already started in this process keeps its stations and
        /// its segment becomes the container's again.
        /// </summary>
        public static void Start(string path)
        {
            lock (typeof(DeviceFile))
            {
                if (s_Started.ContainsKey(path))
                {
                    FieldbusSegments.Obtanor = s_Started[path];
                    return;
                }
                var file = new XmlDocument();
                file.Load(path);
                ObtanorSegment segment = ObtanorStations(file);
                FieldbusSegments.Obtanor = segment;
                foreach (PnioDeviceStation station in ProfinetStations(file, segment))
                {
                    PfdcpSegment.Attach(station);
                }
                s_Started[path] = segment;
            }
        }

        /// <summary>
        /// A Profinet-to-PA gateway's acyclic access to its PA stations (the file's Obtanor stations), as PnpbDtm's bridge
        /// uses it in a segment's slot: a read request written to index 8 (source, service, slot number 1, the station's
        /// address, slot and index, the answer's maximum length) is answered at index 7 with the station's record; a
        /// write written to index 7 (the same header, the data's length, the data) goes to the station. A slot reaches the
        /// stations that the file places on its segment; a station that isn't there or doesn't answer gives resource
        /// unavailable (0xC3) at index 7, a station's own error its error code. A field switch's spur slot (Calveto's
        /// bridge, 068's ObtanorBridge) takes an FB_Call written to index 0xB182: its 8-byte header (version 1.0, fieldbus
        /// type 1, control read 4 or write 2, error code) before the address, slot, index, length and data, as the
        /// gateway's request from its fifth byte; the answer replaces it there: status done (0) with the data's length and
        /// the data, or error (0x80, error code 0x8057 read or 0x8056 write) with the error.
        /// </summary>
        private static void ForwardToPaStation(XmlDocument file, ObtanorSegment segment, DeviceStandIn gateway, PnioMessage request)
        {
            byte[] d = request.Data;
            bool fbCall = request.Index == 0xB182;
            if (request.Slot == 0 || (request.Index != 8 && request.Index != 7 && !fbCall) || d == null || d.Length < 8)
            {
                return;
            }
            d = fbCall ? d.Skip(4).ToArray() : d;
            bool read = fbCall ? d[1] == 4 : request.Index == 8;
            bool onSegment = file.SelectNodes("/Devices/ObtanorStation[@segment]").Cast<XmlElement>()
                .Any(e => Number(e, "segment") == request.Slot && Number(e, "busAddress") == d[4]);
            IObtanorDpv1Station station = onSegment ? segment.FindStation(d[4]) : null;
            byte[] data = null;
            byte[] error = new byte[] { ObtanorDevice.ErrorDecodeDpv1, 0xC3, 0 };
            bool done = station != null && (read
                ? station.Read(d[5], d[6], out data, out error)
                : station.Write(d[5], d[6], d.Skip(8).Take(d[7]).ToArray(), out error));
            data = (data ?? new byte[0]).Take(d[7]).ToArray();
            if (fbCall)
            {
                byte[] status = done ? new byte[] { 0, 0, 0, 0, d[4], d[5], d[6], (byte)data.Length } : new byte[] { 0, 0x80, 0x80, (byte)(read ? 0x57 : 0x56), d[4], d[5], d[6] };
                gateway.SetRecord(request.Api, request.Slot, request.Subslot, request.Index, new byte[] { 1, 0, 0, 1 }.Concat(status).Concat(done ? data : error).ToArray());
            }
            else if (read && done)
            {
                gateway.SetRecord(request.Api, request.Slot, request.Subslot, 7, data);
            }
            else if (!done)
            {
                gateway.SetRecordError(request.Api, request.Slot, request.Subslot, 7, error);
            }
        }

        /// <summary>
        /// A Profinet-to-PA gateway's view of its PA stations, as PnpbDtm's segment scan reads it (068's PAScanningSupport):
        /// a file station with a segment stands in the live list that the gateway holds in that segment's slot (index
        /// 0x2000: after 4 header bytes one little-endian entry per bus address, the station's ident number and the state
        /// alive, 0x0002), and the slot holds its cached identification at index 0x2200 + its address: version 1, profile
        /// specific type 1, its channel and address, its ident number, and where it has a physical block (slot 0 from
        /// index 16), I&amp;M0 with the block's DEVICE_MAN_ID, DEVICE_ID and DEVICE_SER_NUM and I&amp;M1 with its TAG_DESC.
        /// A field switch (a Profinet station with its own I&amp;M0, slot 0 index 0xAFF0) lists the stations of its spurs
        /// so, and their cached identification goes on as Calveto's spur scan reads it (007's DeviceIdentData), to 388
        /// bytes: the block headers of I&amp;M1, I&amp;M2-4 and PA I&amp;M0 (blocks 1, 2, 3, 4 and 16; all but I&amp;M1 empty).
        /// </summary>
        private static void ListPaStations(XmlDocument file, ObtanorSegment paStations, DeviceStandIn gateway)
        {
            bool fieldSwitch = gateway.GetRecord(0, 0, 1, 0xAFF0) != null;
            foreach (XmlElement element in file.SelectNodes("/Devices/ObtanorStation[@segment]"))
            {
                ushort slot = (ushort)Number(element, "segment");
                byte address = (byte)Number(element, "busAddress");
                int ident = element.HasAttribute("identNumber") ? Number(element, "identNumber") : 0;
                byte[] liveList = gateway.GetRecord(0, slot, 1, 0x2000);
                if (liveList == null)
                {
                    continue;
                }
                BitConverter.GetBytes(0x00020000u | (uint)ident).CopyTo(liveList, 4 + 4 * address);
                gateway.SetRecord(0, slot, 1, 0x2000, liveList);
                var station = (ObtanorDevice)paStations.FindStation(address);
                var cached = new byte[fieldSwitch ? 388 : 4 + 8 + 40 + 2 + 54 + 2 + 54];
                cached[0] = 1;
                if (fieldSwitch)
                {
                    cached[108] = 1;
                    cached[164] = 2;
                    cached[220] = 3;
                    cached[276] = 4;
                    cached[332] = 16;
                }
                cached[3] = 1;
                cached[4] = (byte)(slot - 1);
                cached[5] = address;
                cached[12] = (byte)(ident >> 8);
                cached[13] = (byte)ident;
                if (station.GetRecord(0, 18) != null)
                {
                    cached[53] = cached[109] = 54;
                    cached[108] = 1;
                    Copy(station, 26, cached, 54, 2);
                    Copy(station, 27, cached, 56, 20);
                    Copy(station, 28, cached, 76, 16);
                    Copy(station, 18, cached, 110, 32);
                }
                gateway.SetRecord(0, slot, 1, (ushort)(0x2200 + address), cached);
            }
        }

        /// <summary>The start of a station's record (slot 0) into target at offset, at most length bytes.</summary>
        private static void Copy(ObtanorDevice station, byte index, byte[] target, int offset, int length)
        {
            byte[] record = station.GetRecord(0, index);
            if (record != null)
            {
                Array.Copy(record, 0, target, offset, Math.Min(record.Length, length));
            }
        }

        /// <summary>The file's Obtanor stations on a segment of their own.</summary>
        public static ObtanorSegment ObtanorStations(XmlDocument file)
        {
            var segment = new ObtanorSegment();
            foreach (XmlElement element in file.SelectNodes("/Devices/ObtanorStation"))
            {
                ObtanorDevice device = segment.Add(new ObtanorDevice((byte)Number(element, "busAddress")));
                foreach (XmlElement record in element.SelectNodes("Record"))
                {
                    string[] slots = record.GetAttribute("slot").Split('-');
                    for (int slot = Number(slots[0]); slot <= Number(slots[slots.Length - 1]); slot++)
                    {
                        device.SetRecord((byte)slot, (byte)Number(record, "index"), Data(record));
                    }
                }
            }
            return segment;
        }

        /// <summary>The file's Profinet stations, each a device stand-in started on its loopback address with its records, and their
        /// discovery values; with paStations, a gateway reaches those as its PA stations.</summary>
        public static List<PnioDeviceStation> ProfinetStations(XmlDocument file, ObtanorSegment paStations = null)
        {
            var stations = new List<PnioDeviceStation>();
            foreach (XmlElement element in file.SelectNodes("/Devices/ProfinetStation"))
            {
                var device = new DeviceStandIn(IPAddress.Parse(element.GetAttribute("ip")))
                {
                    VendorId = (ushort)Number(element, "vendorId"),
                    DeviceId = (ushort)Number(element, "deviceId"),
                    Instance = (ushort)Number(element, "instance")
                };
                if (paStations != null)
                {
                    device.RecordWritten = (gateway, request) => ForwardToPaStation(file, paStations, gateway, request);
                }
                foreach (XmlElement record in element.SelectNodes("Record"))
                {
                    device.SetRecord((uint)Number(record, "api"), (ushort)Number(record, "slot"), (ushort)Number(record, "subslot"), (ushort)Number(record, "index"), Data(record));
                }
                if (paStations != null)
                {
                    ListPaStations(file, paStations, device);
                }
                var station = new PnioDeviceStation(device, element.GetAttribute("nameOfStation"), element.GetAttribute("productType"), Hex(element.GetAttribute("mac")));
                foreach (XmlElement value in element.SelectNodes("Value"))
                {
                    station.Values[value.GetAttribute("key")] = value.GetAttribute("value");
                }
                stations.Add(station);
            }
            return stations;
        }

        private static int Number(XmlElement element, string name)
        {
            if (!element.HasAttribute(name))
            {
                throw new FormatException(element.Name + " without " + name);
            }
            return Number(element.GetAttribute(name));
        }

        private static int Number(string text)
        {
            text = text.Trim();
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? int.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : int.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>A record's data: its hex bytes padded with zeros, or its text in ASCII padded with blanks, to its length if it has one.</summary>
        private static byte[] Data(XmlElement record)
        {
            bool text = record.HasAttribute("text");
            List<byte> data = (text ? Encoding.ASCII.GetBytes(record.GetAttribute("text")) : Hex(record.GetAttribute("hex"))).ToList();
            while (record.HasAttribute("length") && data.Count < Number(record, "length"))
            {
                data.Add(text ? (byte)' ' : (byte)0);
            }
            return data.ToArray();
        }

        private static byte[] Hex(string hex)
        {
            string digits = new string(hex.Where(Uri.IsHexDigit).ToArray());
            if (digits.Length % 2 != 0)
            {
                throw new FormatException("Odd number of hex digits: " + hex);
            }
            return Enumerable.Range(0, digits.Length / 2).Select(i => Convert.ToByte(digits.Substring(2 * i, 2), 16)).ToArray();
        }
    }
}
