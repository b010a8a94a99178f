using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the data state change event.
    /// </summary>
    public class DataStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Public fields, so any handler may overwrite the new or old state seen by later handlers.
        /// </summary>
        public DataState DataState;
        public DataState OldDataState;

        public DataStateChangedEventArgs(DataState dataState, DataState oldDataState)
        {
            this.DataState = dataState;
            this.OldDataState = oldDataState;
        }
    }
}
