/*
 * Groups the response data classes that carry the outcome of application initialization requests.
 * Each one passes requestId and result to ServiceClientBaseData, and only
 * GetControlFactoryResponse adds a payload.
 */
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.Base
{
	/// <summary>
	/// The private constructor makes this class only a container for its nested types; it is never
	/// instantiated.
	/// </summary>
	public sealed class ApplicationInitializationClientData
	{
		public class GetControlFactoryResponse : ServiceClientBaseData
		{
			#region Public Members

			/// <summary>
			/// Assigned once in the constructor without a check, so it may be null if the service
			/// passed none.
			/// </summary>
			public readonly IControlFactory Factory;

			#endregion

			#region Public Methods

			public GetControlFactoryResponse(int requestId, BrinoLinException result, IControlFactory factory)
				: base(requestId, result)
			{
				Factory = factory;
			}

			#endregion
		}

		public class InitializeResponse : ServiceClientBaseData
		{
			#region Public Methods

			public InitializeResponse(int requestId, BrinoLinException result)
				: base(requestId, result)
			{
			}

			#endregion
		}

		public class InitializeApplicationResponse : ServiceClientBaseData
		{
			#region Public Methods

			public InitializeApplicationResponse(int requestId, BrinoLinException result)
				: base(requestId, result)
			{
			}

			#endregion
		}

		public class ReleaseApplicationResponse : ServiceClientBaseData
		{
			#region Public Methods

			public ReleaseApplicationResponse(int requestId, BrinoLinException result)
				: base(requestId, result)
			{
			}

			#endregion
		}

		#region Private Methods

		private ApplicationInitializationClientData()
		{
		}

		#endregion
	}
}
