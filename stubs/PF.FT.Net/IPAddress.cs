// Stand-in for PF.FT.Net.IPAddress (not served by any registry): an IPv4/IPv6 address that wraps
// System.Net.IPAddress, with the subnet test the PnioComm topology scan calls.
using System;

namespace PF.FT.Net
{
	[Serializable]
	public class IPAddress
	{
		/// <summary>The limited broadcast address 255.255.255.255 (the stand-in's segment never sends to it).</summary>
		public static readonly IPAddress BroadcastIPv4Address = new IPAddress(System.Net.IPAddress.Broadcast);

		private readonly byte[] bytes;

		public IPAddress(System.Net.IPAddress address)
		{
			if (address == null)
				throw new ArgumentNullException("address");
			bytes = address.GetAddressBytes();
		}

		public IPAddress(byte[] address)
		{
			if (address == null)
				throw new ArgumentNullException("address");
			bytes = (byte[])address.Clone();
		}

		/// <summary>The address as a System.Net.IPAddress (a new instance each call).</summary>
		public System.Net.IPAddress DotNetIpAddress
		{
			get { return new System.Net.IPAddress(bytes); }
		}

		public byte[] GetAddressBytes()
		{
			return (byte[])bytes.Clone();
		}

		/// <summary>
		/// True when this address and <paramref name="address"/> have the same network part under
		/// <paramref name="subnetMask"/>; addresses of different families never share a subnet.
		/// </summary>
		public bool IsLocatedInSameSubnet(IPAddress address, IPAddress subnetMask)
		{
			if (address == null || subnetMask == null)
				return false;
			if (address.bytes.Length != bytes.Length || subnetMask.bytes.Length != bytes.Length)
				return false;
			for (int i = 0; i < bytes.Length; i++)
			{
				if ((bytes[i] & subnetMask.bytes[i]) != (address.bytes[i] & subnetMask.bytes[i]))
					return false;
			}
			return true;
		}

		/// <summary>Equal to another PF.FT.Net.IPAddress or to a System.Net.IPAddress of the same bytes.</summary>
		public override bool Equals(object obj)
		{
			byte[] other = null;
			if (obj is IPAddress)
				other = ((IPAddress)obj).bytes;
			else if (obj is System.Net.IPAddress)
				other = ((System.Net.IPAddress)obj).GetAddressBytes();
			if (other == null || other.Length != bytes.Length)
				return false;
			for (int i = 0; i < bytes.Length; i++)
			{
				if (bytes[i] != other[i])
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return DotNetIpAddress.GetHashCode();
		}

		public override string ToString()
		{
			return DotNetIpAddress.ToString();
		}
	}
}
