using System;
using BrinoLin.Services.Application.DataAccess;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Data associated with a change in the value of a subscription.
    /// </summary>
    public class SubscriptionValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor and exposed read-only through Value.
        /// </summary>
        BaseSubscriptionService.SubscriptionData        subscriptionValue;


        public BaseSubscriptionService.SubscriptionData Value
        {
            get
            {
                return subscriptionValue;
            }
        }


        public SubscriptionValueChangedEventArgs(BaseSubscriptionService.SubscriptionData  value)
        {
            subscriptionValue = value;
        }
    }

    /// <summary>
    /// Data associated with the comparison of a subscription value,
    /// carrying whether the value is valid.
    /// </summary>
    public class CompareSubscriptionValueEventArgs : SubscriptionValueChangedEventArgs
    {
        /// <summary>
        /// Unlike Value, IsValid has a setter, so a handler can overrule the validity the raiser
        /// passed in.
        /// </summary>
        private bool isValid;

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
            }
        }


        /// <summary>
        /// The value goes to the base class and the initial validity is kept here; the raiser reads
        /// IsValid back after handlers run.
        /// </summary>
        public CompareSubscriptionValueEventArgs(BaseSubscriptionService.SubscriptionData  value, bool isValid)
        : base(value)
        {
            this.isValid = isValid;
        }
    }
}
