using System;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Data associated with a change in the value of a base subscription.
    /// </summary>
    public class BaseSubscriptionValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both members are public fields and can be reassigned by handlers.
        /// </summary>
        public BaseSubscriptionID   Id;
        public LocalizedStringValue Value;


        public BaseSubscriptionValueChangedEventArgs(BaseSubscriptionID  id, LocalizedStringValue value)
        {
            Id    = id;
            Value = value;
        }
    }
}
