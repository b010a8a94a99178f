using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Ethernet
{
	/// <summary>
	/// Represents the protocol specific parameters for open request.
	///</summary>
	[Serializable]
	public class EthernetTunnelOpenRequestParameters : OpenRequestParameters
	{		
		/// <summary>
		/// The device ethernet address.
		/// </summary>
		public readonly string EthernetAddress;

		/// <summary>
		/// Original open request paramters type.
		/// </summary>
		public readonly OpenRequestParameters TunneledOpenRequest;

		/// <summary>
		/// The base receives an empty string; the address and the wrapped request are held here
		/// instead.
		/// </summary>
		public EthernetTunnelOpenRequestParameters(string ethernetAddress, OpenRequestParameters tunneledOpenRequest ):base(String.Empty)
		{
			EthernetAddress = ethernetAddress;
			TunneledOpenRequest = tunneledOpenRequest;
		}
		
		public override string ToString()
		{
			// The label says PDTag but prints the tunneled request through its own ToString; a
			// null request prints as empty.
			return "EthernetTunnelOpenRequestParameters: Address: "+EthernetAddress+ " PDTag: " + TunneledOpenRequest;
		}

		protected override void OnGetHashData( ArrayList customHashFields )
		{
			base.OnGetHashData( customHashFields );
			customHashFields.Add( EthernetAddress );
			// The wrapped request object itself is hashed, so its hashing decides whether two
			// tunnel requests match.
			customHashFields.Add( TunneledOpenRequest );
		}
	}
}
