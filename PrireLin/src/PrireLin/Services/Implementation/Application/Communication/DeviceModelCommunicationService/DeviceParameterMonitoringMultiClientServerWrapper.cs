/*
 * Adapts one caller's IDeviceParameterMonitoringServer requests onto a master shared by several
 * clients. Each request starts a fresh SequenceContext in the configured sequence domain, calls
 * the master's matching Sequence_ method on a child context with the wrapper's own
 * DeviceParameterMonitoringClient as reply target, and suspends. When that client resumes the
 * sequence with a typed response, the reply step checks its type and calls the original client
 * with the caller's request id plus the response's code and handle. Value notifications take a
 * separate path: the constructor subscribes to the co-routine client's event, which forwards them
 * to the original client.
 */
using System;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients;
using BrinoLin.Services.Application.Communication;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService
{
	public class DeviceParameterMonitoringMultiClientServerWrapper : ServiceBase, IDeviceParameterMonitoringServer
	{
		/// <summary>
		/// The caller that receives both replies and notifications. Dispose sets it to null.
		/// </summary>
		private IDeviceParameterMonitoringClient   _originalClient;
		private IDeviceParameterMonitoringMultiClientServer _master;
		/// <summary>
		/// Reply target handed to the master in every forwarded request. Its event is the only
		/// route by which value notifications reach the original client.
		/// </summary>
		private DeviceParameterMonitoringClient _myCoRoutineClient;
		/// <summary>
		/// Names the domain of every SequenceContext this wrapper creates.
		/// </summary>
		private readonly string _sequenceDomainName;



		/// <summary>
		/// Builds its own co-routine client, which Dispose later releases.
		/// </summary>
		public DeviceParameterMonitoringMultiClientServerWrapper(string sequenceDomainName, IDeviceParameterMonitoringMultiClientServer master, IDeviceParameterMonitoringClient originalClient):
			this(sequenceDomainName, master, originalClient, new DeviceParameterMonitoringClient())
		{
		}

		/// <summary>
		/// The subscription is made here, before any request can be forwarded, so notifications the
		/// master sends through myCoRoutineClient reach the original client from the first request
		/// on.
		/// </summary>
		protected DeviceParameterMonitoringMultiClientServerWrapper(string sequenceDomainName, IDeviceParameterMonitoringMultiClientServer master, IDeviceParameterMonitoringClient originalClient, DeviceParameterMonitoringClient myCoRoutineClient)
		{
			_sequenceDomainName=sequenceDomainName;
			_master = master;
			_originalClient = originalClient;
			_myCoRoutineClient=myCoRoutineClient;
			_myCoRoutineClient.DeviceParameterValueNotification+=new DeviceParameterMonitoringClient.DeviceParameterValueNotificationDelegate(DeviceParameterValueNotification);
		}

		/// <summary>
		/// The wrapper owns the original client and the co-routine client: each one that is
		/// disposable is disposed here, so neither may be shared with code that outlives this
		/// wrapper. The master is shared with the other wrappers and stays with its owner.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_originalClient != null && _originalClient is IDisposable)
					(_originalClient as IDisposable).Dispose();
				_originalClient = null;
				_master = null;
				if (_myCoRoutineClient != null)
					_myCoRoutineClient.Dispose();
				_myCoRoutineClient=null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs when the co-routine client raises its event and passes the values on unchanged.
		/// </summary>
		private void DeviceParameterValueNotification(ConnectionHandle handle, DeviceParameterValue[] deviceParameters)
		{
			_originalClient.DeviceParameterValueNotification(handle, deviceParameters);
		}

		/// <summary>
		/// A new SequenceContext per call keeps this request's position and result apart from any
		/// other request in flight.
		/// </summary>
		void IDeviceParameterMonitoringServer.MonitorDeviceParametersRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			Sequence_MonitorDeviceParametersRequest(new SequenceContext(_sequenceDomainName), requestId, handle, deviceParameters);
		}

		void IDeviceParameterMonitoringServer.UnmonitorDeviceParametersRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			Sequence_UnmonitorDeviceParametersRequest(new SequenceContext(_sequenceDomainName), requestId, handle, deviceParameters);
		}

		void IDeviceParameterMonitoringServer.MonitoredDeviceParametersInvalidRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			Sequence_MonitoredDeviceParametersInvalidRequest(new SequenceContext(_sequenceDomainName), requestId, handle, deviceParameters);
		}

		void IDeviceParameterMonitoringServer.MonitoredDeviceParametersContextChangedRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters)
		{
			Sequence_MonitoredDeviceParametersContextChangedRequest(new SequenceContext(_sequenceDomainName), requestId, handle, oldDeviceParameters, newDeviceParameters);
		}

		/// <summary>
		/// A master set to null by Dispose trips the DbC assertion before anything is forwarded.
		/// The forward delegate captures handle and deviceParameters for the master call. The reply
		/// delegate captures the caller's own requestId, which is never passed to the master.
		/// </summary>
		private void Sequence_MonitorDeviceParametersRequest(SequenceContext context, int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			DbC.Assert(this, _master != null, "I have no master to call!", null);
			Sequence_ForwardToMaster(context, delegate(SequenceContext child) { _master.Sequence_MonitorDeviceParametersRequest(child, _myCoRoutineClient, handle, deviceParameters); }, delegate
			{
				DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse));
				// The assertion above guards this as-cast, which would give null for any other
				// response type.
				DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse response = context.ExecutionResult.Result as DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse;
				// The handle passed on is the one carried in the response, not the handle from the
				// request.
				_originalClient.MonitorDeviceParametersResponse(requestId, response.ResponseCode, response.Handle);
			});
		}

		private void Sequence_UnmonitorDeviceParametersRequest(SequenceContext context, int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			// Same forward-and-reply shape as the monitor request. Only the master method, the
			// expected response type and the client callback differ.
			DbC.Assert(this, _master != null, "I have no master to call!", null);
			Sequence_ForwardToMaster(context, delegate(SequenceContext child) { _master.Sequence_UnmonitorDeviceParametersRequest(child, _myCoRoutineClient, handle, deviceParameters); }, delegate
			{
				DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse));
				DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse response = context.ExecutionResult.Result as DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse;
				_originalClient.UnmonitorDeviceParametersResponse(requestId, response.ResponseCode, response.Handle);
			});
		}

		private void Sequence_MonitoredDeviceParametersInvalidRequest(SequenceContext context, int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			DbC.Assert(this, _master != null, "I have no master to call!", null);
			Sequence_ForwardToMaster(context, delegate(SequenceContext child) { _master.Sequence_MonitoredDeviceParametersInvalidRequest(child, _myCoRoutineClient, handle, deviceParameters); }, delegate
			{
				DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse));
				DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse response = context.ExecutionResult.Result as DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse;
				_originalClient.MonitoredDeviceParametersInvalidResponse(requestId, response.ResponseCode, response.Handle);
			});
		}

		/// <summary>
		/// Differs from the other three only in carrying both the old and the new descriptions to
		/// the master.
		/// </summary>
		private void Sequence_MonitoredDeviceParametersContextChangedRequest(SequenceContext context, int requestId, ConnectionHandle handle, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters)
		{
			DbC.Assert(this, _master != null, "I have no master to call!", null);
			Sequence_ForwardToMaster(context, delegate(SequenceContext child) { _master.Sequence_MonitoredDeviceParametersContextChangedRequest(child, _myCoRoutineClient, handle, oldDeviceParameters, newDeviceParameters); }, delegate
			{
				DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse));
				DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse response = context.ExecutionResult.Result as DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse;
				_originalClient.MonitoredDeviceParametersContextChangedResponse(requestId, response.ResponseCode, response.Handle);
			});
		}

		/// <summary>
		/// The sequence of each request, in the processed form that the framework runs: forward to the master on a
		/// child context (position 0), then, once the co-routine client's reply resumed it (position 1), pass the reply on.
		/// </summary>
		private void Sequence_ForwardToMaster(SequenceContext context, Action<SequenceContext> forward, Action reply)
		{
			// Registering the proxy as SequenceFunction lets the framework call back into this
			// sequence when it resumes. The proxy rebuilds its arguments from the context rather
			// than from this call.
			context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ForwardToMaster_Proxy);
			// forward and reply become SequenceParameters 0 and 1, in that order, and the proxy's
			// casts depend on that order.
			CoRoutine.ExecuteSequence(context, forward, reply);
		}

		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
		private static void Sequence_ForwardToMaster_Proxy(SequenceContext context)
		{
			Sequence_ForwardToMaster_Impl(context, (Action<SequenceContext>)context.SequenceParameters[0], (Action)context.SequenceParameters[1]);
		}

		private static void Sequence_ForwardToMaster_Impl(SequenceContext context, Action<SequenceContext> forward, Action reply)
		{
			// Positions other than 0 and 1 are rejected: below 0 the sequence has not started, and
			// above 1 it has already run its reply.
			if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			if (context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
			// Position 0 is the first entry: forward on a new child context, then yield.
			if (context.ExecutionPosition == 0)
			{
				forward(context.NewChild());
				context.Yield();
				// True means the sequence now waits for a response and this call ends, and on
				// re-entry at position 1 this block is skipped. Example: a
				// MonitorDeviceParametersRequest enters at 0, forwards to the master and returns
				// here. The co-routine client's ContinueSequence then brings it back at 1, where
				// only reply and the Finished state run.
				if (context.WaitForResponse(1)) return;
				// When no wait is needed, execution falls straight through to reply in the same
				// call, with BreakAfterYield set first.
				context.BreakAfterYield = true;
			}
			reply();
			// Marks the sequence done, and any later entry beyond position 1 throws
			// ExecutionFinishedException.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
	}
}
