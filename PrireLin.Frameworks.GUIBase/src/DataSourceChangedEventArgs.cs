using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the data source change event.
    /// </summary>
    public class DataSourceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Public field that handlers can change after the event is raised.
        /// </summary>
        public DataSource DataSource;

        public DataSourceChangedEventArgs(DataSource dataSource)
        {
            this.DataSource = dataSource;
        }
    }
}
