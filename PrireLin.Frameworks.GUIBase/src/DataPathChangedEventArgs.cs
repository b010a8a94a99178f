/*
 * Passes a DataPath and a validity flag to handlers of a data path change. Both are fixed in the
 * constructor and exposed read-only.
 */
using System;
using BrinoLin.Services.Application.DataAccess;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the data path change event.
    /// </summary>
    public class DataPathChangedEventArgs : EventArgs
    {
        private DataPath dataPath;
        private bool dataPathValid;

        public DataPath DataPath
        {
            get { return dataPath; }
        }

        public bool DataPathValid
        {
            get { return dataPathValid; }
        }

        /// <summary>
        /// The flag is stored as given, with no check against the path, so the caller decides what
        /// valid means.
        /// </summary>
        public DataPathChangedEventArgs(DataPath dataPath, bool dataPathValid)
        {
            this.dataPath = dataPath;
            this.dataPathValid = dataPathValid;
        }
    }
}
