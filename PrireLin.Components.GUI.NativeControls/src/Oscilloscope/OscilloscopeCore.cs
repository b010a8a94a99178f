using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
  /// <summary>
  /// Provides common functionality used by all oscilloscope controls and the oscilloscope control itself.
  /// </summary>
  internal class OscilloscopeCore
  {
    /// <summary>
    /// Registry path under HKEY_CURRENT_USER that UpdateRuntimeSettings reads. The options are
    /// therefore per user.
    /// </summary>
    public const string OscilloscopeSettingsKey = @"SOFTWARE\ExampleVendor\PrireLin\Oscilloscope";
    /// <summary>
    /// Name of the string value that holds the semicolon-separated RuntimeSettings names.
    /// </summary>
    public const string OscilloscopeSettingsName = "Settings";
    /// <summary>
    /// Combined flags from the last UpdateRuntimeSettings call. They are shared by every
    /// oscilloscope instance in the process.
    /// </summary>
    static RuntimeSettings settings;

    static OscilloscopeCore()
    {
      // Settings are read once per process when the type is first used. Later registry edits take
      // effect only when UpdateRuntimeSettings is called again.
      UpdateRuntimeSettings();
    }


    /// <summary>
    /// Calculates the size of the info labels based on a given theme and the metrics of the 
    /// specified graphics device. If the info label collection is null
    /// info labels are created, otherwise existing ones are reformatted for the current layout.
    /// </summary>
    /// <param name="infoLabels">OscilloscopeLabelCollection object that should be added to the parent or that should be laid out again if parent is specified.</param>
    /// <param name="parent">If parent is specified the info labels are created and added to the parent control. If parent is null it is assumed that info labels are already in place and they are laid out again.</param>
    /// <param name="theme">OscilloscopeTheme used to derive the appearance of the info labels.</param>
    /// <param name="localization">OscilloscopeLocalization used to derive texts for the info labels.</param>
    /// <returns>OscilloscopeLabelCollection object for the info area.</returns>
    public static OscilloscopeLabelCollection LayoutInfoLabels(OscilloscopeLabelCollection infoLabels, Control parent, OscilloscopeTheme theme, OscilloscopeLocalization localization)
    {
      double labelWidth = 0;
      double textWidth = 0;
      double textHeight = 0;
      // Text is measured against the screen DC, so the layout does not depend on any particular
      // control or bitmap. The DC must be released in the finally block even if measuring throws.
      IntPtr hdc = Win32API.GetDC(IntPtr.Zero);
      try
      {
        using (Graphics graphics = Graphics.FromHdc(hdc)) // FromHdc: Mono's FromHdcInternal only takes over the X display and returns no Graphics
        {
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelRecordDateLabel, theme.Font).Width);
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelRecordLengthLabel, theme.Font).Width);
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelSamplingRateLabel, theme.Font).Width);
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelTriggerPointLabel, theme.Font).Width);
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelTriggerEventLabel, theme.Font).Width);
          // The Notes caption is measured on its own because the Description label sits in a
          // separate column with its own text offset.
          textWidth = graphics.MeasureString(localization.InfoPanelNotesLabel, theme.Font).Width;
          // The width of "mm" serves as the spacing unit for the label gap and the column gap.
          textHeight = graphics.MeasureString("mm", theme.Font).Width;
        }
      }
      finally
      {
        Win32API.ReleaseDC(IntPtr.Zero, hdc);
      }
      // Value column starts after the widest caption plus one "mm" gap. Example: caption 80.0 and
      // gap 16.0 give an offset of 96.
      int shortLabelWidth = (int)Round(labelWidth + textHeight);
      // The left column is four times the widest caption. Example: caption 80.0 gives a width of
      // 320.
      int shortTextWidth = (int)Round(labelWidth * 4);
      // The Description column starts after the left column plus two "mm" gaps. Example: 320 + 2 *
      // 16.0 gives 352.
      int infoAreaTextOffset = (int)Round((double)shortTextWidth + 2 * textHeight);
      int windowLabelOffset = (int)Round((double)(textWidth + textHeight));
      int rowHeight = theme.FontHeight + 1;
      // A reduced row forms the gap between the record rows and the trigger rows. Example:
      // FontHeight 13 gives row 14 and gap (int)(9.8 + 0.5) = 10.
      int smallRowheight = (int)Round((double)rowHeight * 0.7);
      // Three record rows, the small gap, then two trigger rows. Example: 5 * 14 + 10 = 80.
      int infoHeight = 5 * rowHeight + smallRowheight;
      if (infoLabels == null)
      {
        // create new info labels
        infoLabels = new OscilloscopeLabelCollection(
          parent,
          new Rectangle(0, 0, 1000, infoHeight),
          theme.Font,
          theme.BackColor,
          theme.InfoPanelTextColor,
          theme.InfoPanelTextDotColor);
        // Layout is suspended while labels are added and resized, and resumed once at the end.
        infoLabels.SuspendLayout();
        // Bounds are placeholders. Every label is positioned below, in both the create and
        // relayout paths.
        infoLabels.Add("Description", new Rectangle(0, 0, 0, 0), true, localization.InfoPanelNotesLabel, 0);
        infoLabels["Description"].EmptyText = localization.InfoPanelNotesEmptyText;
        infoLabels.Add("RecordDate", new Rectangle(0, 0, 0, 0), true, localization.InfoPanelRecordDateLabel, 0);
        infoLabels.Add("RecordLength", new Rectangle(0, 0, 0, 0), true, localization.InfoPanelRecordLengthLabel, 0);
        infoLabels.Add("SamplingRate", new Rectangle(0, 0, 0, 0), true, localization.InfoPanelSamplingRateLabel, 0);
        infoLabels.Add("TriggerPoint", new Rectangle(0, 0, 0, 0), true, localization.InfoPanelTriggerPointLabel, 0);
        infoLabels.Add("TriggerEvent", new Rectangle(0, 0, 0, 0), true, localization.InfoPanelTriggerEventLabel, 0);
      }
      else
      {
        // layout info labels
        infoLabels.SuspendLayout();
        // set new geometry
        Rectangle rect = infoLabels.Bounds;
        // Only the height changes on relayout. Position and width stay as the owner set them.
        rect.Height = infoHeight;
        infoLabels.Bounds = rect;
        // apply theme
        infoLabels.Font = theme.Font;
        infoLabels.BackColor = theme.BackColor;
        infoLabels.TextColor = theme.InfoPanelTextColor;
        infoLabels.DotColor = theme.InfoPanelTextDotColor;
      }

      infoLabels["RecordDate"].Bounds = new Rectangle(0, 0, shortTextWidth, rowHeight);
      infoLabels["RecordLength"].Bounds = new Rectangle(0, rowHeight, shortTextWidth, rowHeight);
      infoLabels["SamplingRate"].Bounds = new Rectangle(0, 2 * rowHeight, shortTextWidth, rowHeight);
      // The trigger rows skip the small gap after the three record rows.
      infoLabels["TriggerPoint"].Bounds = new Rectangle(0, 3 * rowHeight + smallRowheight, shortTextWidth, rowHeight);
      infoLabels["TriggerEvent"].Bounds = new Rectangle(0, 4 * rowHeight + smallRowheight, shortTextWidth, rowHeight);
      infoLabels["RecordDate"].TextOffset = shortLabelWidth;
      infoLabels["RecordLength"].TextOffset = shortLabelWidth;
      infoLabels["SamplingRate"].TextOffset = shortLabelWidth;
      infoLabels["TriggerPoint"].TextOffset = shortLabelWidth;
      infoLabels["TriggerEvent"].TextOffset = shortLabelWidth;
      // The Description label sits to the right of the left column, at the same top as RecordDate.
      infoLabels["Description"].Bounds = new Rectangle(infoAreaTextOffset, 0, -1, -1);
      infoLabels["Description"].TextOffset = windowLabelOffset;
      infoLabels.ResumeLayout();
      return infoLabels;
    }


    /// <summary>
    /// Loads the info labels with information taken from a given oscilloscope data store.
    /// </summary>
    /// <param name="infoLabels">OscilloscopeLabelCollection of the info area that should be updated.</param>
    /// <param name="osciDataStore">OscilloscopeDataStore that provides the information.</param>
    public static void LoadInfoLabels(OscilloscopeLabelCollection infoLabels, OscilloscopeDataStore osciDataStore)
    {
        // Stays empty when both trigger position and level are NaN, so the label then shows no
        // text.
        string triggerPointText = "";
        if (!double.IsNaN(osciDataStore.DisplayData.TriggerPosition))
        {
            // The trigger position is given in milliseconds, and GetScaledValue rescales it.
            // Example: 1540 ms shows as "1.54 s".
            triggerPointText = GetScaledValue(osciDataStore.DisplayData.TriggerPosition, "m", "s", -1);
        }
        if (!double.IsNaN(osciDataStore.DisplayData.TriggerLevel))
        {
            // The separator is added only when a position was written before the level.
            if (triggerPointText.Length > 0) triggerPointText = triggerPointText + "  /  ";
            triggerPointText = triggerPointText + GetScaledValue(osciDataStore.DisplayData.TriggerLevel, "", "V", -1);
        }

        infoLabels.SuspendLayout();
      infoLabels["RecordDate"].Text = osciDataStore.DisplayData.RecordDate.ToShortDateString() + "   " +
                                       osciDataStore.DisplayData.RecordDate.ToLongTimeString();
      infoLabels["RecordLength"].Text = GetScaledValue(osciDataStore.DisplayData.TimeLength, "m", "s", -1);
      // The rate is scaled as samples and "/s" is appended. Example: 2500000 shows as "2.5 MS/s".
      infoLabels["SamplingRate"].Text = GetScaledValue(osciDataStore.DisplayData.SampleRate, "", "S", -1) + "/s";
      infoLabels["TriggerPoint"].Text = triggerPointText;
      infoLabels["TriggerEvent"].Text = osciDataStore.DisplayData.TriggerEvent;
      infoLabels["Description"].Text = osciDataStore.DisplayData.Description;
      infoLabels.ResumeLayout();
    }

    /// <summary>
    /// Calculates the size of the context labels based on a given theme and the metrics of the 
    /// specified graphics device. If the context label collection is null
    /// context labels are created, otherwise existing ones are reformatted for the current layout.
    /// </summary>
    /// <param name="contextLabels">OscilloscopeLabelCollection object that should be added to the parent or that should be laid out again if parent is specified.</param>
    /// <param name="parent">If parent is specified the info labels are created and added to the parent control. If parent is null it is assumed that info labels are already in place and they are laid out again.</param>
    /// <param name="theme">OscilloscopeTheme used to derive the appearance of the context labels.</param>
    /// <param name="localization">OscilloscopeLocalization used to derive texts for the context labels.</param>
    /// <returns>OscilloscopeLabelCollection object for the context area.</returns>
    public static OscilloscopeLabelCollection LayoutContextLabels(OscilloscopeLabelCollection contextLabels, Control parent, OscilloscopeTheme theme, OscilloscopeLocalization localization)
    {
      double labelWidth = 0;
      double textHeight = 0;
      IntPtr hdc = Win32API.GetDC(IntPtr.Zero);
      try
      {
        using (Graphics graphics = Graphics.FromHdc(hdc)) // FromHdc: Mono's FromHdcInternal only takes over the X display and returns no Graphics
        {
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelCursorPositionLabel, theme.Font).Width);
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelHorzMeasurementLabel, theme.Font).Width);
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelMarkerPositionLabel, theme.Font).Width);
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelSelectionLabel, theme.Font).Width);
          labelWidth = Math.Max(labelWidth, graphics.MeasureString(localization.InfoPanelVertMeasurementLabel, theme.Font).Width);
          // Same "mm" spacing unit as in LayoutInfoLabels, so both panels use matching gaps.
          textHeight = graphics.MeasureString("mm", theme.Font).Width;
        }
      }
      finally
      {
        Win32API.ReleaseDC(IntPtr.Zero, hdc);
      }
      // The context panel is a single row high.
      int rowHeight = theme.FontHeight + 1;

      if (contextLabels == null)
      {
        // create new context labels
        contextLabels = new OscilloscopeLabelCollection(
          parent,
          new Rectangle(0, 0, 1000, rowHeight),
          theme.Font,
          theme.BackColor,
          theme.InfoPanelTextColor,
          theme.InfoPanelTextDotColor);
        contextLabels.SuspendLayout();
        contextLabels.Add("CursorContextScope", new Rectangle(0, 0, -1, -1), true, "", 0);
        // Only the scope context label is created visible. The overview context label starts
        // hidden.
        contextLabels.Add("CursorContextOverview", new Rectangle(0, 0, -1, -1), false, localization.OverviewPanelCaption, 0);
      }
      else
      {
        // layout info labels
        contextLabels.SuspendLayout();
        // set new geometry
        Rectangle rect = contextLabels.Bounds;
        rect.Height = rowHeight;
        contextLabels.Bounds = rect;
        // apply theme
        contextLabels.Font = theme.Font;
        contextLabels.BackColor = theme.BackColor;
        contextLabels.TextColor = theme.InfoPanelTextColor;
        contextLabels.DotColor = theme.InfoPanelTextDotColor;
      }

      // Both context labels share one text offset so their values line up whichever is shown.
      contextLabels["CursorContextScope"].TextOffset = (int)Round(labelWidth + textHeight);
      contextLabels["CursorContextOverview"].TextOffset = (int)Round(labelWidth + textHeight);
      contextLabels.ResumeLayout();
      return contextLabels;
    }

    /// <summary>
    /// Calculates the size of the analysis area based on given theme and the metrics of the
    /// specified graphics device.
    /// </summary>
    /// <param name="analysisData">AnalysisData to use if the specific theme does not provide specific information for an analysis layer.</param>
    /// <param name="theme">OscilloscopeTheme used to derive the appearance of the analysis area.</param>
    public static int LayoutAnalysis(AnalysisData analysisData, OscilloscopeTheme theme)
    {
      int analysisTotalHeight = 0;
      if (analysisData != null)
      {
        int analysisHeightDefault = theme.FontHeight;
        bool isFirstVisibleLayer = true;
        for (int i = 0; i < analysisData.Count; i++)
        {
          LayerAnalysisData analysisLayerData = analysisData[i];
          if (analysisLayerData.Visible)
          {
            // Each visible layer is preceded by a 3 pixel gap.
            analysisTotalHeight += 3;
            analysisLayerData.Top = analysisTotalHeight;
            analysisLayerData.Height = analysisHeightDefault;
            if (isFirstVisibleLayer)
            {
              // For a bit layer the section marker reaches 3 pixels below the first layer.
              // Otherwise the first layer is pushed down by FontHeight - 3 (never negative), and
              // the marker ends at its new top.
              if (analysisLayerData.AnalysisLayer == AnalysisLayer.Layer1_Bits)
              {
                analysisData.SetSectionMarkerHeight(analysisLayerData.Bottom + 3);
              }
              else
              {
                analysisLayerData.Top += Math.Max(analysisHeightDefault - 3, 0);
                analysisData.SetSectionMarkerHeight(analysisLayerData.Top);
              }
              isFirstVisibleLayer = false;
            }
            // The running total continues from the bottom of this layer, including any extra shift
            // applied to the first layer.
            analysisTotalHeight = analysisLayerData.Bottom;
          }
        }
      }

      return analysisTotalHeight;
    }

    /// <summary>
    /// Performs the laying out of the given LayoutElements based on the given theme.
    /// To enable the individual elements to draw themselves - most important the graph element - with
    /// reduced offline Bounds entry of LayoutElements must be set.
    /// </summary>
    /// <param name="elements">LayoutElements object describing all elements of the complete layout.</param>
    /// <param name="theme">OscilloscopeTheme object defining layout space sizes for the different elements.</param>
    public static void PerformLayout(LayoutElements elements, OscilloscopeTheme theme)
    {
      Rectangle rootRect = elements[LayoutElement.Oscilloscope].Bounds;
      // Width is clamped to the theme minimum before padding, so elements may extend past a
      // narrower Oscilloscope rectangle.
      rootRect.Width = Math.Max(rootRect.Width, theme.MinimumWidth);
      rootRect.X += theme.Padding.Left;
      rootRect.Y += theme.Padding.Top;
      rootRect.Width -= (theme.Padding.Left + theme.Padding.Right);
      rootRect.Height -= (theme.Padding.Top + theme.Padding.Bottom);

      // frame elements are laid out absolute to a given point
      ILayoutElement frameElement;
      ILayoutElement innerElement;
      Boundary framePadding;

      // info frame section
      frameElement = elements[LayoutElement.InfoFrame];
      innerElement = elements[LayoutElement.InfoFrameContent];
      // The theme padding is cloned before the caption height is added, so the theme's own
      // Boundary is not altered on each layout.
      framePadding = (Boundary)theme.InfoFramePadding.Clone();
      framePadding.Top += theme.FontHeight;
      rootRect = LayoutFrame(rootRect, frameElement, innerElement, framePadding, theme.FrameSpacing);

      // overview frame section
      frameElement = elements[LayoutElement.OverviewFrame];
      innerElement = elements[LayoutElement.OverviewFrameContent];
      framePadding = (Boundary)theme.OverviewFramePadding.Clone();
      framePadding.Top += theme.FontHeight;
      rootRect = LayoutFrame(rootRect, frameElement, innerElement, framePadding, theme.FrameSpacing);

      // context frame section
      frameElement = elements[LayoutElement.ContextFrame];
      innerElement = elements[LayoutElement.ContextFrameContent];
      framePadding = (Boundary)theme.ContextFramePadding.Clone();
      // The context frame gets no caption space, unlike the info and overview frames.
      rootRect = LayoutFrame(rootRect, frameElement, innerElement, framePadding, theme.FrameSpacing);

      // graph section
      // If graph section is part of the layout the analysis section is layout just below the graph only
      // if it is part of the layout, too. 
      // If graph section is not part of the layout but analysis section is layout anaylsis section
      // If analysis is not part of layout too layout graph section to all vertical space left.
      innerElement = elements[LayoutElement.Graph];
      if (innerElement != null)
      {
        Rectangle graphRect = new Rectangle(rootRect.X, rootRect.Y, rootRect.Width, rootRect.Height);
        // The graph takes all remaining height minus the analysis and footer heights, so analysis
        // and footer must already carry their final heights.
        if (elements.Contains(LayoutElement.Analysis))
          graphRect.Height = graphRect.Height - elements[LayoutElement.Analysis].Bounds.Height;
        if (elements.Contains(LayoutElement.Footer))
          graphRect.Height = graphRect.Height - (elements[LayoutElement.Footer].Bounds.Height + theme.FrameSpacing);
        // The graph never falls below the minimum height. When space is short, the following
        // sections are pushed further down, possibly beyond the image.
        graphRect.Height = Math.Max(graphRect.Height, theme.OsciGraphMinimumHeight);
        innerElement.Bounds = graphRect;
        rootRect.Y = rootRect.Y + graphRect.Height;
        rootRect.Height = rootRect.Height - graphRect.Height;
      }

      // analysis section
      innerElement = elements[LayoutElement.Analysis];
      if (innerElement != null)
      {
        // Only position and width are set here. Height keeps the value computed by LayoutAnalysis.
        innerElement.Bounds = new Rectangle(rootRect.X, rootRect.Y, rootRect.Width, innerElement.Bounds.Height);
        rootRect.Y = rootRect.Y + innerElement.Bounds.Height;
        rootRect.Height = rootRect.Height - innerElement.Bounds.Height;
      }
    
      // footer section
      innerElement = elements[LayoutElement.Footer];
      if (innerElement != null)
      {
        // The footer is separated by one FrameSpacing, which PerformLayout already subtracted from
        // the graph height.
        rootRect.Y += theme.FrameSpacing;
        rootRect.Height -= theme.FrameSpacing;
        innerElement.Bounds = new Rectangle(rootRect.X, rootRect.Y, rootRect.Width, innerElement.Bounds.Height);
      }
    }

    /// <summary>
    /// Takes the given LayoutElements, laid out the frame element absolutely based on theme defined
    /// frame padding and lays out the inner element relatively to the theme defined inner padding. The
    /// inner element is shifted to absolute coordinates as well.
    /// </summary>
    /// <param name="rootRect">Client area rectangle to be padded.</param>
    /// <param name="frameElement">Frame element to be laid out.</param>
    /// <param name="innerElement">Inner element to be laid out.</param>
    /// <param name="framePadding">Frame boundary object to be used.</param>
    /// <param name="frameSpacing">Frame sapcing to be used.</param>
    private static Rectangle LayoutFrame(
      Rectangle rootRect,
      ILayoutElement frameElement,
      ILayoutElement innerElement,
      Boundary framePadding,
      int frameSpacing)
    {
      if (frameElement != null)
      {
        int innerElementHeight = 0;
        if (innerElement != null)
          innerElementHeight = innerElement.Bounds.Height;
        // The frame height follows its content: inner height plus top and bottom padding. The
        // inner element's height must be set before this call.
        frameElement.Bounds = new Rectangle(
          rootRect.Left,
          rootRect.Top,
          rootRect.Width,
          innerElementHeight + framePadding.Top + framePadding.Bottom);
        if (innerElement != null)
        {
          // Inner bounds are first computed relative to the frame. The inner element keeps its own
          // height and is sized to the padded frame width.
          innerElement.Bounds = new Rectangle(
            framePadding.Left,
            framePadding.Top,
            frameElement.Bounds.Width - framePadding.Left - framePadding.Right,
            innerElement.Bounds.Height);
          // Elements that paint onto a shared Graphics, such as the cloned labels during image
          // export, need absolute coordinates.
          if (!innerElement.RelativeLayout)
          {
            Rectangle bounds = innerElement.Bounds;
            bounds.Offset(frameElement.Bounds.Location);
            innerElement.Bounds = bounds;
          }
        }
        rootRect.Y += frameElement.Bounds.Height;
        rootRect.Height -= frameElement.Bounds.Height;
        rootRect.Y += frameSpacing;
        rootRect.Height -= frameSpacing;
      }
      return rootRect;
    }

    /// <summary>
    /// Creates a bitmap representing the oscilloscope screen based on the specified theme.
    /// </summary>
    /// <param name="imageSize">Size of the destination image.</param>
    /// <param name="osciElements">OscilloscopeElement flags that describe what osciloscope area should be painted.</param>
    /// <param name="osciTheme">OscilloscopeTheme defining the look of the oscilloscope.</param>
    /// <param name="osciLocalization">OscilloscopeLocalization object describing language specific information.</param>
    /// <param name="displayData">DisplayData holding relevant data painting the oscilloscope.</param>
    /// <param name="zoomManager">ZoomManager that provides scale information.</param>
    /// <param name="osciDataStore">OscilloscopeDataStore holding the graph's data.</param>
    /// <param name="analysisData">AnalysisData holding the graph's analysis data.</param>
    /// <param name="infoLabels">OscilloscopeLabelCollection holding the graph's info labels.</param>
    /// <param name="toolManager">OscilloscopeToolManager for painting of selections.</param>
    /// <param name="contextLabels">OscilloscopeLabelCollection holding the graph's context labels.</param>
    /// <returns>Bitmap object holding the rendered output.</returns>
    public static Bitmap CreateImageCached(
      Size imageSize,
      OscilloscopeElement osciElements,
      OscilloscopeTheme osciTheme,
      OscilloscopeLocalization osciLocalization,
      DisplayData displayData,
      ZoomManager zoomManager,
      OscilloscopeDataStore osciDataStore, 
      AnalysisData analysisData,
      OscilloscopeLabelCollection infoLabels,
      Tools.OscilloscopeToolManager toolManager,
      OscilloscopeLabelCollection contextLabels
      )
    {
      // clone all volatile objects
      displayData = (DisplayData)displayData.Clone();
      if (infoLabels != null) infoLabels = (OscilloscopeLabelCollection)infoLabels.Clone();
      if (contextLabels != null) contextLabels = (OscilloscopeLabelCollection)contextLabels.Clone();
      if (analysisData != null) analysisData = (AnalysisData)analysisData.Clone();
      // use an identical copy of the uncloned paramters
      return CreateImage(
        imageSize,
        osciElements,
        osciTheme,
        osciLocalization,
        displayData,
        zoomManager,
        osciDataStore,
        analysisData,
        infoLabels,
        toolManager,
        contextLabels);
    }


    /// <summary>
    /// Creates a bitmap representing the oscilloscope screen based on the specified theme.
    /// </summary>
    /// <param name="imageSize">Size of the destination image.</param>
    /// <param name="osciElements">OscilloscopeElement flags that describe what osciloscope area should be painted.</param>
    /// <param name="osciTheme">OscilloscopeTheme defining the look of the oscilloscope.</param>
    /// <param name="osciLocalization">OscilloscopeLocalization object describing language specific information.</param>
    /// <param name="displayData">DisplayData holding relevant data painting the oscilloscope.</param>
    /// <param name="zoomManager">ZoomManager that provides scale information.</param>
    /// <param name="osciDataStore">OscilloscopeDataStore holding the graph's data.</param>
    /// <param name="analysisData">AnalysisData holding the graph's analysis data.</param>
    /// <param name="infoLabels">OscilloscopeLabelCollection holding the graph's info labels.</param>
    /// <param name="toolManager">OscilloscopeToolManager for painting of selections.</param>
    /// <param name="contextLabels">OscilloscopeLabelCollection holding the graph's context labels.</param>
    /// <returns>Bitmap object holding the rendered output.</returns>
    public static Bitmap CreateImage(
      Size imageSize,
      OscilloscopeElement osciElements,
      OscilloscopeTheme osciTheme,
      OscilloscopeLocalization osciLocalization,
      DisplayData displayData,
      ZoomManager zoomManager,
      OscilloscopeDataStore osciDataStore, 
      AnalysisData analysisData,
      OscilloscopeLabelCollection infoLabels,
      Tools.OscilloscopeToolManager toolManager,
      OscilloscopeLabelCollection contextLabels)
    {
      // Returns null instead of an empty bitmap when nothing is requested. Callers must handle
      // null.
      if (osciElements == OscilloscopeElement.None)
        return null;
      Bitmap bitmapImage = new Bitmap(
        imageSize.Width,
        imageSize.Height,
        PixelFormat.Format24bppRgb);
      // The caller owns the returned bitmap. The Graphics is disposed before return, but only on
      // the normal path.
      Graphics graphics = Graphics.FromImage(bitmapImage);
      PaintManager paintManager = new PaintManager(
        displayData,
        osciTheme,
        zoomManager,
        osciDataStore,
        analysisData);
      graphics.Clear(osciTheme.BackColor);

      // layout elements
      // create a list of layout elements to be painted, hide those elemements not to be painted
      LayoutElements layoutElements = new LayoutElements();
      // The root element covers the whole image, and PerformLayout carves all sections from it.
      layoutElements.Add(LayoutElement.Oscilloscope, new VirtualLayoutElement(new Rectangle(Point.Empty, imageSize)));

      if ((osciElements & OscilloscopeElement.InfoArea) == OscilloscopeElement.InfoArea)
      {
        layoutElements.Add(LayoutElement.InfoFrame, new VirtualLayoutElement());
        if (infoLabels != null)
        {
          // avoid that label "Notes:" appears in the graphic
          infoLabels["Description"].EmptyText = "";
          // Labels are switched to absolute coordinates because they paint directly onto the image
          // Graphics.
          infoLabels.RelativeLayout = false;
          // With parent null the existing labels are only relaid out for the export theme.
          OscilloscopeCore.LayoutInfoLabels(infoLabels, null, osciTheme, osciLocalization);
          layoutElements.Add(LayoutElement.InfoFrameContent, infoLabels);
        }
      }
      if ((osciElements & OscilloscopeElement.Overview) == OscilloscopeElement.Overview)
      {
        layoutElements.Add(LayoutElement.OverviewFrame, new VirtualLayoutElement());
        // Only the height matters here. Width and position come from LayoutFrame.
        layoutElements.Add(LayoutElement.OverviewFrameContent, new VirtualLayoutElement(new Rectangle(0, 0, 0, osciTheme.OverviewGraphHeight)));
      }
      if ((osciElements & OscilloscopeElement.Context) == OscilloscopeElement.Context)
      {
        layoutElements.Add(LayoutElement.ContextFrame, new VirtualLayoutElement());
        if (contextLabels != null)
        {
          contextLabels.RelativeLayout = false;
          OscilloscopeCore.LayoutContextLabels(contextLabels, null, osciTheme, osciLocalization);
          layoutElements.Add(LayoutElement.ContextFrameContent, contextLabels);
        }
      }
      if ((osciElements & OscilloscopeElement.Graph) == OscilloscopeElement.Graph)
      {
        layoutElements.Add(LayoutElement.Graph, new VirtualLayoutElement());
      }
      if ((osciElements & OscilloscopeElement.Analysis) == OscilloscopeElement.Analysis)
      {
        if (analysisData != null)
        {
          int analysisHeight = OscilloscopeCore.LayoutAnalysis(analysisData, osciTheme);
          layoutElements.Add(LayoutElement.Analysis, new VirtualLayoutElement(new Rectangle(0, 0, 0, analysisHeight)));
        }
      }
      // Any logo flag enables the footer, unlike the other checks, which require all bits of their
      // flag.
      if ((osciElements & OscilloscopeElement.Logos) != OscilloscopeElement.None)
      {
        // get footer image height of theme
        int footerHeight = osciTheme.FooterHeight;
        // A negative FooterHeight means the height is taken from the larger of the two footer
        // images. When it ends up 0, no footer is added and no space is reserved.
        if (footerHeight < 0)
        {
          // no fixed footer height defined so take height of footer image
          if (osciTheme.ImageExportImageLowerLeft != null)
            footerHeight = osciTheme.ImageExportImageLowerLeft.Height;
          if (osciTheme.ImageExportImageLowerRight != null)
            footerHeight = Math.Max(footerHeight, osciTheme.ImageExportImageLowerRight.Height);
        }
        if (footerHeight > 0)
        {
          layoutElements.Add(LayoutElement.Footer, new VirtualLayoutElement(new Rectangle(0, 0, 0, footerHeight)));
        }
      }
      
      // layout layout elements
      OscilloscopeCore.PerformLayout(layoutElements, osciTheme);

      // draw layout elements
      if (layoutElements.Contains(LayoutElement.InfoFrame))
      {
        paintManager.PaintFrame(
          graphics,
          layoutElements[LayoutElement.InfoFrame].Bounds,
          osciLocalization.InfoPanelCaption);
        if (infoLabels != null)
          infoLabels.Paint(new PaintEventArgs(graphics, Rectangle.Empty));
      }
      if (layoutElements.Contains(LayoutElement.OverviewFrame))
      {
        paintManager.PaintFrame(
          graphics,
          layoutElements[LayoutElement.OverviewFrame].Bounds,
          osciLocalization.OverviewPanelCaption);
        if (osciDataStore != null)
        {
          Rectangle rect = layoutElements[LayoutElement.OverviewFrameContent].Bounds;
          Bitmap image = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
          // The screen size must be set before PaintOverview so the overview is scaled to this
          // frame.
          displayData.SetOverviewScreenSize(rect.Size);
          paintManager.PaintOverview(image, (osciElements & OscilloscopeElement.TriggerMarker) == OscilloscopeElement.TriggerMarker);
          if ((osciElements & OscilloscopeElement.OverviewSelection) == OscilloscopeElement.OverviewSelection)
          {
            Bitmap selectionImage = new Bitmap(rect.Width, rect.Height, PixelFormat.Format24bppRgb);
            // The selection is composed onto a second bitmap, with the overview image as its
            // source.
            paintManager.PaintOverviewSelection(selectionImage, image);
            graphics.DrawImageUnscaled(selectionImage, layoutElements[LayoutElement.OverviewFrameContent].Bounds.Location);
          }
          else
          {
            graphics.DrawImageUnscaled(image, layoutElements[LayoutElement.OverviewFrameContent].Bounds.Location);
          }
        }
      }
      if (layoutElements.Contains(LayoutElement.ContextFrame))
      {
        paintManager.PaintFrame(
          graphics,
          layoutElements[LayoutElement.ContextFrame].Bounds);
        if (contextLabels != null)
          contextLabels.Paint(new PaintEventArgs(graphics, Rectangle.Empty));
      }
      if (layoutElements.Contains(LayoutElement.Graph) || layoutElements.Contains(LayoutElement.Analysis))
      {
        Bitmap imageGraph = null;
        Bitmap imageAnalysis = null;
        if (layoutElements.Contains(LayoutElement.Analysis))
        {
          Rectangle rect = layoutElements[LayoutElement.Analysis].Bounds;
          // A zero-height analysis area gets no bitmap, because Bitmap rejects a zero dimension.
          if (rect.Height > 0)
            imageAnalysis = new Bitmap(
              layoutElements[LayoutElement.Analysis].Bounds.Width,
              layoutElements[LayoutElement.Analysis].Bounds.Height,
              PixelFormat.Format24bppRgb);
        }
        if (layoutElements.Contains(LayoutElement.Graph))
        {
          Rectangle rect = layoutElements[LayoutElement.Graph].Bounds;
          imageGraph = new Bitmap(
            rect.Width,
            layoutElements[LayoutElement.Graph].Bounds.Height,
            PixelFormat.Format24bppRgb);
        }
        else if (imageAnalysis != null)
        {
          Rectangle rect = layoutElements[LayoutElement.Analysis].Bounds;
          imageGraph = new Bitmap(
            rect.Width,
            osciTheme.OsciGraphMinimumHeight,
            PixelFormat.Format24bppRgb);
        }
        if (imageGraph != null)
        {
          // The screen size must match the graph bitmap before painting so the traces scale to the
          // exported size.
          displayData.SetScreenSize(imageGraph.Size);
          paintManager.PaintOsci(
            imageGraph,
            imageAnalysis,
            (osciElements & OscilloscopeElement.TriggerMarker) == OscilloscopeElement.TriggerMarker);
          if (layoutElements.Contains(LayoutElement.Graph))
          {
            if ((osciElements & OscilloscopeElement.GraphSelection) == OscilloscopeElement.GraphSelection)
            {
              if (toolManager != null)
              {
                // Selections are drawn over the already painted traces, so this must follow
                // PaintOsci.
                Graphics g = Graphics.FromImage(imageGraph);
                try
                {
                  // draw the individual trace tool content
                  toolManager.Paint(imageGraph, g, osciTheme, displayData);
                }
                finally
                {
                  if (g != null)
                  {
                    g.Dispose();
                  }
                }
              }
            }
            graphics.DrawImageUnscaled(imageGraph, layoutElements[LayoutElement.Graph].Bounds.Location);
          }
          if (imageAnalysis != null)
          {
            graphics.DrawImageUnscaled(imageAnalysis, layoutElements[LayoutElement.Analysis].Bounds.Location);
          }
        }
      }
      if (layoutElements.Contains(LayoutElement.Footer))
      {
        paintManager.PaintFooterImages(
          graphics,
          layoutElements[LayoutElement.Footer].Bounds
          );
      }

      graphics.Dispose();
      return bitmapImage;
    }


    /// <summary>
    /// Forces a load of all runtime settings of the oscilloscope control from windows registry.
    /// </summary>
    public static void UpdateRuntimeSettings()
    {
      // Reset first, so names removed from the registry are cleared on reload.
      settings = RuntimeSettings.None;
      Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(OscilloscopeSettingsKey);
      if (subKey != null)
      {
        object key = subKey.GetValue(OscilloscopeSettingsName);
        if (key != null)
        {
          // Names are separated by semicolons and matched case-insensitively after trimming. Empty
          // entries are skipped, and unknown names are ignored one by one.
          string[] settingsList = ((string)key).Split(new char[] {';'});
          foreach (string setting in settingsList)
          {
            if (setting.Length > 0)
            {
              try
              {
                settings |= (RuntimeSettings)Enum.Parse(typeof(RuntimeSettings), setting.Trim(), true);
              }
              catch {}
            }
          }
        }
        subKey.Close();
      }
    }


    /// <summary>
    /// Tests whether a certain RuntimeSetting is set.
    /// </summary>
    /// <param name="setting">RuntimeSetting to be tested.</param>
    /// <returns>Boolean whether the given RuntimeSetting is set.</returns>
    public static bool IsSet(RuntimeSettings setting)
    {
      // True only when every bit of setting is set. IsSet(RuntimeSettings.None) is always true.
      return (settings & setting) == setting;
    }


    /// <summary>
    /// Given a double value with a basic unit a unit prefix (e.g. n or m) is found that best maps the 
    /// given value to a number between 0.1 and 999. This modified value as well as the unit prefix +
    /// the given unit are returned as a string. 
    /// </summary>
    /// <param name="value">Base unit value.</param>
    /// <param name="currentDimension">Unit prefix currently used in value.</param>
    /// <param name="unit">Unit basic unit identifier, like s for seconds or V for volts.</param>
    /// <param name="decimalPlaces">Number of decimal places to show in the result string.</param>
    /// <returns>Formatted string like "1.54 ms".</returns>
    public static string GetScaledValue(double value, string currentDimension, string unit, int decimalPlaces)
    {
      // Prefixes run from largest to smallest, each a factor of 1000 apart. Moving right
      // multiplies the value by 1000.
      string[] dimensions = {"G", "M", "k", "", "m", "μ", "n"};
      int position = dimensions.Length - 1;
      double d = value;
      // preset dimension
      for (; position >= 0; position--)
            {
        if (dimensions[position] == currentDimension) break;
      }
      // set new dimension
      while (true)
            {
        if (Math.Abs(d) < 1.0 && position < dimensions.Length - 1)
        {
          d = d * 1000;
          position++;
        }
        else if (Math.Abs(d) >= 1000.0 && position > 0)
        {
          d = d / 1000;
          position--;
        }
        else
        {
          break;
        }
      }
      // A negative decimalPlaces selects a format with at least one and at most three decimals, so
      // 2.5 prints as "2.5" and 1.23456 as "1.235".
      if (decimalPlaces >= 0)
        return String.Format("{0:f" + decimalPlaces.ToString() + "} {1}{2}", d, dimensions[position], unit);
      else
        return String.Format("{0:0.0##} {1}{2}", d, dimensions[position], unit);
    }


    /// <summary>
    /// For all code that was developed using C, this is an alternative to Math.Round, that allows
    /// for full backward compatibility.
    /// </summary>
    /// <param name="value">Value to be rounded to the nearest integer.</param>
    /// <returns>Value rounded to the nearest integer.</returns>
    public static double Round(double value)
    {
      // Halves round up for positive values: 2.5 gives 3, where Math.Round gives 2. Truncation
      // toward zero means -2.7 gives -2.
      return (int)(value + 0.5);
    }
  }
}
