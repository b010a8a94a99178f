/*
 * Answer to a Profinet close request that keeps a reference to the request it answers and adds its
 * own type to the hash data.
 */
using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
	/// <summary>
	/// Close response of a Profinet connection, holding the close request it answers.
	/// </summary>
	[Serializable]
	public sealed class ProfinetCloseResponseParameters : CloseResponseParameters
	{
		public readonly ProfinetCloseRequestParameters RelatedCloseRequest;

		public ProfinetCloseResponseParameters(ProfinetCloseRequestParameters closeRequest)
		{
			RelatedCloseRequest = closeRequest;
		}

		public override string ToString()
		{
			return "ProfinetCloseResponseParameters: Related close: " + RelatedCloseRequest;
		}

		/// <summary>
		/// The type is added so this class's hash data is longer than that of a base instance with
		/// the same fields. RelatedCloseRequest does not take part in the hash data.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(typeof(ProfinetCloseResponseParameters));
		}
	}
}
