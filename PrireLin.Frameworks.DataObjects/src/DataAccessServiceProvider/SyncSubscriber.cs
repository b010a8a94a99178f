/*
 * One entry of a subscription: it ties a data object to a client reference, registers with that
 * object when created and deregisters in Unsubscribe. Entries form a singly linked list in
 * creation order. ChangedIndication merges value and flag changes until ResetChangesFlag, and the
 * two SubscriptionData properties build the published record from the object's current state.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Frameworks.DataObjects.Framework;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{

  internal sealed class SyncSubscriber : ISyncSubscriber
  {
    private IAttribute _referringObject;
    private readonly PublishingReasons _changes = new PublishingReasons();
    private readonly int _clientReference;
    private SyncSubscriber _nextSyncSubscriber;

    public SyncSubscriber( SyncSubscriber prevSubscriber, IAttribute referringObject, int clientReference )
    {
      _clientReference = clientReference;
      _referringObject = referringObject;
      // Registration happens in the constructor, so every entry created stays attached until
      // Unsubscribe is called.
      _referringObject.AddUsingSubscriber( this );
      // Linking into the predecessor here is how the chain is built, and a null predecessor starts
      // a new chain.
      if( prevSubscriber != null )
        prevSubscriber.Next = this;
    }

    public void Unsubscribe()
    {
      _referringObject.RemoveUsingSubscriber( this );
      _referringObject = null;
    }

    public void ResetChangesFlag()
    {
      _changes.Reset();
    }

    public bool HasChanges
    {
      get { return !_changes.NoneSet(); }
    }

    public IAttribute DataObject
    {
      get { return _referringObject; }
    }

    public BaseSubscriptionService.SubscriptionData SubscriptionData
    {
      get
      {
        return new BaseSubscriptionService.SubscriptionData( _referringObject.Flags, _clientReference, _referringObject.VariantValue,
                                         _changes.ValueChanged, _changes.FlagsChanged, _referringObject.Tag );
      }
    }

    public BaseSubscriptionService.SubscriptionData ForcedSubscriptionData
    {
      get
      {
        // Reports both value and flags as changed whatever the recorded changes are, so a full
        // publish delivers every value as new.
        return new BaseSubscriptionService.SubscriptionData( _referringObject.Flags, _clientReference, _referringObject.VariantValue,
                                         true, true, _referringObject.Tag );
      }
    }

    public SyncSubscriber Next
    {
      get { return _nextSyncSubscriber; }
      set
      {
        // Next may be set only once, and relinking an entry trips this assertion.
        DbC.Assert( this, _nextSyncSubscriber == null, "NextSyncSubsriber already set!" );
        _nextSyncSubscriber = value;
      }
    }

    #region ISyncSubscriber Members

    public void ChangedIndication( object sender,
                                   IPublishingReasons reason,
                                   object argument )
    {
      // Flags are only set here, never cleared, so several changes before a publish merge into one
      // report.
      if( reason.ValueChanged )
        _changes.ValueChanged = true;
      if( reason.FlagsChanged )
        _changes.FlagsChanged = true;
    }

    #endregion
  }

}
