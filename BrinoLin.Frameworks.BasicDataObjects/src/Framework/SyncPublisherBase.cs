/*
 * Keeps two subscriber lists, "using" and "listening", each created on first Add, and notifies
 * them synchronously: all using subscribers first, then all listening ones. While a list is being
 * fired it is marked ReadOnly. An Add or Remove made during that time, for example from inside a
 * subscriber callback, swaps the field for a clone and edits the clone. The loop in progress keeps
 * iterating the unchanged original.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using System.Collections.Generic;


namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
    public abstract class SyncPublisherBase : ISyncPublisher
    {

        public virtual void FireSubscriber(IBasicPublishingReasons reason, object argument)
        {
            if (_usingSubscribers != null) {
                // Both locals hold the same list. Iteration stays on this snapshot even if a
                // callback replaces _usingSubscribers with a clone.
                SyncSubscriberList updateSubs = _usingSubscribers; // Save this because list might become changed
                SyncSubscriberList usingSubs = _usingSubscribers;
                // In a nested FireSubscriber call the list is already read-only. The inner call
                // must leave it that way so the outer loop stays protected.
                bool usingWasReadOnly = usingSubs.ReadOnly;

                // Disable changes
                _usingSubscribers.ReadOnly = true;

                // Fire observers
                foreach (ISyncSubscriber subscriber in updateSubs) {
                    // Subscribers added during this loop land in a clone and are not called in
                    // this pass. Subscribers removed during it are still called.
                    subscriber.ChangedIndication(this, reason, argument);
                }

                // After this, list can be modified again if no new publishers contributed
                // to this drop for using subscribers
                if (_usingSubscribers == usingSubs && !usingWasReadOnly) {
                    // If the field now points to a clone, the old list is left read-only. It is no
                    // longer referenced by the field.
                    _usingSubscribers.ReadOnly = false;
                }
            }

            // Separate fire for telling polling subscribers about get
            {
                // Uses the same copy-on-write guard as the using list, and runs after it.
                if (_listeningSubscribers != null) {
                    SyncSubscriberList pollingSubs = _listeningSubscribers; // Save this because list might become changed
                    SyncSubscriberList listeningSubs = _listeningSubscribers;
                    bool listeningWasReadOnly = listeningSubs.ReadOnly;

                    // Disable changes
                    _listeningSubscribers.ReadOnly = true;

                    // Fire observers
                    foreach (ISyncSubscriber subscriber in pollingSubs) {
                        subscriber.ChangedIndication(this, reason, argument);
                    }

                    // After this, list can be modified again if no new publishers contributed
                    // to this drop for polling subscribers
                    if (_listeningSubscribers == listeningSubs && !listeningWasReadOnly) {
                        _listeningSubscribers.ReadOnly = false;
                    }
                }
            }
        }


        public virtual void RemoveListeningSubscriber(ISyncSubscriber subscriber)
        {
            DbC.Require(this, subscriber != null, "No subscriber object specified");

            if (_listeningSubscribers.ReadOnly) {
                // Removal goes to a copy, so an active fire over the original is undisturbed. The
                // change takes effect from the next fire.
                _listeningSubscribers = _listeningSubscribers.Clone();
            }

            _listeningSubscribers.Remove(subscriber);
        }

        public virtual void AddListeningSubscriber(ISyncSubscriber subscriber)
        {
            DbC.Require(this, subscriber != null, "No subscriber object specified");

            // Created lazily, which is why FireSubscriber and the count properties test for null.
            if (_listeningSubscribers == null) {
                _listeningSubscribers = new SyncSubscriberList();
            }

            if (_listeningSubscribers.ReadOnly) {
                _listeningSubscribers = _listeningSubscribers.Clone();
            }

            _listeningSubscribers.Add(subscriber);
        }

        /// <summary>
        /// Returns 0 until a listening subscriber has been added.
        /// </summary>
        public int NumberOfListeningSubscribers
        {
            get
            {
                if (_listeningSubscribers == null) {
                    return 0;
                }

                return _listeningSubscribers.Count;
            }
        }

        public virtual void AddUsingSubscriber(ISyncSubscriber subscriber)
        {
            DbC.Require(this, subscriber != null, "No subscriber object specified");

            if (_usingSubscribers == null) {
                _usingSubscribers = new SyncSubscriberList();
            }

            // As in AddListeningSubscriber, an active fire keeps iterating the original list.
            if (_usingSubscribers.ReadOnly) {
                _usingSubscribers = _usingSubscribers.Clone();
            }

            _usingSubscribers.Add(subscriber);
        }

        public virtual void RemoveUsingSubscriber(ISyncSubscriber subscriber)
        {
            DbC.Require(this, subscriber != null, "No subscriber object specified");

            if (_usingSubscribers.ReadOnly) {
                _usingSubscribers = _usingSubscribers.Clone();
            }

            _usingSubscribers.Remove(subscriber);
        }

        public int NumberOfUsingSubscribers
        {
            get
            {
                if (_usingSubscribers == null) {
                    return 0;
                }

                return _usingSubscribers.Count;
            }
        }



        /// <summary>
        /// Each list is null until its first Add. While read-only it is replaced, never modified.
        /// </summary>
        SyncSubscriberList _usingSubscribers;

        SyncSubscriberList _listeningSubscribers;


    } //class

} //namespace
