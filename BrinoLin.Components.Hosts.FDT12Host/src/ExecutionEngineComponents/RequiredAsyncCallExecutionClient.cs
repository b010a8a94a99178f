using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Exit;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents
{
	/// <summary>
	/// Stellt einen vom Engine verwendeten Client für die asynchrone
	/// Ausführung bereit, der die Antwortergebnisse der Aufrufe an
	/// den korrespondierenden CoRoutine-Gegenstück zurückleitet.
	/// </summary>
	internal class RequiredAsyncCallExecutionClient : IAsyncCallExecutionClient
	{
		#region member variables

		#region property Server

		private IAsyncCallExecutionServer _Server;
		public IAsyncCallExecutionServer Server
		{
			get { return _Server; }
		}

		#endregion

		#endregion

		#region constructors

		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public RequiredAsyncCallExecutionClient()
		{
			_Server = null;
		}

		#endregion

		#region public methods

		/// <summary>
		/// Setzt die Referenze auf den Server, die für die Ausführung angeboten wird.
		/// </summary>
		public void SetRequiredServer(IAsyncCallExecutionServer server)
		{
			DbC.Require(this, _Server == null, "Server was initilized before.");
			_Server = server;
		}

		#endregion

		#region IAsyncCallExecutionClient Members

		/// <summary>
		/// Leitet das Ergebnis die mittels <b>requestId</b> identifizierte asynchrone Ausführung weiter.
		/// </summary>
		void IAsyncCallExecutionClient.ExecuteResponse(int requestId, CoDIAException result, IAsyncCallContainer responseCall)
		{
			// Resumes the sequence registered under requestId with the result and response
			// parameters.
			CoRoutine.ContinueSequence(requestId, result, responseCall.AsyncCallParameter);
		}

		#endregion
	}
}
