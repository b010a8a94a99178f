// Stand-in for PF.FT.Net's network interface manager (not served by any registry): the interfaces
// of the simulated Profinet segment. The stand-in's segment is the loopback network, so the list
// holds one interface 127.0.0.1/255.0.0.0; no real interface is read or used.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PF.FT.Net.NetworkInterfaceManager
{
	public class NetworkInterface
	{
		public NetworkInterface(string name, IPAddress ipAddress, IPAddress subnetMask)
		{
			Name = name;
			IPAddress = ipAddress;
			SubnetMask = subnetMask;
		}

		public string Name { get; private set; }

		public IPAddress IPAddress { get; private set; }

		public IPAddress SubnetMask { get; private set; }
	}

	public class NetworkInterfaceManager
	{
		private readonly ReadOnlyCollection<NetworkInterface> networkInterfaces;

		public NetworkInterfaceManager()
		{
			networkInterfaces = new ReadOnlyCollection<NetworkInterface>(new List<NetworkInterface>
			{
				new NetworkInterface("lo", new IPAddress(System.Net.IPAddress.Loopback), new IPAddress(new byte[] { 255, 0, 0, 0 }))
			});
		}

		public ReadOnlyCollection<NetworkInterface> NetworkInterfaces
		{
			get { return networkInterfaces; }
		}
	}
}
