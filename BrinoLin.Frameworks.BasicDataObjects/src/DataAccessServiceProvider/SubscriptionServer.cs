using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using PrireLin.Services.Application.DataAccess;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider {
	/// <summary>
	/// Serves one client over one tree node; each subscription is kept under an id and published in
	/// full once, then only with its changed objects after a batch of updates has finished.
	/// </summary>
	public sealed class SubscriptionServer : ServiceBase, IBaseSubscriptionServer, IInstanceInfo {
		/// <summary>
		/// Root of data object tree
		/// </summary>
		private IBasicDataObjectToplevelTreenode _rootNode = null;

		/// <summary>
		/// Reference to the client
		/// </summary>
		private IBaseSubscriptionClient
			_subscriptionClient = null;

		/// <summary>
		/// Dictionary of all data object sets referenced by subscriptionIds
		/// </summary>
		private HybridDictionary _subscriberDictionary = null;

		/// <summary>
		/// Subscriber ID generator
		/// </summary>
		private int _subscriptionId = 1;

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>Require(tree != null, "TreeNode of given shall not be null!");</code></exception>
		public SubscriptionServer(IBasicDataObjectToplevelTreenode tree) {
			// The constructor subscribes to the tree's events at once, so the node must exist
			// before anything else is set up.
			DbC.Require(this, tree != null, "TreeNode of given shall not be null!");
			_rootNode = tree;
			_subscriberDictionary = new HybridDictionary();
			
			// Removed again in Dispose; without that the tree would keep this server alive and
			// keep calling it.
			_rootNode.TreeElementEvent += new DataObjectTreeElementEventDelegate(_rootNode_TreeElementEvent);
		}

		#region Properties

		/// <summary>
		/// Treenode of this subsription server
		/// </summary>
		public IBasicDataObjectToplevelTreenode Treenode {
			get { return _rootNode; }
		}

		#endregion

		/// <summary>
		/// Set client, client may only set once!
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		///		<span class="option">POINT DbC: </span><code>Require(_subscriptionClient == null, "Cannot handle multiple clients");</code></exception>
		/// <param name="client"></param>
		public void SetClient(IBaseSubscriptionClient client) {
			// A second client is refused, because every response and notification goes to this
			// single client.
			DbC.Require(this, _subscriptionClient == null, "Cannot handle multiple clients");
			_subscriptionClient = client;
			// Checked after the assignment, so passing a null client still fails here rather than
			// on the first request.
			CheckCaller();
		}

		/// <summary>
		/// Number of subscribed objects (for debugging)
		/// </summary>
		public int CountSubscribedObjects {
			get {
				int n = 0;
				// Adds up the objects of all subscriptions, so an object that two subscriptions
				// both hold is counted twice.
				foreach (SubscriptionDataObject dataObject in _subscriberDictionary.Values) {
					n += dataObject.Count;
				}
				return n;
			}
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>Require(_subscriptionClient != null, "Client shall not be null");</code></exception>
		private void CheckCaller() {
			DbC.Require(this, _subscriptionClient != null, "Client shall not be null");
		}

		#region internal methods

		/// <param name="subscriptionId">Unique id to acess the subscription data. At first use this
		/// this subscription id to publish values. If the client does not needs
		/// the the the data structure (subscription data objects) anymore please use the
		/// SubscriptionUnsubscribeService to release corresponding memory ressources early.
		/// </param>
		private BrinoLinException SubscribeDataObjectRequestInternal(DataReference[] DataObject, out int subscriptionId) {
			
			// Callers get 0 when the subscription fails; real ids start at 1, so 0 never names a
			// subscription.
			subscriptionId = 0;
			BrinoLinException result;

			// The id is used up even when subscribing fails, so ids can have gaps; for example a
			// failed attempt with id 3 leaves the next success with id 4.
			SubscriptionDataObject sdo = new SubscriptionDataObject(this, _subscriptionId++);
			result = sdo.SubscribeDataObjects(DataObject);

			if (result == BrinoLinException.Success) {
				subscriptionId = sdo.UniqueID;
				_subscriberDictionary[subscriptionId] = sdo;
			}
			else {
				// Releases whatever part of the list was subscribed before the failure, because
				// the failed object is never stored and could not be released later.
				sdo.UnsubscribeDataObjects();
			}

			return result;
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		private BrinoLinException UnsubscribeInternal(int subscriptionId) {
			
			// An unknown or already removed id is returned as an error and never throws, so
			// unsubscribing twice is harmless.
			DbC.RequireNotDisposed(this, _disposed);

			if (!_subscriberDictionary.Contains(subscriptionId)) {
				return new UnknownSubscriptionException();
			}

			SubscriptionDataObject sdo = (SubscriptionDataObject) _subscriberDictionary[subscriptionId];
			sdo.UnsubscribeDataObjects();
			_subscriberDictionary.Remove(subscriptionId);
			return BrinoLinException.Success;
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		private BrinoLinException PublishInternal(int subscriptionId, bool onlyChanges, out PublishNotificationData returnValues) {
			
			// Returns null data with success when nothing is relevant; callers must check for null
			// before sending anything on.
			DbC.RequireNotDisposed(this, _disposed);

			returnValues = null;
			int relevantDataObjects = 0;
			SyncSubscriber sub;

			// Does subscriptionId exists?
			if (!_subscriberDictionary.Contains(subscriptionId)) {
				return new UnknownSubscriptionException();
			}
			SubscriptionDataObject sdo = (_subscriberDictionary[subscriptionId] as SubscriptionDataObject);

			// First count all relevant subscriptions
			if (onlyChanges) {
				sub = sdo.FirstSyncSubscriber;
				while (sub != null) {
					if (sub.HasChanges) {
						++relevantDataObjects;
					}
					sub = sub.Next;
				}
			}
			else {
				// A full publish takes every subscriber, whether it changed or not.
				relevantDataObjects = sdo.Count;
			}

			// If there are relevant subscriptions, create a return value list
			if (relevantDataObjects > 0) {
				SubscriptionData[] returnData = new SubscriptionData[relevantDataObjects];
				relevantDataObjects = 0;
				sub = sdo.FirstSyncSubscriber;
				while (sub != null) {
					if (sub.HasChanges || ! onlyChanges) {
						returnData[relevantDataObjects] = sub.SubscriptionData(! onlyChanges);
						// The flag is cleared while publishing, so the same change is never
						// reported in a later changes-only publish.
						sub.ResetChangesFlag();
						++relevantDataObjects;
					}
					sub = sub.Next;
				}
				returnValues = new PublishNotificationData(subscriptionId, returnData);
			}

			return BrinoLinException.Success;
		}

		#endregion

		#region IBaseSubscriptionServer Member

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		void IBaseSubscriptionServer.PublishRequest(int RequestId, int SubscriptionId)
		{
			// this part will be executed first!!!
			LogTrace.Method.Enter(this, "PublishRequest", RequestId, SubscriptionId);
			DbC.RequireNotDisposed(this, _disposed);

			// all action is done here
			PublishNotificationData returnValues;
			// Always a full publish; this also clears the change flags, so pending changes go out
			// here and are not sent again.
			BrinoLinException exception =
				PublishInternal(SubscriptionId, false, out returnValues);

			// this part will be executed last
			LogTrace.Method.Call(this, "PublishResponse", RequestId, exception, SubscriptionId, returnValues);
			// If the id is unknown, returnValues is null and the client gets an array holding one
			// null entry next to the error.
			_subscriptionClient.PublishResponse(RequestId, exception, new PublishNotificationData[] { returnValues });
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		void IBaseSubscriptionServer.SubscribeRequest(int RequestId, DataReference[] DataObjects) {
			// this part will be executed first!!!
			LogTrace.Method.Enter(this, "SubscribeMultipleObjectsRequest", RequestId, DataObjects);
			DbC.RequireNotDisposed(this, _disposed);
			CheckCaller();

			// all action is done here
			int subscriptionId;
			BrinoLinException result = SubscribeDataObjectRequestInternal(DataObjects, out subscriptionId);

			// this part will be executed last
			int[] ClientDataObjectReferences = null;
			// Client references are only sent on success; on failure the client gets null together
			// with subscription id 0.
			if (result == BrinoLinException.Success) {
				ClientDataObjectReferences = new int[DataObjects.Length];
				for (int n=0; n<DataObjects.Length; ++n) {
					ClientDataObjectReferences[n] = DataObjects[n].ClientReference;
				}
			}

			LogTrace.Method.Call(this, "SubscribeMultipleObjectsResponse", RequestId, result, 
				ClientDataObjectReferences, subscriptionId);
			// The response must reach the client before the first notification, so the client
			// knows the id before values arrive under it.
			_subscriptionClient.SubscribeResponse(RequestId, result, 
				ClientDataObjectReferences, subscriptionId);

			// notify treenode that a transaction finished (causes ChangePublisherNotification to fire)
			this.Treenode.TransactionFinished();

			if (result.IsSuccess()) {
				// The new subscription gets all its current values at once instead of waiting for
				// its next change.
				ForceFirePublishNotification(subscriptionId);
			}
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		void IBaseSubscriptionServer.UnsubscribeRequest(int RequestId, int SubscriptionId) {
			// this part will be executed first!!!
			LogTrace.Method.Enter(this, "UnsubscribeRequest", RequestId, SubscriptionId);
			DbC.RequireNotDisposed(this, _disposed);
			CheckCaller();

			// all action is done here
			BrinoLinException result = UnsubscribeInternal(SubscriptionId);

			// this part will be executed last
			LogTrace.Method.Call(this, "UnsubscribeResponse", RequestId, result);
			// Sent even when the id was unknown; the error is carried in the result.
			_subscriptionClient.UnsubscribeResponse(RequestId, result);

			// notify treenode that a transaction finished (causes ChangePublisherNotification to fire)
			this.Treenode.TransactionFinished();
		}

		#endregion

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		private void ForceFirePublishNotification(int subscriptionId) {
			DbC.RequireNotDisposed(this, _disposed);
			FirePublishNotificationInternal(subscriptionId, false);
		}
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		private void FirePublishNotificationInternal(int subscriptionId, bool onlyChanges) {
			DbC.RequireNotDisposed(this, _disposed);

			BrinoLinException result;
			PublishNotificationData returnValues;
			result = PublishInternal(subscriptionId, onlyChanges, out returnValues);
			
			// Nothing is sent when there is nothing to report, and then the result is not logged
			// either.
			if (returnValues != null) {
				LogTrace.Method.Call(this, "PublishNotification", result, subscriptionId, returnValues);
				this._subscriptionClient.PublishNotification(new PublishNotificationData[]{returnValues});
			}
		}

		#region IInstanceInfo Member
		string IInstanceInfo.ContextInfo() {
			return null;
		}
		string IInstanceInfo.InstanceName() {
			return _rootNode.FullQualifiedName.ToString();
		}
		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing && !_disposed) {
				LogTrace.Method.Disposing(this);

				// automatically unsubscribe all subscriptions not properly unsubscribed
				int[] subscriberKeys = new int[_subscriberDictionary.Keys.Count];
				_subscriberDictionary.Keys.CopyTo(subscriberKeys, 0);
				foreach (int id in subscriberKeys) {
					Log.Warn(this, "A subscription was not unsubscribed. SubscriptionId: " + id);
					// Each remaining subscription is released so its subscribers are no longer
					// linked to the tree.
					UnsubscribeInternal(id);
				}
				
				// A new delegate with the same target and method removes the handler added in the
				// constructor.
				_rootNode.TreeElementEvent -= new DataObjectTreeElementEventDelegate(_rootNode_TreeElementEvent);
				_rootNode = null;
				_subscriptionClient = null;
				_subscriberDictionary = null;
			}

			base.Dispose(disposing);
		}

		private void _rootNode_TreeElementEvent(
				IBasicObject sender,
				IBasicPublishingReasons reason,
				object argument)
		{
			// Only reacts when a batch is complete, not to each single change, so the client gets
			// one notification per finished batch.
			if (reason.DatasetStable)
			{
				List<PublishNotificationData> changes =
					new List<PublishNotificationData>();
				PublishNotificationData values;
				// Changes of all subscriptions are gathered into one call, so the client receives
				// one array instead of one call per subscription.
				foreach (int subscriptionId in _subscriberDictionary.Keys) {
					PublishInternal(subscriptionId, true, out values);
					if (values != null) {
						changes.Add(values);
					}
				}
				if (changes.Count > 0) {
					_subscriptionClient.PublishNotification(changes.ToArray());
				}
			}
		}
	}
}
