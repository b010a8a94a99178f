using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the instance dataset state change event.
    /// </summary>
    public class InstanceDataSetStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Only the new dataset state is carried, and the public field is writable by handlers.
        /// </summary>
        public InstanceDataSetState InstanceDataSetState;

        public InstanceDataSetStateChangedEventArgs(InstanceDataSetState instanceDataSetState)
        {
            this.InstanceDataSetState = instanceDataSetState;
        }
    }
}
