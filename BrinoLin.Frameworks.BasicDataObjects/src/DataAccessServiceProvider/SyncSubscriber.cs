/*
 * Tracks changes on one data object for a subscription. It is attached to the object as a using
 * subscriber, collects value and flag change indications in a BasicPublishingReasons set, and
 * builds SubscriptionData with the current flags, value and tag plus which parts changed.
 * Instances form a forward chain through Next.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
	using BrinoLin.Infrastructure.Exceptions;
	using BrinoLin.Frameworks.BasicDataObjects.Framework;

	/// <summary>
	/// SyncSubscriber
	/// </summary>
	internal sealed class SyncSubscriber : ISyncSubscriber
	{
		#region ISyncSubscriber Members
		/// <summary>
		/// Linking goes through the Next setter, whose assertion allows each node to get a
		/// successor only once.
		/// </summary>
		public SyncSubscriber(SyncSubscriber prevSubscriber)
		{
			_changes = new BasicPublishingReasons();
			// initialize prev subscriber pointer
			if ( prevSubscriber != null )
				prevSubscriber.Next = this;
		}

		public void AttachTo( IBasicObject referringObject ){
			this._referringObject = referringObject;
			this._referringObject.AddUsingSubscriber( this );
		}

		/// <summary>
		/// Must follow AttachTo, because it dereferences _referringObject. Afterwards the object
		/// reference is null.
		/// </summary>
		public void Unsubscribe(){
			_referringObject.RemoveUsingSubscriber(this);
			_referringObject = null;
		}

		public void ResetChangesFlag() {
			_changes.Reset();
		}

		/// <summary>
		/// True when any change reason is set. Only ResetChangesFlag clears it.
		/// </summary>
		public bool HasChanges{
			get{
				return !_changes.NoneSet();
			}
		}
		
		public DataReference DataObject {
			get { return _dataObject; }
			set { _dataObject = value; }
		}

		/// <summary>
		/// Initial data publishes both value and flags. Later calls publish only the parts recorded
		/// as changed. Nothing is cleared here, so the caller must call ResetChangesFlag
		/// afterwards.
		/// </summary>
		public BaseSubscriptionService.SubscriptionData SubscriptionData( bool initialData ) {
          bool publishValues, publishFlags;
          if (initialData) {
            publishValues = publishFlags = true;
          } else {
            publishValues = _changes.ValueChanged;
            publishFlags  = _changes.FlagsChanged;
          }
          return new BaseSubscriptionService.SubscriptionData(_referringObject.Flags, DataObject.ClientReference, _referringObject.VariantValue, publishValues, publishFlags, _referringObject.Tag);
        }

		public SyncSubscriber Next{
			get { return _nextSyncSubscriber; }
			set {
				DbC.Assert( this, _nextSyncSubscriber == null, "NextSyncSubsriber already set!");
				_nextSyncSubscriber = value;
			}
		}
		#endregion

		#region IBasicSubscriber Members
		/// <summary>
		/// Reasons are only set, never cleared, so they accumulate. For example, a value change
		/// followed by a flags change leaves both ValueChanged and FlagsChanged true until a reset.
		/// </summary>
		public void ChangedIndication(object sender, IBasicPublishingReasons reason, Object argument) {
			if ( reason.ValueChanged )
				_changes.ValueChanged = true;
			if ( reason.FlagsChanged )
				_changes.FlagsChanged = true;
		}
		#endregion
      

		IBasicObject _referringObject;
		BasicPublishingReasons _changes;
		DataReference _dataObject;
		SyncSubscriber _nextSyncSubscriber;
	}
}
