using System;

using PrireLin.Components.GUI.Xceed.Grid;
using System.Drawing;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid
{
/// <summary>
/// Column with locked width that can't be edited.
/// </summary>
public class LabelColumn : ExtendedColumn
{
/// <summary>
/// Constructor
/// </summary>
public LabelColumn(string fieldName, int width)
: base(fieldName, typeof(String))
{
this.Width = width;
// The column cannot become current, so the caret never lands on it.
this.CanBeCurrent = false; // Column can't have focus
this.ReadOnly = true;
this.BackColor = SystemColors.Control;
}
}
}
