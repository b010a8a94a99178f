/*
 * Keeps a local copy of the values an Observer delivers, keyed by client reference, and tells
 * listeners when that copy is complete. Caching runs only while the observer is registered and
 * enabled. ExecuteAction events start it on register or subscribe and stop it on release or
 * unsubscribe, and the constructor starts it with a forced refresh. Each Update stores applicable,
 * non-insecure values and drops the rest. The cache counts as consistent when it holds as many
 * entries as the observer has subscriptions, and GotConsistency, LostConsistency and Changed
 * report those transitions and changes.
 */
using System;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.GUIBase
{
    public class ObserverCache
    {
        Observer cachedObserver;
        bool isCaching;
        bool valuesConsistent;

        public ObserverCache(Observer cachedObserver)
        {
            this.cachedObserver = cachedObserver;
            this.cachedObserver.ExecuteAction += CachedObserver_ExecuteAction;

            const bool forceRefresh = true;
            this.StartCaching(forceRefresh);
        }

        private void StartCaching(bool forceRefresh = false)
        {
            // Ignored when already caching, so repeated register and subscribe actions neither
            // clear the cache nor attach the Update handler twice.
            if (this.cachedObserver.Registered && this.cachedObserver.Enabled && !isCaching)
            {
                this.valuesConsistent = false;
                // Cleared on every start so the cache fills only from updates received from now
                // on, and consistency has to be regained.
                this.cachedValues.Clear();

                this.isCaching = true;
                this.cachedObserver.Update += this.CachedObserver_Update;

                if (forceRefresh)
                {
                    // Only the constructor forces a refresh; a start caused by an observer action
                    // waits for the observer's own updates.
                    this.cachedObserver.Refresh();
                }
            }
        }

        private void StopCaching(bool forceRefresh = false)
        {
            if (this.isCaching)
            {
                this.isCaching = false;
                this.cachedObserver.Update -= this.CachedObserver_Update;

                // With isCaching already false, this can only drop consistency, raising
                // LostConsistency if the cache was consistent.
                this.CheckConsistency();
            }
        }

        void CachedObserver_ExecuteAction(object sender, ObserverActionEventArgs e)
        {
            switch (e.Action)
            {
                case ObserverAction.Register:
                case ObserverAction.Subscribe:
                    this.StartCaching();
                    break;

                case ObserverAction.Release:
                case ObserverAction.Unsubscribe:
                    this.StopCaching();
                    break;

                case ObserverAction.PropertiesChanged:
                    if (this.cachedObserver.Registered && this.cachedObserver.Enabled)
                    {
                        // remove values for which observer does not subscribe anymore
                        int[] keys = new int[this.cachedValues.Count];
                        // Keys are copied first because removing entries while enumerating the
                        // dictionary's Keys would throw.
                        this.cachedValues.Keys.CopyTo(keys, 0);
                        foreach (int key in keys)
                        {
                            // A null indexer result is taken to mean the observer no longer
                            // subscribes to that reference.
                            if (this.cachedObserver[key] == null)
                            {
                                this.cachedValues.Remove(key);
                            }
                        }

                        this.CheckConsistency();
                    }
                    break;
            }
        }

        void CachedObserver_Update(object sender, ObserverUpdateEventArgs e)
        {
            bool valueChanged = false;
            foreach (BaseSubscriptionService.SubscriptionData change in e.Updates)
            {
                // Values that are not applicable or are flagged insecure are removed rather than
                // kept, so they count as missing for consistency.
                if (change.Flags.IsApplicable && !(change.Flags as IDataObjectFlagsValue).IsInsecure)
                {
                    this.cachedValues[change.ClientReference] = change.Value;
                    valueChanged |= change.ValueChanged;
                }
                else
                {
                    this.cachedValues.Remove(change.ClientReference);
                }
            }

            // Reaching consistency counts as a change. Example: with three subscriptions, an
            // update delivering two values raises nothing; the next one delivering the third
            // raises GotConsistency and then Changed, even if its ValueChanged is false.
            if (this.CheckConsistency())
            {
                valueChanged = true;
            }

            // Changed is withheld while the cache is inconsistent.
            if (this.valuesConsistent)
            {
                if (valueChanged && this.Changed != null)
                {
                    this.Changed(this, EventArgs.Empty);
                }
            }
        }

        private bool CheckConsistency()
        {
            // Consistency compares only the count of entries with the subscription count, not the
            // keys themselves.
            if (this.isCaching && this.cachedValues.Count == this.cachedObserver.SubscriptionCount)
            {
                if (!this.valuesConsistent)
                {
                    this.valuesConsistent = true;
                    if (this.GotConsistency != null)
                    {
                        this.GotConsistency(this, EventArgs.Empty);
                    }
                    // True only on the transition to consistent; staying consistent returns false.
                    return true;
                }
            }
            else
            {
                if (this.valuesConsistent)
                {
                    this.valuesConsistent = false;
                    if (this.LostConsistency != null)
                    {
                        this.LostConsistency(this, EventArgs.Empty);
                    }
                }
            }
            return false;
        }

        public bool IsCaching
        {
            get { return this.isCaching; }
        }

        public bool ValuesConsistent
        {
            get { return this.valuesConsistent; }
        }

        Dictionary<int, CoDIAValue> cachedValues = new Dictionary<int, CoDIAValue>();
        /// <summary>
        /// Exposes the live dictionary rather than a copy, and the cache keeps changing it on every
        /// update.
        /// </summary>
        public IDictionary<int, CoDIAValue> CachedValues
        {
            get { return this.cachedValues; }
        }

        public event EventHandler GotConsistency;

        public event EventHandler Changed;

        public event EventHandler LostConsistency;
    }
}
