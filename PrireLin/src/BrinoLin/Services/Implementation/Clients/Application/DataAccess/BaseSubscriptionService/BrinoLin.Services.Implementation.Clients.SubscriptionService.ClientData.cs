/*
 * Defines the response objects returned to subscription service clients: publish notifications,
 * subscribe results carrying client references and a subscription id, and plain unsubscribe
 * acknowledgements. Each response passes its request id and a possible BrinoLinException to
 * ServiceClientBaseData. Each FromResult takes an ExecutionResult's Result, casts it to its own
 * response type and fails a DbC.Ensure check if the cast yields null.
 */
using System;

using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService
{
	using PrireLin.Services.Application.DataAccess;

	/// <summary>
	/// Provides structures that classes transfers to and from the Database AccessService
	/// </summary>
	public static class BaseSubscriptionClientData
	{
		public sealed class PublishResponse : ServiceClientBaseData
		{
			public readonly PublishNotificationData[] Data;

			public PublishResponse(int requestId, BrinoLinException result, PublishNotificationData[] data)
				: base(requestId, result)
			{
				this.Data = data;
			}

		    /// <summary>
		    /// The new modifier hides the base FromResult, so the type used at the call site
		    /// decides which version runs. A Result of any other response type fails the Ensure
		    /// check instead of returning null.
		    /// </summary>
		    public new static PublishResponse FromResult(ExecutionResult executionResult)
			{
				PublishResponse ret = executionResult.Result as PublishResponse;
				DbC.Ensure(typeof(PublishResponse), ret != null, "unexpected async result");
				return ret;
			}
		}

		/// <summary>
		/// Only this response is marked Serializable. Its fields are readonly, so they are set once
		/// in the constructor.
		/// </summary>
		[Serializable]
		public sealed class SubscribeResponse : ServiceClientBaseData
		{
			/// <summary>
			/// The array reference is stored as given, with no copy or null check.
			/// </summary>
			public readonly int[] ClientReferences;
			public readonly int SubscriptionId;

			public SubscribeResponse(int requestId, BrinoLinException result, int[] clientReferences, int subscriptionId)
				: base(requestId, result)
			{
				this.ClientReferences = clientReferences;
				this.SubscriptionId = subscriptionId;
			}

			public new static SubscribeResponse FromResult(ExecutionResult executionResult)
			{
				SubscribeResponse ret = executionResult.Result as SubscribeResponse;
				DbC.Ensure(typeof(SubscribeResponse), ret != null, "unexpected async result");
				return ret;
			}
        }

		public sealed class UnsubscribeResponse : ServiceClientBaseData
		{
			public UnsubscribeResponse(int requestId, BrinoLinException result)
				: base(requestId, result)
			{ }

			public new static UnsubscribeResponse FromResult(ExecutionResult executionResult)
			{
				UnsubscribeResponse ret = executionResult.Result as UnsubscribeResponse;
				DbC.Ensure(typeof(UnsubscribeResponse), ret != null, "unexpected async result");
				return ret;
			}
		}
	}
}
