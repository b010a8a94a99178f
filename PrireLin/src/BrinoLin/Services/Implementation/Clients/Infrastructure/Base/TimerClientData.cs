using BrinoLin.Services.Implementation.Clients.Infrastructure.Base;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.Base
{
	/// <summary>
	/// Contains the response data classes of TimerClient.
	/// </summary>
	public sealed class TimerClientData
	{
		/// <summary>
		/// The private constructor keeps this class a container for the nested response types only.
		/// </summary>
		private TimerClientData()
		{
		}
		#region StartTimerRequest
		/// <summary>
		/// Encapsulates the response data of the StartTimerRequest service request.
		/// </summary>
		public class StartTimerResponse : ServiceClientBaseData   
		{
			/// <summary>
			/// Identifier of the started timer, which a later stop request uses.
			/// </summary>
			public readonly int TimerId;


			/// <summary>
			/// The result exception is passed to the base together with the request id; the shown
			/// code does not show whether a failed start also carries a meaningful timerId.
			/// </summary>
			public StartTimerResponse( int requestId, CoDIAException result, int timerId) : 
				base ( requestId, result )
			{
				TimerId = timerId;
			}
		}
		#endregion
		#region StopTimerRequest
		/// <summary>
		/// Encapsulates the response data of the StopTimerRequest service request.
		/// </summary>
		public class StopTimerResponse : ServiceClientBaseData    
		{

			/// <summary>
			/// Stop, delay and synchronize responses carry only the request id and result, with no
			/// extra data.
			/// </summary>
			public StopTimerResponse( int requestId, CoDIAException result) : 
				base ( requestId, result )
			{
			}
		}
		#endregion
		#region DelayRequest
		/// <summary>
		/// Encapsulates the response data of the DelayRequest service request.
		/// </summary>
		public class DelayResponse : ServiceClientBaseData   
		{

			public DelayResponse( int requestId, CoDIAException result) : 
				base ( requestId, result )
			{
			}
		}
		#endregion
		#region SynchronizeRequest
		/// <summary>
		/// Encapsulates the response data of the SynchronizeRequest service request.
		/// </summary>
		public class SynchronizeResponse : ServiceClientBaseData   
		{

			public SynchronizeResponse( int requestId, CoDIAException result) : 
				base ( requestId, result )
			{
			}
		}
		#endregion
	}
}
