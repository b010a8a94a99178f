/*
 * Read-only row settings for the top, bottom, left and right cell border values. Each value is
 * paired with its own Is…Ambient flag, matching the border members of IExtendedColumn.
 */
namespace PrireLin.Components.GUI.Xceed.Grid
{
    /// <summary>
    /// Exposes functionalities for Row object.
    /// </summary>
    public interface IExtendedRow
    {
        #region Read-only properties        
        bool IsCellTopBorderAmbient { get; }
        int CellTopBorder { get;}
        bool IsCellBottomBorderAmbient { get; }
        int CellBottomBorder { get;}
        bool IsCellLeftBorderAmbient { get; }
        int CellLeftBorder { get;}
        bool IsCellRightBorderAmbient { get; }
        int CellRightBorder { get;}
        #endregion
    }
}
