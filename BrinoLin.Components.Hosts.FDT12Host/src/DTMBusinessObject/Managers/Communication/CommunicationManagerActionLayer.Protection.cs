using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	internal partial class CommunicationManagerActionLayer
	{
		/// <summary>
		/// Protecting a connection is not offered on the FDT communication path: the request is
		/// answered as failed to the provided service that sent it (the first request parameter).
		/// </summary>
		public void ProtectConnectionResponseFailed(Int32 callIdentifier, CallRuntimeInformation requestCall)
		{
			RespondFailed(callIdentifier, requestCall, "ProtectConnectionResponseFailed");
		}

		/// <summary>
		/// Unprotecting a connection is not offered either; answered as failed like ProtectConnection.
		/// </summary>
		public void UnprotectConnectionResponseFailed(Int32 callIdentifier, CallRuntimeInformation requestCall)
		{
			RespondFailed(callIdentifier, requestCall, "UnprotectConnectionResponseFailed");
		}

		private void RespondFailed(Int32 callIdentifier, CallRuntimeInformation requestCall, string methodName)
		{
			LogTrace.Communication.Enter(this, methodName, callIdentifier, requestCall);
			ISignalConnector requester = requestCall.DestinationMethodParameters[0] as ISignalConnector;
			DbC.Require(this, requester != null, "The request has to name its sender as first parameter.");
			CallRuntimeInformation response = requestCall.CreateResponse(false);
			requester.Execute(callIdentifier, response);
			LogTrace.Communication.TerminateNormally(this, methodName, response);
		}
	}
}
