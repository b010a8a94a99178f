/*
 * Cell adapter for grid cells whose value is a DataState: it shows the state's image in the cell
 * and builds a tooltip from the enum entry's label and help texts. Both the viewer and the tooltip
 * resolve resources through the resource manager passed to the constructor, and the nested viewer
 * reaches that manager by going from the cell back to its adapter.
 */
using System;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Components.GUI.Xceed.Grid.CellAdapters;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters
{
    public class DataStateCellAdapter : CellAdapterBase
    {
        private IResourceManager resourceManager;

        public DataStateCellAdapter(IResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
        }

        public override ExtendedDataCell AssignedCell
        {
            get { return base.AssignedCell; }
            set
            {
                base.AssignedCell = value;
                // Each cell assignment installs a new image viewer and sets the back color, so any
                // cell this adapter is attached to renders its DataState value as an image.
                AssignedCell.CellViewerManager = new DataStateImageViewer();
                SetCellAdapterBackColor(true, true, true);
            }
        }

        public override ITooltipTemplate GetTooltip(TooltipEvent ttEvent)
        {
            DataState data;
            // No tooltip is made without a cell, a value and a resource manager; the value must be
            // a boxed DataState or the cast throws.
            if (AssignedCell != null && AssignedCell.Value != null && resourceManager != null)
            {
                data = (DataState)AssignedCell.Value;
                LocalizedString caption = PrireLin.Infrastructure.Helper.EnumAttributeExtractor.GetEnumEntryLabel(data);
                LocalizedString text = PrireLin.Infrastructure.Helper.EnumAttributeExtractor.GetEnumEntryHelp(data);
                // A tooltip is made if either text exists; for example, an entry with a label but
                // no help gets a caption and leaves the text unset.
                if (caption != null || text != null)
                {
                    TooltipTemplate _retTooltip = TooltipTemplate.CreateByEvent(ttEvent, (System.Windows.Forms.Control)null);

                    if (caption != null)
                    {
                        _retTooltip.Caption = resourceManager.GetString(caption);
                    }
                    if (text != null)
                    {
                        _retTooltip.Text = resourceManager.GetString(text);
                    }

                    if (_retTooltip.Position == TooltipPosition.Align_To_The_Cell)
                    {
                        AlignTooltipTemplateToCell(_retTooltip);
                    }
                    return _retTooltip;
                }
            }

            return null;
        }

        private class DataStateImageViewer : Xceed.Grid.Viewers.ImageViewer
        {
            protected override System.Drawing.Image GetImageCore(object value, Xceed.Grid.CellImageFormatInfo formatInfo, Xceed.Grid.GridElement gridElement)
            {
                // Null, DBNull and the format's configured null value all render as no image.
                if (value != null && value != DBNull.Value && value.Equals(formatInfo.NullValue) == false)
                {
                    ExtendedDataCell pPCCell = gridElement as ExtendedDataCell;
                    if (pPCCell != null)
                    {
                        // The viewer holds no reference to its adapter, so it reaches the
                        // adapter's private resource manager through the cell's CellAdapter; cells
                        // with another adapter type get no image.
                        DataStateCellAdapter pPCDataStateCellAdapter = pPCCell.CellAdapter as DataStateCellAdapter;
                        if (pPCDataStateCellAdapter != null)
                        {
                            return pPCDataStateCellAdapter.resourceManager.GetImage(PrireLin.Infrastructure.Helper.EnumAttributeExtractor.GetEnumEntryImage((DataState)value));
                        }
                    }
                }

                return null;
            }
        }
    }
}
