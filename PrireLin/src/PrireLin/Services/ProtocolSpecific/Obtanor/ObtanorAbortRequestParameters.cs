/*
 * Abort request parameters for this protocol that carry no fields of their own.
 */
using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Represents the protocol specific parameters for abort request.
	///</summary>
	[Serializable]
	public class ObtanorAbortRequestParameters : AbortRequestParameters
	{
		protected override void OnGetHashData( ArrayList customHashFields )
		{
			base.OnGetHashData( customHashFields );
			// Adding the type itself puts this class into the hash data even though it has no
			// fields.
			customHashFields.Add( typeof( ObtanorAbortRequestParameters ) );
		}
	}

}
