using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	/// <summary>
	/// During the establishment of a connection between clients and server a transparent client is provided by the client management. 
	/// It passes all method calls through to the actually used client.
	/// 
	/// To provide a client of a service use <see cref="BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ModuleManager.ModuleManager"/>.
	/// </summary>
	internal class TransparentFunctionExecutionClient : TransparentBaseClient, IFunctionExecutionClient
	{
		/// <summary>
		/// Null until the connection is established; notifications that arrive earlier fail the
		/// contract check.
		/// </summary>
		private IFunctionExecutionClient _Client;

		#region ctor
		internal TransparentFunctionExecutionClient()
		{
			_Client = null;
		}
		#endregion

		#region IFunctionExecutionClient Members

		/// <summary>
		/// Rejects any client that is not a function-execution client, so the cast below never
		/// yields null after the check passes.
		/// </summary>
		internal override void SetClient(IAbstractClient client)
		{
			DbC.Require(this, client as IFunctionExecutionClient != null, "IFunctionExecutionClient is necessary.");

			_Client = client as IFunctionExecutionClient;
		}

        public void InvokeFunctionResponse(int requestId, BrinoLinException result, FunctionInstanceHandle functionHandle)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.InvokeFunctionResponse(requestId, result, functionHandle);
        }

        /// <summary>
        /// Notifications carry no request id, so they are forwarded exactly like the responses.
        /// </summary>
        public void FunctionFinishedNotification(BrinoLinException error, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.FunctionFinishedNotification(error, functionHandle, functionResult);
        }

        public void CancelResponse(int requestId, BrinoLinException result, FunctionInstanceHandle functionHandle)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.CancelResponse(requestId, result, functionHandle);
        }

        /// <summary>
        /// The percent value is forwarded as received, without clamping to 100.
        /// </summary>
        public void ProgressNotification(FunctionInstanceHandle functionHandle, uint percent)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.ProgressNotification(functionHandle, percent);
        }

		#endregion
	}
}
