// Stand-in for PF.FT.Communication.Pfdcp.PfdcpKeys (not served by any registry): the names of the
// configuration variables of interface/instance-indexed keys.
using System.Globalization;

namespace PF.FT.Communication.Pfdcp
{
	/// <summary>
	/// Builds configuration key names by formatting interface and instance indices into fixed
	/// patterns with the invariant culture, so AddrActIpv4(1, 0) gives "Eth1Ip0AddrActIpv4"; each
	/// index defaults to zero.
	/// </summary>
	public static class PfdcpKeys
	{
		public static class Ethernet
		{
			public static string MacAddress(int ethernetInterface = 0)
			{
				return string.Format(CultureInfo.InvariantCulture, "Eth{0}MacAddress", ethernetInterface);
			}
		}

		public static class IP
		{
			public static string AddrActIpv4(int ethernetInterface = 0, int ipInterface = 0)
			{
				return string.Format(CultureInfo.InvariantCulture, "Eth{0}Ip{1}AddrActIpv4", ethernetInterface, ipInterface);
			}

			public static string NetmaskActIpv4(int ethernetInterface = 0, int ipInterface = 0)
			{
				return string.Format(CultureInfo.InvariantCulture, "Eth{0}Ip{1}NetmaskActIpv4", ethernetInterface, ipInterface);
			}

			public static string GatewayActIpv4(int ethernetInterface = 0, int ipInterface = 0)
			{
				return string.Format(CultureInfo.InvariantCulture, "Eth{0}Ip{1}GatewayActIpv4", ethernetInterface, ipInterface);
			}
		}

		public static class Pnio
		{
			public static string ManufacturerId(int instance = 0)
			{
				return string.Format(CultureInfo.InvariantCulture, "PnioInst{0}DeviceVendorId", instance);
			}

			public static string DeviceId(int instance = 0)
			{
				return string.Format(CultureInfo.InvariantCulture, "PnioInst{0}DeviceId", instance);
			}

			public static string LocalIndex(int instance = 0)
			{
				return string.Format(CultureInfo.InvariantCulture, "PnioInst{0}DeviceInstanceId", instance);
			}
		}
	}
}
