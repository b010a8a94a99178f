/*
 * Typed result records for the four monitoring replies. An abstract base stores the connection
 * handle next to the request id and exception kept by ServiceClientBaseData. Four nested
 * subclasses add no members, so the receiving sequence tells the replies apart by type alone.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Implementation.Clients;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService
{
	public abstract class DeviceParameterMonitoringClientData : ServiceClientBaseData
	{
		/// <summary>
		/// Set once by the constructor and exposed only through the read-only Handle property.
		/// </summary>
		private ConnectionHandle _handle;
		public ConnectionHandle Handle
		{
			get 
			{
				return _handle;
			}
		}
		
		/// <summary>
		/// The exception argument is the reply's outcome, and the wrapper forwards it to the caller
		/// as ResponseCode.
		/// </summary>
		protected DeviceParameterMonitoringClientData(int requestId, BrinoLinException response, ConnectionHandle handle) : base(requestId, response)
		{
			_handle=handle;
		}
		
		/// <summary>
		/// Adds no members. Its type is what the wrapper's DbC.AssertResponseType check and as-cast
		/// match on.
		/// </summary>
		public class MonitorDeviceParametersResponse : DeviceParameterMonitoringClientData
		{
			public MonitorDeviceParametersResponse(int requestId, BrinoLinException response, ConnectionHandle handle) : base(requestId, response, handle)
			{
				
			}
		}
		
		public class UnmonitorDeviceParametersResponse : DeviceParameterMonitoringClientData
		{
			public UnmonitorDeviceParametersResponse(int requestId, BrinoLinException response, ConnectionHandle handle) : base(requestId, response, handle)
			{
				
			}
		}
		
		public class MonitoredDeviceParametersInvalidResponse : DeviceParameterMonitoringClientData
		{
			public MonitoredDeviceParametersInvalidResponse(int requestId, BrinoLinException response, ConnectionHandle handle) : base(requestId, response, handle)
			{
				
			}
		}
		
		public class MonitoredDeviceParametersContextChangedResponse : DeviceParameterMonitoringClientData
		{
			public MonitoredDeviceParametersContextChangedResponse(int requestId, BrinoLinException response, ConnectionHandle handle) : base(requestId, response, handle)
			{
				
			}
		}
	}
}
