/*
 * Reports a change in user capabilities by holding the old and new EUserCapabilities values, both
 * set once in the constructor and exposed read-only.
 */
using System;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the user capabilities change event.
    /// </summary>
    public class UserCapabilitiesChangedEventArgs : EventArgs
    {
        private EUserCapabilities oldUserCapabilities;
        private EUserCapabilities newUserCapabilities;

        public EUserCapabilities OldUserCapabilities
        {
            get { return oldUserCapabilities; }
        }

        /// <summary>
        /// Returns the new value; the old one is only reachable through OldUserCapabilities.
        /// </summary>
        public EUserCapabilities UserCapabilities
        {
            get { return newUserCapabilities; }
        }

        /// <summary>
        /// The old value comes first and the new value second; swapping them would report the
        /// change in reverse.
        /// </summary>
        public UserCapabilitiesChangedEventArgs(EUserCapabilities oldUserCapabilities, EUserCapabilities newUserCapabilities)
        {
            this.oldUserCapabilities = oldUserCapabilities;
            this.newUserCapabilities = newUserCapabilities;
        }
    }
}
