/*
 * Holds one subscription as a singly linked chain of SyncSubscriber objects, one per data
 * reference, each attached to the tree object found through the owning server's Treenode.
 * SubscribeDataObjects builds the chain and counts its entries. UnsubscribeDataObjects walks the
 * chain, detaches each entry and brings the count back to zero.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider {

	/// <summary>
	/// SubscriptionDataObject
	/// </summary>
	internal sealed class SubscriptionDataObject {
		public SubscriptionDataObject( SubscriptionServer server, int subscriptionId ){
			_uniqueId = subscriptionId;
			_subscriptionServer = server;
		}

		/// <summary>
		/// Subscribes the given data objects synchronously.
		/// </summary>
		public BrinoLinException SubscribeDataObjects( DataReference[] dataObjects ) {
			// A null or empty list is rejected before any subscriber is created.
			if ( dataObjects == null )
				return new UnknownDataObjectException("No data objects given to subscribe");
			if ( dataObjects.Length == 0 )
				return new UnknownDataObjectException("No data objects given to subscribe");

			SyncSubscriber prevSyncSubscriber = null;

			foreach ( DataReference refs in dataObjects ){
				if ( refs == null )
					return new UnknownDataObjectException("Data Object not found");
				if ( refs.DataObjectReference == null )
					return new UnknownDataObjectException("Data Object not found");

				// If a lookup fails, every subscriber attached so far is detached before the error
				// is returned, so a failed subscription leaves no subscriber attached.
				IBasicObject basicObj = _subscriptionServer.Treenode.FindDataObject( refs.DataObjectReference );
				if (basicObj == null) {
					UnsubscribeDataObjects();
					return new UnknownDataObjectException("Data Object not found: " + refs.DataObjectReference);
				}

				// The constructor links the previous subscriber's Next to this one, which is how
				// the chain grows. _firstSyncSubscriber keeps the head.
				SyncSubscriber currentSyncSubscriber = new SyncSubscriber( prevSyncSubscriber );
				currentSyncSubscriber.DataObject = refs;
				currentSyncSubscriber.AttachTo( basicObj );

				if ( _firstSyncSubscriber == null )
					_firstSyncSubscriber = currentSyncSubscriber;

				++_count;
				prevSyncSubscriber = currentSyncSubscriber;
			}
			return BrinoLinException.Success;
		}

		/// <summary>
		/// Unsubscribes all subscribed data objects.
		/// </summary>
		public void UnsubscribeDataObjects(){
			// Next is read before Unsubscribe. The count drops by one per node, so three
			// subscribed references give three decrements and end at zero, which the assertion
			// checks.
			SyncSubscriber current = _firstSyncSubscriber;
			while ( current != null ) {
				SyncSubscriber next = current.Next;
				current.Unsubscribe();
				current = next;

				--_count;
			}
			_firstSyncSubscriber = null;
			DbC.Assert(this, _count == 0, "Unsubscribed all data, but counter is > 0");
		}

		public int UniqueID {
			get { return _uniqueId; }
		}
		public int Count {
			get { return _count; }
		}
		public SyncSubscriber FirstSyncSubscriber {
			get { return _firstSyncSubscriber; }
		}

		int _uniqueId;
		SyncSubscriber _firstSyncSubscriber;
		SubscriptionServer _subscriptionServer;
		int _count = 0;
	}
}
