using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the license change event.
    /// </summary>
    public class LicenseStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Only the new licence state is carried, with no previous value to compare against.
        /// </summary>
        public LicenseState LicenseState;

        public LicenseStateChangedEventArgs(LicenseState licenseState)
        {
            this.LicenseState = licenseState;
        }
    }
}
