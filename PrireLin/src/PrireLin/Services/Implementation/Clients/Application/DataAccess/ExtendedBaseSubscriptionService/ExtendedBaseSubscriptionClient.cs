/*
 * Receives callbacks from a subscription server and turns each one into either an event or the
 * continuation of a waiting sequence. PublishNotification raises Published for pushed data. Each
 * response method wraps its arguments in a response data object and hands it to
 * CoRoutine.ContinueSequence, keyed by the request id. Every callback ends with StimulusFinished,
 * after the event handlers or the continuation have returned.
 */
namespace PrireLin.Services.Implementation.Clients.Application.DataAccess.ExtendedBaseSubscriptionService
{
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
    using BrinoLin.Services.Implementation;
    using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
    using PrireLin.Services.Application.DataAccess;
    using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

    /// <summary>
    /// Client of resource provider service:
    /// <list type="bullet">
    /// <item>
    /// 	<description>Executes requests from server</description>
    /// </item>
    /// <item>
    /// 	<description>Sends responses to server</description>
    /// </item>
    /// <item>
    /// 	<description>Sends notifications to sender of subscribe requests</description>
    /// </item>
    /// </list>
    /// </summary>
    /// <remarks>A class can implement multiple clients. Every client is exactly defined through its interface.</remarks>
    public sealed class ExtendedBaseSubscriptionClient : StimulusServiceBase, IExtendedBaseSubscriptionClient
    {
        #region Events
        /// <summary>
        /// Handlers receive the notification array exactly as the server delivered it.
        /// </summary>
        public delegate void PublishedEventHandler(PublishNotificationData[] data);

        public event PublishedEventHandler Published;
        #endregion

        #region IExtendedBaseSubscriptionClient implementation
        
        public void PublishNotification(PublishNotificationData[] data)
        {
            LogTrace.Method.Enter(this, "PublishNotification", data);

            // With no subscribers the data is dropped, but StimulusFinished still runs; if a
            // handler throws, StimulusFinished is never reached.
            if(Published != null)
            {
                Published(data);
            }

            StimulusFinished();
        }
        #endregion

        #region IBaseSubscriptionClient implementation
        
        /// <summary>
        /// These are explicit interface implementations, so the response methods are reachable only
        /// through an IBaseSubscriptionClient or IExtendedBaseSubscriptionClient reference, not
        /// through the class.
        /// </summary>
        void IBaseSubscriptionClient.PublishResponse(
            int requestId,
            CoDIAException result, 
            PublishNotificationData[] data)
        {
            LogTrace.Method.Enter(this, "PublishResponse", requestId, result, data);

            var response = new BaseSubscriptionClientData.PublishResponse(requestId, result, data);
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }
        
        void IBaseSubscriptionClient.SubscribeResponse(
            int requestId,
            CoDIAException result, 
            int[] clientReferences,
            int subscriptionId)
        {
            // The log entry uses the name SubscribeMultipleObjectsResponse rather than the
            // method's own name, so trace searches must use that string.
            LogTrace.Method.Enter(this, 
                "SubscribeMultipleObjectsResponse", 
                requestId, 
                result,
                clientReferences,
                subscriptionId
            );

            // The client references and subscription id are carried unchanged into the response
            // object for the continued sequence.
            var response = new BaseSubscriptionClientData.SubscribeResponse(
                requestId, 
                result,                 
                clientReferences,
                subscriptionId
             );
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }


        void IBaseSubscriptionClient.UnsubscribeResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "UnsubscribeResponse", requestId, result);

            var response = new BaseSubscriptionClientData.UnsubscribeResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }

        void IExtendedBaseSubscriptionClient.ExecuteMultipleResponse(int requestId, CoDIAException result, SubscribeResponseContainer[] subscribeResponses, UnsubscribeResponseContainer[] unsubscribeResponses)
        {
            // Only the request id and result are traced; the subscribe and unsubscribe containers
            // are left out of the log.
            LogTrace.Method.Enter(this,
                "ExecuteMultipleResponse",
                requestId,
                result
            );

            // Both container arrays travel together in one ExecuteMultipleResponse, so a single
            // continuation receives both.
            var response = new ExtendedBaseSubscriptionClientData.ExecuteMultipleResponse(
                requestId,
                result,
                subscribeResponses,
                unsubscribeResponses
            );
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }
        #endregion
    }
}
