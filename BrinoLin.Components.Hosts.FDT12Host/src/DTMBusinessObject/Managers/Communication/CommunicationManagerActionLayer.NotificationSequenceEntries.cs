using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	/// <summary>
	/// The entry points of the three sequences of CommunicationManagerActionLayer.Notifications.cs, whose bodies
	/// are in the processed form (the _Impl methods) but were called directly: each entry point
	/// hands its body and arguments to CoRoutine.ExecuteSequence, and the proxy passes the arguments
	/// back from the context's SequenceParameters, where the bodies also keep them across a Yield.
	/// </summary>
	internal partial class CommunicationManagerActionLayer
	{
		// The frame's state machine may answer the online state change while the body still runs (before its Yield).
		[SequenceImplementationFound]
		[SynchronousExecutionAllowed]
		private void Sequence_OnOnlineStateChangedRequest_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_OnOnlineStateChangedRequest_Impl(context, (bool)parameters[0]);
		}

		private void Sequence_OnOnlineStateChangedRequest(SequenceContext context, bool onlineState)
		{
			StartSequence(context, new SequenceFunction(Sequence_OnOnlineStateChangedRequest_Proxy), onlineState);
		}

		[SequenceImplementationFound]
		private void Sequence_OnPreparedToReleaseCommunicationRequest_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_OnPreparedToReleaseCommunicationRequest_Impl(context, (DtmReference)parameters[0]);
		}

		private void Sequence_OnPreparedToReleaseCommunicationRequest(SequenceContext context, DtmReference dtmReference)
		{
			StartSequence(context, new SequenceFunction(Sequence_OnPreparedToReleaseCommunicationRequest_Proxy), dtmReference);
		}

		[SequenceImplementationFound]
		private void Sequence_GetDtmType_Proxy(SequenceContext context)
		{
			Sequence_GetDtmType_Impl(context);
		}

		private void Sequence_GetDtmType(SequenceContext context)
		{
			StartSequence(context, new SequenceFunction(Sequence_GetDtmType_Proxy));
		}

		private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, params object[] parameters)
		{
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, parameters);
		}
	}
}
