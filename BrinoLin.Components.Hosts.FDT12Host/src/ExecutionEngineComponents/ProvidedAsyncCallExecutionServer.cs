using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents
{
	/// <summary>
	/// Stellt einen von CoDIA zur Verfügung gestellten Server für die
	/// asynchrone Anforderung der Ausführung bereit, der die Ausführungsvorgaben
	/// auf den von der CoDIA verwendetenen Server in synchrone Aufrufe übersetzt.
	/// </summary>
	public class ProvidedAsyncCallExecutionServer : IAsyncCallExecutionServer
	{
		#region member variables

		#region property Client

		private readonly IAsyncCallExecutionClient _Client;
		public IAsyncCallExecutionClient Client
		{
			get { return _Client; }
		}

		#endregion

		/// <summary>
		/// Der vom Komponentenhost für asychrone Aufrufe verwendete Engine.
		/// </summary>
		private readonly IAsyncCallExecutionServer _Engine;
		#endregion

		#region constructors

		/// <summary>
		/// Stellt einen von CoDIA zur Verfügung gestellten Server für die ausgehende
		/// asynchrone Anforderung bereit, der die Ausführungsvorgaben auf den von der CoDIA verwendetenen
		/// Server in synchrone Aufrufe überträgt.
		/// </summary>
		internal ProvidedAsyncCallExecutionServer(IAsyncCallExecutionServer engine, IAsyncCallExecutionClient client)
		{
			this._Engine = engine;
			this._Client = client;
		}

		#endregion

		#region IAsyncCallExecutionServer Members

		/// <remarks>
		/// Die asynchrone Aufrufanforderung verwendet intern den synchronen Engine.
		/// </remarks>
		void IAsyncCallExecutionServer.ExecuteRequest(int requestId, IAsyncCallContainer requestCall)
		{
			// The request id is passed through so the response can be matched to its sequence.
			_Engine.ExecuteRequest(requestId, requestCall);
		}

		#endregion
	}
}
