using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;

namespace PrireLin.Components.GUI.Xceed.Grid.CellAdapters
{
    /// <summary>
    /// Base for per-cell editors bound to one ExtendedDataCell. Defaults are no tooltip, no
    /// alignment or word-wrap overrides, and no accessible sub-objects.
    /// </summary>
    public abstract class CellAdapterBase : ICustomAccessibleObjectProvider {
        #region members

        ExtendedDataCell assignedCell;
        #endregion

        #region props

        public virtual ExtendedDataCell AssignedCell {
            get { return assignedCell; }
            set { assignedCell = value; }
        }

        /// <summary>
        /// Gets whether the default horizontal alignment is defined and may be set using DefaultHorizontalAlignment
        /// or GetDefaultHorizontalAlignment().
        /// </summary>
        public virtual bool IsDefaultHorizontalAlignmentDefined {
            // While this is false, DefaultHorizontalAlignment is not meant to be applied.
            get { return false; }
        }

        /// <summary>
        /// Gets the default horizontal alignment of data within its containing cell.
        /// </summary>
        public virtual HorizontalAlignment DefaultHorizontalAlignment {
            get { return HorizontalAlignment.Left; }
        }

        /// <summary>
        /// Gets whether the wordWrap behaviour is defined and may be set using DefaultWordWrap
        /// </summary>
        public virtual bool IsDefaultWordWrapDefined {
            // While this is false, DefaultWordWrap is not meant to be applied.
            get { return false; }
        }

        /// <summary>
        /// Gets the default wordWrap behaviour of data within its containing cell.
        /// </summary>
        public virtual bool DefaultWordWrap {
            get { return true;}
        }

        /// <summary>
        /// Gets the rectangle of the parent Cell within Grid co-ordinates
        /// </summary>
        protected Rectangle CellGridRect {
            get {
                // Empty when no cell is assigned.
                return AssignedCell == null ?
                                       Rectangle.Empty
                                       : AssignedCell.ClientRectangleToGrid( AssignedCell.ClientRectangle );
            }
        }

        /// <summary>
        /// Gets the rectangle of the parent Cell within Screen co-ordinates.
        /// </summary>
        protected Rectangle CellScreenRect {
            get {
                // Also empty when the cell is not attached to a grid, since screen conversion
                // needs the control.
                return AssignedCell == null || AssignedCell.GridControl == null ?
                                               Rectangle.Empty
                                               : AssignedCell.GridControl.RectangleToScreen( CellGridRect );
            }
        }
        #endregion

        #region API

        /// <summary>
        /// Gets the tooltip appropriate to the given tooltip event.
        /// </summary>
        /// <returns>The tooltipTemplate to be triggered. Or Null if no Tooltip</returns>
        public virtual ITooltipTemplate GetTooltip(TooltipEvent ttEvent) {
            return null;
        }

        /// <summary>
        /// Aligns a tooltipTemplate nicely underneath the Cell, any Adapter window
        /// that this tooltip should be positioned underneath.
        /// </summary>
        /// <param name="ttTemplate">The ToolTipTemplate you want brought to neat</param>
        protected void AlignTooltipTemplateToCell(ITooltipTemplate ttTemplate){
            // An empty cell rectangle places the tooltip point at 0,0 on screen.
            Rectangle cellRect = CellScreenRect;

            // The tooltip is placed under the cell's bottom-left corner on screen.
            ttTemplate.Position = TooltipPosition.SouthRelativeToMouse;
            ttTemplate.PositioningPoint = new Point(cellRect.Left, cellRect.Bottom);
        }

        /// <summary>
        /// Sets the Assigned Cell's background color respecting the GridControl the CellAdapterBackColorMode setting.
        /// <remarks> Uses ExtendedGridControl.CellAdapterBackColorMode<br/>
        /// This must be <see cref="CellAdapterBackColorMode.Custom"/> to take any effect.</remarks> <br/>
        /// If conditions are not met (disabled, hidden or readonly), it will be colored using windows control color.</remarks>
        /// </summary>
        /// <param name="applicable">Optional: defines if the CellAdapter is hidden in this case</param>
        /// <param name="enabled">Optional: defines if the CellAdapter is disabled</param>
        /// <param name="readOnly">Optional: defines if the CellAdapter is readOnly</param>
        protected void SetCellAdapterBackColor(bool applicable = true, bool enabled = true, bool readOnly = false) {
            // Requires an assigned cell, since assignedCell is dereferenced without a null check.
            var gridControl = assignedCell.GridControl as ExtendedGridControl;

            if (gridControl != null) {

                // Checks run in order: not applicable, then disabled, then read-only. Each applies
                // only when its flag is set in the grid's CellAdapterBackColorMode, and the first
                // match gives Control color. With no matching flag, or a grid that is not an
                // ExtendedGridControl, the shading is reset.
                if (!applicable && (gridControl.CellAdapterBackColorMode & CellAdapterBackColorMode.GrayedOutWhenNotApplicable) != 0) {
                    assignedCell.CellAdapterBackColor = System.Drawing.SystemColors.Control;
                } else if (!enabled && (gridControl.CellAdapterBackColorMode & CellAdapterBackColorMode.GrayedOutWhenDisabled) != 0) {
                    assignedCell.CellAdapterBackColor = System.Drawing.SystemColors.Control;
                } else if (readOnly && (gridControl.CellAdapterBackColorMode & CellAdapterBackColorMode.GrayedOutWhenReadOnly) != 0) {
                    assignedCell.CellAdapterBackColor = System.Drawing.SystemColors.Control;
                } else {
                    assignedCell.ResetCellAdapterBackColor();
                }

            } else {
                assignedCell.ResetCellAdapterBackColor();
            }
        }
        #endregion

        #region accessibility
        /// <summary>
        /// Can be overridden in derived classes to provide accessible sub-instances to the grid cell.
        /// </summary>
        /// <param name="objectIdentifiers">The collection of object identifiers. If implemented in derived classes, clear this collection with objectIdentifiers.Clear() and add new identifiers</param>
        public virtual void GetAccessibleObjects(StringCollection objectIdentifiers) { }

        /// <summary>
        /// Can be overridden in derived classes to provide accessible sub-instances to the grid cell.
        /// </summary>
        /// <param name="objectIdentifier">The object identifier</param>
        /// <returns>An object or null</returns>
        public virtual object GetAccessibleObject(string objectIdentifier) { return null; }
        #endregion
    }
}
