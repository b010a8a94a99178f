using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
	/// <summary>
	/// Abort response (and abort notification) of a Profinet connection.
	/// </summary>
	[Serializable]
	public sealed class ProfinetAbortResponseParameters : AbortResponseParameters
	{
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(typeof(ProfinetAbortResponseParameters));
		}
	}
}
