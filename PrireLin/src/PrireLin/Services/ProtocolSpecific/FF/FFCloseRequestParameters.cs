using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.FF
{
	/// <summary>
	/// Represents the protocol specific parameters for close request.
	///</summary>
	[Serializable]
	public class FFCloseRequestParameters : CloseRequestParameters
	{
		/// <summary>
		/// The address of the communicationpartner of the pre-established connection.
		/// </summary>
		public readonly byte Address;
		/// <summary>
		/// Process device tag that is paired with Address for the connection being closed; it may
		/// be null.
		/// </summary>
		public readonly string PDTag;

		public FFCloseRequestParameters( byte address, string pdTag )
		{
			this.Address=address;
			this.PDTag = pdTag;
		}

		public override string ToString()
		{
			return "FFCloseRequestParameters: Address: "+Address+ " PDTag: " + PDTag;
		}

		protected override void OnGetHashData( ArrayList customHashFields )
		{
			base.OnGetHashData( customHashFields );
			// Both fields feed the hash, so requests for the same address but a different tag hash
			// differently.
			customHashFields.Add( Address );
			customHashFields.Add( PDTag );
		}
	}
}
