/*
 * Serves subscription requests for one data-object tree and answers a single registered client. A
 * subscribe request filters the references, builds a SubscriptionDataObject under a fresh id,
 * stores it, replies and then pushes a full publication of the current values; an unsubscribe
 * detaches the subscription and removes it. Publishing walks a subscription's SyncSubscriber
 * chain, sends either every entry or only the flagged ones, and clears the flags it reports. The
 * tree's element event drives change-only publications across all subscriptions once the dataset
 * is stable. A client must be set before requests arrive, and each request handler ends with
 * TransactionFinished on the tree.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Implementation;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.DataAccess;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using ExtendedBaseSubscriptionService = PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{

  public sealed class SubscriptionServer : ServiceBase, ExtendedBaseSubscriptionService.IExtendedBaseSubscriptionServer, IInstanceInfo
  {
    private IDataObjectToplevelTreenode _rootNode;
    private BaseSubscriptionService.IBaseSubscriptionClient _subscriptionClient;
    private ExtendedBaseSubscriptionService.IExtendedBaseSubscriptionClient _extendedSubscriptionClient;
    private IDataReferenceFilter _filter;
    /// <summary>
    /// Subscriptions by id: an entry is added only on a successful subscribe and removed on
    /// unsubscribe or dispose.
    /// </summary>
    private Dictionary<int, SubscriptionDataObject> _subscriberDictionary = new Dictionary<int, SubscriptionDataObject>();
    /// <summary>
    /// Next id to hand out; it starts at 1 and advances on every subscribe attempt.
    /// </summary>
    private int _subscriptionId = 0x1;

    #region Construction + Finalization

    public SubscriptionServer( IDataObjectToplevelTreenode tree, IDataReferenceFilter filter )
      : base()
    {
      DbC.Require( this, tree != null, "TreeNode of given shall not be null!" );

      _rootNode = tree;
      _filter = filter;

      // This handler is what feeds change-only publications, and Dispose removes the same handler.
      _rootNode.TreeElementEvent += new DataObjectTreeElementEventDelegate( _rootNode_TreeElementEvent );
    }

    #endregion

    public IDataObjectToplevelTreenode Treenode
    {
      get { return _rootNode; }
    }

    /// <summary>
    /// Sets the client, obviously
    /// Cannot be set twice
    /// </summary>
    public void SetClient( BaseSubscriptionService.IBaseSubscriptionClient client )
    {
      // A second client is refused by this precondition, and CheckCaller afterwards fails if the
      // client passed in is null.
      DbC.Require( this, _subscriptionClient == null, "Cannot handle multiple clients" );
      _subscriptionClient = client;

      CheckCaller();
    }

    /// <summary>
    /// Sets the extended client, dependent on IBaseSubscriptionClient
    /// Cannot be set twice
    /// </summary>
    public void SetExtendedClient( ExtendedBaseSubscriptionService.IExtendedBaseSubscriptionClient client )
    {
      // Checks the same precondition as SetClient before storing the extended client, then
      // registers it as the base client as well, so plain responses and notifications go to the
      // same object.
      DbC.Require( this, _subscriptionClient == null, "Cannot handle multiple clients" );
      _extendedSubscriptionClient = client;
      SetClient( client );
    }

    /// <summary>
    /// Number of subscribed data objects (even multiple subscriptions of the same data)
    /// </summary>
    public int CountSubscribedObjects
    {
      get
      {
        // Sums the entry counts over all subscriptions, so a data object held by two subscriptions
        // counts twice.
        int count = 0;
        foreach( SubscriptionDataObject list in _subscriberDictionary.Values )
          count += list.Count;
        return count;
      }
    }

    private void CheckCaller()
    {
      DbC.Require( this, _subscriptionClient != null, "Client shall not be null" );
    }

    private CoDIAException SubscribeDataObjectRequestInternal( 
      DataReference[] dataObjects,
      out int subscriptionId, 
      out int[] clientRefs )
    {
      subscriptionId = 0;

      // The id is taken and the counter advanced before the attempt, so a failed attempt still
      // uses up an id.
      SubscriptionDataObject subscription = new SubscriptionDataObject( this, _subscriptionId );
      ++_subscriptionId;

      // Subscription runs on the filtered references, and the returned client references come from
      // that same filtered array, in its order.
      DataReference[] maskedRefs = DataAccessServer.FilterReferences( dataObjects, _filter );

      CoDIAException subscribeResult = subscription.SubscribeDataObjects( maskedRefs );

      if( subscribeResult == CoDIAException.Success )
      {
        subscriptionId = subscription.UniqueID;
        _subscriberDictionary[ subscriptionId ] = subscription; // remember list for unsubscribe

        clientRefs = new int[ maskedRefs.Length ];
        for( int i = 0; i < maskedRefs.Length; ++i )
          clientRefs[ i ] = maskedRefs[ i ].ClientReference;
      }
      else
      {
        // A failed attempt detaches any entries already linked, so its data objects keep no
        // subscriber. The subscription object is not stored and clientRefs is null.
        subscription.UnsubscribeDataObjects();
        clientRefs = null;
      }
      return subscribeResult;
    }

    /// <summary>
    /// An unknown id gives UnknownSubscriptionException and changes nothing.
    /// </summary>
    private CoDIAException UnsubscribeInternal( int subscriptionId )
    {
      DbC.RequireNotDisposed( this, _disposed );

      SubscriptionDataObject subscription;
      if( !_subscriberDictionary.TryGetValue( subscriptionId, out subscription ) )
      {
        return new BaseSubscriptionService.UnknownSubscriptionException();
      }
      subscription.UnsubscribeDataObjects();
      _subscriberDictionary.Remove( subscriptionId );
      return CoDIAException.Success;
    }

    private CoDIAException PublishInternal( int subscriptionId, bool onlyChanges, out PublishNotificationData returnValues )
    {
      DbC.RequireNotDisposed( this, _disposed );

      returnValues = null;
      int count = 0;

      SubscriptionDataObject subscription;
      if( !_subscriberDictionary.TryGetValue( subscriptionId, out subscription ) )
      {
        return new BaseSubscriptionService.UnknownSubscriptionException();
      }
      // First of two passes: it sizes the array by counting only flagged entries when onlyChanges
      // is set, or taking every entry otherwise.
      if( onlyChanges )
      {
        for( SyncSubscriber syncSubscriber = subscription.FirstSyncSubscriber;
             syncSubscriber != null;
             syncSubscriber = syncSubscriber.Next )
        {
          if( syncSubscriber.HasChanges )
            count++;
        }
      }
      else
        count = subscription.Count;

      //--- PUBLISHING ---
      if( count > 0 )
      {
        // When there is nothing to send, returnValues stays null while the result is still
        // Success, and the change-driven callers test for null before notifying.
        BaseSubscriptionService.SubscriptionData[] publication = new BaseSubscriptionService.SubscriptionData[ count ];
        count = 0;

        for( SyncSubscriber syncSubscriber = subscription.FirstSyncSubscriber;
             syncSubscriber != null;
             syncSubscriber = syncSubscriber.Next )
        {
          // Example: three entries with only the second one changed. With onlyChanges set, this
          // gives a one-element array holding that entry; with onlyChanges false, all three are
          // sent as forced data that marks both value and flags as changed.
          if( syncSubscriber.HasChanges || !onlyChanges )
          {
            if( onlyChanges )
              publication[ count ] = syncSubscriber.SubscriptionData;
            else
              publication[ count ] = syncSubscriber.ForcedSubscriptionData;

            // Flags are cleared for every entry sent, on a forced publish too, so a later
            // change-only publish reports only changes made after this one.
            syncSubscriber.ResetChangesFlag();
            ++count;
          }
        }

        returnValues = new PublishNotificationData( subscriptionId, publication );
      }
      return CoDIAException.Success;
    }

    #region IBaseSubscriptionServer Members

    void BaseSubscriptionService.IBaseSubscriptionServer.PublishRequest( int requestId, int subscriptionId )
    {
      LogTrace.Method.Enter( this, "PublishRequest", requestId, subscriptionId );

      DbC.RequireNotDisposed( this, _disposed );

      PublishNotificationData publications;
      // An explicit publish request always sends the full set, not just the changes.
      CoDIAException publishResult = PublishInternal( subscriptionId, false, out publications );

      LogTrace.Method.Call( this, "PublishResponse", requestId, publishResult, subscriptionId, publications );
      // The reply wraps publications in a one-element array whatever the result.
      _subscriptionClient.PublishResponse( requestId, publishResult, new PublishNotificationData[] { publications } );
    }

    /// <summary>
    /// request for subscription
    /// </summary>
    void BaseSubscriptionService.IBaseSubscriptionServer.SubscribeRequest( int requestId, DataReference[] dataObjects )
    {
      LogTrace.Method.Enter( this, "SubscribeRequest", requestId, dataObjects );
      
      DbC.RequireNotDisposed( this, _disposed );
      CheckCaller();

      int subscriptionId;
      int[] clientRefs;
      CoDIAException subscribeResult = SubscribeDataObjectRequestInternal( dataObjects, out subscriptionId, out clientRefs );

      LogTrace.Method.Call( this, "SubscribeMultipleObjectsResponse",
                                 requestId, subscribeResult,
                                 clientRefs, subscriptionId);

      // The response goes out before the initial publication, so the client knows the subscription
      // id before data for it arrives.
      _subscriptionClient.SubscribeResponse( requestId, subscribeResult, clientRefs, subscriptionId );

      // After a successful subscribe, the client receives every subscribed value as a forced
      // publication.
      if( subscribeResult.IsSuccess() )
        FirePublishNotificationInternal( subscriptionId, false, _subscriptionClient );
      
      Treenode.TransactionFinished();
    }

    /// <summary>
    /// unsubscribes data
    /// </summary>
    void BaseSubscriptionService.IBaseSubscriptionServer.UnsubscribeRequest( int requestId, int subscriptionId )
    {
      LogTrace.Method.Enter( this, "UnsubscribeRequest", requestId, subscriptionId );
      
      DbC.RequireNotDisposed( this, _disposed );
      CheckCaller();

      CoDIAException unsubscribeResult = UnsubscribeInternal( subscriptionId );

      LogTrace.Method.Call( this, "UnsubscribeResponse", requestId, unsubscribeResult );

      _subscriptionClient.UnsubscribeResponse( requestId, unsubscribeResult );

      Treenode.TransactionFinished();
    }

    #endregion

    #region IExtendedBaseSubscriptionServer Members

    void ExtendedBaseSubscriptionService.IExtendedBaseSubscriptionServer.ExecuteMultipleRequest( 
      int requestId, 
      ExtendedBaseSubscriptionService.SubscribeRequestContainer[] subscribeRequests, 
      ExtendedBaseSubscriptionService.UnsubscribeRequestContainer[] unsubscribeRequests )
    {
      LogTrace.Method.Enter( this, "ExecuteMultipleRequest", requestId, subscribeRequests, unsubscribeRequests );

      DbC.RequireNotDisposed( this, _disposed );
      // The batched form needs the extended client, which is set only through SetExtendedClient.
      DbC.RequireMemberNotNull( this, _extendedSubscriptionClient );

      // Holds the last failing result among all entries, and stays Success only if every
      // unsubscribe and subscribe succeeded.
      CoDIAException resultSummary = CoDIAException.Success;

      CheckCaller();

      ExtendedBaseSubscriptionService.UnsubscribeResponseContainer[] unsubscribeResponses = null;
      // Unsubscribes are processed before subscribes. Either request array may be null, and its
      // response array is then null too.
      if( unsubscribeRequests != null )
      {
        unsubscribeResponses = new ExtendedBaseSubscriptionService.UnsubscribeResponseContainer[unsubscribeRequests.Length];
        for( int i = 0; i < unsubscribeRequests.Length; ++i )
        {
          unsubscribeResponses[i] = new ExtendedBaseSubscriptionService.UnsubscribeResponseContainer(unsubscribeRequests[i].ClientReference,
                                                                                                     UnsubscribeInternal(unsubscribeRequests[i].SubscriptionId) );
          
          if( !unsubscribeResponses[ i ].Result.IsSuccess() )
            resultSummary = unsubscribeResponses[ i ].Result;
        }
      }
      ExtendedBaseSubscriptionService.SubscribeResponseContainer[ ] subscribeResponses = null;
      if( subscribeRequests != null )
      {
        subscribeResponses = new ExtendedBaseSubscriptionService.SubscribeResponseContainer[subscribeRequests.Length];
        for( int i = 0; i < subscribeRequests.Length; ++i )
        {
          int subscriptionId;
          int[] clientRefs;
          CoDIAException subscribeResult = SubscribeDataObjectRequestInternal( subscribeRequests[i].DataReferences, out subscriptionId, out clientRefs );
          
          subscribeResponses[i] = new ExtendedBaseSubscriptionService.SubscribeResponseContainer(subscribeRequests[i].ClientReference,
                                                                                                 subscribeResult, clientRefs, subscriptionId );  
          if( !subscribeResponses[ i ].Result.IsSuccess() )
            resultSummary = subscribeResponses[ i ].Result;
        }
      }
      LogTrace.Method.Call( this, "ExecuteMultipleResponse", requestId, resultSummary, subscribeResponses, unsubscribeResponses );
      // As in SubscribeRequest, the responses go out before the initial publications.
      _extendedSubscriptionClient.ExecuteMultipleResponse( requestId, resultSummary, subscribeResponses, unsubscribeResponses );

      // The initial full publications for the successful subscribes are gathered and sent in one
      // notification, not one per subscription.
      List<PublishNotificationData> notificationDataList = new List<PublishNotificationData>();
      if( subscribeResponses != null )
        foreach( ExtendedBaseSubscriptionService.SubscribeResponseContainer response in subscribeResponses )
          if( response.Result.IsSuccess() )
          {
            PublishNotificationData publications;
            PublishInternal( response.SubscriptionId, false, out publications );
            notificationDataList.Add( publications );
          }
      if( notificationDataList.Count > 0 )
        _subscriptionClient.PublishNotification( notificationDataList.ToArray() );

      Treenode.TransactionFinished();
    }

    #endregion

    /// <summary>
    /// Publishes one subscription to the given client and sends nothing when PublishInternal
    /// returned no data.
    /// </summary>
    private void FirePublishNotificationInternal( int subscriptionId, bool onlyChanges, BaseSubscriptionService.IBaseSubscriptionClient client )
    {
      DbC.RequireNotDisposed( this, _disposed );

      PublishNotificationData publications;
      CoDIAException publishResult = PublishInternal( subscriptionId, onlyChanges, out publications );

      if( publications != null )
      {
        LogTrace.Method.Call( this, "PublishNotification", publishResult, publications );
        client.PublishNotification( new PublishNotificationData[] { publications } );
      }
    }

    string IInstanceInfo.ContextInfo()
    {
      return null;
    }

    string IInstanceInfo.InstanceName()
    {
      return _rootNode.FullQualifiedName.ToString();
    }

    #region IDisposable Members

    protected override void Dispose( bool disposing )
    {
      //--- MANAGED RESOURCES ---
      if( disposing && !_disposed )
      {
        LogTrace.Method.Disposing( this );
        
        // clean up all subscriptions
        int[] usedSubscriptions = new int[ _subscriberDictionary.Keys.Count ];
        // Keys are copied first because UnsubscribeInternal removes entries, and changing a
        // Dictionary while enumerating its keys throws InvalidOperationException.
        _subscriberDictionary.Keys.CopyTo( usedSubscriptions, 0 );
        foreach( int subscriptionId in usedSubscriptions )
        {
          // Any subscription still open at dispose time is logged together with the full names of
          // its data objects before it is detached.
          Log.Warn( this, "A subscription was not unsubscribed. SubscriptionId: " + subscriptionId + ". List of data objects: " );

          SubscriptionDataObject subscriptionDO = _subscriberDictionary[ subscriptionId ];
          IAttribute[] dos = subscriptionDO.GetSubscribedDataObjects();
          foreach( IAttribute dataObject in dos )
            Log.Warn( this, dataObject.FullQualifiedName.ToString() );

          UnsubscribeInternal( subscriptionId );
        }
        // Removing the handler stops tree events from reaching this server once it is disposed,
        // and the references are then cleared.
        _rootNode.TreeElementEvent -= new DataObjectTreeElementEventDelegate( _rootNode_TreeElementEvent );
        _subscriptionClient = null;
        _extendedSubscriptionClient = null;
        _rootNode = null;
        _filter = null;
        _subscriberDictionary = null;
      }
      base.Dispose( disposing );
    }
    #endregion

    private void _rootNode_TreeElementEvent( IAttribute sender, IPublishingReasons reason, object argument )
    {
      // Only a stable dataset triggers publishing. Under other reasons, flags set through
      // ChangedIndication stay on the subscribers until a later publish.
      if( reason.DatasetStable )
      {
        // Change-only publications for all subscriptions are collected into one notification, and
        // subscriptions with nothing changed add nothing.
        List<PublishNotificationData> publications = new List<PublishNotificationData>();
        foreach( int id in _subscriberDictionary.Keys )
        {
          PublishNotificationData res;
          PublishInternal( id, true, out res );
          if( res != null )
            publications.Add( res );
        }
        if( publications.Count > 0 )
          _subscriptionClient.PublishNotification( publications.ToArray() );
      }
    }
  }
}
