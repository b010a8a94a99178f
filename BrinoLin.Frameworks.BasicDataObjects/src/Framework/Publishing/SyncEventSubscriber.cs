/*
 * Turns change indications from a publisher into a .NET event. Each ChangedIndication call packs
 * the original sender, reason and argument into event args and raises Changed with this subscriber
 * as the event sender. The constructor can register the subscriber with a publisher right away.
 */
using System;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework.Publishing
{
  /// <summary>
  /// A subscriber that raises an event for each change indication
  /// </summary>
  public class SyncEventSubscriber : ISyncSubscriber
  {
    #region Public classes

    public class SyncEventSubscriberEventArgs : EventArgs
    {
      /// <summary>
      /// The object passed to ChangedIndication, which differs from the event's own sender.
      /// </summary>
      public object Sender { get; private set; }
      public IBasicPublishingReasons Reason { get; private set; }
      public object Argument { get; private set; }

      public
        SyncEventSubscriberEventArgs( object sender, IBasicPublishingReasons reason, object argument )
      {
        Sender = sender;
        Reason = reason;
        Argument = argument;
      }
    }

    #endregion

    #region Public Event
    public event EventHandler<SyncEventSubscriberEventArgs> Changed;
    #endregion

    #region Construction, initialization and destruction
    public
      SyncEventSubscriber( ISyncPublisher publisher = null )
    {
      // With the default null, the subscriber is created unregistered and must be added to a
      // publisher separately.
      if( publisher != null )
      {
        publisher.AddListeningSubscriber( this );
      }
    }

    #endregion

    #region ISyncSubscriber Members

    public void ChangedIndication( object sender, IBasicPublishingReasons reason, object argument )
    {
      // With no handlers attached, the indication is dropped.
      if( Changed != null )
      {
        Changed( this, new SyncEventSubscriberEventArgs( sender, reason, argument ) );
      }
    }

    #endregion
  }
}
