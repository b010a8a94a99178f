using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the application type change event.
    /// </summary>
    public class ApplicationTypeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Public field, so a handler can replace the type before later handlers read it.
        /// </summary>
        public ApplicationType ApplicationType;

        public ApplicationTypeChangedEventArgs(ApplicationType applicationType)
        {
            this.ApplicationType = applicationType;
        }
    }
}
