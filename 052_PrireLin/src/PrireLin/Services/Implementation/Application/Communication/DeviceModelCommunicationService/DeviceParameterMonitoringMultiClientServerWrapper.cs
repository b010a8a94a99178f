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
	/// <summary>
	/// Presents one client's view of a shared multi-client server: requests from the client are
	/// forwarded to the master through a private co-routine client, and replies and value
	/// notifications are handed back to the client that asked.
	/// </summary>
	public class DeviceParameterMonitoringMultiClientServerWrapper : ServiceBase, IDeviceParameterMonitoringServer
	{
		private IDeviceParameterMonitoringClient   _originalClient;
		private IDeviceParameterMonitoringMultiClientServer _master;
		private DeviceParameterMonitoringClient _myCoRoutineClient;
		private readonly string _sequenceDomainName;



		/// <summary>
		/// The public constructor always creates its own co-routine client, so each wrapper gets a
		/// separate reply channel to the master.
		/// </summary>
		public DeviceParameterMonitoringMultiClientServerWrapper(string sequenceDomainName, IDeviceParameterMonitoringMultiClientServer master, IDeviceParameterMonitoringClient originalClient):
			this(sequenceDomainName, master, originalClient, new DeviceParameterMonitoringClient())
		{
		}

		/// <summary>
		/// The co-routine client is a parameter so a derived class can supply its own; whatever is
		/// passed is disposed together with this wrapper.
		/// </summary>
		protected DeviceParameterMonitoringMultiClientServerWrapper(string sequenceDomainName, IDeviceParameterMonitoringMultiClientServer master, IDeviceParameterMonitoringClient originalClient, DeviceParameterMonitoringClient myCoRoutineClient)
		{
			_sequenceDomainName=sequenceDomainName;
			_master = master;
			_originalClient = originalClient;
			_myCoRoutineClient=myCoRoutineClient;
			// Value notifications arriving on the co-routine client are relayed to the original
			// client; without this subscription the client would get replies but never values.
			_myCoRoutineClient.DeviceParameterValueNotification+=new DeviceParameterMonitoringClient.DeviceParameterValueNotificationDelegate(DeviceParameterValueNotification);
		}

		/// <summary>
		/// The wrapper owns the original client, the master and the co-routine client: each one
		/// that is disposable is disposed here, so none of them may be shared with code that
		/// outlives this wrapper.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_originalClient != null && _originalClient is IDisposable)
					(_originalClient as IDisposable).Dispose();
				if (_master != null && _master is IDisposable)
					(_master as IDisposable).Dispose();
				// Fields are cleared after disposal, so any later request fails the master
				// assertion instead of calling a disposed object.
				_originalClient = null;
				_master = null;
				if (_myCoRoutineClient != null)
					_myCoRoutineClient.Dispose();
				_myCoRoutineClient=null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs whenever the master pushes values to the co-routine client; assumes the wrapper has
		/// not been disposed, since the original client is then null.
		/// </summary>
		private void DeviceParameterValueNotification(ConnectionHandle handle, DeviceParameterValue[] deviceParameters)
		{
			_originalClient.DeviceParameterValueNotification(handle, deviceParameters);
		}

		void IDeviceParameterMonitoringServer.MonitorDeviceParametersRequest(int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			// Every request starts a fresh sequence context in the configured domain, so
			// concurrent requests from the same client do not share state.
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
		/// Sequence step: forward to the master on a child context, yield until the co-routine
		/// client resumes this sequence, then pass the reply on.
		/// </summary>
		private void Sequence_MonitorDeviceParametersRequest(SequenceContext context, int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			DbC.Assert(this, _master != null, "I have no master to call!", null);
			// The co-routine client, not the original client, is given to the master, so the reply
			// resumes this sequence rather than going straight to the caller.
			_master.Sequence_MonitorDeviceParametersRequest(context.NewChild(), _myCoRoutineClient, handle, deviceParameters);
			// Execution suspends here; the lines below run only after the master's response
			// resumes the context.
			context.Yield();

			// Guards the cast below: a result of another type would make the cast return null and
			// fail on the response fields.
			DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse));
			DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse response = context.ExecutionResult.Result as DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse;
			// The caller's request id is used for the reply, and the response code and handle are
			// taken from the master's answer.
			_originalClient.MonitorDeviceParametersResponse(requestId, response.ResponseCode, response.Handle);
		}

		private void Sequence_UnmonitorDeviceParametersRequest(SequenceContext context, int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			DbC.Assert(this, _master != null, "I have no master to call!", null);
			_master.Sequence_UnmonitorDeviceParametersRequest(context.NewChild(), _myCoRoutineClient, handle, deviceParameters);
			context.Yield();

			DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse));
			DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse response = context.ExecutionResult.Result as DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse;
			_originalClient.UnmonitorDeviceParametersResponse(requestId, response.ResponseCode, response.Handle);
		}

		private void Sequence_MonitoredDeviceParametersInvalidRequest(SequenceContext context, int requestId, ConnectionHandle handle, DeviceParameterDescription[] deviceParameters)
		{
			DbC.Assert(this, _master != null, "I have no master to call!", null);
			_master.Sequence_MonitoredDeviceParametersInvalidRequest(context.NewChild(), _myCoRoutineClient, handle, deviceParameters);
			context.Yield();

			DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse));
			DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse response = context.ExecutionResult.Result as DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse;
			_originalClient.MonitoredDeviceParametersInvalidResponse(requestId, response.ResponseCode, response.Handle);
		}

		private void Sequence_MonitoredDeviceParametersContextChangedRequest(SequenceContext context, int requestId, ConnectionHandle handle, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters)
		{
			DbC.Assert(this, _master != null, "I have no master to call!", null);
			_master.Sequence_MonitoredDeviceParametersContextChangedRequest(context.NewChild(), _myCoRoutineClient, handle, oldDeviceParameters, newDeviceParameters);
			context.Yield();

			DbC.AssertResponseType(this, context, typeof(DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse));
			DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse response = context.ExecutionResult.Result as DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse;
			_originalClient.MonitoredDeviceParametersContextChangedResponse(requestId, response.ResponseCode, response.Handle);
		}
	}
}
