/*
 * Contract for an interchangeable oscilloscope tool: it supplies a toolbar image and tooltip, is
 * set up with theme, localization, display data, zoom manager and label, receives the data store,
 * is activated and deactivated, gets forwarded mouse and key input, paints onto a destination
 * bitmap, and raises selection and cursor change events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools
{
  public interface IOscilloscopeTool
  {
    Bitmap ToolbarImage { get; }
    string ToolbarTooltip { get; }
    
    event EventHandler SelectionChanged;
    event CursorEventHandler CursorChanged;
    
    void Initialize(OscilloscopeTheme theme, OscilloscopeLocalization localization, DisplayData displayData, ZoomManager zoomManager, OscilloscopeLabel label);

    void Set(OscilloscopeDataStore dataStore);

    void Reset();
    void Activate(bool returnFromGenericMode);
    void Deactivate(bool switchToGenericMode);

    void OnMouseDown(MouseEventArgs e);
    void OnMouseMove(MouseEventArgs e);
    void OnMouseUp(MouseEventArgs e);

    void OnMouseClick();
    void OnMouseDoubleClick();
    void OnMouseWheel(MouseEventArgs e);

    void OnKeyDown(KeyEventArgs e);
    void OnKeyUp(KeyEventArgs e);

    void OnPaint(Bitmap destBitmap, Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData);
  };

}
