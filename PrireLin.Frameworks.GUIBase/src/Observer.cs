/*
 * Groups subscriptions that share one server, keyed by client reference, and reports its state
 * changes to a listener as ObserverAction events through ExecuteAction. Enabling raises Subscribe
 * and disabling raises Unsubscribe, while adding or removing subscriptions on an enabled observer
 * raises PropertiesChanged; an observer without subscriptions cannot be enabled. Incoming data
 * arrives through PerformUpdate and goes either to the Update event or, if no handler is attached,
 * to each matching Subscription. Failures come back through ErrorNotification, where Error
 * handlers can mark them handled; unhandled failures end in a contract failure that includes a
 * dump of the observer's state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

using BrinoLin.Services;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Frameworks.GUIBase
{
    public class Observer : IEnumerable
    {
        #region internal event definitions
        /// <summary>
        /// Carries every ObserverAction this class emits. If no handler is attached, the actions
        /// are dropped (see OnExecuteAction).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event ObserverActionEventHandler ExecuteAction;

        public event ObserverUpdateEventHandler Update;
        public event ObserverErrorEventHandler Error;
        #endregion
        #region constructors
        public Observer()
        {
        }

        public Observer(object owner)
        {
            this.owner = owner;
        }
        #endregion
        #region internal properties
        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        internal ObserverCollection Parent
        {
            get
            {
                return parent;
            }
            set
            {
                this.parent = value;
            }
        }
        #endregion
        #region properties
        public bool Registered
        {
            get
            {
                return registered;
            }
            // Raises Register only on a change from false to true; becoming unregistered raises
            // nothing.
            internal set
            {
                if (registered != value)
                {
                    this.registered = value;
                    if (registered)
                        OnExecuteAction(ObserverAction.Register);
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // An observer without subscriptions is forced to disabled, so setting true on an
                // empty observer has no effect.
                if (SubscriptionCount == 0)
                    value = false;

                if (enabled != value)
                {
                    enabled = value;
                    // Every change of Enabled also clears a suspension.
                    suspended = false;

                    if (enabled)
                        OnExecuteAction(ObserverAction.Subscribe);
                    else
                        OnExecuteAction(ObserverAction.Unsubscribe);
                }
            }
        }

        public bool Suspended
        {
            get
            {
                return suspended;
            }
        }

        public string SubscriptionServer
        {
            get
            {
                return subscriptionServer;
            }
        }

        public int SubscriptionCount
        {
            get
            {
                return subscriptions.Count;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the client reference is unknown.
        /// </summary>
        public Subscription this[int Subscription]
        {
            get
            {
                Subscription output = null;
                if (subscriptions.TryGetValue(Subscription, out output))
                    return output;
                return null;
            }
        }

        public object Owner
        {
            get
            {
                return owner;
            }
            set
            {
                this.owner = value;
            }
        }

        public object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }
        #endregion
        #region public methods
        /// <summary>
        /// Adding a subscription that this observer already owns does nothing.
        /// </summary>
        public void AddSubscription(Subscription subscription)
        {
            if (subscription.Parent != this)
            {
                // Both branches break, so the new subscription's server is compared only with the
                // first stored subscription.
                foreach (KeyValuePair<int, Subscription> entry in subscriptions)
                {
                    if (subscription.DataPath.Server != entry.Value.DataPath.Server)
                    {
                        DbC.Fail(this, "Can not add subscriptions with different servers to one observer!");
                        break;  // To prevent multiple assertions.
                    }
                    break;  // To prevent multiple assertions.
                }
                // A subscription belongs to one observer at a time. It is therefore detached from
                // its previous owner first, which may raise PropertiesChanged or Unsubscribe on
                // that owner.
                if (subscription.Parent != null)
                    subscription.Parent.RemoveSubscription(subscription.ClientReference);
                subscription.Parent = this;
                // Dictionary.Add throws if a subscription with the same client reference is
                // already stored.
                subscriptions.Add(subscription.ClientReference, subscription);
                // The observer's server is taken from the most recently added subscription.
                subscriptionServer = subscription.DataPath.Server;
                if (enabled)
                    OnExecuteAction(ObserverAction.PropertiesChanged);
            }
        }

        public void AddSubscription(int clientReference, DataPath dataPath)
        {
            AddSubscription(new Subscription(clientReference, dataPath));
        }

        public bool Contains(int clientReference)
        {
            return subscriptions.ContainsKey(clientReference);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown client reference. Removing the last
        /// subscription of an enabled observer disables it, which raises Unsubscribe instead of
        /// PropertiesChanged.
        /// </summary>
        public void RemoveSubscription(int clientReference)
        {
            subscriptions[clientReference].Parent = null;
            subscriptions.Remove(clientReference);
            if (enabled)
            {
                if (SubscriptionCount > 0)
                    OnExecuteAction(ObserverAction.PropertiesChanged);
                else
                    Enabled = false;
            }
        }

        public void Clear()
        {
            // Disabling first raises Unsubscribe while the subscriptions are still present; only
            // after that are they detached and dropped.
            Enabled = false;
            foreach (Subscription subscription in subscriptions.Values)
                subscription.Parent = null;
            subscriptions.Clear();
        }

        public void Release()
        {
            OnExecuteAction(ObserverAction.Release);
        }

        public void Refresh()
        {
            if (enabled)
                OnExecuteAction(ObserverAction.RefreshRequired);
        }

        /// <summary>
        /// While suspended, PerformUpdate discards incoming values instead of queueing them.
        /// </summary>
        public void SuspendUpdates()
        {
            suspended = true;
        }

        public void ResumeUpdates(bool triggerRefresh)
        {
            suspended = false;
            // Unlike Refresh, this raises RefreshRequired whether or not the observer is enabled.
            if (triggerRefresh)
                OnExecuteAction(ObserverAction.RefreshRequired);
        }
        #endregion
        #region internal methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void SubscriptionChanged(Subscription subscription)
        {
            if (enabled)
                OnExecuteAction(ObserverAction.PropertiesChanged);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void PerformUpdate(BaseSubscriptionService.SubscriptionData[] values)
        {
            if (!suspended)
            {
                // An attached Update handler receives the whole batch and takes the place of
                // per-subscription dispatch. Otherwise each value goes to the subscription with
                // its client reference, and an unknown reference throws KeyNotFoundException.
                if (Update != null)
                    Update(this, new ObserverUpdateEventArgs(values));
                else
                    for (int i = 0; i < values.Length; ++i)
                        subscriptions[values[i].ClientReference].PerformUpdate(values[i]);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void ErrorNotification(ObserverAction action,
                                      CoDIAException exception)
        {
            // After a failed subscribe the flags are reset directly, so no Unsubscribe is raised
            // the way it would be through the Enabled setter.
            if (action == ObserverAction.Subscribe)
            {
                enabled = false;
                suspended = false;
            }

            ObserverErrorEventArgs args = new ObserverErrorEventArgs(action, exception, false);
            if (Error != null)
                Error(this, args);

            // The message lists the action, the exception message, the owner (a control's Name, or
            // else the owner's ToString) and this observer's ToString dump.
            if (!args.Handled)
            {
                StringBuilder CaptionBuilder = new StringBuilder("Observer exception occured!" + Environment.NewLine);
                CaptionBuilder.Append(" Executed action:   " + action.ToString() + Environment.NewLine);
                CaptionBuilder.Append(" Occured exception: " + exception.Message + Environment.NewLine + Environment.NewLine);
                if (owner != null)
                {
                    CaptionBuilder.Append(" Observer owner: ");
                    if (owner is System.Windows.Forms.Control)
                        CaptionBuilder.Append((owner as System.Windows.Forms.Control).Name);
                    else
                        CaptionBuilder.Append(owner.ToString());
                }
                CaptionBuilder.Append(Environment.NewLine + " Observer information:" + Environment.NewLine + " -----" + Environment.NewLine);
                CaptionBuilder.Append(this.ToString());
                CaptionBuilder.Append(Environment.NewLine + " -----");

                DbC.Fail(this, CaptionBuilder.ToString());
            }
        }
        #endregion
        #region IEnumerable Member

        public IEnumerator GetEnumerator()
        {
            return subscriptions.Values.GetEnumerator();
        }

        #endregion
        #region overwrites
        public override string ToString()
        {
            StringBuilder buildString = new StringBuilder(base.ToString());

            buildString.Append(Environment.NewLine);
            buildString.Append(" SubscriptionServer: ");
            // An empty server name is shown as 'default'.
            if (subscriptionServer.Length == 0)
                buildString.Append("default");
            else
                buildString.Append(subscriptionServer);
            buildString.Append("; Registered: ");
            buildString.Append(Registered.ToString());
            buildString.Append("; Enabled: ");
            buildString.Append(enabled.ToString());
            buildString.Append("; Suspended: ");
            buildString.Append(suspended.ToString());
            buildString.Append(";");
            buildString.Append(Environment.NewLine);
            buildString.Append(" Subscriptions: ");
            foreach (Subscription subscription in subscriptions.Values)
            {
                buildString.Append(Environment.NewLine);
                buildString.Append("  ");
                buildString.Append(subscription.ToString());
            }

            return buildString.ToString();
        }
        #endregion

        /// <summary>
        /// Raises nothing when no ExecuteAction handler is attached.
        /// </summary>
        private void OnExecuteAction(ObserverAction action)
        {
            if (ExecuteAction != null)
                ExecuteAction(this, new ObserverActionEventArgs(action));
        }

        private bool enabled;
        private bool suspended;
        private bool registered;
        private ObserverCollection parent;
        private object owner;
        /// <summary>
        /// Keyed by each subscription's ClientReference.
        /// </summary>
        private Dictionary<int, Subscription> subscriptions = new Dictionary<int, Subscription>();
        /// <summary>
        /// Empty until the first subscription is added, and not reset when subscriptions are
        /// removed or cleared.
        /// </summary>
        private string subscriptionServer = String.Empty;
        private object tag = null;
    }
}
