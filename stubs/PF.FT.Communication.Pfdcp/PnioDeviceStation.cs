// Part of the PF.FT.Communication.Pfdcp stand-in: a station of the simulated segment that is a
// Profinet device stand-in (ProfinetIOStack.DeviceStandIn, on a loopback address). Its vendor and
// device id and instance come from the device itself, by an endpoint-mapper lookup over loopback
// on each request; a device that does not answer (switched off) does not answer the discovery
// either. The discovery-only values (name of station, product type, MAC address) are the ones
// given here.
using System;
using System.Collections.Generic;
using ProfinetIOStack;

namespace PF.FT.Communication.Pfdcp
{
	public class PnioDeviceStation : IPfdcpStation
	{
		private readonly DeviceStandIn device;
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public PnioDeviceStation(DeviceStandIn device, string nameOfStation, string productType, byte[] macAddress)
		{
			if (device == null)
				throw new ArgumentNullException("device");
			this.device = device;
			values["Tag"] = nameOfStation ?? string.Empty;
			values["ProductType"] = productType ?? string.Empty;
			values["ProductGroup"] = "PNIO";
			values["PnioCapabilities"] = 3u;
			values["PnioNumInstances"] = 1u;
			values[PfdcpKeys.Ethernet.MacAddress(0)] = macAddress;
			values[PfdcpKeys.IP.AddrActIpv4(0, 0)] = device.Address;
			values[PfdcpKeys.IP.NetmaskActIpv4(0, 0)] = System.Net.IPAddress.Parse("255.0.0.0");
			values[PfdcpKeys.IP.GatewayActIpv4(0, 0)] = System.Net.IPAddress.Any;
		}

		public System.Net.IPAddress IPAddress
		{
			get { return device.Address; }
		}

		/// <summary>Other discovery values of the station (e.g. "Serial", "SoftwareRevision").</summary>
		public IDictionary<string, object> Values
		{
			get { return values; }
		}

		public object GetConfigurationValue(string key)
		{
			PnioMessage identification = PnioClient.Exchange(device.Address, PnioClient.WellKnownPort, new PnioMessage { Operation = PnioOperation.EpmLookup }, 0, TimeSpan.FromMilliseconds(300));
			if (identification == null || !identification.IsOk || identification.Data.Length < 6)
				return null;
			if (key == PfdcpKeys.Pnio.ManufacturerId(0))
				return (uint)((identification.Data[0] << 8) | identification.Data[1]);
			if (key == PfdcpKeys.Pnio.DeviceId(0))
				return (uint)((identification.Data[2] << 8) | identification.Data[3]);
			if (key == PfdcpKeys.Pnio.LocalIndex(0))
				return (uint)((identification.Data[4] << 8) | identification.Data[5]);
			object value;
			return values.TryGetValue(key, out value) ? value : null;
		}
	}
}
