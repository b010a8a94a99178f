using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Event arguments for parameter property changed events.
    /// </summary>
    public class ParameterPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries only the subscription identifier, so handlers must look up the changed property
        /// themselves.
        /// </summary>
        public int SubscriptionId;       // ID of changed subscription

        public ParameterPropertyChangedEventArgs(int subscriptionId)
        {
            SubscriptionId = subscriptionId;
        }
    }
}
