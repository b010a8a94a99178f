/*
 * Grid column that also acts as a data path provider, forwarding every IDataPathProvider member to
 * a DataPathProvider that treats the column as its own owner. It also holds a visibility
 * controller and keeps that controller's AssignedGridElement pointing back at the column.
 */
using System;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid
{
    public class CodiaColumn : PrireLin.Components.GUI.Xceed.Grid.ExtendedColumn, IDataPathProvider
    {
        private PrireLin.Frameworks.GUIBase.AggregationClasses.DataPathProvider dataPathProviderImpl;
        private GridElementVisibilityController columnController;

        public CodiaColumn(string fieldName, Type dataType)
            : base(fieldName, dataType)
        {
            // No path-changed callback is passed here, so the column itself does not react to path
            // changes.
            this.dataPathProviderImpl = new PrireLin.Frameworks.GUIBase.AggregationClasses.DataPathProvider(this);
        }

        [System.ComponentModel.Browsable(false)]
        public GridElementVisibilityController ColumnController
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.columnController;
            }
            set
            {
                // Relinking example: switching from controller A to controller B first clears A's
                // element if it is this column, then assigns this column to B; a controller
                // already pointing here is not written again. Setting null only detaches the old
                // controller.
                if (value != this.columnController)
                {
                    if (columnController != null && columnController.AssignedGridElement == this)
                    {
                        columnController.AssignedGridElement = null;
                    }

                    this.columnController = value;
                    if (columnController != null && columnController.AssignedGridElement != this)
                    {
                        columnController.AssignedGridElement = this;
                    }
                }
            }
        }

        #region IDataPathProvider Implementation


        public IDataPathProvider RootPathProvider
        {
            get { return dataPathProviderImpl.RootPathProvider; }
            set { dataPathProviderImpl.RootPathProvider = value; }
        }

        public DataPath DataPath
        {
            get { return dataPathProviderImpl.DataPath; }
            set { dataPathProviderImpl.DataPath = value; }
        }

        public bool DataPathValid
        {
            get { return dataPathProviderImpl.DataPathValid; }
            set { dataPathProviderImpl.DataPathValid = value; }
        }

        public DataPath FullDataPath
        {
            get { return dataPathProviderImpl.FullDataPath; }
        }

        public bool FullDataPathValid
        {
            get { return dataPathProviderImpl.FullDataPathValid; }
        }

        public event DataPathChangedEventHandler FullDataPathChanged
        {
            add { dataPathProviderImpl.FullDataPathChanged += value; }
            remove { dataPathProviderImpl.FullDataPathChanged -= value; }
        }

        #endregion
    }
}
