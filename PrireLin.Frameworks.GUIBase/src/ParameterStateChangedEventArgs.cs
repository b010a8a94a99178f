using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Data associated with changes in parameter states. 
    /// 
    /// This may indicate a change in activated state, visibility, 
    /// enabled state, or read-only state.
    /// </summary>
    public class ParameterStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The four flags always arrive together, so a handler cannot tell which of them actually
        /// changed.
        /// </summary>
        public bool Activated;
        public bool Visible;
        public bool Enabled;
        public bool ReadOnly;

        public ParameterStateChangedEventArgs(bool activated, bool visible, bool enabled, bool readOnly)
        {
            Activated = activated;
            Visible = visible;
            Enabled = enabled;
            ReadOnly = readOnly;
        }
    }
}
