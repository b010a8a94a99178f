using System.Collections.Generic;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;


namespace PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService
{
  /// <summary>
  /// Extended server interface that adds multiple calls that the base interface does not support.
  /// </summary>
  /// <remarks>
  /// Multiple subscriptions and unsubscriptions will be executed in order of their appearance in the request arrays. Unsubscribe requests will be processed <b>before</b> subscribe requests.
  /// If one unsubscribe request fails the whole request will fail and no actions will be executed on the target server. The same is true when subscribe requests fail.
  /// Multiple subscriptions with the same callback object or callback reference will return PFErrCorrupt, if not allready subscribed. 
  /// Unsubscriptions with non-existing callback objects/references or sessionids/connectionnumbers will return PFErrSessionInvalidReference. 
  /// </remarks>
  public interface IExtendedBaseSubscriptionServer : BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer
  {
    //
    #region Methods

    /// <summary>
    /// Grouped <c>CoDIA standard SubscribeRequest</c> and <c>CoDIA standard UnsubscribeRequest</c> calls.
    /// </summary>
    /// <param name="requestId">Request Id (an unique id to identify the message).</param>
    /// <param name="subscribeRequests">List of CoDIA standard <c>SubscribeRequest</c> objects.</param>
    /// <param name="unsubscribeRequests">List of CoDIA standard <c>UnsubscribeRequest</c> objects.</param>  
    void ExecuteMultipleRequest(
      int requestId,
      SubscribeRequestContainer[] subscribeRequests,
      UnsubscribeRequestContainer[] unsubscribeRequests);

    #endregion
  }
}
