/*
 * Receives subscription callbacks and turns each one into either an event or the continuation of a
 * waiting sequence. Notifications go out through the Published event. Subscribe, unsubscribe and
 * publish responses are wrapped in response objects and handed to CoRoutine.ContinueSequence under
 * their request id. Every callback ends with StimulusFinished, which raises the base class's
 * finished event once that callback's work is done.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

using PrireLin.Services.Application.DataAccess;

using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService
{
    public sealed class BaseSubscriptionClient : StimulusServiceBase, IBaseSubscriptionClient
    {
        public event PublishedEventHandler Published;

        public delegate void PublishedEventHandler(PrireLin.Services.Application.DataAccess.PublishNotificationData[] data);

        public void PublishNotification(PublishNotificationData[] data)
        {
            LogTrace.Method.Enter(this,"PublishNotification",data);
            // Skips the event when nobody has subscribed; StimulusFinished still runs afterwards.
            if(Published != null)
            {
                Published(data); 
            }
            StimulusFinished();
        }
        public void PublishResponse(int requestId, CoDIAException result,
            PrireLin.Services.Application.DataAccess.PublishNotificationData[] data)
        {
            LogTrace.Method.Enter(this,"PublishResponse",new object[] {requestId,result,data});

            BaseSubscriptionClientData.PublishResponse response = 
                new BaseSubscriptionClientData.PublishResponse(requestId,result,data);
            // Hands the response to the sequence waiting on this requestId.
            CoRoutine.ContinueSequence(requestId,response);
            StimulusFinished();
        }
        public void SubscribeResponse(int requestId, CoDIAException result,
            int[] clientReferences, int subscriptionId)
        {
            LogTrace.Method.Enter(this,"SubscribeMultipleObjectsResponse",new object[] {requestId,result,clientReferences,subscriptionId});
            BaseSubscriptionClientData.SubscribeResponse response = 
                new BaseSubscriptionClientData.SubscribeResponse(requestId,result,clientReferences,subscriptionId);
            CoRoutine.ContinueSequence(requestId,response);
            StimulusFinished();
        }
        public void UnsubscribeResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this,"UnsubscribeResponse",new object[] {requestId,result});
            BaseSubscriptionClientData.UnsubscribeResponse response = 
                new BaseSubscriptionClientData.UnsubscribeResponse(requestId,result);
            CoRoutine.ContinueSequence(requestId,response);
            StimulusFinished();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Clears Published after the base has released the finished-event subscribers, so the
            // disposed client no longer references any handler.
            Published = null;
        }
    }
}
