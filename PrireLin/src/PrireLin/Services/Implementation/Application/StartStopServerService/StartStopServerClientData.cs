using System;
using BrinoLin.Services.Implementation.Clients;
using PrireLin.Services.Application.StartStopServerService;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Services.Implementation.Application.StartStopServerService
{
	/// <summary>
	/// Container class to hold client data types.
	/// </summary>
	public sealed class StartStopServerClientData
	{ 
		/// <summary>
		/// Private constructor: this class is only a container for the nested response types and is
		/// never instantiated.
		/// </summary>
		private StartStopServerClientData()
		{}

		/// <summary>
		/// <see cref="IStartStopClient.StartServerResponse"/>
		/// </summary>
		public sealed class StartServerResponse :
			ServiceClientBaseData
		{
			/// <summary>
			/// Create client side instance of server reply.
			/// </summary>
			/// <param name="requestId">Reference id from client</param>
			/// <param name="result">Exception caused by server. Only <see cref="CommunicationException"/> and <see cref="ServerException"/> are passed to clients</param>
			public StartServerResponse(int requestId,  CoDIAException result):
				base(requestId, result)
			{}
		}

		/// <summary>
		/// <see cref="IStartStopClient.StopServerResponse"/>
		/// </summary>
		public sealed class StopServerResponse :
			ServiceClientBaseData
		{
			/// <summary>
			/// Create client side instance of server reply.
			/// </summary>
			/// <param name="requestId">Reference id from client</param>
			/// <param name="result">Exception caused by server. Only <see cref="CommunicationException"/> and <see cref="ServerException"/> are passed to clients</param>
			public StopServerResponse(int requestId, CoDIAException result):
				base(requestId, result)
			{}
		}
	}
}
