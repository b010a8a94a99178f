// Part of the PF.FT.Communication.Pfdcp stand-in: the simulated network segment. There is no
// network here: the stations attached to the segment (the Profinet device stand-in, or a test)
// answer the client's requests from the data they hold.
using System.Collections.Generic;

namespace PF.FT.Communication.Pfdcp
{
	/// <summary>A device on the simulated segment.</summary>
	public interface IPfdcpStation
	{
		/// <summary>The station's IP address (the unicast requests to it reach it).</summary>
		System.Net.IPAddress IPAddress { get; }

		/// <summary>
		/// The value of a configuration key (see PfdcpKeys; "Tag", "ProductGroup", "ProductType",
		/// "SoftwareRevision", "Serial", "PnioCapabilities", "PnioNumInstances"...), or null when the
		/// station does not hold it. A string, an unsigned number, a System.Net.IPAddress or a 6-octet
		/// byte array (MAC address); "ProductGroup" is a ';'-separated list.
		/// </summary>
		object GetConfigurationValue(string key);
	}

	public static class PfdcpSegment
	{
		private static readonly List<IPfdcpStation> stations = new List<IPfdcpStation>();

		public static void Attach(IPfdcpStation station)
		{
			lock (stations)
			{
				if (!stations.Contains(station))
					stations.Add(station);
			}
		}

		public static void Detach(IPfdcpStation station)
		{
			lock (stations)
				stations.Remove(station);
		}

		public static IPfdcpStation[] Stations
		{
			get
			{
				lock (stations)
					return stations.ToArray();
			}
		}
	}
}
