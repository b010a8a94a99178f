using System;
using System.Collections;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Obtanor specific open request parameters
	/// </summary>
	[Serializable]
	public class ObtanorOpenRequestParameters : OpenRequestParameters
	{
		/// <summary>
		/// Obtanor Sceme API
		/// </summary>
		public readonly byte Api;
		/// <summary>
		/// Obtanor Scheme Address 
		/// </summary>
		public readonly byte Address;
		/// <summary>
		/// Client side Send Request Timeout
		/// </summary>
		public readonly uint SendTimeoutMs;
	
		/// <summary>
		/// Initializes an instance with all data members set to given values.
		/// </summary>
		/// <param name="channel">Network channel to connect</param>
		/// <param name="api">Obtanor Sceme API</param>
		/// <param name="address">Obtanor Scheme Address</param>
		/// <param name="sendTimeoutMs">Timeout for send Requests in milliseconds</param>
		public ObtanorOpenRequestParameters(string channel, byte api, byte address, uint sendTimeoutMs = 5000)
			: base(channel)
		{
			// Api and Address are copied into the response by its constructors.
			Api = api;
			Address = address;
			// SendTimeoutMs defaults to 5000 ms. It is left out of ToString and of the hash data,
			// so requests differing only in timeout compare equal.
			SendTimeoutMs = sendTimeoutMs;
		}

		/// <summary>
		/// Human readable version of instance
		/// </summary>
		/// <returns>Human readable string</returns>
		public override string ToString()
		{
			return base.ToString() + " Api: " + Api + " Address: " + Address;
		}

		/// <summary>
		/// Collect object data for equality and hashing
		/// </summary>
		/// <param name="customHashFields">Results are added to this list</param>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(Api);
			customHashFields.Add(Address);
		}
	}
}
