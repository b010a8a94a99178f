using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Close request of an Obtanor connection: the Api and the address of the station to close.
	/// </summary>
	[Serializable]
	public class ObtanorCloseRequestParameters : CloseRequestParameters
	{
		public readonly byte Api;
		public readonly byte Address;

		public ObtanorCloseRequestParameters(byte api, byte address)
		{
			Api = api;
			Address = address;
		}

		public override string ToString()
		{
			return base.ToString() + " Api: " + Api + " Address: " + Address;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(Api);
			customHashFields.Add(Address);
		}
	}
}
