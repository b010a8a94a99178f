using System;
using System.Collections;

namespace PrireLin.Services.ProtocolSpecific.Ethernet
{
	/// <summary>
	/// Tunneled Close Request
	/// </summary>
	[Serializable]
	public class EthernetTunnelCloseRequestParameters : BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters
	{
		#region · Member ·

		/// <summary>
		/// Tunneled close request
		/// </summary>
		public readonly BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters TunneledCloseRequest;

		/// <summary>
		/// Description of destination
		/// </summary>
		public readonly string EthernetAddress;
		#endregion

		#region · Constructor ·

		/// <summary>
		/// Create tunnelled Close Request
		/// </summary>
		/// <param name="ethernetAddress">Description of destination on Ethernet</param>
		/// <param name="tunneledCloseRequest">Tunneled close request</param>
		public EthernetTunnelCloseRequestParameters(string ethernetAddress, BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters tunneledCloseRequest) : base()
		{
			// Neither argument is checked; a null address or tunnelled request is stored as given.
			this.EthernetAddress = ethernetAddress;
			this.TunneledCloseRequest = tunneledCloseRequest;
		}
		#endregion

		#region · Overrides ·

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>Stringrepresentation</returns>
		public override string ToString()
		{
			// A null tunnelled request or address prints as an empty string, because string
			// concatenation treats null as empty.
			return "EthernetTunnelCloseRequestParameters" + ": Address: " + this.EthernetAddress + " TunneledClose: " + this.TunneledCloseRequest;
		}

		/// <summary>
		/// Adds additional hashdata (called from <see cref="CustomHash.GetHashCodeObject"/>)
		/// </summary>
		/// <param name="customHashFields">hashCalculationStruct to be filled</param>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// Base fields first, then address and inner request, keeping a fixed field order for
			// the hash.
			base.OnGetHashData (customHashFields);
			customHashFields.Add(this.EthernetAddress);
			// The whole tunnelled request object is added as one field, so the hash depends on how
			// that object is hashed.
			customHashFields.Add(this.TunneledCloseRequest);
		}

		#endregion
	}
}
