using System.Collections.Generic;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Infrastructure.Exceptions;


namespace PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService
{
  /// <summary>
  /// Extended client interface that adds multiple calls that the base interface does not support.
  /// </summary>
  public interface IExtendedBaseSubscriptionClient : BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient
  {
    //
    #region Methods

    /// <summary>
    /// Returns results of grouped <c>CoDIA standard SubscribeRequest</c> and <c>CoDIA standard UnsubscribeRequest</c> calls.
    /// </summary>
    /// <param name="requestId">The request ID of the original request.</param>
    /// <param name="result">A CoDIA result object indicating the execution result.</param>
    /// <param name="subscribeResponses">List of responses to CoDIA standard <c>SubscribeRequest</c> calls.</param>
    /// <param name="unsubscribeResponses">List of results of CoDIA standard <c>UnsubscribeRequest</c> calls.</param> 
    void ExecuteMultipleResponse(
      int requestId,
      CoDIAException result,
      SubscribeResponseContainer[] subscribeResponses,
      UnsubscribeResponseContainer[] unsubscribeResponses);

    #endregion
  }
}
