/*
 * Holds one subscription as a numbered chain of SyncSubscriber entries, one entry per requested
 * data reference, each resolved in the owning SubscriptionServer's tree. SubscribeDataObjects
 * walks the references, looks each one up, checks that it is DA-readable, appends a new entry to
 * the chain and counts it. UnsubscribeDataObjects walks the chain from its head and detaches every
 * entry. The server stores these objects by UniqueID and reads the chain through
 * FirstSyncSubscriber when it publishes.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
  internal sealed class SubscriptionDataObject
  {
    private readonly int _uniqueId;
    private SyncSubscriber _firstSyncSubscriber = null;
    private readonly SubscriptionServer _subscriptionServer;
    private int _count = 0;

    public SubscriptionDataObject( SubscriptionServer server, int subscriptionId )
    {
      _uniqueId = subscriptionId;
      _subscriptionServer = server;
    }

    /// <summary>
    /// Returns Success only if every reference resolved. A failed lookup or readability check first
    /// detaches the entries already added, but the null and empty checks return without detaching,
    /// and the server detaches on any failure.
    /// </summary>
    public CoDIAException SubscribeDataObjects( DataReference[] dataObjects )
    {
      if( dataObjects == null )
        return new UnknownDataObjectException( "No data objects given to subscribe" );
      if( dataObjects.Length == 0 )
        return new UnknownDataObjectException( "No data objects given to subscribe" );

      // Tail of the chain: each new SyncSubscriber links itself after this one, so the chain keeps
      // the order of the input array.
      SyncSubscriber lastInsertedSyncSubscriber = null;
      foreach( DataReference reference in dataObjects )
      {
        if( reference == null )
          return new UnknownDataObjectException( "Data Object not found: no DataReference" );
        if( reference.DataObjectReference == null )
          return new UnknownDataObjectException( "Data Object not found: no DataObjectReference" );
        if( reference.DataObjectReference.Length == 0 )
          return new UnknownDataObjectException( "Data Object not found: empty DataObjectReference" );

        IAttribute dataObject = _subscriptionServer.Treenode.FindDataObject( reference.DataObjectReference );

        if( dataObject == null )
        {
          UnsubscribeDataObjects();
          return new UnknownDataObjectException( "Data Object not found: " + reference.DataObjectReference );
        }
        if( !dataObject.IsDAReadable )
        {
          UnsubscribeDataObjects();
          return new UnknownDataObjectException( "Data Object is not DAReadable: " + reference.DataObjectReference );
        }

        lastInsertedSyncSubscriber = new SyncSubscriber( lastInsertedSyncSubscriber, dataObject, reference.ClientReference );
        // The first entry created becomes the head, and later entries are reached only through
        // Next.
        if( _firstSyncSubscriber == null )
          _firstSyncSubscriber = lastInsertedSyncSubscriber;
        ++_count;
      }
      return CoDIAException.Success;
    }

    public void UnsubscribeDataObjects()
    {
      SyncSubscriber nextSyncSubscriber;
      // Next is read in the body before the increment clause calls Unsubscribe, and each step
      // decrements _count, so three entries bring the count from 3 to 0 for the assertion below.
      for( SyncSubscriber current = _firstSyncSubscriber; current != null; current.Unsubscribe(), current = nextSyncSubscriber, --_count )
      {
        nextSyncSubscriber = current.Next;
      }
      _firstSyncSubscriber = null;
      DbC.Assert( this, _count == 0, "Unsubscribed all data, but counter is > 0" );
    }

    public int UniqueID
    {
      get { return _uniqueId; }
    }

    public int Count
    {
      get { return _count; }
    }

    public SyncSubscriber FirstSyncSubscriber
    {
      get { return _firstSyncSubscriber; }
    }

    /// <summary>
    /// Copies the chain in order into a new array, and an empty chain gives an empty array.
    /// </summary>
    public IAttribute[] GetSubscribedDataObjects()
    {
      List<IAttribute> dataObjects = new List<IAttribute>();

      for( SyncSubscriber subscriber = _firstSyncSubscriber; subscriber != null; subscriber = subscriber.Next )
        dataObjects.Add( subscriber.DataObject );

      return dataObjects.ToArray();
    }
  }
}
