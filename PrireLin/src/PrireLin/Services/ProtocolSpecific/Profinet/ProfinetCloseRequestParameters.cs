using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
	/// <summary>
	/// Close request of a Profinet connection; the connection is named by its handle, so the
	/// request carries no fields of its own.
	/// </summary>
	[Serializable]
	public sealed class ProfinetCloseRequestParameters : CloseRequestParameters
	{
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(typeof(ProfinetCloseRequestParameters));
		}
	}
}
