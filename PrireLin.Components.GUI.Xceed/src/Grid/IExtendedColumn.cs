/*
 * Read-only column settings: whether the column can be current, plus top, bottom, left and right
 * cell border values. Each value has a matching Is…Ambient flag beside it.
 */
namespace PrireLin.Components.GUI.Xceed.Grid
{
    /// <summary>
    /// Exposes functionalities for Column object.
    /// </summary>
    public interface IExtendedColumn
    {
        #region Read-only properties
        bool IsCanBeCurrentAmbient { get; }
        bool CanBeCurrent { get; }
        bool IsCellTopBorderAmbient { get; }
        int CellTopBorder { get; }
        bool IsCellBottomBorderAmbient { get; }
        int CellBottomBorder { get; }
        bool IsCellLeftBorderAmbient { get; }
        int CellLeftBorder { get; }
        bool IsCellRightBorderAmbient { get; }
        int CellRightBorder { get; }
        #endregion
    }
}
