/*
 * A picture box control that shows a caption label beside the picture and does its own layout of
 * the two. The constructor subscribes to the label options' PropertiesChanged event and replays
 * every property once, so the label's visibility, font, alignment and text always follow those
 * options. The caption is either the options' fixed text or the automatic text stored by SetLabel,
 * which is kept even while fixed text is shown. A private layout engine, created on first use,
 * computes the preferred size and places picture and label side by side according to the picture
 * alignment. With centered alignment no label is shown.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.Classes;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
 /// <summary>
 /// Kapselt eine PictureBox mit einer Bescriftung.
 /// </summary>
 public class PictureBoxLabeledBase : PictureBoxBase
 {
  /// <summary>
  /// Disposed in Dispose only when disposing is true and the container is non-null.
  /// </summary>
  private System.ComponentModel.IContainer components;
  /// <summary>
  /// Created on the first read of LayoutEngine and then reused for the control's lifetime.
  /// </summary>
  private PictureBoxLabeledLayoutEngine layoutEngine;

  /// <summary>
  /// Wird nach Änderung der bearbeitbaren Eigenschaften der Steuerelemente
  /// aufgerufen.
  /// </summary>
  /// <param name="enabled">Gibt an, ob die Steuerelemente aktivierbar sind.</param>
  /// <param name="readOnly">Gibt an, ob die Steuerelemente nur lesbar sind.</param>
  protected override void ControlStateChanged(bool enabled, bool readOnly)
  {
   base.ControlStateChanged(enabled, readOnly);
   // Only enabled is passed on to the label; readOnly has no effect on it.
   this.labelValue.Enabled = enabled;
  }

  /// <summary>
  /// Setzt den Text der Beschriftung auf den übergebenen Wert.
  /// </summary>
  /// <param name="value">Der Text.</param>
  /// <param name="tooltip">Der Tooltip für die Beschriftung.</param>
  protected void SetLabel(string value, string tooltip = null)
  {
   // Convenience overload that always raises ControlValueChanged when the text actually changes.
   SetLabel(value, true, tooltip);
  }

  /// <summary>
  /// Setzt den Text der Beschriftung auf den übergebenen Wert.
  /// </summary>
  /// <param name="value">Der Text.</param>
  /// <param name="raiseValueChangedEvent">Gibt an, ob das ControlValueChanged-Event bei Erfolg
  /// ausgelöst werden soll.</param>
  /// <param name="tooltip">Der Tooltip für die Beschriftung.</param>
  protected void SetLabel(string value, bool raiseValueChangedEvent, string tooltip = null)
  {
   // Unchanged text returns at once, so the tooltip is not updated and no event is raised:
   // SetLabel("A", "tip2") after SetLabel("A", "tip1") keeps "tip1".
   if (value != this.automaticText)
   {
    // Stored even in FixedText mode, so switching the options back to Automatic shows the latest
    // value (see the Text branch of labelOptions_PropertiesChanged).
    this.automaticText = value;
    if (this.labelOptions.Text == LabelText.Automatic)
    {
     this.labelValue.Text = this.automaticText;
    }
    this.labelValue.Tooltip = tooltip;
    if (raiseValueChangedEvent)
    {
     // Sender is this control, and the event fires only after a real change of the automatic text.
     base.OnControlValueChanged(this, EventArgs.Empty);
    }
   }
  }

  #region Code für das 'Designer Support'

  /// <summary>
  /// Die Label-Optionen.
  /// </summary>
  private DynamicLabelOptions labelOptions;
  /// <summary>
  /// Der automatische Beschriftungstext.
  /// </summary>
  private string automaticText;

  /// <summary>
  /// Wird aufgerufen, wenn sich eine Eigenschaft des LabelTextOptions-Objekts
  /// geändert hat.
  /// </summary>
  private void labelOptions_PropertiesChanged(object sender, PropertyChangedEventArgs e)
  {
   string propertyName = e.PropertyName;
   // An empty property name means all properties changed; the constructor uses this to apply every
   // option once.
   bool allProperties = propertyName == "";

   if (allProperties || propertyName == "Visible")
   {
    // The label is hidden whenever the picture is centered, even if the options ask for it. Layout
    // later sets Visible again from the same condition.
    this.labelValue.Visible = this.labelOptions.Visible && (this.PictureboxOptions.Alignment != HorizontalAlignment.Center);
   }
   if (allProperties || propertyName == "FontStyle")
   {
    // A new Font is derived from the control's current font, so only the style comes from the
    // options. OnFontChanged repeats this when the control font changes.
    this.labelValue.Font = new Font(this.Font, this.labelOptions.FontStyle);
   }
   if (allProperties || propertyName == "Alignment")
   {
    switch (this.labelOptions.Alignment)
    {
     case HorizontalAlignment.Left :
      this.labelValue.TextAlign = ContentAlignment.TopLeft;
      break;

     case HorizontalAlignment.Center :
      this.labelValue.TextAlign = ContentAlignment.TopCenter;
      break;

     case HorizontalAlignment.Right :
      this.labelValue.TextAlign = ContentAlignment.TopRight;
      break;
    }
   }
   // Changing either the mode or the fixed text re-evaluates which of the two texts the label
   // shows.
   if (allProperties || propertyName == "Text" || propertyName == "FixedText")
   {
    if (this.labelOptions.Text == LabelText.FixedText)
    {
     this.labelValue.Text = this.labelOptions.FixedText;
    }
    else
    {
     this.labelValue.Text = this.automaticText;
    }
   }
  }

  /// <summary>
  /// Gibt bzw. legt die Standard-Optionen der Beschriftung fest.
  /// </summary>
  [Category("Brinolin Appearance")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public DynamicLabelOptions LabelOptions
  {
   get
   {
    return this.labelOptions;
   }
  }

  /// <summary>
  /// Gibt die Standard-Optionen der Beschriftung zurück.
  /// </summary>
  protected virtual DynamicLabelOptions DefaultLabelOptions
  {
   get
   {
    // Each read returns a new instance, so every control gets its own options object. The defaults
    // are automatic text, empty fixed text, regular style, left alignment and a visible label.
    return new DynamicLabelOptions(LabelText.Automatic, "",
     FontStyle.Regular, HorizontalAlignment.Left, true);
   }
  }

  /// <summary>
  /// Wird aufgerufen, nachdem die Schriftart des eigentlichen Steuerelements
  /// geändert wurde.
  /// </summary>
  protected override void OnFontChanged(EventArgs e)
  {
   base.OnFontChanged(e);
   // Reapplies the options' font style, which a plain font change would otherwise lose.
   this.labelValue.Font = new Font(this.Font, this.labelOptions.FontStyle);
  }

  /// <summary>
  /// Setzt die Werte dieses Steuerelements auf die Standardwerte zurück.
  /// </summary>
  protected override void ResetControl()
  {
   base.ResetControl();
   // Only automatic captions are cleared; a fixed caption survives a reset.
   if (this.labelOptions.Text == LabelText.Automatic)
   {
    this.labelValue.Text = "";
    if (this.labelOptions.Text == LabelText.Automatic)
    {
     this.automaticText = "";
    }
   }
  }

  public override LayoutEngine LayoutEngine
  {
   get
   {
    if (this.layoutEngine == null)
    {
     this.layoutEngine = new PictureBoxLabeledLayoutEngine();
    }
    return this.layoutEngine;
   }
  }

  protected override Size GetPreferredSizeCore(Size proposedSize, Size ncSize, Size virtualControlsPreferredSize)
  {
   // The proposed size is turned into layout bounds, sized by the layout engine, merged with the
   // virtual controls' size, and converted back to a preferred size that includes the non-client
   // area.
   Size availableSize = AutoSizeHelper.GetAutoSizeBounds(this, proposedSize, ncSize);
   Size size1 = (this.LayoutEngine as PictureBoxLabeledLayoutEngine).GetPreferredSize(this, availableSize);
   size1 = SizeUtils.Union(size1, virtualControlsPreferredSize);
   return AutoSizeHelper.CalculatedSize2PreferredSize(this, size1, ncSize);
  }

  /// <summary>
  /// Implementiert ein Layout-Manager für die Verwaltung der PictureBox und des Labels.
  /// </summary>
  private class PictureBoxLabeledLayoutEngine : LayoutEngine
  {

   public Size GetPreferredSize(PictureBoxLabeledBase container, Size clientSize)
   {
    // Returns the offered size unchanged while the options are not yet assigned, as for layout
    // requests that arrive before the constructor sets labelOptions.
    if ((container.labelOptions == null) || (container.PictureboxOptions == null))
    {
     return clientSize;
    }
    AdvancedPictureBox pictureBox = container.GetEditControl() as AdvancedPictureBox;
    Size pictureBoxSize;
    // Only in AutoSize mode does the picture box report its own preferred size; otherwise its
    // current Size is taken as is.
    if (container.PictureboxOptions.SizeMode == PictureBoxSizeMode.AutoSize)
    {
     pictureBoxSize = pictureBox.GetPreferredSize(clientSize);
    }
    else
    {
     // Größe wird von der umrandenden PictureBox gesteuert.
     pictureBoxSize = pictureBox.Size;
    }
    if ((container.PictureboxOptions.Alignment != HorizontalAlignment.Center) && container.labelOptions.Visible)
    {
     // The label may use only the width left after the picture and the spacing. An unbounded width
     // stays int.MaxValue, which avoids subtracting from it. For example, a width of 200 with a
     // 32-wide picture leaves 168 minus ComponentSpacing.
     Size labelValuePreferredSize = container.labelValue.GetPreferredSize(new Size(
      (clientSize.Width == int.MaxValue) ? int.MaxValue : Math.Max(0, clientSize.Width - pictureBoxSize.Width - StandardControlBase.ComponentSpacing), int.MaxValue));
     // Widths add up and the taller part sets the height: a 32x32 picture and a 100x15 label give
     // 32 + ComponentSpacing + 100 by 32.
     pictureBoxSize = new Size(pictureBoxSize.Width + StandardControlBase.ComponentSpacing + labelValuePreferredSize.Width,
      Math.Max(pictureBoxSize.Height, labelValuePreferredSize.Height));
    }
    return pictureBoxSize;
   }

   public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
   {
    PictureBoxLabeledBase pictureBoxLabeledBase = container as PictureBoxLabeledBase;
    AdvancedPictureBox pictureBox = pictureBoxLabeledBase.GetEditControl() as AdvancedPictureBox;
    if ((pictureBoxLabeledBase.labelOptions == null) || (pictureBoxLabeledBase.PictureboxOptions == null))
    {
     return false;
    }
    Rectangle displayRectangle = pictureBoxLabeledBase.DisplayRectangle;
    // Unlike GetPreferredSize, layout always sizes the picture to its unconstrained preferred
    // size, whatever the SizeMode.
    Size pictureBoxPreferredSize = pictureBox.GetPreferredSize(SizeUtils.MaxSize);
    Size labelValuePreferredSize = Size.Empty;
    bool showLabel = ((pictureBoxLabeledBase.PictureboxOptions.Alignment != HorizontalAlignment.Center) && pictureBoxLabeledBase.labelOptions.Visible);
    if (showLabel)
    {
     labelValuePreferredSize = pictureBoxLabeledBase.labelValue.GetPreferredSize(new Size(
      Math.Max(0, displayRectangle.Width - pictureBoxPreferredSize.Width - StandardControlBase.ComponentSpacing), int.MaxValue));
    }
    // The row height is the taller of picture and label, capped at the display height. Both parts
    // are centered vertically within it.
    int height = Math.Min(displayRectangle.Height, Math.Max(pictureBoxPreferredSize.Height, labelValuePreferredSize.Height));
    switch (pictureBoxLabeledBase.PictureboxOptions.Alignment)
    {
     case HorizontalAlignment.Left :
      // Left alignment puts the picture at the left edge. Max(0, ...) keeps the vertical offset
      // non-negative: a row height of 32 with a 20-high picture gives an offset of 6.
      pictureBox.SetBounds(displayRectangle.Left, Math.Max(0, (height - pictureBoxPreferredSize.Height) / 2) + displayRectangle.Top,
       pictureBoxPreferredSize.Width, Math.Min(height, pictureBoxPreferredSize.Height));
      if (showLabel)
      {
       // The label starts after the picture plus the spacing and takes all of the remaining width,
       // clamped at zero.
       pictureBoxLabeledBase.labelValue.SetBounds(pictureBoxPreferredSize.Width + StandardControlBase.ComponentSpacing + displayRectangle.Left,
        Math.Max(0, (height - labelValuePreferredSize.Height) / 2) + displayRectangle.Top,
        Math.Max(0, displayRectangle.Width - pictureBoxPreferredSize.Width - StandardControlBase.ComponentSpacing),
        Math.Min(height, labelValuePreferredSize.Height));
      }
     break;

     case HorizontalAlignment.Center :
      // The picture is centered horizontally and top-aligned. For a 100-wide area and a 40-wide
      // picture, x is 30 plus the left edge. No label is placed here.
      pictureBox.SetBounds((displayRectangle.Width - pictureBoxPreferredSize.Width) / 2 + displayRectangle.Left, displayRectangle.Top,
       pictureBoxPreferredSize.Width, Math.Min(displayRectangle.Height, pictureBoxPreferredSize.Height));
     break;

     case HorizontalAlignment.Right :
      // Right alignment puts the picture flush right, and the label fills the width to its left
      // starting at the left edge.
      pictureBox.SetBounds(displayRectangle.Width - pictureBoxPreferredSize.Width + displayRectangle.Left,
       Math.Max(0, (height - pictureBoxPreferredSize.Height) / 2) + displayRectangle.Top,
       pictureBoxPreferredSize.Width, Math.Min(height, pictureBoxPreferredSize.Height));
      if (showLabel)
      {
       pictureBoxLabeledBase.labelValue.SetBounds(displayRectangle.Left, Math.Max(0, (height - labelValuePreferredSize.Height) / 2) + displayRectangle.Top,
        Math.Max(0, displayRectangle.Width - pictureBoxPreferredSize.Width - StandardControlBase.ComponentSpacing),
        Math.Min(height, labelValuePreferredSize.Height));
      }
     break;

     default :
     break;
    }
    // Visibility is set again here so it matches the bounds just computed.
    pictureBoxLabeledBase.labelValue.Visible = showLabel;
    // Returning AutoSize asks the parent to lay out again when this control sizes itself.
    return pictureBoxLabeledBase.AutoSize;
   }

  }

  #endregion

  public PictureBoxLabeledBase()
  {
   // Must run first: it creates labelValue, which the options handler below uses.
   InitializeComponent();

   this.labelOptions = this.DefaultLabelOptions;
   this.labelOptions.InitializeDefaultValues();
   // The handler must be attached before the replay below, so that later option changes also reach
   // the label.
   this.labelOptions.PropertiesChanged += new System.ComponentModel.PropertyChangedEventHandler(this.labelOptions_PropertiesChanged);
   // Applies every option once through the empty property name.
   this.labelOptions_PropertiesChanged(this, new System.ComponentModel.PropertyChangedEventArgs(""));
   // Registers the label with the tooltip client so that the tooltip set by SetLabel can be shown
   // for it.
   this.tooltipControlClient.AddTooltipControl(this.labelValue);
  }

  /// <summary>
  /// Die Dispose-Methode überschreiben, so dass alle verwendeten Objekte korrekt entsorgt
  /// werden.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   // Components are released only for explicit disposal, not from the finalizer path.
   if (disposing)
   {
    if (this.components != null)
    {
     this.components.Dispose();
    }
   }
   base.Dispose(disposing);
  }

  #region Vom Designer generierter Code

  /// <summary>
  /// Erforderliche Methode für die Designerunterstützung.
  /// Der Inhalt dieser Methode muss nicht mit dem Code-Editor geändert werden.
  /// </summary>
  private void InitializeComponent()
  {
   this.labelValue = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
   ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
   this.SuspendLayout();
   // 
   // labelValue
   // 
   this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelValue, true);
   this.labelValue.AutoSize = true;
   this.labelValue.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
   this.labelValue.Location = new System.Drawing.Point(32, 0);
   this.labelValue.Name = "labelValue";
   this.labelValue.Padding = new System.Windows.Forms.Padding(0);
   this.labelValue.Size = new System.Drawing.Size(160, 0);
   this.labelValue.TabIndex = 3;
   this.Controls.Add(this.labelValue);
   // 
   // PictureBoxLabeledBase
   // 
   this.Name = "PictureBoxLabeledBase";
   this.Controls.SetChildIndex(this.labelValue, 0);
   ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
   this.ResumeLayout(false);
   this.PerformLayout();
  }

  /// <summary>
  /// Die Beschriftung für die PictureBox.
  /// </summary>
  private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelValue;

  #endregion
 }
}
