/*
 * Shows an image parameter in a read-only grid cell. The constructor accepts only a data type
 * adapter that implements IImageAdapter, makes it read-only and listens to its state, value and
 * reset events. Assigning a cell puts that cell into a gray, non-current state with no viewer, and
 * ties the adapter to the cell when it is a CodiaCell. A viewer is attached only once the adapter
 * reports itself visible, and images are copied into the cell only while a viewer is attached, so
 * display needs the cell assigned, then a visible state change, then value updates. Hiding the
 * adapter clears the cell and returns it to the gray state.
 */
using System;
using System.Drawing;
using Xceed.Grid;
using Xceed.Grid.Viewers;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Components.GUI.NativeControls;
using System.Windows.Forms;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using System.Collections.Specialized;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters
{
    public class ImageCellAdapter : CodiaCellAdapterBase
    {
        public static readonly Type ColumnDataType = typeof(Image);

        private DataTypeAdapterBase dataTypeAdapter;

        public ImageCellAdapter(DataTypeAdapterBase dataTypeAdapter)
        {
            if (!(dataTypeAdapter is IImageAdapter))
            {
                throw new ArgumentException("dataTypeAdapter must be of type IImageAdapter", "dataTypeAdapter");
            }
            this.dataTypeAdapter = dataTypeAdapter;
            // The adapter is made read-only to match the cell, which the AssignedCell setter marks
            // ReadOnly with no editor manager.
            this.dataTypeAdapter.ControlType = ParameterControlType.ReadOnly;

            this.dataTypeAdapter.StateChanged += dataTypeAdapter_StateChanged;
            this.dataTypeAdapter.ValueChanged += dataTypeAdapter_ValueChanged;
            this.dataTypeAdapter.Reseted += dataTypeAdapter_Reseted;
        }

        public override DataTypeAdapterBaseBase[] DataTypeAdapters
        {
            get
            {
                // Builds a new one-element array on each read, so callers can change the array
                // without affecting the adapter.
                DataTypeAdapterBaseBase[] data = new DataTypeAdapterBaseBase[1];
                data[0] = this.dataTypeAdapter;
                return data;
            }
        }

        public override ExtendedDataCell AssignedCell
        {
            get
            {
                return base.AssignedCell;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("AssignedCell");
                }

                base.AssignedCell = value;

                // The viewer is removed here, so nothing is drawn until
                // dataTypeAdapter_StateChanged sees the adapter visible and installs one.
                base.AssignedCell.CellViewerManager = null;
                base.AssignedCell.CellEditorManager = null;
                base.AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                base.AssignedCell.ReadOnly = true;
                base.AssignedCell.CanBeCurrent = false;
                base.SetCellAdapterBackColor(false, true, true);

                CodiaCell cell = value as CodiaCell;
                if (cell != null)
                {
                    // The cell becomes the adapter's state summarizer and root path provider, and
                    // the data path is marked valid; cells of other types leave these unset.
                    this.dataTypeAdapter.StateSummarizer = cell;
                    this.dataTypeAdapter.RootPathProvider = cell;
                    this.dataTypeAdapter.DataPathValid = true;
                }
            }
        }

        public override bool IsDefaultHorizontalAlignmentDefined
        {
            get
            {
                // The constructor rejects anything that is not an IImageAdapter, including null,
                // so this is true for every constructed instance.
                return dataTypeAdapter != null;
            }
        }

        public override HorizontalAlignment DefaultHorizontalAlignment
        {
            get
            {
                IImageAdapter imageAdapter = this.dataTypeAdapter as IImageAdapter;
                return imageAdapter != null
                    ? imageAdapter.DefaultImageAlignment
                    : base.DefaultHorizontalAlignment;
            }
        }

        private void dataTypeAdapter_StateChanged(object sender, ControlStateChangedEventArgs e)
        {
            // A hidden adapter empties the cell and drops the viewer, restoring the same settings
            // that the AssignedCell setter applies.
            if (e.Visible == false)
            {
                base.AssignedCell.Value = null;
                AssignedCell.CellViewerManager = null;
                AssignedCell.CellEditorManager = null;
                AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                AssignedCell.ReadOnly = true;
                AssignedCell.CanBeCurrent = false;
                SetCellAdapterBackColor(false, true, true);//must be reset in situations, where DefaultBackColor has changed (e.g. winNT <-> WindowsXP)
                return;
            }
            if (base.AssignedCell.CellViewerManager == null)
            {
                // The grid keeps one GrayscaleImageViewer in its CellManagers under the viewer's
                // static identifier, shared by all cells; the first cell that becomes visible
                // creates and registers it.
                ExtendedGridControl gridControl = AssignedCell.GridControl as ExtendedGridControl;
                object cellManager;
                if (gridControl.CellManagers.TryGetValue(GrayscaleImageViewer.StaticIdentifier, out cellManager) == false)
                {
                    cellManager = new GrayscaleImageViewer();
                    gridControl.CellManagers.Add(GrayscaleImageViewer.StaticIdentifier, cellManager);
                }
                base.AssignedCell.CellViewerManager = cellManager as GrayscaleImageViewer;
                // Pushes the current image at once, because value changes that arrived while no
                // viewer was attached were not written to the cell.
                dataTypeAdapter_ValueChanged(this, EventArgs.Empty);
            }
            SetCellAdapterBackColor(true, true, true);//must be reset in situations, where DefaultBackColor has changed (e.g. winNT <-> WindowsXP)

            // A disabled adapter keeps gray text and cannot become the current cell; an enabled
            // one reverts both settings to the cell's defaults.
            if (e.Enabled == false)
            {
                AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
                AssignedCell.CanBeCurrent = false;
            }
            else
            {
                AssignedCell.ResetCellAdapterForeColor();
                AssignedCell.ResetCanBeCurrent();
            }
        }

        private void dataTypeAdapter_ValueChanged(object sender, EventArgs e)
        {
            // While no viewer is attached the image is not stored; it is written when a viewer is
            // installed.
            if (base.AssignedCell.CellViewerManager != null)
            {
                AssignedCell.Value = (this.dataTypeAdapter as IImageAdapter).ImageValue;
            }
        }

        private void dataTypeAdapter_Reseted(object sender, EventArgs e)
        {
            // A reset clears the image only while a viewer is attached.
            if (base.AssignedCell.CellViewerManager != null)
            {
                AssignedCell.Value = null;
            }
        }

        public override ITooltipTemplate GetTooltip(TooltipEvent ttEvent)
        {
            // The adapter's own tooltip is preferred; the base tooltip is used only when the
            // adapter provides none.
            ITooltipTemplate template = GetTooltip(ttEvent, this.dataTypeAdapter);
            if (template == null)
            {
                template = base.GetTooltip(ttEvent);
            }
            return template;
        }

        public override void GetAccessibleObjects(StringCollection objectIdentifiers)
        {
            base.GetAccessibleObjects(objectIdentifiers);

            // Adds the value, unit and parameter-state identifiers after the base ones;
            // GetAccessibleObject answers each of them.
            objectIdentifiers.Add(MsaaValueIdentifier);
            objectIdentifiers.Add(MsaaUnitIdentifier);
            objectIdentifiers.Add(MsaaParameterStateIdentifier);
        }

        public override object GetAccessibleObject(string objectIdentifier)
        {
            switch (objectIdentifier)
            {
                case MsaaValueIdentifier:
                    // Returns the adapter's accessible value for the image as text, with null
                    // reported as an empty string.
                    return (((IImageAdapter)this.dataTypeAdapter).ImageAccessibleValue ?? "").ToString();
                case MsaaUnitIdentifier:
                    return dataTypeAdapter.Unit ?? "";
                case MsaaParameterStateIdentifier:
                    return dataTypeAdapter.DataState.ToString() ?? "";
            }
            // Any other identifier is passed to the base implementation.
            return base.GetAccessibleObject(objectIdentifier);
        }
    }
}
