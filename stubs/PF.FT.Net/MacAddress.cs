// Stand-in for PF.FT.Net.MacAddress (not served by any registry): a 6-octet Ethernet address with
// the parse and format forms PnioComm calls.
using System;
using System.Globalization;
using System.Text;

namespace PF.FT.Net
{
	[Serializable]
	public struct MacAddress
	{
		private readonly byte[] bytes;

		public MacAddress(byte[] address)
		{
			if (address == null || address.Length != 6)
				throw new ArgumentException("A MAC address has 6 octets.", "address");
			bytes = (byte[])address.Clone();
		}

		/// <summary>The six octets (all zero for a default instance).</summary>
		public byte[] MACAddressBytes
		{
			get { return bytes == null ? new byte[6] : (byte[])bytes.Clone(); }
		}

		/// <summary>
		/// Parses six hex octets separated by ':', '-' or '.', or written without separator.
		/// </summary>
		public static bool TryParse(string text, out MacAddress address)
		{
			address = default(MacAddress);
			if (string.IsNullOrEmpty(text))
				return false;
			string hex = text.Trim().Replace(":", "").Replace("-", "").Replace(".", "");
			if (hex.Length != 12)
				return false;
			byte[] result = new byte[6];
			for (int i = 0; i < 6; i++)
			{
				if (!byte.TryParse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result[i]))
					return false;
			}
			address = new MacAddress(result);
			return true;
		}

		/// <summary>The octets in hex, joined by <paramref name="separator"/>, in upper or lower case.</summary>
		public string ToString(char separator, bool upperCase)
		{
			byte[] octets = MACAddressBytes;
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < octets.Length; i++)
			{
				if (i > 0)
					text.Append(separator);
				text.Append(octets[i].ToString(upperCase ? "X2" : "x2", CultureInfo.InvariantCulture));
			}
			return text.ToString();
		}

		public override string ToString()
		{
			return ToString('-', true);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is MacAddress))
				return false;
			byte[] a = MACAddressBytes, b = ((MacAddress)obj).MACAddressBytes;
			for (int i = 0; i < 6; i++)
			{
				if (a[i] != b[i])
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
	}
}
