/*
 * Gathers change reasons per publishing attribute over a transaction and sends them to subscribers
 * in one batch when the transaction ends. Everything arrives through the tree's element event:
 * value or flag changes, subscriber additions and removals (the subscriber is the argument), and
 * the transaction-finished signal. Reasons are recorded only for publishers that have subscribers.
 * During delivery each subscriber list is marked read-only, and an add or remove arriving
 * meanwhile replaces the list with a clone, so the list being enumerated is never changed.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using System.Collections;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    class TransactionManager
    {
        /// <summary>
        /// Maps each publishing attribute to its SyncSubscriberList; a publisher is removed once
        /// its last subscriber leaves.
        /// </summary>
        Hashtable _publishersToSubscribersMap = new Hashtable();
        /// <summary>
        /// Holds the change reasons merged per publisher since the last finished transaction.
        /// </summary>
        Hashtable _publisherToPublishingReasonMap = new Hashtable();

        public TransactionManager(IDataObjectToplevelTreenode tree)
        {
            tree.TreeElementEvent += new DataObjectTreeElementEventDelegate(_tree_TreeElementEvent);
        }

        void _tree_TreeElementEvent(IAttribute sender, IPublishingReasons reason, object argument)
        {
            if (reason.FlagsChanged || reason.ValueChanged)
            {
                // Reasons are OR-merged: a value change followed by a flags change yields one
                // entry with both set, giving a single indication.
                if (_publishersToSubscribersMap.Contains(sender))
                {
                    if (!_publisherToPublishingReasonMap.Contains(sender))
                        _publisherToPublishingReasonMap[sender] = new PublishingReasons();
                    PublishingReasons valueReasons = _publisherToPublishingReasonMap[sender] as PublishingReasons;

                    if (reason.FlagsChanged)
                        valueReasons.FlagsChanged = true;
                    if (reason.ValueChanged)
                        valueReasons.ValueChanged = true;
                }
            }
            if (reason.AddAlgorithmSubscriber)
            {
                if (!_publishersToSubscribersMap.Contains(sender))
                    _publishersToSubscribersMap[sender] = new SyncSubscriberList();
                SyncSubscriberList subscribers = _publishersToSubscribersMap[sender] as SyncSubscriberList;
                // The list is read-only while a notification loop enumerates it, so the change
                // goes to a clone that replaces the map entry.
                if (subscribers.ReadOnly)
                {
                    subscribers = subscribers.Clone();
                    _publishersToSubscribersMap[sender] = subscribers;
                }
                ISyncSubscriber subscriber = argument as ISyncSubscriber;
                DbC.Assert(this, subscriber != null, "No subscriber given!");
                subscribers.Add(subscriber);
            }
            if (reason.RemoveAlgorithmSubscriber)
            {
                ISyncSubscriber subscriber = argument as ISyncSubscriber;
                DbC.Assert(this, subscriber != null, "No subscriber given!");
                DbC.Assert(this, _publishersToSubscribersMap.Contains(sender), "This data object does not have any algorithm subscribers");
                SyncSubscriberList subscribers = _publishersToSubscribersMap[sender] as SyncSubscriberList;
                if (subscribers.ReadOnly)
                {
                    subscribers = subscribers.Clone();
                    _publishersToSubscribersMap[sender] = subscribers;
                }
                DbC.Assert(this, subscribers.Contains(argument), "Element is not subscribed to this data object");
                subscribers.Remove(subscriber);
                // Dropping the empty list also stops further reason recording for this sender.
                if (subscribers.Count == 0)
                    _publishersToSubscribersMap.Remove(sender);
            }
            if (reason.TransactionFinished)
            {
                // Swapping the map first keeps the enumerated table from being modified by changes
                // made inside notifications.
                Hashtable pendingReasons = _publisherToPublishingReasonMap;
                _publisherToPublishingReasonMap = new Hashtable();
                foreach (IDataObjectBase element in pendingReasons.Keys)
                {
                    IPublishingReasons reasons = pendingReasons[element] as IPublishingReasons;
                    // Null when every subscriber of this element was removed during the
                    // transaction.
                    SyncSubscriberList subscribers = _publishersToSubscribersMap[element] as SyncSubscriberList;
                    if (subscribers != null)
                    {
                        subscribers.SetReadOnly();
                        foreach (ISyncSubscriber subscriber in subscribers)
                            subscriber.ChangedIndication(element, reasons, null);
                        // If a clone replaced the list mid-delivery, the old list is no longer
                        // mapped and stays read-only.
                        if (_publishersToSubscribersMap[element] == subscribers)
                            subscribers.ReleaseReadOnly();
                    }
                }
                // The reasons of this transaction are cleared after all notifications; changes
                // made during notification wait in the fresh map for the next one.
                pendingReasons.Clear();
            }
        }
    }
}
