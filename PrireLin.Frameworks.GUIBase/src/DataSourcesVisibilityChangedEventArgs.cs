using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Event details associated with a change in the visibility of the data sources.
    /// </summary>
    public class DataSourcesVisibilityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// True when the data sources are now shown, false when hidden.
        /// </summary>
        public bool DataSourcesVisible;

        public DataSourcesVisibilityChangedEventArgs(bool dataSourcesVisible)
        {
            DataSourcesVisible = dataSourcesVisible;
        }
    }
}
