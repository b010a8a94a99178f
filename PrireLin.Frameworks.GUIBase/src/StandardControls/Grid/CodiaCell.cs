/*
 * Grid data cell that builds its full data path from a root path provider, its parent column's
 * path and its own relative path, and that hands data-state handling to a helper. Its path and
 * state members delegate to two helper objects, and only the copying constructor builds them;
 * CreateInstance sends each cloned cell through that constructor. The cell listens to its column's
 * FullDataPathChanged so that its path is recomputed, and ReleaseParentColumn detaches that
 * listener again. DataPathProvider_CalculateFullDataPath is the callback the path helper uses to
 * get the combined value.
 */
using System.ComponentModel;
using System.Windows.Forms;

using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using Xceed.Grid;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid
{
    public class CodiaCell : ExtendedDataCell, IDataStateProvider, IDataPathProvider
    {
        private DataPathProvider dataPathProviderImpl;
        private DataStateProvider dataStateProviderImpl;

        public CodiaCell() {}


        public CodiaCell(CodiaColumn parentColumn)
            : base(parentColumn)
        {
        }


        protected CodiaCell(CodiaCell template)
            : base(template)
        {
            // Custom processing is paired with the CalculateFullDataPath subscription on the next
            // line, which supplies the combined path.
            dataPathProviderImpl = new DataPathProvider(this, AggregationClasses.DataPathProcessing.Custom);
            dataPathProviderImpl.CalculateFullDataPath += new DataPathCalculationEventHandler(DataPathProvider_CalculateFullDataPath);

            // Recalculates the cell path whenever the column's full path changes, so the cell
            // follows column re-binding until its row leaves the grid (ReleaseParentColumn).
            if (ParentColumn is IDataPathProvider)
            {
                ((IDataPathProvider) ParentColumn).FullDataPathChanged += new DataPathChangedEventHandler(dataPathProviderImpl.TriggerDataPathCalculation);
            }

            // StateProvider-Private-Stuff
            dataStateProviderImpl = new DataStateProvider(this);
        }


        /// <summary>
        /// Called by the row when it leaves the grid: the column, which outlives the row, no longer
        /// holds this cell and recalculates its path.
        /// </summary>
        internal void ReleaseParentColumn()
        {
            // A new delegate over the same target and method compares equal, so -= removes the
            // handler added in the copying constructor; the null check covers cells built by the
            // other constructors, which never create the helper.
            if (dataPathProviderImpl != null && ParentColumn is IDataPathProvider)
            {
                ((IDataPathProvider) ParentColumn).FullDataPathChanged -= new DataPathChangedEventHandler(dataPathProviderImpl.TriggerDataPathCalculation);
            }
        }


        protected override Cell CreateInstance()
        {
            // Copies go through the protected template constructor, which is where the path and
            // state helpers and the column subscription are set up.
            return new CodiaCell(this);
        }

        private void DataPathProvider_CalculateFullDataPath(object sender, DataPathCalculationEventArgs e)
        {
            DataPath fullDataPath = DataPath.Empty;
            // With these defaults, a cell that has no root provider, or whose column has no path,
            // yields an empty, invalid path.
            bool fullDataPathValid = false;

            if (RootPathProvider != null && ParentColumn is IDataPathProvider)
            {
                // Order matters: root path first, then column path, then the cell's own path; for
                // example, root A, column B and cell C give A followed by B followed by C.
                fullDataPath = RootPathProvider.FullDataPath.Append((ParentColumn as IDataPathProvider).FullDataPath).Append(DataPath);

                // The result is valid only if all three parts are valid; one invalid part makes
                // the whole combination invalid, even though the path is still built.
                fullDataPathValid = RootPathProvider.FullDataPathValid && (ParentColumn as IDataPathProvider).FullDataPathValid && DataPathValid;
            }

            e.FullDataPath = fullDataPath;
            e.FullDataPathValid = fullDataPathValid;
        }


        #region IDataPathProvider Members
        [Browsable(false)]
        public IDataPathProvider RootPathProvider
        {
            get { return dataPathProviderImpl.RootPathProvider; }
            set { dataPathProviderImpl.RootPathProvider = value; }
        }
        [Browsable(false)]
        public DataPath DataPath
        {
            get { return dataPathProviderImpl.DataPath; }
            set { dataPathProviderImpl.DataPath = value; }
        }
        [Browsable(false)]
        public bool DataPathValid
        {
            get { return dataPathProviderImpl.DataPathValid; }
            set { dataPathProviderImpl.DataPathValid = value; }
        }
        [Browsable(false)]
        public DataPath FullDataPath
        {
            get { return dataPathProviderImpl.FullDataPath; }
        }
        [Browsable(false)]
        public bool FullDataPathValid
        {
            get { return dataPathProviderImpl.FullDataPathValid; }
        }
        [Browsable(false)]
        public event DataPathChangedEventHandler FullDataPathChanged
        {
            add { dataPathProviderImpl.FullDataPathChanged += value; }
            remove { dataPathProviderImpl.FullDataPathChanged -= value; }
        }
        #endregion


        #region IDataStateProvider-Implementierung
        [Browsable(false)]
        public event DataStateChangedEventHandler DataStateChanged
        {
            add { dataStateProviderImpl.DataStateChanged += value; }
            remove { dataStateProviderImpl.DataStateChanged -= value; }
        }

        [Browsable(false)]
        public DataState DataState
        {
            get { return dataStateProviderImpl.DataState; }
        }

        [Browsable(false)]
        public IDataStateProvider StateSummarizer
        {
            get { return dataStateProviderImpl.StateSummarizer; }
            set { dataStateProviderImpl.StateSummarizer = value;  }
        }

        public void RegisterStateProvider(IDataStateProvider stateProvider)
        {
            dataStateProviderImpl.RegisterStateProvider(stateProvider);
        }

        public void UnregisterStateProvider(IDataStateProvider stateProvider)
        {
            dataStateProviderImpl.UnregisterStateProvider(stateProvider);
        }
        #endregion
    }
}
