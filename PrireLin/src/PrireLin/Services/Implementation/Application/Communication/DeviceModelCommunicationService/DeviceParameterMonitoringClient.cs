/*
 * Receives the master's callbacks for device parameter monitoring and turns them back into
 * sequence steps. Each of the four response methods wraps its arguments in the matching
 * DeviceParameterMonitoringClientData subtype and resumes the co-routine sequence registered under
 * requestId. Value notifications go to any subscribers of DeviceParameterValueNotification. Every
 * callback ends with StimulusFinished, including a notification that has no subscriber.
 */
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService
{
	/// <summary>
	/// The wrapper hands this client to the master in place of the real caller, so the master's
	/// replies come back here rather than going straight to the caller.
	/// </summary>
	public class DeviceParameterMonitoringClient : StimulusServiceBase, IDeviceParameterMonitoringClient
	{
		public delegate void DeviceParameterValueNotificationDelegate(ConnectionHandle handle, DeviceParameterValue[] deviceParameters);
		public event DeviceParameterValueNotificationDelegate DeviceParameterValueNotification;

		void IDeviceParameterMonitoringClient.DeviceParameterValueNotification(ConnectionHandle handle, DeviceParameterValue[] deviceParameters)
		{
			// The null check lets a notification arrive with no subscriber, and StimulusFinished
			// still runs either way.
			if (DeviceParameterValueNotification != null)
				DeviceParameterValueNotification(handle, deviceParameters);
			StimulusFinished();
		}

		public void MonitorDeviceParametersResponse(int requestId, BrinoLinException result, ConnectionHandle handle)
		{
			LogTrace.Method.Enter(this, "MonitorDeviceParametersResponse", requestId, result, handle);
			// The response type, not a field, tells the waiting sequence which request this
			// answers. The wrapper asserts that type before reading ResponseCode and Handle.
			DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse response = new DeviceParameterMonitoringClientData.MonitorDeviceParametersResponse(requestId, result, handle);
			// Resumes the sequence suspended under requestId and hands it this response as its
			// result.
			CoRoutine.ContinueSequence(requestId, response);
			StimulusFinished();
		}

		public void UnmonitorDeviceParametersResponse(int requestId, BrinoLinException result, ConnectionHandle handle)
		{
			LogTrace.Method.Enter(this, "UnmonitorDeviceParametersResponse", requestId, result, handle);
			DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse response = new DeviceParameterMonitoringClientData.UnmonitorDeviceParametersResponse(requestId, result, handle);
			CoRoutine.ContinueSequence(requestId, response);
			StimulusFinished();
		}

		public void MonitoredDeviceParametersInvalidResponse(int requestId, BrinoLinException result, ConnectionHandle handle)
		{
			LogTrace.Method.Enter(this, "MonitoredDeviceParametersInvalidResponse", requestId, result, handle);
			DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse response = new DeviceParameterMonitoringClientData.MonitoredDeviceParametersInvalidResponse(requestId, result, handle);
			CoRoutine.ContinueSequence(requestId, response);
			StimulusFinished();
		}

		public void MonitoredDeviceParametersContextChangedResponse(int requestId, BrinoLinException result, ConnectionHandle handle)
		{
			LogTrace.Method.Enter(this, "MonitoredDeviceParametersContextChangedResponse", requestId, result, handle);
			DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse response = new DeviceParameterMonitoringClientData.MonitoredDeviceParametersContextChangedResponse(requestId, result, handle);
			CoRoutine.ContinueSequence(requestId, response);
			StimulusFinished();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Clearing the event drops the wrapper's subscription, so no further notification
			// reaches a disposed wrapper through this client.
			if (disposing)
				DeviceParameterValueNotification = null;
		}
	}
}
