/*
 * Designer for template controls. It draws a dashed frame inside the display area at design time
 * and hides the grid and IME options from the property list. Data-path tracking comes from its
 * base designer.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Frameworks.GUIBase.Design
{
  public class StandardControlTemplateDesigner : ScrollableControlAutoSizeDataPathProviderDesigner
  {
    #region Protected Overridden Methods

    #region OnPaintAdornments

    protected override void OnPaintAdornments(PaintEventArgs pe)
    {
      if (Control != null)
      {
        Rectangle rect = Control.DisplayRectangle;
        Color controlPenColor;
        // A light pen on dark backgrounds and a dark pen on light ones keeps the frame visible.
        // Brightness below 0.5 counts as dark.
        if (Control.BackColor.GetBrightness() < 0.5)
        {
          controlPenColor = ControlPaint.Light(Control.BackColor);
        }
        else
        {
          controlPenColor = ControlPaint.Dark(Control.BackColor);
        }
        using (Pen controlPen = new Pen(controlPenColor))
        {
          controlPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
          // Shrinks by one pixel because DrawRectangle covers width+1 by height+1 pixels, so the
          // right and bottom edges would otherwise fall outside the rectangle.
          rect.Width -= 1;
          rect.Height -= 1;
          pe.Graphics.DrawRectangle(controlPen, rect);
        }
      }

      // The base call comes after the frame, so base adornments are painted over it.
      base.OnPaintAdornments(pe);
    }

    #endregion OnPaintAdornments
    
    #region PreFilterProperties

    protected override void PreFilterProperties(IDictionary properties)
    {
      base.PreFilterProperties(properties);

      // Hide grid and IME properties from the designer
      properties.Remove("DrawGrid");
      properties.Remove("GridSize");
      properties.Remove("ImeMode");
    }
    
    #endregion PreFilterProperties

    #endregion Protected Overridden Methods




    #region Protected Properties

    #region DrawGrid

    /// <summary>
    /// Always false; the designer grid is never drawn.
    /// </summary>
    protected override bool DrawGrid
    {
      get
      {
        return false;
      }
      // Writes are ignored, so no caller can switch the grid back on.
      set
      {
      }
    }

    #endregion DrawGrid

    #endregion Protected Properties
  }
}
