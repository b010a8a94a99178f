using System;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Arguments for communication allowed changed.
    /// </summary>
    public class CommunicationAllowedChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The new value.
        /// </summary>
        public readonly bool CommunicationAllowed;

        /// <summary>
        /// Initializes a new instance of the CommunicationAllowedChangedEventArgs class.
        /// </summary>
        /// <param name="communicationAllowed">The new value.</param>
        public CommunicationAllowedChangedEventArgs(bool communicationAllowed)
        {
            // Carries the new value only; the previous one is not passed along.
            CommunicationAllowed = communicationAllowed;
        }
    }
}
