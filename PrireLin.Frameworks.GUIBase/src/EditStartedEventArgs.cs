using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Data associated with the start of an edit.
    /// </summary>
    public class EditStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Tells handlers whether the value should be frozen before editing begins.
        /// </summary>
        public bool FreezeBeforeEdit;

        public EditStartedEventArgs(bool freezeBeforeEdit)
        {
            FreezeBeforeEdit = freezeBeforeEdit;
        }
    }
}
